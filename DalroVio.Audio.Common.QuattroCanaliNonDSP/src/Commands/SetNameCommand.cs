/*
 * Volatile command carrying a name; a null name is turned into an empty string, so Name is never
 * null.
 */
namespace DalroVio.Audio.Common.QuattroCanaliNonDSP.Commands
{
    public class SetNameCommand : BaseVolatileSetCommand
    {
        readonly string m_Name;

        public string Name => m_Name;

        public SetNameCommand(string name)
        {
            if (name == null)
                name = string.Empty;

            m_Name = name;
        }
    }
}
