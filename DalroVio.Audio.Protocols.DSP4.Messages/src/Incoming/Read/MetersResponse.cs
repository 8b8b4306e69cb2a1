/*
 * Turns a meters read reply into named numeric readings. Once the base class has decoded the
 * message, DecodePayload takes the first parameter collection. For each property it reads a
 * four-byte float from that collection's Data, at the offset given by the matching memory-map
 * class, and widens it to double. The properties are plain settable values with no link to each
 * other, so the order of the reads has no effect on the result.
 */
using System;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.DSP4.MemoryMap;
using DalroVio.Audio.Common.DSP4.ParameterClasses;

namespace DalroVio.Audio.Protocols.DSP4.Messages.Incoming.Read;

public class MetersResponse : BaseIncomingMessage, IDspMetersParameters
{
    /// <summary>
    /// Every reading stays at 0 when the base decode fails, because DecodePayload then returns
    /// before any assignment. Otherwise each holds a float widened to double, so it carries no more
    /// precision than the float that was read.
    /// </summary>
    public double InputSelected { get; set; }

    public double Vin { get; set; }

    public double VinHiRes { get; set; }

    public double Aux0 { get; set; }

    public double Aux1 { get; set; }

    public double VOut1 { get; set; }

    public double IOut1 { get; set; }

    public double VOut0 { get; set; }

    public double IOut0 { get; set; }


    public double VOut3 { get; set; }

    public double IOut3 { get; set; }

    public double VOut2 { get; set; }

    public double IOut2 { get; set; }

    public double Src00 { get; set; }

    public double Src01 { get; set; }

    public double Src10 { get; set; }

    public double Src11 { get; set; }

    public double PK_GR0 { get; set; }

    public double PK_GR1 { get; set; }

    public double PK_GR2 { get; set; }

    public double PK_GR3 { get; set; }

    public double PW_GR0 { get; set; }

    public double PW_GR1 { get; set; }

    public double PW_GR2 { get; set; }

    public double PW_GR3 { get; set; }

    public double LIM_GR0 { get; set; }

    public double LIM_GR1 { get; set; }

    public double LIM_GR2 { get; set; }

    public double LIM_GR3 { get; set; }

    public double AVG_PW0 { get; set; }

    public double AVG_PW1 { get; set; }

    public double AVG_PW2 { get; set; }

    public double AVG_PW3 { get; set; }

    public double PK_PW0 { get; set; }

    public double PK_PW1 { get; set; }

    public double PK_PW2 { get; set; }

    public double PK_PW3 { get; set; }

    public double HeadRoom0 { get; set; }

    public double HeadRoom1 { get; set; }

    public double HeadRoom2 { get; set; }

    public double HeadRoom3 { get; set; }

    public MetersResponse(byte[] buffer, int offset, int count) : base(buffer, offset, count)
    { }

