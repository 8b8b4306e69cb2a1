/*
 * Wraps a payload in a fixed header, a 16-bit length and a CRC-16, and checks and strips that
 * frame on receipt. Encapsulate and ProcessDataToUnpack share the table-driven CRC whose table the
 * constructor fills through InitCRC16, so that must run before either is called.
 * ProcessDataToUnpack expects exactly one whole frame per call and returns an empty list when the
 * CRC, address or length check fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalroVio.Audio.Test.PBus
{
    public class TaldetecEncapsulation
    {

        /// <summary>
        /// Compared against bytes 1-3 of a received frame read little-endian; the header
        /// Encapsulate writes puts A5 90 02 there, which gives 0x0290A5 = 168101, so frames built
        /// here pass.
        /// </summary>
        private const uint DEF_UNIT_ADDRESS = 168101;
        private const byte DEF_DEV_NUM = 0;
        private ParserState parserState;
        public List<byte> collectedUnpackedData;

        public TaldetecEncapsulation()
        {
            InitCRC16();
        }
        public List<byte> Encapsulate(List<byte> data)
        {
            List<byte> outputData = new List<byte>();
            outputData.Add(0xA5);
            outputData.Add(0xA5);
            outputData.Add(0x90);
            outputData.Add(0x02);
            outputData.Add(0x00);
            // Payload length is written little-endian and only its low 16 bits fit; a count of 300
            // is written as 2C 01.
            outputData.Add((byte)(data.Count & 0xFF));
            outputData.Add((byte)(data.Count >> 8 & 0xFF));
            outputData.AddRange(data);
            // The CRC covers header, length and payload, and is appended low byte first.
            UInt16 crc16 = CalcCRC16(outputData.ToArray(), outputData.Count);
            outputData.Add((byte)(crc16 & 0xFF));
            outputData.Add((byte)(crc16 >> 8 & 0xFF));
            return outputData;
        }
        //unpacking parser
        public List<byte> ProcessDataToUnpack(List<byte> data)
        {
            List<byte> outputData = new List<byte>();
            //check the crc here
            UInt16 crc1 = CalcCRC16(data.ToArray(), data.Count - 2);
            // A frame shorter than two bytes makes these indexes throw
            // ArgumentOutOfRangeException.
            byte b1 = data[data.Count - 2];
            UInt16 b2 = data[data.Count - 1];
            // The stored CRC is rebuilt little-endian to match Encapsulate, e.g. trailing bytes 34
            // 12 give 0x1234.
            UInt16 crc2 = (UInt16)(b1 + (b2 << 8));
            if (crc1 != crc2)
                return outputData;
            //check the address here
            byte a0 = data[1];
            // Only bytes 1-3 form the address; bytes 0 and 4 are not checked.
            UInt32 a1 = data[2];
            UInt32 a2 = data[3];
            UInt32 addr = a0 + (a1 << 8) + (a2 << 16);
            if(DEF_UNIT_ADDRESS!=addr)
                return outputData;
            //appears that we have valid data, collect the payload now
            byte l1 = data[5]; ;
            UInt16 l2 = data[6];
            UInt16 psize = (UInt16)(l1 + (l2 << 8));
            // The length field must match the whole frame: 7 header bytes, psize payload bytes and
            // 2 CRC bytes, so a 3-byte payload needs exactly 12 bytes.
            if(data.Count!=(7+psize+2))//go to crc now
                return outputData;
            byte[] payload = new byte[psize];
            Array.Copy(data.ToArray(), 7, payload, 0, psize);
            outputData.AddRange(payload.ToList());
            return outputData;
        }
        private void unpackedFrameReady(List<byte> sendData)
        {
        }

        #region CRC Calculations
        protected ushort[] _Crc16Table = new ushort[256];    //每种`字节的CRC校验码

        /// <summary>
		/// 生成CRC16的校验表
		/// </summary>
		protected void InitCRC16()
        {
            // Each table entry is the CRC of one byte value fed MSB first; e.g. k = 1 shifts
            // 0x0100 left until bit 15 leaves, and the XOR then gives table[1] = 0x1021.
            const ushort uPoly = 0x1021;	//CRC方程式为Ｘ16+Ｘ12+Ｘ5+1
            for (int k = 0; k < 256; k++)
            {
                ushort uValue = (ushort)((byte)k << 8);
                for (int i = 0; i < 8; i++)
                    uValue = (ushort)((uValue << 1) ^ ((uValue & 0x8000) != 0 ? uPoly : 0));
                _Crc16Table[k] = uValue;
            }
        }

        /// <summary>
        /// CRC16的字节校验,返回的ushort类型的校验码，就是协议中所描述的CRC16校验。
        /// </summary>
        /// <param name="btCrc">第一个数据为：0，其它时候将上一次的校验码赋值给这个参数。</param>
        /// <param name="btData">要校验的字节数据</param>
        protected ushort CalcCRC16Word(ushort btCrc, byte btData)
        {
            // Indexes the table with the data byte XOR the CRC's high byte, then XORs the entry
            // with the CRC's low byte moved up; the ushort cast drops the old high byte.
            return (ushort)(_Crc16Table[btData ^ (ushort)(btCrc >> 8)] ^ (ushort)(btCrc << 8));
        }
        /// <summary>
		/// CRC16的节校验(用table)。返回的ushort类型的校验码，就是协议中所描述的CRC16校验。
        /// </summary>
		/// <param name="pbtData">要校验的字节数据数组</param>
        /// <param name="dwSize">要校验的字节数据的长度</param>
		protected ushort CalcCRC16(byte[] pbtData, int dwSize)
        {
            // Starts at 0xFFFF with no final XOR, so zero bytes give 0xFFFF; only the first dwSize
            // bytes of the array are read.
            ushort crc = 0xFFFF;
            for (uint i = 0; i < dwSize; i++)
                crc = CalcCRC16Word(crc, pbtData[i]);
            return crc;
        }

        #endregion
    }
}
