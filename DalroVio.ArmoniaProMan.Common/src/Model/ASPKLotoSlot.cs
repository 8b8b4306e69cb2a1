/*
 * A loto slot type that accepts only ".pspk" files and passes its position and validator to the
 * base, while a private parameterless constructor uses position -1.
 */
using System;
using System.Collections.Generic;

namespace DalroVio.ArmoniaProMan.Common.Model
{
    public class ASPKLotoSlot : LotoSlotBase
    {
        public override IEnumerable<string> SupportedExtensions => new string[1]
        {
            ".pspk"
        };

        public ASPKLotoSlot(int memoryPosition, Func<string, LotoSlotBase, bool> validator)
            : base(memoryPosition, validator)
        {
        }

        private ASPKLotoSlot()
            : base(-1)
        {
        }
    }
}
