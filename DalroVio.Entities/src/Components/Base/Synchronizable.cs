namespace DalroVio.Entities.Components.Base
{
    /// <summary>
    /// Names of the properties a synchronizable component raises its changes under: the value
    /// the device reports (RemoteComponent.RemoteState).
    /// </summary>
    public static class Synchronizable
    {
        public const string RemoteStatePropertyName = "RemoteState";
    }
}
