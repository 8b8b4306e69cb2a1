using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace DalroVio.Audio.Test.PBus
{
    public enum mezzoFaultDescription
    {
        Mzo_NoFault = 0,
        Mzo_HWGoodT,
        Mzo_PGoodPOn,
        Mzo_CtrlVer,
        Mzo_RailsPOn,
        Mzo_RailsOverV,
        Mzo_RailsUnderV,
        Mzo_OutDC,
        Mzo_FanBroken,
        Mzo_FanShort,
        Mzo_FanStuck,
        Mzo_Software,
        Mzo_MainBoardVer,
        Mzo_PGoodMon,
        Mzo_FuseBlown,
        Mzo_PsuTemp,
        Mzo_HiFreq,
        Mzo_Model,
        Mzo_OverCurrPOn
    };

    public struct MezzoInfo
    {
        public String Model;
        public String SerialNumber;
        public String ManufacturerID;
        public String ManufacturerModel;
        public String ManufacturerSerialNumber;
        public String FWInfo;
    }

    public struct MezzoInfoRW
    {
        public String NickName;
        public String Client;

    }

    /// <summary>
    /// Holds basic network status infos
    /// </summary>
    public struct MezzoNetInfos
    {
        // IP address
        public String IPAddress;
        // Subnet mask
        public String NetMask;
        // Default getway
        public String DefaultGetway;
        // DNS address
        public String DNS;
        // MAC address
        public String MACAddress;
    }

    public struct MezzoNetSettings
    {
        // Address mode
        public String AddressMode;
        // IP address
        public String IPAddress;
        // Subnet mask
        public String NetMask;
        // Default getway
        public String Getway;
        // DNS address
        public String DNS;
    }

    #region COMMAND CLASSES

    /// <summary>
    /// Get last CRC response
    /// </summary>
    public class PBusWFSCmd_CRC : PBusCmd
    {
        /// <summary>
        /// Get CRC command
        /// </summary>
        public PBusWFSCmd_CRC() : base()
        {
            // Reads back the two-byte CRC from the same address the reset constructor writes to,
            // so both share address 0x4D4.
            setOpCode(OpCodes.PBusRead);
            setAddr(0x4D4);
            setSize(0x2);
        }
        /// <summary>
        /// Reset CRC command
        /// </summary>
        /// <param name="sizeofFW">Size of binary</param>
        public PBusWFSCmd_CRC(uint sizeofFW)
            : base()
        {
            // Here the size field carries the firmware length rather than a payload length, and no
            // payload is attached.
            setOpCode(OpCodes.PBusCrc);
            setAddr(0x4D4);
            setSize(sizeofFW);
        }

        /// <summary>
        /// Wraps a received generic command so its payload can be decoded. Opcode, address, size
        /// and payload are all taken from the reply, so GetCRC checks the copied opcode, not the
        /// one this class would build.
        /// </summary>
        public PBusWFSCmd_CRC(ref PBusCmd other)
            : base()
        {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            setPayload(other.payload());
        }

        /// <summary>
        /// Get data
        /// </summary>
        /// <param name="crc"></param>
        /// <returns></returns>
        public bool GetCRC(ref String crc)
        {
            // A reply to the reset form carries the CRC opcode, so only a read reply is decoded.
            if (OpCodes.PBusRead != opcode())
            {
                crc = "";
                return false;
            }
            if (2 != payload().Count())
            {
                crc = "";
                return false;
            }

            // The two payload bytes are returned as two ASCII characters, not as a number, and
            // trailing zero bytes are not trimmed here.
            crc = System.Text.Encoding.ASCII.GetString(payload());
            return true;
        }
    }
 

    /// <summary>
    /// Write/Read of float value
    /// </summary>
    public class PBusWFSCmd_MeterFloat : PBusCmd
    {
        /// <summary>
        /// Read foat request
        /// </summary>
        /// <param name="type">Typ of float value</param>
        public PBusWFSCmd_MeterFloat(wfsTypeOfMeas type)
            : base()
        {
            setOpCode(OpCodes.PBusRead);
            setAddr((uint)type);
            setSize(0x4);
        }

        /// <summary>
        /// Read float request
        /// </summary>
        /// <param name="type">Typ of float value</param>
        /// <param name="channel">Defines the channel</param>
        /// <param name="forceRead">NOT USED</param>
        public PBusWFSCmd_MeterFloat(wfsTypeOfMeas type, UInt32 channel, bool forceRead) : base()
        {
            setOpCode(OpCodes.PBusRead);
            // Each channel is 0x10000 above the base measurement address, e.g. channel 2 of a type
            // at 0x100 gives 0x20100. A channel of 0x10000 or more overflows the uint and wraps
            // round.
            setAddr((uint)type + (channel * 0x10000));
            setSize(0x4);
        }


        /// <summary>
        /// Write float request
        /// </summary>
        /// <param name="type">Typ of float value</param>
        /// <param name="dataF">Float value to write</param>
        public PBusWFSCmd_MeterFloat(wfsTypeOfMeas type, float dataF)
            : base()
        {
            setOpCode(OpCodes.PBusWrite);
            setAddr((uint)type);
            setSize(0x4);
            byte[] data = new byte[4];
            // GetBytes uses host byte order, which is little-endian on the usual .NET platforms,
            // so the float goes out as four little-endian bytes. The four-byte array allocated
            // above is replaced, not filled.
            data = BitConverter.GetBytes(dataF);
            setPayload(data);
        }

        /// <summary>
        /// Write float request
        /// </summary>
        /// <param name="type">Typ of float value</param>
        /// <param name="channel">Defines the channel</param>
        /// <param name="dataF">Float value to write</param>
        public PBusWFSCmd_MeterFloat(wfsTypeOfMeas type, UInt32 channel, float dataF)
            : base()
        {
            setOpCode(OpCodes.PBusWrite);
            // Uses the same channel stride as the channel read, so a write and a read for the same
            // type and channel reach the same address.
            setAddr((uint)type + (channel * 0x10000));
            setSize(0x4);
            byte[] data = new byte[4];
            data = BitConverter.GetBytes(dataF);
            setPayload(data);
        }


        public PBusWFSCmd_MeterFloat(ref PBusCmd other)
            : base()
        {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            setPayload(other.payload());
        }

        /// <summary>
        /// Get the read value
        /// </summary>
        /// <param name="dataToRead">The read float value</param>
        /// <returns></returns>
        public bool GetData(ref float dataToRead)
        {
            if (OpCodes.PBusRead != opcode())
            {
                // NaN marks failure here, because any real float, zero included, could be a
                // genuine reading.
                dataToRead = float.NaN;
                return false;
            }
            if (4 != payload().Count<byte>())
            {
                dataToRead = float.NaN;
                return false;
            }

            // Decoded with the same host byte order used when writing.
            dataToRead = BitConverter.ToSingle(payload(), 0);
            return true;
        }
    }

    /// <summary>
    /// Write/Read of all channel float value
    /// </summary>
    public class PBusWFSCmd_MeterFloat16Ch : PBusCmd
    {
        /// <summary>
        /// Read request
        /// </summary>
        /// <param name="type">Typ of value</param>
        public PBusWFSCmd_MeterFloat16Ch(wfsTypeOfMeas type)
            : base()
        {
            setOpCode(OpCodes.PBusRead);
            setAddr((uint)type);
            // 0x40 bytes hold sixteen four-byte floats, one for each channel, starting at the
            // type's base address.
            setSize(0x40);
        }


        /// <summary>
        /// Read request
        /// </summary>
        /// <param name="type">Typ of value</param>
        /// <param name="forceRead">NOT USED</param>
        public PBusWFSCmd_MeterFloat16Ch(wfsTypeOfMeas type, bool forceRead)
            : base()
        {
            setOpCode(OpCodes.PBusRead);
            setAddr((uint)type);
            setSize(0x40);
        }

        /// <summary>
        /// Write request
        /// </summary>
        /// <param name="type">Typ of value</param>
        /// <param name="dataF">Value to set</param>
        public PBusWFSCmd_MeterFloat16Ch(wfsTypeOfMeas type, ref List<float> dataF)
            : base()
        {
            setOpCode(OpCodes.PBusWrite);
            setAddr((uint)type);
            setSize(0x40);
            // The caller's list must hold at least 16 values. Fewer throws an out-of-range error,
            // and anything past index 15 is ignored.
            byte[] data = new byte[64];
            byte[] dataCh = new byte[4];
            for (int i = 0; i < 0x10; i++)
            {
                dataCh = BitConverter.GetBytes(dataF[i]);
                // Channel i goes to byte offset i*4, e.g. channel 3 fills bytes 12 to 15.
                Array.Copy(dataCh, 0, data, (i << 2), dataCh.Length);
            }
            setPayload(data);
        }


        public PBusWFSCmd_MeterFloat16Ch(ref PBusCmd other)
            : base()
        {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            setPayload(other.payload());
        }

        /// <summary>
        /// Get the read value
        /// </summary>
        /// <param name="dataToRead">The array with a value for each channel</param>
        /// <returns></returns>
        public bool GetData(ref List<float> dataToRead)
        {
            if (OpCodes.PBusRead != opcode())
            {
                // On failure the caller's list is replaced by a new empty one, so a caller's
                // reference to the old list sees no change.
                dataToRead = new List<float>();
                return false;
            }

            if (0x40 != payload().Count<byte>())
            {
                dataToRead = new List<float>();
                return false;
            }

            // On success the values are appended, not overwritten, so a caller that passes a
            // non-empty list ends up with more than 16 entries.
            for (int i = 0; i < 0x10; i++)
                dataToRead.Add(BitConverter.ToSingle(payload(), i << 2));
            return true;
        }
    }

    /// <summary>
    /// Write/Read of 32-bit unsigned value
    /// </summary>
    public class PBusWFSCmd_RW32bit : PBusCmd
    {
        /// <summary>
        /// Read request
        /// </summary>
        /// <param name="type">Type of register</param>
        public PBusWFSCmd_RW32bit(wfsTypeOfUInt32 type)
            : base()
        {
            setOpCode(OpCodes.PBusRead);
            setAddr((uint)type);
            setSize(0x4);
        }

        public PBusWFSCmd_RW32bit(ref PBusCmd other)
            : base()
        {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            setPayload(other.payload());
        }

        /// <summary>
        /// Write request
        /// </summary>
        /// <param name="type">Type of register</param>
        /// <param name="dataWR">Data to write</param>
        public PBusWFSCmd_RW32bit(wfsTypeOfUInt32 type, uint dataWR)
            : base()
        {
            setOpCode(OpCodes.PBusWrite);
            setAddr((uint)type);
            setSize(0x4);
            byte[] data = new byte[4];
            data = BitConverter.GetBytes(dataWR);
            setPayload(data);
        }

        /// <summary>
        /// Getthe read value
        /// </summary>
        /// <param name="dataToRead">32-bit unsigned read value</param>
        /// <returns></returns>
        public bool GetData(ref uint dataToRead)
        {
            if (OpCodes.PBusRead != opcode())
            {
                // The maximum value marks failure, so it cannot be told apart from a register that
                // really reads 0xFFFFFFFF.
                dataToRead = uint.MaxValue;
                return false;
            }
            if (4 != payload().Count<byte>())
            {
                dataToRead = uint.MaxValue;
                return false;
            }

            dataToRead = BitConverter.ToUInt32(payload(), 0);
            return true;
        }
    }

    /// <summary>
    /// Write/Read of 8-bit signed value
    /// </summary>
    public class PBusWFSCmd_RW8bit : PBusCmd
    {
        /// <summary>
        /// Read request
        /// </summary>
        /// <param name="type">Type of register</param>
        public PBusWFSCmd_RW8bit(wfsTypeOfInt8 type)
            : base()
        {
            setOpCode(OpCodes.PBusRead);
            setAddr((uint)type);
            setSize(0x1);
        }

        public PBusWFSCmd_RW8bit(ref PBusCmd other)
            : base()
        {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            setPayload(other.payload());
        }

        /// <summary>
        /// Write request
        /// </summary>
        /// <param name="type">Type of register</param>
        /// <param name="dataWR">Data to write</param>
        public PBusWFSCmd_RW8bit(wfsTypeOfInt8 type, sbyte dataWR)
            : base()
        {
            setOpCode(OpCodes.PBusWrite);
            setAddr((uint)type);
            setSize(0x1);
            byte[] data = new byte[0x1];
            // The cast keeps the two's-complement bit pattern, e.g. -1 is sent as 0xFF.
            data[0] = (byte)dataWR;
            setPayload(data);
        }

        /// <summary>
        /// Get the read value
        /// </summary>
        /// <param name="dataToRead">8-bit signed read value</param>
        /// <returns></returns>
        public bool GetData(ref sbyte dataToRead)
        {
            if (OpCodes.PBusRead != opcode())
            {
                // 127 marks failure, so a register that really reads 127 looks the same unless the
                // return value is checked.
                dataToRead = sbyte.MaxValue;
                return false;
            }
            if (1 != payload().Count<byte>())
            {
                dataToRead = sbyte.MaxValue;
                return false;
            }

            dataToRead = (sbyte)payload()[0];
            return true;
        }
    }

    /// <summary>
    /// Write/Read from/to given bus channel to/from given output channel
    /// </summary>
    public class PBusWFSCmd_MatrixCH : PBusCmd
    {
        /// <summary>
        /// Read matrix configuration request
        /// </summary>
        /// <param name="busCh">Bus channel</param>
        public PBusWFSCmd_MatrixCH(byte busCh)
            : base()
        {
            setOpCode(OpCodes.PBusRead);
            // Each bus channel owns two byte registers: routing at 0x414 + 2*busCh and mode one
            // byte above it. For example, bus 3 routes at 0x41A. busCh is a byte, so the largest
            // address is 0x612.
            setAddr((uint)(0x414 + (busCh * 2)));
            setSize(0x1);
        }

        /// <summary>
        /// Write matrix configuration request
        /// </summary>
        /// <param name="busCh">Bus channel</param>
        /// <param name="outCh">Destination</param>
        public PBusWFSCmd_MatrixCH(byte busCh, byte outCh)
            : base()
        {
            setOpCode(OpCodes.PBusWrite);
            setAddr((uint)(0x414 + (busCh * 2)));
            setSize(0x1);
            byte[] data = new byte[0x1];
            // Converting to Int16 gives two bytes, which replace the one-byte array, while the
            // size stays 1. The destination is the low byte, first in little-endian order.
            data = BitConverter.GetBytes((Int16)outCh);
            setPayload(data);

        }

        public PBusWFSCmd_MatrixCH(ref PBusCmd other)
            : base()
        {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            setPayload(other.payload());
        }

        /// <summary>
        /// Get read value
        /// </summary>
        /// <param name="dataToRead">Output channel</param>
        /// <returns></returns>
        public bool GetData(ref byte dataToRead)
        {
            if (OpCodes.PBusRead != opcode())
            {
                dataToRead = byte.MaxValue;
                return false;
            }
            if (1 != payload().Count<byte>())
            {
                dataToRead = byte.MaxValue;
                return false;
            }

            // A one-byte reply is read as the output channel with no range check.
            dataToRead = payload()[0];
            return true;
        }
    }
    
    /// <summary>
    /// Write/Read of Matrix Modes
    /// </summary>
    public class PBusWFSCmd_MatrixMode : PBusCmd
    {
        /// <summary>
        /// Read matrix configuration request
        /// </summary>
        /// <param name="busCh">Bus channel</param>
        public PBusWFSCmd_MatrixMode(byte busCh)
            : base()
        {
            setOpCode(OpCodes.PBusRead);
            // The mode register is the odd byte of each bus channel's pair, sitting just after the
            // routing byte at 0x414 + 2*busCh.
            setAddr((uint)(0x415 + (busCh * 2)));
            setSize(0x1);
        }

        /// <summary>
        /// Write matrix configuration request
        /// </summary>
        /// <param name="busCh">Bus channel</param>
        /// <param name="outCh">Destination</param>
        public PBusWFSCmd_MatrixMode(byte busCh, byte outCh)
            : base()
        {
            setOpCode(OpCodes.PBusWrite);
            setAddr((uint)(0x415 + (busCh * 2)));
            setSize(0x1);
            byte[] data = new byte[0x1];
            // As with routing, this builds a two-byte payload under a declared size of 1.
            data = BitConverter.GetBytes((Int16)outCh);
            setPayload(data);
        }

        public PBusWFSCmd_MatrixMode(ref PBusCmd other)
            : base()
        {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            setPayload(other.payload());
        }

        /// <summary>
        /// Get read value
        /// </summary>
        /// <param name="dataToRead">Output channel</param>
        /// <returns></returns>
        public bool GetData(ref byte dataToRead)
        {
            if (OpCodes.PBusRead != opcode())
            {
                dataToRead = byte.MaxValue;
                return false;
            }
            if (1 != payload().Count<byte>())
            {
                dataToRead = byte.MaxValue;
                return false;
            }

            dataToRead = payload()[0];
            return true;
        }
    }

    /// <summary>
    /// Read/Write the serial number
    /// </summary>
    public class PBusWFSCmd_Serial : PBusCmd
    {
        /// <summary>
        /// Read request
        /// </summary>
        public PBusWFSCmd_Serial()
            : base()
        {
            setOpCode(OpCodes.PBusRead);
            setAddr(0x4AC);
            setSize(0x10);
        }

        /// <summary>
        /// Write request
        /// </summary>
        /// <param name="Serial"> serial number</param>
        public PBusWFSCmd_Serial(String serial)
            : base()
        {
            setOpCode(OpCodes.PBusWrite);
            setAddr(0x4AC);
            setSize(0x10);
            byte[] buf = new byte[0x10];
            // The text is copied into a zero-filled 16-byte field, so shorter values are
            // zero-padded. Text longer than 16 bytes throws, and non-ASCII characters become '?'.
            Array.Copy(Encoding.ASCII.GetBytes(serial), buf, Encoding.ASCII.GetBytes(serial).Count());
            setPayload(buf);
        }

        public PBusWFSCmd_Serial(ref PBusCmd other)
            : base()
        {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            setPayload(other.payload());
        }

        /// <summary>
        /// Get the read value
        /// </summary>
        /// <param name="serial">Serial number</param>
        /// <returns></returns>
        public bool GetData(ref String serial)
        {
            if (OpCodes.PBusRead != opcode())
            {
                serial = "";
                return false;
            }
            if (0x10 != payload().Count<byte>())
            {
                serial = "";
                return false;
            }

            // Trimming '\0' strips the zero padding on both ends, but zeros inside the text are
            // kept.
            serial = Encoding.ASCII.GetString(payload()).Trim('\0');
            return true;
        }
    }

    /// <summary>
    /// Read/Write the production date
    /// </summary>
    public class PBusWFSCmd_ProductionDate : PBusCmd
    {
        /// <summary>
        /// Read request
        /// </summary>
        public PBusWFSCmd_ProductionDate()
            : base()
        {
            setOpCode(OpCodes.PBusRead);
            setAddr(0x4BC);
            setSize(0x10);
        }

        /// <summary>
        /// Write request
        /// </summary>
        /// <param name="prodDate"> production date</param>
        public PBusWFSCmd_ProductionDate(String prodDate)
            : base()
        {
            setOpCode(OpCodes.PBusWrite);
            setAddr(0x4BC);
            setSize(0x10);
            byte[] buf = new byte[0x10];
            // Uses the same fixed 16-byte, zero-padded layout as the serial number, so the date
            // must fit in 16 ASCII bytes.
            Array.Copy(Encoding.ASCII.GetBytes(prodDate), buf, Encoding.ASCII.GetBytes(prodDate).Count());
            setPayload(buf);
        }

        public PBusWFSCmd_ProductionDate(ref PBusCmd other)
            : base()
        {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            setPayload(other.payload());
        }

        /// <summary>
        /// Get the read value
        /// </summary>
        /// <param name="prodDate">Production date</param>
        /// <returns></returns>
        public bool GetData(ref String prodDate)
        {
            if (OpCodes.PBusRead != opcode())
            {
                prodDate = "";
                return false;
            }
            if (0x10 != payload().Count<byte>())
            {
                prodDate = "";
                return false;
            }

            prodDate = Encoding.ASCII.GetString(payload()).Trim('\0');
            return true;
        }
    }

    /// <summary>
    /// Read the MCU version
    /// </summary>
    public class PBusWFSCmd_MCUVers : PBusCmd
    {
        /// <summary>
        /// Read request
        /// </summary>
        public PBusWFSCmd_MCUVers()
            : base()
        {
            setOpCode(OpCodes.PBusRead);
            setAddr(0x46C);
            setSize(0x10);
        }

        public PBusWFSCmd_MCUVers(ref PBusCmd other)
            : base()
        {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            setPayload(other.payload());
        }

        /// <summary>
        /// Get the read value
        /// </summary>
        /// <param name="version">MCU version</param>
        /// <returns></returns>
        public bool GetData(ref String version)
        {
            if (OpCodes.PBusRead != opcode())
            {
                version = "";
                return false;
            }
            if (0x10 != payload().Count<byte>())
            {
                version = "";
                return false;
            }

            version = Encoding.ASCII.GetString(payload()).Trim('\0');
            return true;
        }
    }

    /// <summary>
    /// Read the FPGA version
    /// </summary>
    public class PBusWFSCmd_FPGAVers : PBusCmd
    {
        /// <summary>
        /// Read request
        /// </summary>
        public PBusWFSCmd_FPGAVers()
            : base()
        {
            setOpCode(OpCodes.PBusRead);
            setAddr(0x47C);
            setSize(0x10);
        }

        public PBusWFSCmd_FPGAVers(ref PBusCmd other)
            : base()
        {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            setPayload(other.payload());
        }

        /// <summary>
        /// Get the read value
        /// </summary>
        /// <param name="version">FPGA version</param>
        /// <returns></returns>
        public bool GetData(ref String version)
        {
            if (OpCodes.PBusRead != opcode())
            {
                version = "";
                return false;
            }
            if (0x10 != payload().Count<byte>())
            {
                version = "";
                return false;
            }

            version = Encoding.ASCII.GetString(payload()).Trim('\0');

            // A reply shaped as "TargetVer <version>" gives only the version part. Any other
            // shape, including text with extra spaces, is returned whole.
            if (version.Contains("TargetVer"))
            {
                String[] splitted = version.Split(' ');
                if ((splitted.Length == 2) && (splitted[0] == "TargetVer"))
                {
                    version = splitted[1];
                }
            }
            return true;
        }
    }

    /// <summary>
    /// Read/Write the model name
    /// </summary>
    public class PBusWFSCmd_ModelName : PBusCmd
    {
        /// <summary>
        /// Read request
        /// </summary>
        public PBusWFSCmd_ModelName()
            : base()
        {
            setOpCode(OpCodes.PBusRead);
            setAddr(0x48C);
            setSize(0x20);
        }

        /// <summary>
        /// Write request
        /// </summary>
        /// <param name="modelName"> model name</param>
        public PBusWFSCmd_ModelName(String modelName)
            : base()
        {
            setOpCode(OpCodes.PBusWrite);
            setAddr(0x48C);
            setSize(0x20);
            byte[] buf = new byte[0x20];
            // The model name field is 32 bytes, twice the width of the serial and date fields, so
            // the name must fit in 32 ASCII bytes.
            Array.Copy(Encoding.ASCII.GetBytes(modelName), buf, Encoding.ASCII.GetBytes(modelName).Count());
            setPayload(buf);
        }

        public PBusWFSCmd_ModelName(ref PBusCmd other)
            : base()
        {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            setPayload(other.payload());
        }

        /// <summary>
        /// Get the read value
        /// </summary>
        /// <param name="modelName">Model name</param>
        /// <returns></returns>
        public bool GetData(ref String modelName)
        {
            if (OpCodes.PBusRead != opcode())
            {
                modelName = "";
                return false;
            }
            if (0x20 != payload().Count<byte>())
            {
                modelName = "";
                return false;
            }

            modelName = Encoding.ASCII.GetString(payload()).Trim('\0');
            return true;
        }
    }

     
    /// <summary>
    /// Read/Write the serial number
    /// </summary>
    public class PBusWFSCmd_PSUSerial : PBusCmd
    {
        /// <summary>
        /// Read request
        /// </summary>
        public PBusWFSCmd_PSUSerial()
            : base()
        {
            setOpCode(OpCodes.PBusRead);
            // The PSU fields sit in a low address block (version at 4, model at 0x14, serial at
            // 0x34, date at 0x44), apart from the main unit fields around 0x46C to 0x4BC.
            setAddr(0x34);
            setSize(0x10);
        }

        /// <summary>
        /// Write request
        /// </summary>
        /// <param name="Serial"> serial number</param>
        public PBusWFSCmd_PSUSerial(String serial)
            : base()
        {
            setOpCode(OpCodes.PBusWrite);
            setAddr(0x34);
            setSize(0x10);
            byte[] buf = new byte[0x10];
            Array.Copy(Encoding.ASCII.GetBytes(serial), buf, Encoding.ASCII.GetBytes(serial).Count());
            setPayload(buf);
        }

        public PBusWFSCmd_PSUSerial(ref PBusCmd other)
            : base()
        {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            setPayload(other.payload());
        }

        /// <summary>
        /// Get the read value
        /// </summary>
        /// <param name="serial">Serial number</param>
        /// <returns></returns>
        public bool GetData(ref String serial)
        {
            if (OpCodes.PBusRead != opcode())
            {
                serial = "";
                return false;
            }
            if (0x10 != payload().Count<byte>())
            {
                serial = "";
                return false;
            }

            serial = Encoding.ASCII.GetString(payload()).Trim('\0');
            return true;
        }
    }

    /// <summary>
    /// Read/Write the production date
    /// </summary>
    public class PBusWFSCmd_PSUProductionDate : PBusCmd
    {
        /// <summary>
        /// Read request
        /// </summary>
        public PBusWFSCmd_PSUProductionDate()
            : base()
        {
            setOpCode(OpCodes.PBusRead);
            setAddr(0x44);
            setSize(0x10);
        }

        /// <summary>
        /// Write request
        /// </summary>
        /// <param name="prodDate"> production date</param>
        public PBusWFSCmd_PSUProductionDate(String prodDate)
            : base()
        {
            setOpCode(OpCodes.PBusWrite);
            setAddr(0x44);
            setSize(0x10);
            byte[] buf = new byte[0x10];
            Array.Copy(Encoding.ASCII.GetBytes(prodDate), buf, Encoding.ASCII.GetBytes(prodDate).Count());
            setPayload(buf);
        }

        public PBusWFSCmd_PSUProductionDate(ref PBusCmd other)
            : base()
        {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            setPayload(other.payload());
        }

        /// <summary>
        /// Get the read value
        /// </summary>
        /// <param name="prodDate">Production date</param>
        /// <returns></returns>
        public bool GetData(ref String prodDate)
        {
            if (OpCodes.PBusRead != opcode())
            {
                prodDate = "";
                return false;
            }
            if (0x10 != payload().Count<byte>())
            {
                prodDate = "";
                return false;
            }

            prodDate = Encoding.ASCII.GetString(payload()).Trim('\0');
            return true;
        }
    }

    /// <summary>
    /// Read the PSU version
    /// </summary>
    public class PBusWFSCmd_PSUVers : PBusCmd
    {
        /// <summary>
        /// Read request
        /// </summary>
        public PBusWFSCmd_PSUVers()
            : base()
        {
            setOpCode(OpCodes.PBusRead);
            // Sixteen bytes starting at address 4 end just before the PSU model name at 0x14.
            setAddr(4);
            setSize(0x10);
        }

        public PBusWFSCmd_PSUVers(ref PBusCmd other)
            : base()
        {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            setPayload(other.payload());
        }

        /// <summary>
        /// Get the read value
        /// </summary>
        /// <param name="version">PSU version</param>
        /// <returns></returns>
        public bool GetData(ref String version)
        {
            if (OpCodes.PBusRead != opcode())
            {
                version = "";
                return false;
            }
            if (0x10 != payload().Count<byte>())
            {
                version = "";
                return false;
            }

            version = Encoding.ASCII.GetString(payload()).Trim('\0');
            return true;
        }
    }

    /// <summary>
    /// Read/Write the PSU model name
    /// </summary>
    public class PBusWFSCmd_PSUModelName : PBusCmd
    {
        /// <summary>
        /// Read request
        /// </summary>
        public PBusWFSCmd_PSUModelName()
            : base()
        {
            setOpCode(OpCodes.PBusRead);
            setAddr(0x14);
            setSize(0x20);
        }

        /// <summary>
        /// Write request
        /// </summary>
        /// <param name="modelName"> model name</param>
        public PBusWFSCmd_PSUModelName(String modelName)
            : base()
        {
            setOpCode(OpCodes.PBusWrite);
            setAddr(0x14);
            setSize(0x20);
            byte[] buf = new byte[0x20];
            Array.Copy(Encoding.ASCII.GetBytes(modelName), buf, Encoding.ASCII.GetBytes(modelName).Count());
            setPayload(buf);
        }

        public PBusWFSCmd_PSUModelName(ref PBusCmd other)
            : base()
        {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            setPayload(other.payload());
        }

        /// <summary>
        /// Get the read value
        /// </summary>
        /// <param name="modelName">Model name</param>
        /// <returns></returns>
        public bool GetData(ref String modelName)
        {
            if (OpCodes.PBusRead != opcode())
            {
                modelName = "";
                return false;
            }
            if (0x20 != payload().Count<byte>())
            {
                modelName = "";
                return false;
            }

            modelName = Encoding.ASCII.GetString(payload()).Trim('\0');
            return true;
        }
    }

    /// <summary>
    /// Configures unlock cmd
    /// </summary>
    public class PBusWFSCmd_UnlockKey : PBusCmd
    {
        /// <summary>
        /// Write unlock cmd
        /// </summary>
        public PBusWFSCmd_UnlockKey()
            : base()
        {
            setOpCode(OpCodes.PBusWrite);
            // The key goes to a fixed address far outside the register blocks used by the other
            // commands.
            setAddr(0x0E420000);
            setSize(0x8);
            byte[] buf = new byte[0x8];
            // The 64-bit constant is sent as eight bytes in host byte order and fills the whole
            // buffer.
            Array.Copy(BitConverter.GetBytes(0x726F4046BA758898), buf, BitConverter.GetBytes(0x726F4046BA758898).Count());    
            setPayload(buf);
        }

        public PBusWFSCmd_UnlockKey(ref PBusCmd other)
            : base()
        {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            setPayload(other.payload());
        }
    }

    /// <summary>
    /// Enable/Disable amp compression
    /// </summary>
    public class PBusWFSCmd_PSUAmpCom : PBusCmd
    {
        /// <summary>
        /// Write enable/disable amp compression
        /// </summary>
        public PBusWFSCmd_PSUAmpCom(bool enable)
            : base()
        {
            setOpCode(OpCodes.PBusWrite);
            setAddr(0x4CC);
            setSize(0x4);
            byte[] buf = new byte[0x4];
            // Compression is sent as a 32-bit 1 or 0 in host byte order.
            uint data = enable ? 1U : 0U;
            Array.Copy( BitConverter.GetBytes(data), buf, BitConverter.GetBytes(data).Count());
            setPayload(buf);
        }

        public PBusWFSCmd_PSUAmpCom(ref PBusCmd other)
            : base()
        {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            setPayload(other.payload());
        }
    }

    /// <summary>
    /// Start PSU CP upgrade
    /// </summary>
    public class PBusWFSCmd_PSUStartUpdate : PBusCmd
    {
        /// <summary>
        /// Write start PSU CP upgrade
        /// </summary>
        public PBusWFSCmd_PSUStartUpdate()
            : base()
        {
            setOpCode(OpCodes.PBusWrite);
            setAddr(0x4D0);
            setSize(0x4);
            byte[] buf = new byte[0x4];
            // The start word is a fixed 32-bit constant sent in host byte order. Any other value
            // written here is a different command.
            Array.Copy(BitConverter.GetBytes(0x653EE3FA), buf, BitConverter.GetBytes(0x653EE3FA).Count());
            setPayload(buf);
        }

        public PBusWFSCmd_PSUStartUpdate(ref PBusCmd other)
            : base()
        {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            setPayload(other.payload());
        }
    }

    /// <summary>
    /// Start FPGA upgrade
    /// </summary>
    public class PBusWFSCmd_FPGAStartUpdate : PBusCmd
    {
        /// <summary>
        /// Write start FPGA upgrade
        /// </summary>
        public PBusWFSCmd_FPGAStartUpdate()
            : base()
        {
            setOpCode(OpCodes.PBusWrite);
            // This is the same address as the CRC command, so a start word here and CRC traffic
            // share one location.
            setAddr(0x4D4);
            setSize(0x4);
            byte[] buf = new byte[0x4];
            Array.Copy(BitConverter.GetBytes(0xC205BC2Cu), buf, BitConverter.GetBytes(0xC205BC2Cu).Count());
            setPayload(buf);
        }

        public PBusWFSCmd_FPGAStartUpdate(ref PBusCmd other)
            : base()
        {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            setPayload(other.payload());
        }
    }

    /// <summary>
    /// Start Mezzo Self Test command
    /// </summary>
    public class PBusWFSCmd_SelfTestStart : PBusCmd
    {
        /// <summary>
        /// Start Self test command
        /// </summary>
        public PBusWFSCmd_SelfTestStart()
            : base()
        {
            setOpCode(OpCodes.PBusWrite);
            // Writing this fixed constant to 0x444 starts the self test. The constant carries a
            // 'u' suffix so it stays a four-byte uint.
            setAddr(0x444);
            setSize(0x4);
            byte[] buf = new byte[0x4];
            Array.Copy(BitConverter.GetBytes(0xF1CAB00Bu), buf, BitConverter.GetBytes(0xF1CAB00Bu).Count());
            setPayload(buf);
        }

        public PBusWFSCmd_SelfTestStart(ref PBusCmd other)
            : base()
        {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            setPayload(other.payload());
        }
    }

    #endregion
}
