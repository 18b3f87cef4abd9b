/*
 * Loads the publisher collection, prints how many records it holds, then writes each publisher's
 * name to the console.
 */
using System;
using BookObjects;

namespace BookDos
{
    class Program
    {
        static void Main(string[] args)
        {
            ColPublisher oPubs = new ColPublisher();
            oPubs.Load();
            Console.WriteLine("Records Number:" + oPubs.Count);
            foreach (Publisher pub in oPubs)
            {
                Console.WriteLine(pub.Name);
            }
        }
    }
}
