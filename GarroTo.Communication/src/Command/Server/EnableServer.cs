using DalroVio.Services.Enums;

namespace GarroTo.Communication.Command.Server
{
    /// <summary>
    /// Asks the service to run ("Enabled") or stop ("Disabled") the server it supervises.
    /// </summary>
    public class EnableServer : BaseServiceCommand<EnableStatus?>
    {
        public const string CODE = "ES";

        public EnableServer() : base(CODE)
        {
        }
    }
}
