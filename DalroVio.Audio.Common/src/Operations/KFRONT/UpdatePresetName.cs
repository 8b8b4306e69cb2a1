/*
 * Immutable operation that carries a preset id, its name, and whether the current preset is
 * modified. The name is stored as given, so null stays null.
 */
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Operations.KFRONT
{
    public class UpdatePresetName : Operation
    {
        private readonly byte m_Id;
        public byte Id { get { return m_Id; } }

        private readonly bool m_IsCurrentPresetModified;
        public bool IsCurrentPresetModified { get { return m_IsCurrentPresetModified; } }

        private readonly string m_Name;
        public string Name { get { return m_Name; } }

        /// <summary>
        /// The constructor order is id, name, flag. That differs from the order in which the fields
        /// are declared.
        /// </summary>
        public UpdatePresetName(byte id, string name, bool isCurrentPresetModified)
        {
            m_Id = id;
            m_Name = name;
            m_IsCurrentPresetModified = isCurrentPresetModified;
        }
    }
}
