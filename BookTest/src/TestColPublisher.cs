/*
 * Tests ColPublisher's lookup by ID against stored publishers, and the XML round trip of one
 * publisher and of a whole collection.
 */
using BookObjects;
using NUnit.Framework;

namespace BookTest
{
  [TestFixture]
  public class TestColPublisher
  {
    [Test]
    public void LoadFromID()
    {
      Publisher p = new Publisher();
      p.Name = "LoadFromID";
      p.Site = "loadfromid.example";
      p.Save();
      Publisher found = ColPublisher.sLoadFromID(p.IDPublisher);
      // Deleted before asserting, so the record is removed even if an assert fails; the last
      // lookup then expects null for the gone ID.
      p.Delete();
      Assert.IsNotNull(found);
      Assert.AreEqual(p.IDPublisher, found.IDPublisher);
      Assert.AreEqual(p.Name, found.Name);
      Assert.AreEqual(p.Site, found.Site);
      Assert.IsNull(ColPublisher.sLoadFromID(p.IDPublisher));
    }

    [Test]
    public void XML()
    {
      ColPublisher col = new ColPublisher();
      for (int i = 1; i <= 2; i++)
      {
        Publisher p = new Publisher();
        p.IDPublisher = i;
        p.Name = "Publisher " + i;
        p.Site = "site" + i + ".example";
        col.Add(p);
      }
      // The test expects items keyed as "K" plus the ID, so publisher 2 is col["K2"]; its XML is
      // parsed into a new Publisher.
      Publisher one = Publisher.FromXML(col["K2"].XML);
      Assert.AreEqual(2, one.IDPublisher);
      Assert.AreEqual("Publisher 2", one.Name);
      Assert.AreEqual("site2.example", one.Site);

      ColPublisher back = ColPublisher.FromXML(col.XML);
      Assert.AreEqual(2, back.Count);
      Assert.AreEqual("Publisher 1", back["K1"].Name);
      Assert.AreEqual("site2.example", back["K2"].Site);
    }
  }
}
