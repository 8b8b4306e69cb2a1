/*
 * Builds and decodes the command frames for a device register bus: each command carries an opcode,
 * a 32-bit address, a 32-bit size and an optional payload, and outByteStream turns it into bytes
 * for sending. Each subclass fixes the address and size of one register block in its constructors,
 * either as a read (empty payload, size is the byte count asked for) or as a write (payload filled
 * in). Subclasses also have a constructor taking a generic PBusCmd, which copies a received
 * frame's fields so the subclass getter can decode it. Every getter first checks the opcode and
 * the exact payload length, returning false with a cleared or zeroed output on mismatch. The
 * firmware classes share one address area: chunks are written from 0x700000, the CRC request
 * starts at that same base, and the update header goes to 0x780000.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;

namespace DalroVio.Audio.Test.PBus
{
    /// <summary>
    /// One bus frame; subclasses only preset its fields and add getters, so all wire formatting
    /// happens here in outByteStream.
    /// </summary>
    public class PBusCmd
    {
        /// <summary>
        /// m_size is kept apart from m_payload: read constructors set only the size and leave the
        /// payload empty, while write constructors set the size to the intended payload length.
        /// </summary>
        protected OpCodes m_opcode;
        protected uint  m_addr;
        protected uint  m_size;
        protected byte[] m_payload;

        /// <summary>
        /// Starts with an empty payload rather than null so outByteStream and the getters' length
        /// checks work on a fresh command.
        /// </summary>
        public PBusCmd() { m_payload = new byte[0]; }
        /// <summary>
        /// Copies the header fields; the payload ends up as a reference to other's array, so byte
        /// changes made through either object are seen by both.
        /// </summary>
        public PBusCmd(ref PBusCmd other) {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            m_payload = new byte[0];
            m_payload = other.payload();
        }

        public OpCodes opcode() { return this.m_opcode; }
        public void setOpCode(OpCodes opcode_) { this.m_opcode = opcode_; }

        public uint addr() { return this.m_addr; }
        public void setAddr(uint addr) { this.m_addr = addr; }

        public uint size() { return this.m_size; }
        public void setSize(uint size) { this.m_size = size; }

        public byte[] payload() { return this.m_payload; }
        public void setPayload(byte[] payload) { this.m_payload = payload; }

        /// <summary>
        /// Frame layout is 1 opcode byte, 4 address bytes, 4 size bytes, then the payload. Example:
        /// a 1-byte read at 0x10 gives 9 bytes: opcode, 10 00 00 00, 01 00 00 00 on a little-endian
        /// machine.
        /// </summary>
        public List<byte> outByteStream() {
            List < byte> bytesWrite_ = new List < byte>();

            // Convert.ToByte throws OverflowException if the opcode's value falls outside 0..255.
            byte opcodeByte = Convert.ToByte(m_opcode.GetHashCode());
            bytesWrite_.Add(opcodeByte);

            // BitConverter writes in the machine's byte order (see BitConverter.IsLittleEndian),
            // and the size below uses the same order.
            byte[] bArrayAddress = BitConverter.GetBytes(m_addr);
            bytesWrite_.AddRange(bArrayAddress);

            byte[] bArraySize = BitConverter.GetBytes(m_size);
            bytesWrite_.AddRange(bArraySize);

            // With an empty payload nothing is added, so read and CRC requests go out as the
            // 9-byte header alone.
            if (m_payload.Count() > 0) {
                bytesWrite_.AddRange(m_payload);
            }

            return bytesWrite_;
        }
    }

    /// <summary>
    /// Discovery reads 10 bytes starting at address 0.
    /// </summary>
    public class PBusCmd_DiscoveryCmd : PBusCmd
    {
        public PBusCmd_DiscoveryCmd() {
            setOpCode(OpCodes.PBusRead);
            setAddr(0x0);
            setSize(10);
        }
        /// <summary>
        /// Wraps a received frame so GetIPandMAC can decode it; the payload array is shared with
        /// other.
        /// </summary>
        public PBusCmd_DiscoveryCmd(ref PBusCmd other) {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            setPayload(other.payload());
        }

        /// <summary>
        /// Needs a PBusRead frame with exactly 10 payload bytes; otherwise both strings are set to
        /// "" and false is returned.
        /// </summary>
        public bool GetIPandMAC(ref string IP, ref string MAC) {
            if (OpCodes.PBusRead != opcode())
            {
                IP  = "";
                MAC = "";
                return false;
            }
            if (10 != payload().Count()) {
                IP  = "";
                MAC = "";
                return false;
            }

            IP  = m_payload[0].ToString() + "." + m_payload[1].ToString() + "." + m_payload[2].ToString() + "." + m_payload[3].ToString();
            // Bytes 4..9 are printed in hex without zero padding, so 0x0A shows as "a", unlike
            // GetMac, which pads to "0a".
            MAC = m_payload[4].ToString("x")+ ":" + m_payload[5].ToString("x") + ":" + m_payload[6].ToString("x") + ":" + m_payload[7].ToString("x") + ":" + m_payload[8].ToString("x") + ":" + m_payload[9].ToString("x");
            return true;
        }
    }

    /// <summary>
    /// Reads one byte at 0x010; no getter is defined, so the caller reads payload() directly.
    /// </summary>
    public class PBusCmd_HwModel : PBusCmd {
        public PBusCmd_HwModel() {
            setOpCode(OpCodes.PBusRead);
            setAddr(0x010);
            setSize(1);
        }
    }

    /// <summary>
    /// Reads a 20-byte text field at 0x300.
    /// </summary>
    public class PBusCmd_fwInfo : PBusCmd
    {
        public PBusCmd_fwInfo() {
            setOpCode(OpCodes.PBusRead);
            setAddr(0x00000300);
            setSize(20);
        }
        public PBusCmd_fwInfo(ref PBusCmd other) {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            setPayload(other.payload());
        }

        public bool GetFWInfo(ref string FWinfo) {
            if (OpCodes.PBusRead != opcode()) {
                FWinfo = "";
                return false;
            }

            if (20 != payload().Count()) {
                FWinfo = "";
                return false;
            }

            // Trim removes NULs only from both ends, so padding is dropped while a NUL inside the
            // text stays in the string.
            FWinfo = Encoding.ASCII.GetString(payload()).Trim('\0');
            return true;
        }
    }

    /// <summary>
    /// Reads 4 bytes at 0x6000, one per version part.
    /// </summary>
    public class PBusCmd_AlimfwVersion : PBusCmd
    {
        public PBusCmd_AlimfwVersion() {
            setOpCode(OpCodes.PBusRead);
            setAddr(0x6000);
            setSize(4);
        }
        public PBusCmd_AlimfwVersion(ref PBusCmd other) {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            setPayload(other.payload());
        }

        public bool GetPSUFWVersion(ref string PSUFWinfo) {
            if (OpCodes.PBusRead != opcode()) {
                PSUFWinfo = "";
                return false;
            }

            if (4 != payload().Count()) {
                PSUFWinfo = "";
                return false;
            }

            PSUFWinfo = payload()[0].ToString() + "."
                      + payload()[1].ToString() + "."
                      + payload()[2].ToString() + "."
                      + payload()[3].ToString();
            return true;
        }
    }

    /// <summary>
    /// Serial is a 32-byte text field at 0x400, readable with the default constructor and writable
    /// with the string constructor.
    /// </summary>
    public class PBusCmd_Serial : PBusCmd
    {
        public PBusCmd_Serial() {
            setOpCode(OpCodes.PBusRead);
            setAddr(0x00000400);
            setSize(32);
        }
        public PBusCmd_Serial(ref PBusCmd other) {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            setPayload(other.payload());
        }
        /// <summary>
        /// Write form: the string is ASCII-encoded into a zero-filled 32-byte buffer, so shorter
        /// strings are NUL-padded.
        /// </summary>
        public PBusCmd_Serial(string serial)
        {
            setOpCode(OpCodes.PBusWrite);
            setAddr(0x00000400);
            setSize(32);
            byte[] payload = new byte[32];
            char[] charArray = new char[32];
            charArray = serial.ToCharArray();
            // Encoding.GetBytes throws ArgumentException when the string needs more than 32 bytes,
            // and the ASCII encoder writes '?' for characters outside 0..127.
            Encoding.ASCII.GetBytes(charArray, 0, charArray.Count(),payload,0);
            setPayload(payload);
        }

        /// <summary>
        /// The caller's list is cleared first; on failure it holds one "" entry, and on success the
        /// ref is pointed at a new list.
        /// </summary>
        public bool GetSerial(ref List<string> serial) {
            serial.Clear();
            if (OpCodes.PBusRead != opcode()) {
                serial.Add("");
                return false;
            }
            
            if (32 != payload().Count()) {
                serial.Add("");
                return false;
            }

            // Splitting on NUL and dropping empty parts yields every text run, e.g.
            // "AB\0\0CD\0..." gives ["AB", "CD"].
            serial = Encoding.ASCII.GetString(payload()).Split('\0',StringSplitOptions.RemoveEmptyEntries).ToList();

            // An all-zero field splits into an empty list, so a single "" is added and true is
            // still returned.
            if (serial == null || serial.Count == 0) {
                serial.Add("");
            }
            return true;
        }
    }

    /// <summary>
    /// Model uses the same 32-byte text layout as the serial, at 0x410.
    /// </summary>
    public class PBusCmd_Model : PBusCmd
    {
        public PBusCmd_Model() {
            setOpCode(OpCodes.PBusRead);
            setAddr(0x00000410);
            setSize(32);
        }
        public PBusCmd_Model(string model) {
            setOpCode(OpCodes.PBusWrite);
            setAddr(0x00000410);
            setSize(32);
            byte[] payload = new byte[32];
            char[] charArray = new char[32];
            charArray = model.ToCharArray();
            // Same encoding rules as the serial: NUL padding, ArgumentException past 32 bytes, '?'
            // for non-ASCII characters.
            Encoding.ASCII.GetBytes(charArray, 0, charArray.Count(), payload, 0);
            setPayload(payload);
        }

        public PBusCmd_Model(ref PBusCmd other) {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            setPayload(other.payload());
        }

        /// <summary>
        /// Decodes like GetSerial: list cleared, "" on failure, NUL-separated runs on success.
        /// </summary>
        public bool GetModel(ref List<string> model) {
            model.Clear();
            if (OpCodes.PBusRead != opcode()) {
                model.Add("");
                return false;
            }
            if (32 != payload().Count()) {
                model.Add("");
                return false;
            }

            model = Encoding.ASCII.GetString(payload()).Split('\0', StringSplitOptions.RemoveEmptyEntries).ToList();

            if (model == null || model.Count == 0) {
                model.Add("");
            }
            return true;
        }
    }

    /// <summary>
    /// MAC address register: 6 bytes at 0x1100.
    /// </summary>
    public class PBusCmd_MacAddr : PBusCmd
    {
        public PBusCmd_MacAddr() {
            setOpCode(OpCodes.PBusRead);
            setAddr(0x1100);
            setSize(6);
        }
        /// <summary>
        /// The given array becomes the payload as is, while the size is always 6.
        /// </summary>
        public PBusCmd_MacAddr(byte[] mac) {
            setOpCode(OpCodes.PBusWrite);
            setAddr(0x1100);
            setSize(6);
            setPayload(mac);
        }
        public PBusCmd_MacAddr(ref PBusCmd other) {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            setPayload(other.payload());
        }
        
        /// <summary>
        /// Unlike the other getters, mac is left unchanged when false is returned.
        /// </summary>
        public bool GetMac(ref string mac) {
            if (OpCodes.PBusRead != opcode()) {
                return false;
            }
            if (6 != payload().Count()) {
                return false;
            }

            // Each byte is printed as two hex digits, e.g. 0x0A becomes "0a", giving "00:1a:..."
            // style text.
            string lmac = m_payload[0].ToString("x").PadLeft(2, '0') + ":" + m_payload[1].ToString("x").PadLeft(2, '0') + ":" + m_payload[2].ToString("x").PadLeft(2, '0') + ":" + m_payload[3].ToString("x").PadLeft(2, '0') + ":" + m_payload[4].ToString("x").PadLeft(2, '0') + ":" + m_payload[5].ToString("x").PadLeft(2, '0');
            mac = lmac;

            return true;
        }
    }

    /// <summary>
    /// Writes a single zero byte to 0x780010.
    /// </summary>
    public class PBusCmd_EraseCmd : PBusCmd {
        public PBusCmd_EraseCmd() {
            setOpCode(OpCodes.PBusWrite);
            setAddr(0x780010);
            setSize(1);
            setPayload(Encoding.ASCII.GetBytes("\0"));
        }
    }
    /// <summary>
    /// One firmware chunk written at 0x700000 plus offset; the default constructor leaves opcode,
    /// address and size at their defaults with an empty payload.
    /// </summary>
    public class PBusCmd_Firmware : PBusCmd {
        private bool m_valid;
        public PBusCmd_Firmware() { }
        public PBusCmd_Firmware(uint offset, byte[] fwToWrite) {

            setOpCode(OpCodes.PBusWrite);
            setAddr(0x700000 + offset);
            // Rounds the length up to a multiple of 16: 100 bytes gives (115/16)*16 = 112, 16
            // gives 16 and 0 gives 0.
            uint alignedSizeTowrite = (uint)(((fwToWrite.Count() + 15) / 16) * 16);
            setSize(alignedSizeTowrite);
            byte[] payloadToWrite = new byte[alignedSizeTowrite];
            // Bytes past the data stay zero, so the chunk is padded with zeros up to the aligned
            // size.
            Array.Copy(fwToWrite, payloadToWrite, fwToWrite.Count());
            setPayload(payloadToWrite);
            // m_valid records whether the offset is 16-byte aligned; an unaligned offset still
            // builds the command.
            if (0 == offset % 16) {
                m_valid = true;
            }
            else {
                m_valid = false;
            }
        }

        /// <summary>
        /// Copies the frame fields and the alignment flag; the payload array is shared.
        /// </summary>
        public PBusCmd_Firmware(ref PBusCmd_Firmware other) {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            setPayload(other.payload());
            m_valid = other.isValid();
        }

        bool isValid() { return m_valid;  }
    }
    
    /// <summary>
    /// Writes a 6-byte header to 0x780000 holding a checksum and a length.
    /// </summary>
    public class PBusCmd_fwUpdate : PBusCmd
    {
        public PBusCmd_fwUpdate(byte[] fwToWrite, uint size) {
            setOpCode(OpCodes.PBusWrite);
            setAddr(0x780000);
            byte[] CRC = new byte[2];
            byte[] size_ = new byte[4];
            byte[] payloadToWrite = new byte[6];
            // The first argument to CRC16.calc is 0, and only the first two bytes of the result as
            // converted by BitConverter are used.
            CRC = BitConverter.GetBytes(CRC16.calc(0, fwToWrite, size));
            size_ = BitConverter.GetBytes(size);
            payloadToWrite[0] = CRC[0];
            payloadToWrite[1] = CRC[1];
            // Bytes 2..5 hold size in machine byte order, e.g. 0x12345 gives 45 23 01 00 on
            // little-endian.
            payloadToWrite[2] = size_[0];
            payloadToWrite[3] = size_[1];
            payloadToWrite[4] = size_[2];
            payloadToWrite[5] = size_[3];
            setPayload(payloadToWrite);
            setSize((uint)payloadToWrite.Count());
        }
    }

    /// <summary>
    /// Checksum request using the PBusCrc opcode over the area at 0x700000; the size gives the byte
    /// count and no payload is sent.
    /// </summary>
    public class PBusCmd_CRC : PBusCmd
    {
        public PBusCmd_CRC() {
            setOpCode(OpCodes.PBusCrc);
            setAddr(0x700000);
            setSize(0);
        }

        public PBusCmd_CRC(uint sizeofFW) {
            setOpCode(OpCodes.PBusCrc);
            setAddr(0x700000);
            setSize(sizeofFW);
        }
        public PBusCmd_CRC(ref PBusCmd other) {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            setPayload(other.payload());
        }
        /// <summary>
        /// Accepts only a PBusCrc frame with exactly a 2-byte payload.
        /// </summary>
        public bool GetCRC(ref string crc) {
            if (OpCodes.PBusCrc != opcode())
            {
                crc = "";
                return false;
            }
            if (2 != payload().Count()) {
                crc = "";
                return false;
            }

            // The two reply bytes are turned into two characters, not a hex number; each byte maps
            // to the character with the same code, so every value 0..255 is kept.
            crc = Encoding.GetEncoding(28591).GetString(payload());
            return true;
        }
    }

    /// <summary>
    /// LED control at 0x4010: the default constructor reads the state, the bool constructor writes
    /// it.
    /// </summary>
    public class PBusCmd_LedsOn  : PBusCmd
    {
        public PBusCmd_LedsOn() {
            setOpCode(OpCodes.PBusRead);
            setAddr(0x4010);
            setSize(1);
        }
        public PBusCmd_LedsOn(bool ON)
        {
            setOpCode(OpCodes.PBusWrite);
            setAddr(0x4010);
            setSize(1);
            byte[] l_payload = new byte[1];
            if (ON) {
                // 73 is the on value; GetStatusLeds treats only 73 as on.
                l_payload[0] = 73;
            }
            else {
                l_payload[0] = 0;
            }
            setPayload(l_payload);
        }
        public PBusCmd_LedsOn(ref PBusCmd other) {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            setPayload(other.payload());
        }

        public bool GetStatusLeds(ref bool ON) {
            if (OpCodes.PBusRead != opcode()) {
                ON = false;
                return false;
            }

            if (1 != payload().Count()) {
                ON = false;
                return false;
            }
            // Any byte other than 73, including 0, reads as off.
            ON = (payload()[0] == 73) ? true : false;

            return true;
        }
    }

    /// <summary>
    /// Writes the single byte 90 to 0x10000000.
    /// </summary>
    public class PBusCmd_Reboot : PBusCmd 
    {
        public PBusCmd_Reboot()
        {
            setOpCode(OpCodes.PBusWrite);
            setAddr(0x10000000);

            setSize(1);

            byte[] l_payload = new byte[1];
            l_payload[0] = 90;
            setPayload(l_payload);
        }
        public PBusCmd_Reboot(ref PBusCmd other) {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            setPayload(other.payload());
        }
    }

    //########################################
    // Channels Info
    //########################################
    // **** STATUS
    public class PBusCmd_StatusChannel_1 : PBusCmd
    {
        /// <summary>
        /// Reads four 32-bit words at 0x10040; GetAlarms decodes only the second one.
        /// </summary>
        public PBusCmd_StatusChannel_1() {
            setOpCode(OpCodes.PBusRead);
            setAddr(0x10040);
            setSize(4*4);
        }
        public PBusCmd_StatusChannel_1(ref PBusCmd other) {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            setPayload(other.payload());
        }

        public bool GetAlarms(ref Int32 alarms) {
            if (OpCodes.PBusRead != opcode()) {
                alarms = 0;
                return false;
            }
            if (16 != payload().Count()) {
                alarms = 0;
                return false;
            }
            // Bytes 4..7 are joined little-endian whatever the machine order, e.g. 01 00 00 80
            // gives 0x80000001, which is negative as an Int32.
            alarms = payload()[7] << 24 | payload()[6] << 16 | payload()[5] << 8 | payload()[4];
            return true;
        }
    }

    public class PBusCmd_StatusChannel_2 : PBusCmd
    {
        /// <summary>
        /// Same 16-byte layout as channel 1, read from 0x10044.
        /// </summary>
        public PBusCmd_StatusChannel_2() {
            setOpCode(OpCodes.PBusRead);
            setAddr(0x10044);
            setSize(4 * 4);
        }
        public PBusCmd_StatusChannel_2(ref PBusCmd other) {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            setPayload(other.payload());
        }

        public bool GetAlarms(ref Int32 alarms) {
            if (OpCodes.PBusRead != opcode()) {
                alarms = 0;
                return false;
            }
            if (16 != payload().Count()) {
                alarms = 0;
                return false;
            }
            alarms = payload()[7] << 24 | payload()[6] << 16 | payload()[5] << 8 | payload()[4];
            return true;
        }
    }

    public class PBusCmd_StatusChannel_3 : PBusCmd
    {
        /// <summary>
        /// Same 16-byte layout as channel 1, read from 0x10048.
        /// </summary>
        public PBusCmd_StatusChannel_3() {
            setOpCode(OpCodes.PBusRead);
            setAddr(0x10048);
            setSize(4 * 4);
        }
        public PBusCmd_StatusChannel_3(ref PBusCmd other) {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            setPayload(other.payload());
        }

        public bool GetAlarms(ref Int32 alarms) {
            if (OpCodes.PBusRead != opcode()) {
                alarms = 0;
                return false;
            }
            if (16 != payload().Count()) {
                alarms = 0;
                return false;
            }
            alarms = payload()[7] << 24 | payload()[6] << 16 | payload()[5] << 8 | payload()[4];
            return true;
        }
    }

    public class PBusCmd_StatusChannel_4 : PBusCmd
    {
        /// <summary>
        /// Same 16-byte layout as channel 1, read from 0x1004C.
        /// </summary>
        public PBusCmd_StatusChannel_4() {
            setOpCode(OpCodes.PBusRead);
            setAddr(0x1004C);
            setSize(4 * 4);
        }
        public PBusCmd_StatusChannel_4(ref PBusCmd other) {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            setPayload(other.payload());
        }

        public bool GetAlarms(ref Int32 alarms) {
            if (OpCodes.PBusRead != opcode()) {
                alarms = 0;
                return false;
            }
            if (16 != payload().Count()) {
                alarms = 0;
                return false;
            }
            alarms = payload()[7] << 24 | payload()[6] << 16 | payload()[5] << 8 | payload()[4];
            return true;
        }
    }

    // **** GENERAL STATUS 

    public class PBusCmd_GenericStatus : PBusCmd
    {
        /// <summary>
        /// Reads 13 words (52 bytes) at 0x100C0, holding measurements and status bytes.
        /// </summary>
        public PBusCmd_GenericStatus() {
            setOpCode(OpCodes.PBusRead);
            setAddr(0x100C0);
            setSize(13 * 4);
        }
        public PBusCmd_GenericStatus(ref PBusCmd other) {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            setPayload(other.payload());
        }

        public bool GetAlarms(ref byte mainsStatus, ref byte globalAlarms) {
            if (OpCodes.PBusRead != opcode()) {
                mainsStatus  = 0;
                globalAlarms = 0;
                return false;
            }
            if (52 != payload().Count()) {
                mainsStatus  = 0;
                globalAlarms = 0;
                return false;
            }
            // Only the first byte of word 11 (offset 44) and of word 12 (offset 48) is used; the
            // other bytes of those words are ignored.
            mainsStatus = payload()[44];
            globalAlarms = payload()[48];
            return true;
        }

        public bool GetMeasures(ref float[] meas) {
            if (OpCodes.PBusRead!= opcode()) {
                meas = null;
                return false;
            }
            if (52 != payload().Count())
            {
                meas = null;
                return false;
            }
            // Words 0..9 (offsets 0..36) are read as floats in machine byte order; bytes 40..43
            // are left alone.
            meas = new float[10];
            for (int i = 0; i < 10; i++) {
                meas[i] = BitConverter.ToSingle(payload(), i * 4);
            }
            return true;
        }
    }

    // **** FAULT 

    public class PBusCmd_ActiveFault : PBusCmd {
        /// <summary>
        /// Reads one 32-bit word at 0x10100.
        /// </summary>
        public PBusCmd_ActiveFault() {
            setOpCode(OpCodes.PBusRead);
            setAddr(0x10100);
            setSize(1 * 4);
        }
        public PBusCmd_ActiveFault(ref PBusCmd other) {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            setPayload(other.payload());
        }

        public bool GetFault(ref Int32 actFault) {
            if (OpCodes.PBusRead != opcode()) {
                actFault = 0;
                return false;
            }
            if (4 != payload().Count()) {
                actFault = 0;
                return false;
            }
            // BitConverter.ToInt32 reads the four bytes in the machine's byte order.
            actFault = BitConverter.ToInt32(payload(),0);
            return true;
        }
    }

    // **** Self Test 
    public class PBusCmd_SelfTestAction : PBusCmd {
        /// <summary>
        /// Writes a one-byte action to 0x50000: 1 sends 73, 2 sends 211, and any other value sends
        /// 0.
        /// </summary>
        public PBusCmd_SelfTestAction(Int32 action) {
            setOpCode(OpCodes.PBusWrite);
            setAddr(0x50000); //SelfTest
            setSize(1);
            byte[] l_payload = new byte[1];
            if (1 == action) {
                l_payload[0] = 73;
            }
            else if (2 == action) {
                l_payload[0] = 211;
            }
            setPayload(l_payload);

        }
        public PBusCmd_SelfTestAction(ref PBusCmd other) {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            setPayload(other.payload());
        }
    }

    public class PBusCmd_SelfTestStatus : PBusCmd
    {
        /// <summary>
        /// Reads one status byte at 0x50010.
        /// </summary>
        public PBusCmd_SelfTestStatus() {
            setOpCode(OpCodes.PBusRead);
            setAddr(0x50010); //SelfTest
            setSize(1);
        }
        public PBusCmd_SelfTestStatus(ref PBusCmd other) {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            setPayload(other.payload());
        }

        public bool GetStatus(ref Int32 status) {
            if (OpCodes.PBusRead != opcode()) {
                status = 0;
                return false;
            }
            if (1 != payload().Count()) {
                status = 0;
                return false;
            }
            // The byte is widened to Int32, so the status is always in 0..255.
            status = payload()[0];
            return true;
        }
    }

    public class PBusCmd_SelfTestResuts : PBusCmd { 
        /// <summary>
        /// Step 0 asks for the whole 65536-byte area at 0x60000; step n reads 256 bytes at 0x60000
        /// + 512*n, e.g. step 3 reads at 0x60600.
        /// </summary>
        public PBusCmd_SelfTestResuts(UInt32 step) {
            setOpCode(OpCodes.PBusRead);
            if (0==step) {
                setAddr(0x60000); //SelfTest
                setSize(65536);
            }
            else {
                setAddr(0x60000 + 512 * step);
                setSize(256);
            }
        }
        public PBusCmd_SelfTestResuts(ref PBusCmd other) {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            setPayload(other.payload());
        }

        public bool GetAllResults(ref string status) {
            if (OpCodes.PBusRead != opcode()) {
                status = "";
                return false;
            }
            if (256 != payload().Count()) {
                status = "";
                return false;
            }
            // string.Concat on a byte array joins each byte's decimal text with no separator, e.g.
            // {1, 23, 0} gives "1230".
            status = string.Concat(payload());
            return true;
        }
        public bool GetResult(ref string status) {
            if (OpCodes.PBusRead != opcode()) {
                status = "";
                return false;
            }
            if (256 != payload().Count()) {
                status = "";
                return false;
            }
            // Decodes the 256 bytes as ASCII; bytes above 127 turn into '?' and NULs stay in the
            // string.
            char[] arrayResult = Encoding.ASCII.GetChars(payload());
            status = string.Concat(arrayResult);
            return true;
        }
    }

    // **** METERS
    public class PBusCmd_MetersChannel_1 : PBusCmd
    {
        /// <summary>
        /// Channel 1 meters: seven floats (28 bytes) at 0x10000.
        /// </summary>
        public PBusCmd_MetersChannel_1() {
            setOpCode(OpCodes.PBusRead);
            setAddr(0x10000);
            setSize(7 * 4);
        }
        public PBusCmd_MetersChannel_1(ref PBusCmd other) {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            setPayload(other.payload());
        }
        public bool GetMeters(ref float[] output)
        {
            if (OpCodes.PBusRead != opcode())
            {
                output = null;
                return false;
            }
            if (28 != payload().Count())
            {
                output = null;
                return false;
            }

            output = new float[7];
            for (int i = 0; i < 7; i++)
            {
                // Float i comes from offset i*4 in machine byte order, so offsets 0..24 cover the
                // 28 bytes.
                output[i] = BitConverter.ToSingle(payload(), i*4);
            }

            return true;
        }
    }

    public class PBusCmd_MetersChannel_2 : PBusCmd
    {
        /// <summary>
        /// Same seven-float layout, read from 0x10004.
        /// </summary>
        public PBusCmd_MetersChannel_2() {
            setOpCode(OpCodes.PBusRead);
            setAddr(0x10004);
            setSize(7 * 4);
        }
        public PBusCmd_MetersChannel_2(ref PBusCmd other) {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            setPayload(other.payload());
        }
        public bool GetMeters(ref float[] output) {
            if (OpCodes.PBusRead != opcode()) {
                output = null;
                return false;
            }
            if (28 != payload().Count()) {
                output = null;
                return false;
            }

            output = new float[7];
            for (int i = 0; i < 7; i++) {
                output[i] = BitConverter.ToSingle(payload(), i * 4);
            }
            return true;
        }
    }

    public class PBusCmd_MetersChannel_3 : PBusCmd
    {
        /// <summary>
        /// Same seven-float layout, read from 0x10008.
        /// </summary>
        public PBusCmd_MetersChannel_3() {
            setOpCode(OpCodes.PBusRead);
            setAddr(0x10008);
            setSize(7 * 4);
        }
        public PBusCmd_MetersChannel_3(ref PBusCmd other) {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            setPayload(other.payload());
        }
        public bool GetMeters(ref float[] output) {
            if (OpCodes.PBusRead != opcode()) {
                output = null;
                return false;
            }
            if (28 != payload().Count()) {
                output = null;
                return false;
            }

            output = new float[7];
            for (int i = 0; i < 7; i++) {
                output[i] = BitConverter.ToSingle(payload(), i * 4);
            }
            return true;
        }
    }

    public class PBusCmd_MetersChannel_4 : PBusCmd
    {
        /// <summary>
        /// Same seven-float layout, read from 0x1000C.
        /// </summary>
        public PBusCmd_MetersChannel_4() {
            setOpCode(OpCodes.PBusRead);
            setAddr(0x1000C);
            setSize(7 * 4);
        }
        public PBusCmd_MetersChannel_4(ref PBusCmd other) {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            setPayload(other.payload());
        }
        public bool GetMeters(ref float[] output) {
            if (OpCodes.PBusRead != opcode()) {
                output = null;
                return false;
            }
            if (28 != payload().Count()) {
                output = null;
                return false;
            }

            output = new float[7];
            for (int i = 0; i < 7; i++) {
                output[i] = BitConverter.ToSingle(payload(), i * 4);
            }
            return true;
        }
    }

    // **** FAN CURRENT

    public class PBusCmd_McuFanCurrent : PBusCmd
    {
        /// <summary>
        /// Reads 14 words at the same 0x100C0 base as PBusCmd_GenericStatus, which is one word more
        /// than that class reads.
        /// </summary>
        public PBusCmd_McuFanCurrent() {
            setOpCode(OpCodes.PBusRead);
            setAddr(0x100C0);
            setSize(14 * 4);
        }
        public PBusCmd_McuFanCurrent(ref PBusCmd other) {
            setOpCode(other.opcode());
            setAddr(other.addr());
            setSize(other.size());
            setPayload(other.payload());
        }
        public bool GetFanCurr(ref float[] meas) {
            if (OpCodes.PBusRead != opcode()) {
                meas = null;
                return false;
            }
            if (56 != payload().Count()) {
                meas = null;
                return false;
            }
            meas = new float[1];
            // The fan current is the 14th word (offset 52), just past the 52 bytes
            // PBusCmd_GenericStatus covers, read as a float in machine byte order.
            meas[0] = BitConverter.ToSingle(payload(), 52);
            return true;
        }
    }
}
