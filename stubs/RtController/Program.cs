// Stand-in for the tool's runtime controller (RT): a console program hosting its services.
using System;
using System.Configuration;
using System.IO;
using System.Threading;
using Torrozo.Core.RT.Event;
using Torrozo.Hestia.Common;

namespace RtController
{
    public static class Program
    {
        /// <summary>
        /// Listens on the port of the first argument, else of the "RtPort" setting, until Ctrl+C,
        /// sending the events that the console's lines name.
        /// </summary>
        public static void Main(string[] args)
        {
            int port = int.Parse(args.Length > 0 ? args[0] : ConfigurationManager.AppSettings["RtPort"]);
            var server = new RtServer(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data"));
            server.Start(port);
            Console.WriteLine("RT stand-in listening on net.tcp://127.0.0.1:{0}/", port);
            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            new Thread(() => ReadEvents(server.Service)) { IsBackground = true }.Start();
            stop.WaitOne();
            server.Stop();
        }

        /// <summary>
        /// Each line "alarm|stick|message|dialog text" sends the top bar's recipe alarm, stick alarm,
        /// message or dialog event with the text to every client, until the input ends.
        /// </summary>
        private static void ReadEvents(RtService service)
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] parts = line.Trim().Split(new[] { ' ' }, 2);
                string text = parts.Length > 1 ? parts[1] : "";
                switch (parts[0])
                {
                    case "alarm":
                        service.SendEvent(text, EventLevel.Error, EventType.Physical, EventEnum.RECIPE_FUNCIONAL_STOP.ToString());
                        break;
                    case "stick":
                        service.SendEvent(text, EventLevel.Error, EventType.Physical, EventEnum.USR_LOADERROBOTARM_STICK_SLIP.ToString());
                        break;
                    case "message":
                        service.SendEvent(text, EventLevel.Info, EventType.ToUIMessage);
                        break;
                    case "dialog":
                        service.SendEvent(text, EventLevel.Info, EventType.RecipeExec);
                        break;
                    default:
                        Console.WriteLine("Lines: alarm|stick|message|dialog <text>");
                        break;
                }
            }
        }
    }
}
