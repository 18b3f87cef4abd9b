/*
 * Loads publishers from the Publisher table into a keyed collection and converts a whole
 * collection to and from XML. Load gets a connection from Settings, reads every row through
 * Settings.Load and builds one Publisher per row with FillObject. sLoadFromID does the same for a
 * single ID and returns the first match. Both XML members share one serializer that is created on
 * first use.
 */
using System;
using System.Text;
using System.Collections.ObjectModel;
using System.Data;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Data.Common;

namespace BookObjects
{
    [Serializable]
    public class ColPublisher : KeyedCollection<string, Publisher>
    {
        protected override string GetKeyForItem(Publisher item)
        {
            // Keys are the ID with a "K" prefix, so ID 7 is stored under "K7". KeyedCollection
            // rejects duplicate keys, so two rows with the same ID make Add throw.
            return "K" + item.IDPublisher;
        }
        public void Load()
        {
            using(DbConnection dbCon = Settings.TheConnection )
            {
                dbCon.Open();
                IDataReader Reader  = Settings.Load("select IDPublisher, NamePublisher, SitePublisher from Publisher", dbCon );
                // The reader is consumed inside the using block, while the connection it depends
                // on is still open.
                while (Reader.Read())
                {
                    Publisher  obj= new Publisher();
                    obj.FillObject(Reader);
                    Add(obj);
                }
            }
        }

        public static  Publisher  sLoadFromID(int ID)
        {
            using(DbConnection dbCon = Settings.TheConnection )
            {
                dbCon.Open();
                IDataReader Reader  = Settings.Load("select IDPublisher, NamePublisher, SitePublisher from Publisher where IDPublisher=" + ID, dbCon  );
                while (Reader.Read())
                {
                    Publisher  obj= new Publisher();
                    obj.FillObject(Reader);
                    // Returns on the first row read, so null comes back only when the query yields
                    // no row.
                    return obj;
                }
            }
            return null;
        }

        static XmlSerializer m_Serializer;
        private static XmlSerializer Serializer
        {
            get
            {
                // Created on the first call to XML or FromXML and reused by both afterwards.
                if (m_Serializer == null) m_Serializer = new XmlSerializer(typeof(ColPublisher));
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
        public static ColPublisher FromXML(string XML)
        {
            StringReader sr = new StringReader(XML);
            return Serializer.Deserialize(sr) as ColPublisher;
        }
    }
}
