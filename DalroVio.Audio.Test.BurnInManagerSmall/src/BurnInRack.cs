namespace DalroVio.Audio.Test.BurnInManagerSmall
{
    /// <summary>
    /// The burn-in rack: two semiracks sharing the shelves. Shelves 1..N/2 are in SubRackA and
    /// N/2+1..N in SubRackB; a single-shelf rack has its only shelf in SubRackA.
    /// </summary>
    public class BurnInRack
    {
        public BurnInSubRack SubRackA { get; private set; }
        public BurnInSubRack SubRackB { get; private set; }

        public int NumShelves
        {
            get { return SubRackA.Shelves.Count + SubRackB.Shelves.Count; }
        }

        public BurnInRack(int NumShelves)
        {
            int shelvesA = (NumShelves > 1) ? NumShelves / 2 : NumShelves;
            SubRackA = new BurnInSubRack(1, shelvesA);
            SubRackB = new BurnInSubRack(shelvesA + 1, NumShelves - shelvesA);
        }

        /// <summary>
        /// Unloads every shelf: no DUT and no slot pass kept.
        /// </summary>
        public void EmptyAll()
        {
            foreach (BurnInSubRack subrack in new BurnInSubRack[] { SubRackA, SubRackB })
            {
                foreach (BurnInRackShelf shelf in subrack.Shelves)
                {
                    shelf.DUT = null;
                    shelf.LastSlotPassindex = -1;
                }
            }
        }
    }
}
