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
        AES3B
    }
}
