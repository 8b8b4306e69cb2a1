using System.ComponentModel;

namespace DalroVio.Audio.Common.KAESOP
{
    public enum AES3InputRouting
    {
        /// <summary>
        /// Values are implicit from 0 in member order.
        /// </summary>
        [Description("AES3 Rear XLR")]
        RearAES3 = 0,
        [Description("AES3 A")]
        AES3A,
        [Description("AES3 B")]
        AES3B,

        // Another version's names of the three inputs above, as DalroVio.Audio.Models.KSeries.UI's
        // InputRoutingModeMultiConverter reads them.
        AES3_Input1 = RearAES3,
        AES3_Input2 = AES3A,
        AES3_LoopThru = AES3B,

        // The AES3 channel routings DalroVio.Audio.Models.Windows.Converters's alarms converter names (values not given by the sources).
        Chan1ToChan1 = 3,
        Chan2ToChan2,
        Chan12ToChan3,

        // The AES3 inputs DalroVio.Audio.Features.GroupOverview's alarms converter names (values not given by the sources).
        DPlus,
        DMin,
        DWeight
    }
}
