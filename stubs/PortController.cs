// Stand-in for the MELDARIA.SDS.PortController port library: the members called here, on System.Net.Sockets.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace MELDARIA.SDS.PortController
{
    public interface IPortController
    {
        bool Open();
        void Close();
        bool Send(byte[] data);
        void SetDispatcher(Dispatcher dispatcher);
    }
}

namespace MELDARIA.SDS.PortController.SockPort
{
    public class SocketPortConfig
    {
        public enum SocketPortType { UdpSocketClientType }
        public string PortTitle;
        public SocketPortType PortType;
        public int ServerPortNumber;
        public IPEndPoint ClientEndPoint = new IPEndPoint(IPAddress.Any, 0);
    }

    public class UdpPort : IPortController
    {
        readonly SocketPortConfig _config;
        UdpClient _client;
        Dispatcher _dispatcher;
        public Action<byte[]> DataHandler;
        public Action<bool> StatusHandler;

        public UdpPort(SocketPortConfig config) { _config = config; }
        public void SetDispatcher(Dispatcher dispatcher) { _dispatcher = dispatcher; }
        public bool Open()
        {
            var xClient = new UdpClient();
            try
            {
                xClient.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, false);
                xClient.Client.Bind(new IPEndPoint(IPAddress.Any, _config.ServerPortNumber));
            }
            catch (SocketException) { xClient.Close(); return false; }
            _client = xClient;
            Task.Run(() =>
            {
                for (IPEndPoint xFrom = null; ;)
                {
                    try { Post(DataHandler, xClient.Receive(ref xFrom)); }
                    catch (SocketException) { }
                    catch (ObjectDisposedException) { return; }
                }
            });
            Post(StatusHandler, true);
            return true;
        }
        public void Close()
        {
            if (_client == null) return;
            _client.Close();
            _client = null;
            Post(StatusHandler, false);
        }
        public bool Send(byte[] data)
        {
            try { return _client != null && _client.Send(data, data.Length, _config.ClientEndPoint) == data.Length; }
            catch (SocketException) { return false; }
        }
        void Post<T>(Action<T> handler, T value)
        {
            _dispatcher.BeginInvoke(DispatcherPriority.Normal, handler, value);
        }
    }
}

namespace MELDARIA.SDS.PortController.Sample
{
    using SockPort;

    public class UdpPortBuilder
    {
        UdpPort _port;

        public IPortController CreatePort(SocketPortConfig config) { return _port = new UdpPort(config); }
        public void AttachProcess(Action<byte[]> dataHandler, Action<bool> statusHandler)
        {
            _port.DataHandler = dataHandler;
            _port.StatusHandler = statusHandler;
        }
    }
}
