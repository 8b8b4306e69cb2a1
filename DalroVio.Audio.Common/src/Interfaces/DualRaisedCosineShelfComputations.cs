namespace DalroVio.Audio.Common.Interfaces
{
    public interface ISupportOnOff
    {
        DalroVio.Entities.Components.Base.RemoteableComponent<bool> SupportOnOff { get; }
        bool CanOnOff { get; }
    }

    public interface ISupportRemoveCustomFIR
    {
        /// <summary>
        /// The default value is compiled into each caller, so changing it only affects callers once
        /// they are rebuilt.
        /// </summary>
        void RemoveCustomFIR(bool isPreOutputEqualizer = false);
    }
}

namespace DalroVio.Audio.Common.Filters
{
    /// <summary>
    /// Contains restrictions for the pivot type enum.
    /// </summary>
    public enum PivotType : byte
    {
        [System.ComponentModel.Description("Horizontal")]
        Horizontal = 0,
        [System.ComponentModel.Description("Vertical")]
        Vertical = 1,
        [System.ComponentModel.Description("Special 1")]
        Special1 = 2,
        [System.ComponentModel.Description("Free")]
        Free = 3,
        /// <summary>
        /// Special2 comes after Free with value 4; the numbers are fixed, so do not renumber them
        /// to match display order.
        /// </summary>
        [System.ComponentModel.Description("Special 2")]
        Special2 = 4,
    }

    /// <summary>
    /// Contains restrictions for the boolean shelf enum flag.
    /// </summary>
    public enum RaisedCosineShelfType : byte
    {
        /// <summary>
        /// Low is 1 and High is 0, not declaration order; stored or sent byte values depend on
        /// this.
        /// </summary>
        [System.ComponentModel.Description("Low-shelf")]
        Low = 1,
        [System.ComponentModel.Description("High-shelf")]
        High = 0
    }

    /// <summary>
    /// Contains restrictions for the sampling rate.
    /// </summary>
    public enum SamplingRate : uint
    {
        /// <summary>
        /// 96 kHz is 0, so a zero-initialised value means 96 kHz.
        /// </summary>
        At96kHz = 0,
        At48kHz = 1
    }
}
