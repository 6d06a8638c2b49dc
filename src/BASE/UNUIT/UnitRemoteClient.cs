/*
 * Adds to UnitRemoteBase a queued UTF-8 sender and logging of port traffic. SendMessage writes
 * through _portCurrentController, while OpenPort and ClosePort act on the controller held in a
 * PortInfo. The two On methods turn received bytes and open or closed changes into Messages lines.
 */
using System.Collections.Generic;
using System.Text;
using System.Windows.Threading;
using MELDARIA.SDS.PortController;

namespace BASE.UNUIT
{
    /// <summary>
    /// 從端為用戶端通訊
    /// </summary>
    public abstract class UnitRemoteClient : UnitRemoteBase
    {
        /// <summary>
        /// 通訊端資訊
        /// </summary>
        protected class PortInfo
        {
            public IPortController portController;
            public TargetDevice device;
        }
        protected PortInfo _portInfo = new PortInfo();
        protected IPortController _portCurrentController;
        protected Dispatcher _callbackDispatcher;
        readonly Queue<string> _sendMessages = new Queue<string>();

        protected void SetAppDispatcher(Dispatcher appDispatcher)
        {
            _callbackDispatcher = appDispatcher;
        }
        protected bool OpenPort(PortInfo portInfo)
        {
            return portInfo.portController.Open();
        }
        protected void ClosePort(PortInfo portInfo)
        {
            portInfo.portController.Close();
            // Only the PortInfo reference is cleared; _portCurrentController is left as it is.
            portInfo.portController = null;
        }
        protected void ClearSendMessage()
        {
            _sendMessages.Clear();
        }
        /// <summary>
        /// Messages leave in order from the head of the queue. The first one the port refuses, or
        /// any while no controller is set, stays queued with those behind it and is retried on the
        /// next call. So a message sent before connecting goes out first later unless
        /// ClearSendMessage runs.
        /// </summary>
        public override bool SendMessage(string message)
        {
            _sendMessages.Enqueue(message);
            while (_sendMessages.Count > 0 && _portCurrentController != null
                && _portCurrentController.Send(Encoding.UTF8.GetBytes(_sendMessages.Peek())))
            {
                Messages.Add("> " + _sendMessages.Dequeue());
            }
            return _sendMessages.Count == 0;
        }
        protected void OnPortDataReceived(byte[] data)
        {
            Messages.Add("< " + Encoding.UTF8.GetString(data));
        }
        protected void OnPortStatusChanged(bool isOpen)
        {
            Messages.Add(_namePortType + " " + _deviceName + (isOpen ? " open" : " closed"));
        }
    }
}
