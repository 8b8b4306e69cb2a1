/*
 * Frames byte lists for a serial link with STX/ETX delimiters and byte stuffing, and parses such
 * frames back out of an incoming byte stream. Encapsulate escapes each ESC, STX or ETX inside the
 * data as ESC followed by that byte plus 0x40, so raw delimiters appear only at the frame edges.
 * ProcessDataToUnpack runs a three-state parser whose state and collected bytes live in fields, so
 * a frame may arrive split across several calls.
 */
using System.Collections.Generic;

namespace DalroVio.Audio.Test.PBus
{
    public class PBusEncapsulation
    {
        private byte ESC = 0x1B;//escaped character
        private byte STX = 0x02;//start of frame
        private byte ETX = 0x03;//end of frame
        /// <summary>
        /// Byte stuffing adds CHAROFF to an escaped byte, so 0x1B, 0x02 and 0x03 go on the wire as
        /// 1B 5B, 1B 42 and 1B 43.
        /// </summary>
        private byte CHAROFF = 0x40;//Masking character
        public PBusEncapsulation()
        {
            // The parser starts out discarding input until the first STX.
            parserState = ParserState.WAITSTX;
            collectedUnpackedData = new List<byte>();
        }
        public List<byte> Encapsulate(List<byte> data)
        {
            List<byte> outputData = new List<byte>();
            foreach (byte c in data)
            {
                if (c == ESC)
                {
                    outputData.Add(ESC);
                    byte val = (byte)(ESC + CHAROFF);
                    outputData.Add(val);
                }
                else
                {
                    if (c == STX)
                    {
                        outputData.Add(ESC);
                        byte val = (byte)(STX + CHAROFF);
                        outputData.Add(val);
                    }
                    else
                    {
                        if (c == ETX)
                        {
                            outputData.Add(ESC);
                            byte val = (byte)(ETX + CHAROFF);
                            outputData.Add(val);
                        }
                        else
                        {
                            outputData.Add(c);
                        }

                    }
                }
            }
            // Delimiters are added after stuffing so they stay unescaped; e.g. {0x01,0x03} becomes
            // 02 01 1B 43 03.
            outputData.Insert(0, STX);
            outputData.Add(ETX);
            return outputData;
        }
        //unpacking parser
        public List<byte> ProcessDataToUnpack(List<byte> data)
        {
            List<byte> outputPackets = new List<byte>();

            foreach (byte c in data)
            {
                // State persists across calls through parserState, so bytes of a frame split over
                // two chunks are joined in collectedUnpackedData.
                switch (parserState)
                {
                    case ParserState.WAITSTX:
                        if (c == STX)//ok
                        {
                            collectedUnpackedData.Clear();
                            parserState = ParserState.WAITETX;
                        }
                        break;
                    // Byte after an ESC: a raw STX restarts the frame, a value below 0x40 (a raw
                    // ETX included) drops the frame and waits for the next STX, and anything else
                    // is unescaped by subtracting 0x40.
                    case ParserState.ESCAPE:
                        if (STX == c)
                        {
                            collectedUnpackedData.Clear();
                            parserState = ParserState.WAITETX;
                        }
                        else
                        {
                            if (c < CHAROFF)
                            {
                                collectedUnpackedData.Clear();
                                parserState = ParserState.WAITSTX;
                            }
                            else
                            {
                                byte val = (byte)(c - CHAROFF);
                                collectedUnpackedData.Add(val);
                                parserState = ParserState.WAITETX;
                            }

                        }
                        break;
                    case ParserState.WAITETX:
                        if (c == ESC)//escaped but STX and ETX escaped
                        {
                            parserState = ParserState.ESCAPE;
                        }
                        else
                        {
                            if (c == ETX)
                            {
                                // On ETX the collected bytes are left in place and only cleared
                                // when the next STX arrives, so they stay readable after this
                                // call.
                                unpackedFrameReady(collectedUnpackedData);
                                //reset
                                parserState = ParserState.WAITSTX;
                            }
                            else
                            {
                                // An unescaped STX inside a frame discards what was collected and
                                // starts a new frame without leaving WAITETX.
                                if (c == STX)
                                {
                                    collectedUnpackedData.Clear();
                                }
                                else
                                {
                                    collectedUnpackedData.Add(c);
                                }
                            }

                        }
                        break;
                }

            }
            // Returns the shared collectedUnpackedData list itself; after an ETX it keeps that
            // frame's bytes until the next STX, otherwise it holds a partial frame, and later
            // calls change it.
            return collectedUnpackedData;
        }
        private ParserState parserState;
        public List<byte> collectedUnpackedData;
        public List<List<byte>> collectedBroadcastUnpackedData;
        private void unpackedFrameReady(List<byte> sendData)
        {
        }
    }
}
