using DalroVio.Services.Interfaces;

namespace GarroTo.Communication.Command.Dante
{
    /// <summary>
    /// Stops the Dante discovery of the service; it has no parameter.
    /// </summary>
    public class StopDanteDiscovery : BaseCommand, IServiceMessage
    {
        public const string CODE = "SD";

        public StopDanteDiscovery() : base(CODE)
        {
        }

        public string Code => Command;

        public override string ToString() => Command;
    }
}
