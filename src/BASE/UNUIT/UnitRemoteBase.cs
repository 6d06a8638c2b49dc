/*
 * Abstract base for a remote unit. Initialize reads the target device from a file and builds a WPF
 * panel whose Connect and Send buttons call the abstract Connect and SendMessage. The panel's list
 * box is bound to the Messages log that subclasses write to.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows.Controls;

namespace BASE.UNUIT
{
    /// <summary>
    /// 從端模塊
    /// </summary>
    public abstract class UnitRemoteBase
    {
        /// <summary>
        /// Read by UnitRemoteClient for the port open and closed log line.
        /// </summary>
        protected string _namePortType;
        protected string _deviceName;

        /// <summary>
        /// 訊息紀錄
        /// </summary>
        public ObservableCollection<string> Messages { get; } = new ObservableCollection<string>();
        /// <summary>
        /// 連接設置
        /// </summary>
        public abstract bool Connect(TargetDevice device);
        /// <summary>
        /// 傳送訊息，傳回是否已無待傳訊息
        /// </summary>
        public abstract bool SendMessage(string message);
        /// <summary>
        /// 讀取目標裝置並建立控鍵
        /// </summary>
        public bool Initialize(string pathFileName, Grid gridController)
        {
            TargetDevice xDevice;
            try
            {
                var xLines = File.ReadAllLines(pathFileName);
                xDevice = new TargetDevice { Name = xLines[0], Address = xLines[1], PortNo = int.Parse(xLines[2]) };
            }
            catch (Exception)
            {
                return false;
            }
            var xConnect = new Button { Content = "Connect" };
            xConnect.Click += (s, e) => Connect(xDevice);
            var xText = new TextBox();
            var xSend = new Button { Content = "Send" };
            xSend.Click += (s, e) => SendMessage(xText.Text);
            var xPanel = new DockPanel();
            foreach (var xTop in new Control[] { xConnect, xText, xSend })
            {
                DockPanel.SetDock(xTop, Dock.Top);
                xPanel.Children.Add(xTop);
            }
            // Added last and left undocked, so it fills the remaining space, and the observable
            // collection keeps it in step with Messages.
            xPanel.Children.Add(new ListBox { ItemsSource = Messages });
            gridController.Children.Add(xPanel);
            return true;
        }
    }
}
