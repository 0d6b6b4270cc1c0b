// Stand-in for the tool's runtime controller (RT): a console program hosting its services.
using System;
using System.Configuration;
using System.IO;
using System.Threading;

namespace RtController
{
    public static class Program
    {
        /// <summary>
        /// Listens on the port of the first argument, else of the "RtPort" setting, until Ctrl+C.
        /// </summary>
        public static void Main(string[] args)
        {
            int port = int.Parse(args.Length > 0 ? args[0] : ConfigurationManager.AppSettings["RtPort"]);
            var server = new RtServer(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data"));
            server.Start(port);
            Console.WriteLine("RT stand-in listening on net.tcp://127.0.0.1:{0}/", port);
            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            stop.WaitOne();
            server.Stop();
        }
    }
}
