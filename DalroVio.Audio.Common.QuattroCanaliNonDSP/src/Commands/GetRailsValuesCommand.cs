/*
 * Rails read request carrying a module count, with two subclasses that fix the count at 1 or 2.
 */
namespace DalroVio.Audio.Common.QuattroCanaliNonDSP.Commands
{
    public class GetRailsValuesCommand : BaseCommand
    {
        private readonly int _modules;

        public int Modules => _modules;

        /// <summary>
        /// The count is stored unchecked; RailsAddress in the memory map numbers its modules from
        /// 1, not from 0.
        /// </summary>
        public GetRailsValuesCommand(int modules)
        {
            _modules = modules;
        }
    }

    public class Get12ChRailsValuesCommand : GetRailsValuesCommand
    {
        public Get12ChRailsValuesCommand() : base(1)
        {
        }
    }


    public class Get34ChRailsValuesCommand : GetRailsValuesCommand
    {
        public Get34ChRailsValuesCommand() : base(2)
        {
        }
    }
}
