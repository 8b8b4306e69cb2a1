using System;

namespace DalroVio.Audio.Common.Flexa.Enums
{
    /// <summary>
    /// Option bits of a way's auto setup ("flexa.ways.N.autosetup.parameters.flag", 32 bits on
    /// the device); the device defines the bits, the program passes them through.
    /// </summary>
    [Flags]
    public enum AutoSetupParameterFlag : uint
    {
    }
}
