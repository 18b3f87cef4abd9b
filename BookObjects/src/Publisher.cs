/*
 * Maps one row of the Publisher table to an object and writes changes back with SQL text run
 * through Settings.ExecuteSQL. FillObject reads the three columns from a data reader. Save inserts
 * a row and then reads back the highest IDPublisher as this object's ID. Update and Delete find
 * the row by IDPublisher, so that ID must be set first. Single quotes in text values are doubled
 * before the values go into the SQL.
 */
using System;
using System.Text;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Data;
using System.Data.Common;

namespace BookObjects
{
    public class Publisher 
    {
        private int m_IDPublisher;
        private string m_Name;
        private string m_Site;

        public int IDPublisher { get { return m_IDPublisher; } set { m_IDPublisher = value; } }
        public string Name { get { return m_Name; } set { m_Name = value; } }
        public string Site { get { return m_Site; } set { m_Site = value; } }

        public void FillObject(IDataReader idr)
        {
            // The value is turned into text and then parsed, so a DBNull ID becomes an empty
            // string and int.Parse throws. A DBNull name or site becomes an empty string.
            IDPublisher =  int.Parse( idr["IDPublisher"].ToString() );
            Name = idr["NamePublisher"].ToString();
            Site = idr["SitePublisher"].ToString();
        }

        public void Insert()
        {
            Save();
        }

        public  void Save()
        {
            string sql = " insert into Publisher(NamePublisher";
            // A null or empty Site leaves the column out of the insert. For Name "A" and Site "x",
            // the statement becomes insert into Publisher(NamePublisher,SitePublisher ) Values
            // ('A','x' ).
            if (!string.IsNullOrEmpty(Site)) sql += ",SitePublisher ";
            sql += " ) Values (";
            // Doubling each quote keeps a name that contains an apostrophe inside its string
            // literal. A null Name throws here.
            sql +=  "'" + Name.Replace("'","''")  + "'";
            if (!string.IsNullOrEmpty(Site)) sql +=  ",'" +  Site.Replace("'","''")  + "'";
            sql += " )";
            Settings.ExecuteSQL(sql);
            // When the configured database is None, the new ID is not read back.
            if (Settings.TheDatabase != Settings.DatabaseUsed.None)
            {
                // The largest IDPublisher in the table after the insert becomes this object's ID.
                sql = "select max(IDPublisher) as nr from Publisher";
                using (DbConnection dbCon = Settings.TheConnection)
                {
                    dbCon.Open();
                    using (DbCommand cmd = Settings.TheCommand)
                    {
                        cmd.CommandType = CommandType.Text;
                        cmd.CommandText = sql;
                        cmd.Connection = dbCon;
                        IDPublisher = int.Parse(cmd.ExecuteScalar().ToString());
                    }
                }
            }
        }
        public void Delete()
        {
            string sql = " delete from Publisher where IDPublisher = " + IDPublisher ;
            Settings.ExecuteSQL(sql);
        }

        public void Update()
        {

            string sql = " update Publisher set ";
            sql +=  " NamePublisher = ";
            sql += "'" + Name.Replace("'","''")  + "'";
            sql += ",";
            sql +=  " SitePublisher = ";
            // Unlike Save, Update writes NULL for a null Site but an empty string for an empty
            // one.
            if (Site == null) sql += " NULL ";else sql += "'" +    Site.Replace("'","''") + "'";
                sql += " where IDPublisher = " + IDPublisher ;
            sql += " ";
            Settings.ExecuteSQL(sql);
        }

        static XmlSerializer m_Serializer;
        private static XmlSerializer Serializer
        {
            get
            {
                if (m_Serializer == null) m_Serializer = new XmlSerializer(typeof(Publisher));
                return m_Serializer;
            }
        }

        [XmlIgnore]
        public string XML
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                TextWriter wr = new EncodingStringWriter(sb, Encoding.Default);
                XmlWriter xw = new XmlTextWriter(wr);
                Serializer.Serialize(xw, this);
                return sb.ToString();
            }
        }
        public static Publisher FromXML(string XML)
        {
            StringReader sr = new StringReader(XML);
            return Serializer.Deserialize(sr) as Publisher;
        }
    }

    /// <summary>
    /// A StringWriter reports UTF-16 as its encoding. Overriding Encoding makes the XML declaration
    /// written through it name the encoding given to the constructor, which the XML properties set
    /// to Encoding.Default.
    /// </summary>
    class EncodingStringWriter : StringWriter
    {
        private Encoding _encoding;
        public EncodingStringWriter(StringBuilder sb, Encoding e)
            : base(sb)
        {
            _encoding = e;
        }
        public override Encoding Encoding
        {
            get { return _encoding; }
        }
    }
}
