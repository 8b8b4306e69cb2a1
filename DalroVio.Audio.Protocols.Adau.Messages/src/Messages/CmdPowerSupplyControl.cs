using DalroVio.Audio.Common.Adau;

namespace DalroVio.Audio.Protocols.Adau.Messages
{
    /// <summary>
    /// The command field that powers the internal power supplies on or off.
    /// </summary>
    public static class CmdPowerSupplyControl
    {
        public const uint OFFSET = Addresses.CmdPowerSupplyControlADDR;
    }
}
