/*
 * Immutable operation that carries a name and a shown flag. A null name is turned into an empty
 * string.
 */
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Operations
{
    public class UpdateName : Operation
    {
        public string Name
        {
            get { return m_Name; }
        }

        public bool IsShown
        {
            get { return m_IsShown; }
        }

        private readonly bool m_IsShown;
        private readonly string m_Name;

        public UpdateName(string name, bool isShown)
        {
            // This makes Name never null, so consumers can use it without a null check.
            name ??= "";

            m_Name = name;
            m_IsShown = isShown;
        }
    }
}
