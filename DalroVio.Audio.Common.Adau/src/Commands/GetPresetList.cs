/*
 * Builds one aggregated request for preset names 0 to 3 on each given module. The first module's
 * four name commands go to the base constructor, and later modules are appended in the constructor
 * body in argument order, so three modules yield twelve inner commands. At least one id is
 * required, because moduleId[0] is read before the body runs.
 */
using DalroVio.Network;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Adau.Commands
{
    /// <summary>
    /// Class <see cref="GetPresetList"/>.
    /// </summary>
    public class GetPresetList : AggregatedCommand
    {
        /// <summary>
        /// Constructor for <see cref="GetPresetList"/>.
        /// </summary>
        /// <param name="moduleId"></param>
        public GetPresetList(params uint[] moduleId)
            : base(new GetCurrentPresetNameCommand(moduleId[0], 0),
                    new GetCurrentPresetNameCommand(moduleId[0], 1),
                    new GetCurrentPresetNameCommand(moduleId[0], 2),
                    new GetCurrentPresetNameCommand(moduleId[0], 3))
        {
            m_SetBusyState = true;
            if (moduleId.Length > 1)
            {
                for (int i = 1; i < moduleId.Length; ++i)
                {
                    Add(new GetCurrentPresetNameCommand(moduleId[i], 0));
                    Add(new GetCurrentPresetNameCommand(moduleId[i], 1));
                    Add(new GetCurrentPresetNameCommand(moduleId[i], 2));
                    Add(new GetCurrentPresetNameCommand(moduleId[i], 3));
                }
            }
        }
    }
}
