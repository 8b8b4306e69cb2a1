/*
 * Defines commands that name a MainBaseArea of the device memory map: one read command that
 * carries only the area, and a family of write commands that pair the area with a typed value. The
 * generic write base stores both through its constructor and exposes the value untyped through
 * IBaseSetCommand. Code holding any write command can therefore get its area through
 * IRawAreaCommand and its value as object without knowing T. Each concrete subclass only fixes T
 * to one payload type and forwards to the base constructor.
 */
using System.Net;
using System.Net.NetworkInformation;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Flexa.Mezzo.Interfaces;
using DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Flexa.Mezzo.Commands
{
    /// <summary>
    /// Carries no value: the area alone says what to read, and it is fixed at construction.
    /// </summary>
    public class ReadRawAreaCommand : Command, IRawAreaCommand
    {
        public MainBaseArea Area { get; }

        public ReadRawAreaCommand(MainBaseArea area)
        {
            Area = area;
        }
    }

    /// <summary>
    /// Value comes from Command&lt;T&gt;. Assigning it in the constructor means a command is
    /// complete once built, with no later setup call.
    /// </summary>
    public abstract class WriteRawAreaCommand<T> : Command<T>, IBaseSetCommand, IRawAreaCommand
    {
        /// <summary>
        /// This explicit implementation boxes a value-type T, so callers of the interface see
        /// object rather than T.
        /// </summary>
        object IBaseSetCommand.Value => Value;

        public MainBaseArea Area { get; }

        public WriteRawAreaCommand(T value, MainBaseArea area)
        {
            Value = value;
            Area = area;
        }
    }

    /// <summary>
    /// Each subclass below adds no members; its type alone records which payload type the write
    /// carries.
    /// </summary>
    public class WriteRawBoolArea : WriteRawAreaCommand<bool>
    {
        public WriteRawBoolArea(bool value, MainBaseArea area) : base(value, area)
        {
        }
    }

    public class WriteRawByteArea : WriteRawAreaCommand<byte>
    {
        public WriteRawByteArea(byte value, MainBaseArea area) : base(value, area)
        {
        }
    }

    public class WriteRawByteArrayArea : WriteRawAreaCommand<byte[]>
    {
        public WriteRawByteArrayArea(byte[] value, MainBaseArea area) : base(value, area)
        {
        }
    }

    public class WriteRawCharArea : WriteRawAreaCommand<char>
    {
        public WriteRawCharArea(char value, MainBaseArea area) : base(value, area)
        {
        }
    }

    public class WriteRawDoubleArea : WriteRawAreaCommand<double>
    {
        public WriteRawDoubleArea(double value, MainBaseArea area) : base(value, area)
        {
        }
    }

    public class WriteRawFloatArea : WriteRawAreaCommand<float>
    {
        public WriteRawFloatArea(float value, MainBaseArea area) : base(value, area)
        {
        }
    }

    public class WriteRawFloatArrayArea : WriteRawAreaCommand<float[]>
    {
        public WriteRawFloatArrayArea(float[] value, MainBaseArea area) : base(value, area)
        {
        }
    }

    public class WriteRawInt16Area : WriteRawAreaCommand<short>
    {
        public WriteRawInt16Area(short value, MainBaseArea area) : base(value, area)
        {
        }
    }

    public class WriteRawInt32Area : WriteRawAreaCommand<int>
    {
        public WriteRawInt32Area(int value, MainBaseArea area) : base(value, area)
        {
        }
    }

    public class WriteRawIPAddressArea : WriteRawAreaCommand<IPAddress>
    {
        public WriteRawIPAddressArea(IPAddress value, MainBaseArea area) : base(value, area)
        {
        }
    }

    public class WriteRawPhysicalAddressArea : WriteRawAreaCommand<PhysicalAddress>
    {
        public WriteRawPhysicalAddressArea(PhysicalAddress value, MainBaseArea area) : base(value, area)
        {
        }
    }

    public class WriteRawSByteArea : WriteRawAreaCommand<sbyte>
    {
        public WriteRawSByteArea(sbyte value, MainBaseArea area) : base(value, area)
        {
        }
    }

    public class WriteRawStringArea : WriteRawAreaCommand<string>
    {
        public WriteRawStringArea(string value, MainBaseArea area) : base(value, area)
        {
        }
    }

    public class WriteRawUInt16Area : WriteRawAreaCommand<ushort>
    {
        public WriteRawUInt16Area(ushort value, MainBaseArea area) : base(value, area)
        {
        }
    }

    public class WriteRawUInt32Area : WriteRawAreaCommand<uint>
    {
        public WriteRawUInt32Area(uint value, MainBaseArea area) : base(value, area)
        {
        }
    }
}