    /// <summary>
    /// Returns false without touching any property when base.DecodePayload fails, and true after
    /// all readings are filled. decodedCount is whatever the base call reports, since nothing here
    /// changes it.
    /// </summary>
    protected override bool DecodePayload(byte[] buffer, int offset, int count, out int decodedCount)
    {
        if (base.DecodePayload(buffer, offset, count, out decodedCount))
        {
            // The explicit cast throws InvalidCastException if the first collection is of another
            // type, and a null entry ends in a NullReferenceException at the first Data read.
            var parameters = (RCPReadParametersCollection)Collections[0];

            // Each line builds a memory-map object only to get its AddressOffset, casts that
            // offset to int and reads four bytes there with BitConverter, which uses the machine's
            // byte order. For example, an AddressOffset of 8 reads bytes 8 to 11. Data must reach
            // at least four bytes past the largest offset, or BitConverter throws.
            InputSelected = BitConverter.ToSingle(parameters.Data, (int)new InputSelected().AddressOffset);
            Vin = BitConverter.ToSingle(parameters.Data, (int)new Vin().AddressOffset);
            VinHiRes = BitConverter.ToSingle(parameters.Data, (int)new VinHiRes().AddressOffset);
            Aux0 = BitConverter.ToSingle(parameters.Data, (int)new Aux0().AddressOffset);
            Aux1 = BitConverter.ToSingle(parameters.Data, (int)new Aux1().AddressOffset);
            // The output pairs are read in the order 1, 0, 3, 2. Which bytes land in which
            // property is set by each class's AddressOffset, not by the order of these lines.
            VOut1 = BitConverter.ToSingle(parameters.Data, (int)new Vout1().AddressOffset);
            IOut1 = BitConverter.ToSingle(parameters.Data, (int)new Iout1().AddressOffset);
            VOut0 = BitConverter.ToSingle(parameters.Data, (int)new Vout0().AddressOffset);
            IOut0 = BitConverter.ToSingle(parameters.Data, (int)new Iout0().AddressOffset);

            VOut3 = BitConverter.ToSingle(parameters.Data, (int)new Vout3().AddressOffset);
            IOut3 = BitConverter.ToSingle(parameters.Data, (int)new Iout3().AddressOffset);
            VOut2 = BitConverter.ToSingle(parameters.Data, (int)new Vout2().AddressOffset);
            IOut2 = BitConverter.ToSingle(parameters.Data, (int)new Iout2().AddressOffset);
            // Each property is paired by hand with a class whose name is a shortened form of it
            // (Pkgr0 feeds PK_GR0, and so on), so a new reading needs both the property and the
            // class with the right offset.
            Src00 = BitConverter.ToSingle(parameters.Data, (int)new Src00().AddressOffset);
            Src01 = BitConverter.ToSingle(parameters.Data, (int)new Src01().AddressOffset);
            Src10 = BitConverter.ToSingle(parameters.Data, (int)new Src10().AddressOffset);
            Src11 = BitConverter.ToSingle(parameters.Data, (int)new Src11().AddressOffset);
            PK_GR0 = BitConverter.ToSingle(parameters.Data, (int)new Pkgr0().AddressOffset);
            PK_GR1 = BitConverter.ToSingle(parameters.Data, (int)new Pkgr1().AddressOffset);
            PK_GR2 = BitConverter.ToSingle(parameters.Data, (int)new Pkgr2().AddressOffset);
            PK_GR3 = BitConverter.ToSingle(parameters.Data, (int)new Pkgr3().AddressOffset);
            PW_GR0 = BitConverter.ToSingle(parameters.Data, (int)new Pwgr0().AddressOffset);
            PW_GR1 = BitConverter.ToSingle(parameters.Data, (int)new Pwgr1().AddressOffset);
            PW_GR2 = BitConverter.ToSingle(parameters.Data, (int)new Pwgr2().AddressOffset);
            PW_GR3 = BitConverter.ToSingle(parameters.Data, (int)new Pwgr3().AddressOffset);
            LIM_GR0 = BitConverter.ToSingle(parameters.Data, (int)new Limgr0().AddressOffset);
            LIM_GR1 = BitConverter.ToSingle(parameters.Data, (int)new Limgr1().AddressOffset);
            LIM_GR2 = BitConverter.ToSingle(parameters.Data, (int)new Limgr2().AddressOffset);
            LIM_GR3 = BitConverter.ToSingle(parameters.Data, (int)new Limgr3().AddressOffset);

            AVG_PW0 = BitConverter.ToSingle(parameters.Data, (int)new Avgpw0().AddressOffset);
            AVG_PW1 = BitConverter.ToSingle(parameters.Data, (int)new Avgpw1().AddressOffset);
            AVG_PW2 = BitConverter.ToSingle(parameters.Data, (int)new Avgpw2().AddressOffset);
            AVG_PW3 = BitConverter.ToSingle(parameters.Data, (int)new Avgpw3().AddressOffset);
            PK_PW0 = BitConverter.ToSingle(parameters.Data, (int)new Pkpw0().AddressOffset);
            PK_PW1 = BitConverter.ToSingle(parameters.Data, (int)new Pkpw1().AddressOffset);
            PK_PW2 = BitConverter.ToSingle(parameters.Data, (int)new Pkpw2().AddressOffset);
            PK_PW3 = BitConverter.ToSingle(parameters.Data, (int)new Pkpw3().AddressOffset);
            HeadRoom0 = BitConverter.ToSingle(parameters.Data, (int)new HeadRoom0().AddressOffset);
            HeadRoom1 = BitConverter.ToSingle(parameters.Data, (int)new HeadRoom1().AddressOffset);
            HeadRoom2 = BitConverter.ToSingle(parameters.Data, (int)new HeadRoom2().AddressOffset);
            HeadRoom3 = BitConverter.ToSingle(parameters.Data, (int)new HeadRoom3().AddressOffset);

            return true;
        }

        return false;
    }
}
