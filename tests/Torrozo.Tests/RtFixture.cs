using System;
using System.IO;
using System.Linq;
using System.Threading;
using RtController;
using Torrozo.Jet.UI;
using Xunit;

namespace Torrozo.Tests
{
    /// <summary>
    /// The RT stand-in on the port of this project's App.config, with the program connected to it.
    /// </summary>
    public class RtFixture : IDisposable
    {
        public const int Port = 8771;

        public RtServer Server { get; private set; }

        public RtFixture()
        {
            // The program and the stand-in share this process's thread pool, and both block pool
            // threads in calls to each other; enough threads at once keep a call from waiting for
            // the pool to grow.
            ThreadPool.SetMinThreads(32, 32);
            Start();
            UiApplication.Instance.Initialize();
        }

        public void Start()
        {
            Server = new RtServer(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data"));
            Server.Start(Port);
        }

        public void Dispose()
        {
            UiApplication.Instance.Terminate();
            Server.Stop();
        }

        /// <summary>
        /// Waits up to five seconds for the condition.
        /// </summary>
        public static bool WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 100 && !condition(); i++)
                Thread.Sleep(50);
            return condition();
        }

        public static bool HasEvent(string text)
        {
            return WaitFor(() => UiApplication.Instance.EV.Events.Any(e => e.Description == text));
        }
    }

    [CollectionDefinition("RT")]
    public class RtCollection : ICollectionFixture<RtFixture>
    {
    }
}
