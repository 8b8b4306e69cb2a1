using System;
using System.Collections.Generic;

namespace DalroVio.ArmoniaProMan.Common.Model
{
    /// <summary>
    /// A Loto memory slot holding a snapshot file (the program's snapshot extension, as the Flexa
    /// plug-in registers it; the sources give no Loto-specific one)
    /// </summary>
    public class SnapLotoSlot : LotoSlotBase
    {
        public override IEnumerable<string> SupportedExtensions => new string[1]
        {
            ".fsnap"
        };

        public SnapLotoSlot(int memoryPosition, Func<string, LotoSlotBase, bool> validator)
            : base(memoryPosition, validator)
        {
        }

        /// <summary>
        /// Parameterless constructor for serializers; -1 marks a slot with no memory position and
        /// no validator.
        /// </summary>
        private SnapLotoSlot()
            : base(-1)
        {
        }
    }
}
