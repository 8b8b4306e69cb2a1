/*
 * Requests the board serial of one module and adds no state beyond ModuleId.
 */
namespace DalroVio.Audio.Common.Adau.Commands
{
    public class GetBoardSerial : BaseCommand
    {
        public GetBoardSerial(uint moduleId)
            : base(moduleId)
        {
        }
    }
}
