using System;
using System.Collections.Generic;

namespace DalroVio.ArmoniaProMan.Common.Model
{
    /// <summary>
    /// A Loto memory slot holding a PAM file
    /// </summary>
    public class PamLotoSlot : LotoSlotBase
    {
        public override IEnumerable<string> SupportedExtensions => new string[1]
        {
            PAM_SUFFIX
        };

        public PamLotoSlot(int memoryPosition, Func<string, LotoSlotBase, bool> validator)
            : base(memoryPosition, validator)
        {
        }

        /// <summary>
        /// Parameterless constructor for serializers; -1 marks a slot with no memory position and
        /// no validator.
        /// </summary>
        private PamLotoSlot()
            : base(-1)
        {
        }
    }
}
