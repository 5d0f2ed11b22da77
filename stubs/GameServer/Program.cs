using System;
using System.IO;
using System.Threading;

namespace GameServer
{
    /// <summary>
    /// Serves until Enter or the end of console input; redirected input that ends without a line (as
    /// /dev/null does) leaves it serving until killed.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            Server.Start(args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "events.json"));
            Console.WriteLine("Game server on 127.0.0.1, ports 9814, 8666 and 8664");
            if (Console.ReadLine() == null && Console.IsInputRedirected)
            {
                Thread.Sleep(Timeout.Infinite);
            }
            Server.Stop();
        }
    }
}
