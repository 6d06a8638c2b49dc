/*
 * Entry point: builds the unit described by the file named in the first argument, or
 * SendMessageTool.ini, and shows its controls in a window, or reports the file unreadable.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace SendMessageTool
{
    /// <summary>
    /// 程式進入點
    /// </summary>
    public static class App
    {
        [STAThread]
        static void Main(string[] args)
        {
            var xPath = args.Length > 0 ? args[0] : "SendMessageTool.ini";
            var xGrid = new Grid();
            if (new Units.UnitCreater().CreateUnit(xPath, xGrid) == null)
            {
                MessageBox.Show("Cannot read " + xPath);
                return;
            }
            new Application().Run(new Window { Title = "SendMessageTool", Content = xGrid });
        }
    }
}
