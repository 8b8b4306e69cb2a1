using System.IO;

namespace DalroVio.Audio.Common.DSP4
{
    public class EscapeUtil
    {
        /// <summary>
        /// Ritorna un buffer escapato
        /// </summary>
        /// <param name="buffer"></param>
        /// <returns></returns>
        public static byte[] GetEscapedBuffer(byte[] buffer)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                for (int i = 0; i < buffer.Length; i++)
                {
                    if (EscapeUtil.IsReserved(buffer[i]))
                    {
                        //Se il byte è riservato ne esce l'escape e anche il byte in chiaro
                        memoryStream.WriteByte(27);
                        memoryStream.WriteByte((byte)(64 + buffer[i]));
                    }
                    else
                    {
                        memoryStream.WriteByte(buffer[i]);
                    }
                }
                return memoryStream.ToArray();
            }
        }

        /// <summary>
        /// Ritorna un buffer con i caratteri riservati protetti ed ornato di STX ed ETX
        /// </summary>
        /// <param name="buffer"></param>
        /// <returns></returns>
        public static byte[] GetEscapedFrame(byte[] buffer)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                for (int i = 0; i < buffer.Length; i++)
                {
                    if (i == 0 || i == buffer.Length - 1 || IsReserved(buffer[i]) == false)
                    { //Preservo l'escape del primo e dell'ultimo carattere e i byte non riservati
                        memoryStream.WriteByte(buffer[i]);
                    }
                    else
                    {
                        //Se il byte è riservato ne esce l'escape e anche il byte in chiaro
                        memoryStream.WriteByte(27);
                        memoryStream.WriteByte((byte)(64 + buffer[i]));
                    }
                }
                return memoryStream.ToArray();
            }
        }

        public static bool IsReserved(byte b)
        {
            return b == 2 || b == 3 || b == 27 ||
                b == 123 || b == 125;
        }

        /// <summary>
        /// Ritorna un buffer senza caratteri riservati
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offset"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public static byte[] GetUnescapedBuffer(byte[] buffer, int offset, int count)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                for (int i = offset; i < offset + count; i++)
                {
                    if (buffer[i] == 27)
                    {
                        if (i != offset + count - 1)
                        { //Se l'escape char è l'ultimo non può esserci un elemento riservato escapato
                          //Se il byte è preceduto dall'escape allora ce ne interessa solo metà
                          //Saltiamo l'escape
                            i++;
                            //Facciamo attenzione se questo era l'ultimo elemento del buffer
                            byte unescapedByte = (byte)(buffer[i] - 64);
                            memoryStream.WriteByte(unescapedByte);
                        }
                        else
                        {
                            memoryStream.WriteByte(buffer[i]);
                        }
                    }
                    else
                    {
                        memoryStream.WriteByte(buffer[i]);
                    }
                }
                return memoryStream.ToArray();
            }
        }
    }
}
