/*
 * Runs the BookDos console program's Main through reflection with console output captured, then
 * checks the printed record count and saved publisher.
 */
using System;
using System.IO;
using System.Reflection;
using BookObjects;
using NUnit.Framework;

namespace BookTest
{
  [TestFixture]
  public class TestBookDos
  {
    [Test]
    public void ListsPublishers()
    {
      Publisher p = new Publisher();
      p.Name = "Listed by BookDos";
      p.Save();
      ColPublisher col = new ColPublisher();
      // Loaded after the save, so Count includes the new publisher and should match the BookDos
      // header line.
      col.Load();

      StringWriter output = new StringWriter();
      TextWriter console = Console.Out;
      Console.SetOut(output);
      try
      {
        MethodInfo main = Assembly.Load("BookDos").GetType("BookDos.Program")
          .GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic);
        main.Invoke(null, new object[] { new string[0] });
      }
      finally
      {
        // Restored in finally so later output reaches the real console even if Main throws.
        Console.SetOut(console);
        p.Delete();
      }
      string[] lines = output.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.None);
      Assert.AreEqual("Records Number:" + col.Count, lines[0]);
      Assert.Contains(p.Name, lines);
    }
  }
}
