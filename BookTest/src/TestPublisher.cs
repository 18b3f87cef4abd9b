/*
 * Checks a publisher's insert, update and delete against storage, loading a new ColPublisher after
 * each step and scanning it by name to confirm the change.
 */
using BookObjects;
using NUnit.Framework;

namespace BookTest
{
  [TestFixture]
  public class TestPublisher
  {
    [Test, Category("CRUD")]
    public void CRUD()
    {
      Publisher p = new Publisher();
      p.Name = "Amazon";
      p.Save();
      
      // A fresh collection is loaded after each step so that each check sees the data as it stands
      // after that step.
      ColPublisher col = new ColPublisher();
      col.Load();
      
      bool gasit = false;
      foreach(Publisher item in col)
      {
        if (item.Name==p.Name)
        {
          gasit=true;
          break;
        }
      }
      Assert.IsTrue(gasit, "Nu s-a gasit publisher cu numele "+p.Name+" dupa insert");
      
      // The scan now searches for the new name, so it checks that the rename reached storage.
      p.Name = "O'Reilly";
      p.Update();
      col = new ColPublisher();
      col.Load();
      gasit = false;
      foreach(Publisher item in col)
      {
        if (item.Name==p.Name)
        {
          gasit=true;
          break;
        }
      }
      Assert.IsTrue(gasit,"Nu s-a gasit publisher cu numele " + p.Name + " dupa update");
      
      p.Delete();
      col = new ColPublisher();
      col.Load();
      gasit = false;
      foreach(Publisher item in col)
      {
        if (item.Name==p.Name)
        {
          gasit=true;
          break;
        }
      }
      // Any remaining publisher with this name, including an unrelated one, fails this check.
      Assert.IsFalse(gasit, "S-a gasit publisher cu numele "+p.Name+" dupa delete");
    }
  }
}
