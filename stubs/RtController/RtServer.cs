// Stand-in for the tool's runtime controller (RT): hosts its services.
using System;
using System.IO;
using System.ServiceModel;
using Torrozo.Hestia.Common.Interface;

namespace RtController
{
    /// <summary>
    /// Hosts the stand-in's services on net.tcp://127.0.0.1:port/&lt;ServiceName&gt;, the addresses
    /// that the program's App.config names.
    /// </summary>
    public class RtServer
    {
        private ServiceHost _host;

        public RtState State { get; private set; }

        public RtService Service { get; private set; }

        public RtServer(string dataFolder)
        {
            State = new RtState(Path.Combine(dataFolder, "State.xml"));
            State.LoadRecipes(dataFolder);
            Service = new RtService(State);
        }

        public void Start(int port)
        {
            var binding = new NetTcpBinding(SecurityMode.None)
            {
                MaxReceivedMessageSize = 64 * 1024 * 1024,
            };
            binding.ReaderQuotas.MaxStringContentLength = 64 * 1024 * 1024;
            binding.ReaderQuotas.MaxArrayLength = 64 * 1024 * 1024;
            _host = new ServiceHost(Service);
            foreach (var contract in typeof(RtService).GetInterfaces())
                KnownTypes.AddTo(_host.AddServiceEndpoint(contract, binding, string.Format("net.tcp://127.0.0.1:{0}/{1}", port, contract.Name.Substring(1))).Contract);
            _host.Open();
            // One call of its own before any client's: under Mono, first calls that come at once
            // race to open the service's single instance, and the losers hang.
            var factory = new ChannelFactory<IQueryDataService>(binding, string.Format("net.tcp://127.0.0.1:{0}/QueryDataService", port));
            factory.CreateChannel().GetConfigFileContent("");
            factory.Close();
        }

        public void Stop()
        {
            try
            {
                _host.Close(TimeSpan.FromSeconds(2));
            }
            catch (Exception)
            {
                _host.Abort();
            }
            if (Directory.Exists(State.RecipeFolder))
                Directory.Delete(State.RecipeFolder, true);
        }
    }
}
