/*
 * Connects to a remote device as a UDP unicast client. Connect builds a SocketPortConfig from the
 * TargetDevice's name, address and port. CreatePort then closes any controller already held in the
 * shared _portInfo, builds a new one through UdpPortBuilder, attaches the data and status
 * handlers, and sets the callback dispatcher. Connect opens the port only after that. Both methods
 * report failure as false and do not let exceptions escape.
 */
using System;
using System.Windows.Threading;
using MELDARIA.SDS.PortController;
using MELDARIA.SDS.PortController.SockPort;
using MELDARIA.SDS.PortController.Sample;

namespace BASE.UNUIT
{
    /// <summary>
    /// 從端為UDP單播通訊
    /// </summary>
    public class UnitRemoteUnicastUDP : UnitRemoteClient
    {
        readonly string c_PortTypeName = "UDP Unicast";

        /// <summary>
        /// 初始化
        /// </summary>
        public UnitRemoteUnicastUDP() : base()
        {
            // Replaces the base class's port type name so the unit reports itself as UDP Unicast.
            _namePortType = c_PortTypeName;
        }
        /// <summary>
        /// 終結者
        /// </summary>
        ~UnitRemoteUnicastUDP()
        {
        }
        /// <summary>
        /// 建立通訊端
        /// </summary>
        /// <param name="portConfig">通訊端配置</param>
        /// <param name="appDispatcher">回呼執行緒</param>
        /// <returns>建立是否成功</returns>
        protected bool CreatePort(SocketPortConfig portConfig, Dispatcher appDispatcher)
        {
            bool xRet_IsSuccess = false;
            try
            {
                if (_portInfo.portController != null)
                {
                    // Closes any existing controller before it is overwritten, so calling Connect
                    // again does not leave the old port open.
                    ClosePort(_portInfo);
                }
                var xPortBuilder = new UdpPortBuilder();
                _portInfo.portController = xPortBuilder.CreatePort(portConfig);
                if (_portInfo.portController != null)
                {
                    // SetAppDispatcher runs before _callbackDispatcher is handed to the new
                    // controller.
                    SetAppDispatcher(appDispatcher);
                    xPortBuilder.AttachProcess(OnPortDataReceived, OnPortStatusChanged);
                    _portInfo.portController.SetDispatcher(_callbackDispatcher);
                    // _portCurrentController is updated only when a controller was actually built.
                    _portCurrentController = _portInfo.portController;
                    xRet_IsSuccess = true;
                }
            }
            catch (Exception)
            {
                xRet_IsSuccess = false;
            }
            return xRet_IsSuccess;
        }
        /// <summary>
        /// 連接設置
        /// </summary>
        /// <param name="device">目標裝置</param>
        /// <returns>連接是否成功</returns>
        public override bool Connect(TargetDevice device)
        {
            bool xRet_IsSuccess = false;
            try
            {
                var xPortConfig = new SocketPortConfig();
                xPortConfig.PortTitle = device.Name;
                // The same device.PortNo fills both ServerPortNumber and the client endpoint port.
                xPortConfig.PortType = SocketPortConfig.SocketPortType.UdpSocketClientType;
                xPortConfig.ServerPortNumber = device.PortNo;
                // IPAddress.Parse throws on text that is not an IP address, and the catch below
                // turns that into a false result.
                xPortConfig.ClientEndPoint.Address = System.Net.IPAddress.Parse(device.Address);
                xPortConfig.ClientEndPoint.Port = device.PortNo;
                _deviceName = device.Name;

                // Dispatcher.CurrentDispatcher is the dispatcher of the thread that calls Connect.
                if (CreatePort(xPortConfig, Dispatcher.CurrentDispatcher))
                {
                    _portInfo.device = device;
                    ClearSendMessage();
                    // The device is recorded and pending messages are cleared before opening, so
                    // Connect's result is OpenPort's result.
                    xRet_IsSuccess = OpenPort(_portInfo);
                }
            }
            catch (Exception)
            {
                xRet_IsSuccess = false;
            }
            return xRet_IsSuccess;
        }
    }
}
