using System;
using DalroVio.Audio.Test.BurnInTypes;

namespace DalroVio.Audio.Test.BurnInManagerSmall
{
    /// <summary>
    /// One shelf position of the burn-in rack: its 1-based index over the whole rack, the barcode
    /// stuck on it (the shelf ID the operator scans, "S" and the two-digit index), the DUT loaded
    /// on it and the last slot pass the DUT completed (-1 for none, so a reload restarts it).
    /// </summary>
    [Serializable]
    public class BurnInRackShelf
    {
        public int Index { get; set; }
        public string BarCode { get; set; }
        public DUT DUT { get; set; }
        public int LastSlotPassindex { get; set; }

        public BurnInRackShelf()
        {
            BarCode = "";
            LastSlotPassindex = -1;
        }

        public BurnInRackShelf(int ShelfIndex)
        {
            Index = ShelfIndex;
            BarCode = "S" + ShelfIndex.ToString("00");
            LastSlotPassindex = -1;
        }
    }
}
