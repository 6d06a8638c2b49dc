/*
 * Builds a remote unit from a parameter file and a Grid. The unit is always a UDP unicast unit,
 * and the method returns null when its initialisation fails.
 */
using System.Windows.Controls;

namespace SendMessageTool.Units
{
    /// <summary>
    /// 模塊工場
    /// </summary>
    public class UnitCreater
    {
        /// <summary>
        /// 初始化
        /// </summary>
        public UnitCreater()
        {
        }
        /// <summary>
        /// 建立模塊
        /// </summary>
        /// <param name="pathFileName">參數路徑檔名</param>
        /// <param name="gridController">參數控鍵</param>
        /// <returns>模塊</returns>
        public BASE.UNUIT.UnitRemoteBase CreateUnit(string pathFileName, Grid gridController)
        {
            var xRet_Unit = new BASE.UNUIT.UnitRemoteUnicastUDP();

            if (xRet_Unit != null)
            {
                // When Initialize fails, the half-built unit is discarded and callers receive
                // null.
                if (xRet_Unit.Initialize(pathFileName, gridController) == false)
                {
                    xRet_Unit = null;
                }
            }

            return xRet_Unit;
        }
    }
}
