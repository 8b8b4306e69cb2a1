/*
 * Builds DSP4 bus commands and decodes the payloads of their read replies. Each command class sets
 * an opcode, an address and a byte size in its constructor. The ref constructors rebuild a typed
 * command from a generic PBusCmd, so its getter can be called on received data. Each getter first
 * checks that the command is a read and that the payload has exactly the expected length, and
 * returns false without parsing otherwise.
 */
using System;
using System.Linq;
using System.Text;

namespace DalroVio.Audio.Test.PBus
{
    public class PBusDSP4Cmd :PBusCmd
    {
        public PBusDSP4Cmd()
        {
            m_payload = new byte[0];
        }
        /// <summary>
        /// Rebuilds the command from a PBusMezzoCmd by copying its opcode, address and size and
        /// taking whatever array other.payload() returns.
        /// </summary>
        public PBusDSP4Cmd(ref PBusMezzoCmd other)
        {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            m_payload = new byte[0];
            m_payload = other.payload();
        }
    }

    public class PBusDSP4Cmd_DiscoveryCmd : PBusCmd
    {
        /// <summary>
        /// Read request for 40 bytes at 0x04000000; GetIPandMAC accepts only a payload of exactly
        /// that length.
        /// </summary>
        public PBusDSP4Cmd_DiscoveryCmd()
        {
            setOpCode(OpCodes.PBusRead);
            setAddr(0x04000000);
            setSize(40);
        }
        /// <summary>
        /// Wraps a received generic command so GetIPandMAC can decode it; the size field is copied
        /// as is and is not checked against the payload length.
        /// </summary>
        public PBusDSP4Cmd_DiscoveryCmd(ref PBusCmd other)
        {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            setPayload(other.payload());
        }

        //returns true if IP and MAC are valid
        //returns false if input is incorrect
        public bool GetIPandMAC(ref string IP, ref string MAC)
        {
            // Both failure paths clear IP and MAC to empty strings before returning false, so on
            // failure neither output keeps the caller's earlier value.
            if (OpCodes.PBusRead != opcode())
            {
                IP = "";
                MAC = "";
                return false;
            }
            if (40 != payload().Count())
            {
                IP = "";
                MAC = "";
                return false;
            }
            IP = m_payload[0].ToString() + "." + m_payload[1].ToString() + "." + m_payload[2].ToString() + "." + m_payload[3].ToString();
            // Bytes 4-9 become the MAC in lowercase hex without zero padding, so a byte of 0x0A
            // prints "a" and 0x00 prints "0"; bytes 10-39 are not read.
            MAC = m_payload[4].ToString("x") + ":" + m_payload[5].ToString("x") + ":" + m_payload[6].ToString("x") + ":" + m_payload[7].ToString("x") + ":" + m_payload[8].ToString("x") + ":" + m_payload[9].ToString("x");
            return true;
        }
    }

    public class PBusDSP4Cmd_MacAddr : PBusCmd
    {
        public PBusDSP4Cmd_MacAddr() //read constructor
        {
            setOpCode(OpCodes.PBusRead);
            setAddr(0x04001100);
            setSize(6);

        }

        /// <summary>
        /// Write constructor: the size stays 6 whatever the length of mac, and the array is passed
        /// to setPayload as given.
        /// </summary>
        public PBusDSP4Cmd_MacAddr(byte[] mac) //Write constructor
        {
            setOpCode(OpCodes.PBusWrite);
            setAddr(0x04001100);
            setSize(6);
            setPayload(mac);

        }

        public PBusDSP4Cmd_MacAddr(ref PBusCmd other)
        {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            setPayload(other.payload());
        }
        //returns true if mac is valid
        //returns false if input is incorrect
        public bool GetMac(ref string mac)
        {
            // On either failure mac is left unchanged, unlike GetIPandMAC, which clears its
            // outputs.
            if (OpCodes.PBusRead != opcode())
            {
                return false;
            }
            if (6 != payload().Count())
            {
                return false;
            }
            // Each byte is padded to two lowercase hex digits, e.g. {0x00,0x1A,...} gives
            // "00:1a:...".
            string macs = m_payload[0].ToString("x").PadLeft(2, '0') + ":"
            + m_payload[1].ToString("x").PadLeft(2, '0') + ":"
            + m_payload[2].ToString("x").PadLeft(2, '0') + ":"
            + m_payload[3].ToString("x").PadLeft(2, '0') + ":"
            + m_payload[4].ToString("x").PadLeft(2, '0') + ":"
            + m_payload[5].ToString("x").PadLeft(2, '0');
            mac = macs;
            return true;
        }
    }

    public class PBusDSP4Cmd_Serial : PBusCmd
    {
        public PBusDSP4Cmd_Serial()
        {
            setOpCode(OpCodes.PBusRead);
            setAddr(0x04000100);
            setSize(16);
        }

        /// <summary>
        /// Write constructor: the serial's ASCII bytes go at the start of a zeroed 16-byte buffer,
        /// so a shorter serial is padded with zero bytes; a serial over 16 bytes makes Array.Copy
        /// throw, and characters outside ASCII are encoded as '?'.
        /// </summary>
        public PBusDSP4Cmd_Serial(string serial)
        {
            setOpCode(OpCodes.PBusWrite);
            setAddr(0x04000100);
            setSize(16);
            string tmp = serial;
            byte[] buffer = new byte[16];
            Array.Copy(System.Text.Encoding.ASCII.GetBytes(tmp), buffer, System.Text.Encoding.ASCII.GetBytes(tmp).Count());
            setPayload(buffer);
        }

        public PBusDSP4Cmd_Serial(ref PBusCmd other)
        {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            setPayload(other.payload());
        }
        //returns true if serial is valid
        //returns false if input is incorrect
        public bool GetSerial(ref string serial)
        {
            if (OpCodes.PBusRead != opcode())
            {
                return false;
            }
            if (16 != payload().Count())
            {
                return false;
            }
            // Trim('\0') removes the zero padding added by the write constructor, so "AB12"
            // written reads back as "AB12".
            serial = System.Text.Encoding.ASCII.GetString(payload()).Trim('\0');
            return true;
        }
    }
}
