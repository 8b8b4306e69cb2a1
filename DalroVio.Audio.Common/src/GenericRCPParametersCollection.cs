/*
 * Holds the id byte, address and typed size shared by RCP parameter collections, all set once by
 * the constructor. Size is also exposed as IComparable through the non-generic interface, so
 * callers can read it without knowing T.
 */
using System;
using DalroVio.Audio.Common.Interfaces.RCP;

namespace DalroVio.Audio.Common
{

    public abstract class GenericRCPParametersCollection<T> : ParametersCollection, IRCPParametersCollection<T> where T : IComparable
    {
        private readonly byte m_ID;
        protected uint m_Address;
        protected T m_Size;

        public byte ID
        {
            get { return m_ID; }
        }

        public uint Address
        {
            get { return m_Address; }
        }

        IComparable IRCPParametersCollection.Size
        {
            get { return Size; }
        }

        public T Size
        {
            get { return m_Size; }
        }

        protected GenericRCPParametersCollection(byte id, uint address, T size)
        {
            m_ID = id;
            m_Address = address;
            m_Size = size;
        }
    }

}
