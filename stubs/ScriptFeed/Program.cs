// Stand-in for the mission script feed, started by hand: serves feed/ beside the exe at the
// address given as the first argument, by default the one the mission generator's config names.
using System;
using System.IO;
using System.Threading;

namespace ScriptFeed
{
    internal class Program
    {
        private static void Main(string[] args)
        {
            var prefix = args.Length > 0 ? args[0] : "http://localhost:8085/";
            var server = new FeedServer(prefix, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "feed"));
            server.Start();
            Console.WriteLine("Script feed stand-in serving at " + prefix);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
