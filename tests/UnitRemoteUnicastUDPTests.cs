/*
 * Runs UnitRemoteUnicastUDP over the stub UDP port on loopback, checking Connect results and the
 * Messages log order.
 */
using System;
using System.Windows.Threading;
using BASE.UNUIT;
using Xunit;

public class UnitRemoteUnicastUDPTests
{
    static TargetDevice Device(string address, int portNo) =>
        new TargetDevice { Name = "dev", Address = address, PortNo = portNo };

    [Fact]
    public void ConnectClosesEarlierPortAndRefusesBadAddress()
    {
        var xUnit = new UnitRemoteUnicastUDP();
        Assert.True(xUnit.Connect(Device("127.0.0.1", 47101)));
        // Passes only if the first bind on 47101 was released, as the stub disables address reuse.
        Assert.True(xUnit.Connect(Device("127.0.0.1", 47101)));
        Assert.False(xUnit.Connect(Device("127.0.0.x", 47101)));
    }

    [Fact]
    public void SendsQueuedMessagesAndLogsWhatComesBack()
    {
        var xUnit = new UnitRemoteUnicastUDP();
        // Fails with nothing connected; the expected log lacks "> lost", so Connect must drop it.
        Assert.False(xUnit.SendMessage("lost"));
        Assert.True(xUnit.Connect(Device("127.0.0.1", 47102)));
        Assert.True(xUnit.SendMessage("a"));
        Assert.True(xUnit.SendMessage("b"));

        var xFrame = new DispatcherFrame();
        var xEnd = DateTime.Now.AddSeconds(5);
        Action xWait = null;
        xWait = () =>
        {
            // The assignment is deliberate: pumping continues until there are five entries or five
            // seconds pass. Background priority lets the posted status and receive callbacks run
            // first.
            if (xFrame.Continue = xUnit.Messages.Count < 5 && DateTime.Now < xEnd)
                Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, xWait);
        };
        xWait();
        Dispatcher.PushFrame(xFrame);
        Assert.Equal(new[] { "> a", "> b", "UDP Unicast dev open", "< a", "< b" }, xUnit.Messages);
    }
}
