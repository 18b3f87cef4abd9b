/*
 * Chooses the database provider from configuration and supplies matching connections and commands,
 * plus helpers that run SQL. The DatabaseUsed app setting is parsed again on every access.
 * TheConnection and TheCommand return OLE DB objects for MDB, SQL Server objects for SQLServer,
 * and null for None. Load runs a query on a connection the caller owns and returns a reader, so
 * the connection must stay open until reading ends. ExecuteSQL opens and disposes its own
 * connection for each statement.
 */
using System;
using System.Xml.Serialization;
using System.Data.Common;
using System.Data;
using System.Configuration;
using System.Data.OleDb;
using System.Data.SqlClient;

namespace BookObjects
{
    public class Settings
    {
        public enum DatabaseUsed { None, MDB, SQLServer }

        public static string ConnectionStringMDB
        {
            get { return ConfigurationManager.ConnectionStrings["MDB"].ToString(); }
        }
        public static string ConnectionStringSQLServer
        {
            get { return ConfigurationManager.ConnectionStrings["SQLServer"].ToString(); }
        }

        public static DatabaseUsed TheDatabase
        {
            // Enum.Parse here is case-sensitive, so the setting must match a member name exactly,
            // such as "SQLServer". A missing setting throws.
            get { return (DatabaseUsed)Enum.Parse(typeof(DatabaseUsed ), ConfigurationManager.AppSettings["DatabaseUsed"].ToString()); }
        }
        public static DbCommand TheCommand
        {
            get
            {
                switch(TheDatabase)
                {
                    case DatabaseUsed.MDB: return new OleDbCommand();
                    case DatabaseUsed.SQLServer: return new SqlCommand();
                    default : return null;
                }
            }
        }
        public static DbConnection TheConnection
        {
            get
            {
                switch( TheDatabase)
                {
                    // Each access creates a new connection, which the caller has to open and
                    // dispose.
                    case DatabaseUsed.MDB: return new OleDbConnection( ConnectionStringMDB );
                    case DatabaseUsed.SQLServer: return new SqlConnection( ConnectionStringSQLServer );
                    default : return null;
                }
            }
        }

        public static IDataReader Load (string CommandLine, DbConnection dbcon)
        {
            // Opening only when the connection is closed lets callers pass in a connection they
            // have already opened.
            if (dbcon.State != ConnectionState.Open) dbcon.Open();
            DbCommand cmd = null;
            switch (TheDatabase)
            {
                case DatabaseUsed.MDB :
                    cmd = new OleDbCommand(CommandLine );
                    break;
                case DatabaseUsed.SQLServer :
                    cmd = new SqlCommand(CommandLine);
                    break;
            }
            // With None configured, no command is created and this line throws.
            cmd.CommandType = CommandType.Text;
            cmd.Connection = dbcon;
            // The reader holds the connection, so closing or disposing it ends reading.
            return cmd.ExecuteReader();
        }
        public static void ExecuteSQL(string SQL)
        {
            using (DbConnection dbCon = TheConnection)
            {
                dbCon.Open();
                // The command gets its own connection here because TheCommand returns it
                // unattached.
                DbCommand cmd = TheCommand;
                cmd.CommandText = SQL;
                cmd.CommandType = CommandType.Text;
                cmd.Connection = dbCon;
                cmd.ExecuteNonQuery();
            }
        }
    }
}
