/*
 * Name, address and port number of the device a unit connects to.
 */
namespace BASE.UNUIT
{
    /// <summary>
    /// 目標裝置
    /// </summary>
    public class TargetDevice
    {
        public string Name;
        public string Address;
        public int PortNo;
    }
}
