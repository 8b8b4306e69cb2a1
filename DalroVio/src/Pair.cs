/*
 * Holds two mutable values of independent types. The parameterless constructor and settable
 * properties let serializers that create an empty instance and then assign members rebuild one.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

using DalroVio.Serialization;

namespace DalroVio
{
    [Serializable]
    [VersionAgnosticSerializable]
    public class Pair<T1, T2>
    {
        private T1 m_First;
        private T2 m_Second;

        public T1 First
        {
            get { return m_First; }
            set { m_First = value; }
        }

        public T2 Second
        {
            get { return m_Second; }
            set { m_Second = value; }
        }

        public Pair()
        { }

        public Pair(T1 first, T2 second)
        {
            m_First  = first;
            m_Second = second;
        }
    }
}
