namespace GarroTo.Communication.Command.Dante
{
    /// <summary>
    /// Asks the service for the information of the Dante device named by the parameter.
    /// </summary>
    public class GetDanteDeviceInfo : BaseServiceCommand<string>
    {
        public const string CODE = "GD";

        public GetDanteDeviceInfo() : base(CODE)
        {
        }
    }
}
