using System;
using DalroVio.Entities;

namespace DalroVio.Audio.Family
{
    /// <summary>
    /// Names a DSP family, and where it matters its DSP generation, that a processing block is made
    /// for. A block made for several families carries one attribute each.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public sealed class ModelFamilyAttribute : Attribute
    {
        public DSPFamilies Family { get; }

        /// <summary>
        /// The DSP generation within the family; Unknown when the block fits every generation.
        /// </summary>
        public DspType DspType { get; }

        public ModelFamilyAttribute(DSPFamilies family) : this(family, DspType.Unknown)
        {
        }

        public ModelFamilyAttribute(DSPFamilies family, DspType dspType)
        {
            Family = family;
            DspType = dspType;
        }
    }
}
