using System.Collections.Generic;

namespace DalroVio.Audio.Test.BurnInManagerSmall
{
    /// <summary>
    /// Half of the burn-in rack (semirack A or B): the shelves it holds, in index order.
    /// </summary>
    public class BurnInSubRack
    {
        public List<BurnInRackShelf> Shelves { get; private set; }

        /// <summary>
        /// Creates NumShelves shelves numbered from FirstShelfIndex on.
        /// </summary>
        public BurnInSubRack(int FirstShelfIndex, int NumShelves)
        {
            Shelves = new List<BurnInRackShelf>();
            for (int i = 0; i < NumShelves; i++)
                Shelves.Add(new BurnInRackShelf(FirstShelfIndex + i));
        }
    }
}
