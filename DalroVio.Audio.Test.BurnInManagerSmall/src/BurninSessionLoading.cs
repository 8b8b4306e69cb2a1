using System;

namespace DalroVio.Audio.Test.BurnInManagerSmall
{
    /// <summary>
    /// What the rack holds, saved to the last-rack-session file so a restarted station can reload
    /// it: per shelf (0-based over the whole rack) the DUT identifiers and the last slot pass.
    /// </summary>
    [Serializable]
    public class BurninSessionLoading
    {
        public string[] PF = new string[BurnInManager.MAX_SHELVES];
        public string[] Serial = new string[BurnInManager.MAX_SHELVES];
        public string[] OEMSerialNumber = new string[BurnInManager.MAX_SHELVES];
        public string[] MAC = new string[BurnInManager.MAX_SHELVES];
        public string[] WIFIMAC = new string[BurnInManager.MAX_SHELVES];
        public string[] MSN = new string[BurnInManager.MAX_SHELVES];
        public string[] LastSlotPass = new string[BurnInManager.MAX_SHELVES];
    }
}
