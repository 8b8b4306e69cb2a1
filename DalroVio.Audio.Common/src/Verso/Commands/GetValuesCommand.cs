using DalroVio.Entities;

namespace DalroVio.Audio.Common.Verso.Commands
{
    /// <summary>
    /// Asks a Verso for the values of the given program keys (component paths of the Verso entity).
    /// </summary>
    public class GetValuesCommand : Command
    {
        public string[] Keys { get; }

        public GetValuesCommand(params string[] keys)
        {
            Keys = keys ?? new string[0];
        }
    }
}
