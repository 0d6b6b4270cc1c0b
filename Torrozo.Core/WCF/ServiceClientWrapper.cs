using System;
using System.Configuration;
using System.ServiceModel;
using Torrozo.Core.RT.Log;
using Torrozo.Hestia.Common.Interface;

namespace Torrozo.Core.WCF
{
    /// <summary>
    /// Base of the service clients. The channel is made from the endpoint of that name in the
    /// program's config, at the port of the "RtPort" setting; a failed call is logged and drops
    /// the channel, so the next call makes a new one.
    /// </summary>
    public class ServiceClientWrapper<TService> where TService : class
    {
        private readonly string _endpointConfigurationName;
        private readonly string _serviceName;
        private readonly object _callback;
        private ChannelFactory<TService> _factory;
        private TService _channel;
        private readonly object _locker = new object();

        public ServiceClientWrapper(string endpointConfigurationName, string serviceName)
            : this(null, endpointConfigurationName, serviceName)
        {
        }

        /// <summary>
        /// For a duplex service: the callback object receives what the service sends back.
        /// </summary>
        protected ServiceClientWrapper(object callback, string endpointConfigurationName, string serviceName)
        {
            _callback = callback;
            _endpointConfigurationName = endpointConfigurationName;
            _serviceName = serviceName;
        }

        protected void Invoke(Action<TService> call)
        {
            lock (_locker)
            {
                try
                {
                    if (_channel == null)
                    {
                        _factory = _callback == null
                            ? new ChannelFactory<TService>(_endpointConfigurationName)
                            : new DuplexChannelFactory<TService>(new InstanceContext(_callback), _endpointConfigurationName);
                        string port = ConfigurationManager.AppSettings["RtPort"];
                        if (!string.IsNullOrEmpty(port))
                        {
                            var address = new UriBuilder(_factory.Endpoint.Address.Uri) { Port = int.Parse(port) };
                            _factory.Endpoint.Address = new EndpointAddress(address.Uri);
                        }
                        KnownTypes.AddTo(_factory.Endpoint.Contract);
                        _channel = _factory.CreateChannel();
                    }
                    call(_channel);
                }
                catch (Exception ex)
                {
                    LOG.Error(string.Format("{0} call failed: {1}", _serviceName, ex.Message));
                    Close();
                }
            }
        }

        /// <summary>
        /// Drops the channel; the next call makes a new one.
        /// </summary>
        public void Close()
        {
            lock (_locker)
            {
                var channel = _channel as ICommunicationObject;
                _channel = null;
                if (channel != null)
                    channel.Abort();
                if (_factory != null)
                    _factory.Abort();
                _factory = null;
            }
        }
    }
}
