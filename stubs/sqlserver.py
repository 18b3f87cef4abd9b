"""Stand-in for SQL Server, not SQL Server: speaks the part of TDS that Mono's SqlClient uses
(prelogin, login, SQL batch) on 127.0.0.1:1433, accepts any login and hands each batch to SQLite,
whose data it keeps in stubs/book.db, made from BookObjects/sql/Publisher.sql when missing.
Usage: python3 stubs/sqlserver.py [command ...] serves while the command runs, or until stopped."""
import os, re, socket, sqlite3, struct, subprocess, sys, threading

HERE = os.path.dirname(os.path.abspath(__file__))
DB = os.path.join(HERE, 'book.db')
SCHEMA = os.path.join(HERE, '..', 'BookObjects', 'sql', 'Publisher.sql')
PORT = 1433


def b_varchar(text):
    return bytes([len(text)]) + text.encode('utf-16-le')


def done(status=0, count=0):
    return struct.pack('<BHHQ', 0xFD, status, 0, count)


def prelogin():
    data = [bytes([9, 0, 0, 0, 0, 0]), b'\x02', b'\x00', b'', b'\x00']
    head, offset = b'', 5 * len(data) + 1
    for option, value in enumerate(data):
        head += struct.pack('>BHH', option, offset, len(value))
        offset += len(value)
    return head + b'\xff' + b''.join(data)


def loginack():
    body = b'\x01\x74\x00\x00\x04' + b_varchar('stubs') + bytes([1, 0, 0, 0])
    return struct.pack('<BH', 0xAD, len(body)) + body + done()


def error(message):
    body = (struct.pack('<IBBH', 50000, 1, 16, len(message)) + message.encode('utf-16-le')
            + b_varchar('stubs') + b_varchar('') + struct.pack('<I', 1))
    return struct.pack('<BH', 0xAA, len(body)) + body + done(0x02)


def result(cursor):
    if cursor.description is None:
        return done(0x10, max(cursor.rowcount, 0))
    rows = cursor.fetchall()
    ints = [any(isinstance(row[i], int) for row in rows) for i in range(len(cursor.description))]
    out = struct.pack('<BH', 0x81, len(ints))
    for column, is_int in zip(cursor.description, ints):
        kind = b'\x26\x08' if is_int else b'\xe7\x40\x1f\x09\x04\xd0\x00\x34'
        out += struct.pack('<IH', 0, 1) + kind + b_varchar(column[0])
    for row in rows:
        out += b'\xd1'
        for value, is_int in zip(row, ints):
            if value is None:
                out += b'\x00' if is_int else b'\xff\xff'
            elif is_int:
                out += struct.pack('<Bq', 8, value)
            else:
                text = str(value).encode('utf-16-le')
                out += struct.pack('<H', len(text)) + text
    return out + done(0x10, len(rows))


def receive(sock, size):
    data = b''
    while len(data) < size:
        chunk = sock.recv(size - len(data))
        if not chunk:
            raise EOFError
        data += chunk
    return data


def read_message(sock):
    payload = b''
    while True:
        kind, status, length = struct.unpack('>BBH', receive(sock, 8)[:4])
        payload += receive(sock, length - 8)
        if status & 0x01:
            return kind, payload


def send(sock, payload):
    for number, start in enumerate(range(0, len(payload), 4088)):
        chunk = payload[start:start + 4088]
        last = 1 if start + 4088 >= len(payload) else 0
        sock.sendall(struct.pack('>BBHHBB', 0x04, last, len(chunk) + 8, 0, (number + 1) & 0xFF, 0) + chunk)


def serve(sock):
    db = sqlite3.connect(DB, isolation_level=None)
    with sock:
        try:
            while True:
                kind, payload = read_message(sock)
                if kind == 0x12:
                    send(sock, prelogin())
                elif kind == 0x10:
                    send(sock, loginack())
                elif kind == 0x06:
                    send(sock, done(0x20))
                elif kind == 0x01:
                    sql = payload[struct.unpack('<I', payload[:4])[0]:].decode('utf-16-le')
                    try:
                        send(sock, result(db.execute(sql)))
                    except sqlite3.Error as e:
                        send(sock, error(str(e)))
                else:
                    send(sock, error('packet type %d is not supported by the stand-in' % kind))
        except (EOFError, ConnectionError):
            pass
    db.close()


def main():
    if not os.path.exists(DB):
        with open(SCHEMA) as f:
            schema = re.sub(r'(?i)\bint\s+identity\s*\(\s*\d+\s*,\s*\d+\s*\)', 'integer', f.read())
        sqlite3.connect(DB).executescript(schema)
    server = socket.create_server(('127.0.0.1', PORT))

    def accept():
        while True:
            threading.Thread(target=serve, args=(server.accept()[0],), daemon=True).start()

    threading.Thread(target=accept, daemon=True).start()
    if len(sys.argv) > 1:
        sys.exit(subprocess.call(sys.argv[1:]))
    threading.Event().wait()


if __name__ == '__main__':
    main()
