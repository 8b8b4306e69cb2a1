/*
 * Carries a model string as Value, stored unchanged, including null.
 */
namespace DalroVio.Audio.Common.QuattroCanaliNonDSP.Commands
{
    public class SetModelCommand : BaseSetCommand<string>
    {
        public SetModelCommand(string value) : base(value)
        {
        }
    }
}
