using System;

namespace DalroVio.Audio.Test.BurnInManagerSmall
{
    /// <summary>
    /// How many times each rack connector was plugged, saved to the connections counter file so
    /// worn cables can be told. Single connectors have one entry a shelf, paired ones two.
    /// </summary>
    [Serializable]
    public class RackConnectionsCounter
    {
        public int[] AnalogInput = new int[BurnInManager.MAX_SHELVES];
        public int[] AnalogOutput = new int[2 * BurnInManager.MAX_SHELVES];
        public int[] AES3Input = new int[BurnInManager.MAX_SHELVES];
        public int[] EthernetFront = new int[2 * BurnInManager.MAX_SHELVES];
        public int[] EthernetRear = new int[2 * BurnInManager.MAX_SHELVES];
        public int[] Gigabit = new int[2 * BurnInManager.MAX_SHELVES];
        public int[] RS485 = new int[BurnInManager.MAX_SHELVES];
    }
}
