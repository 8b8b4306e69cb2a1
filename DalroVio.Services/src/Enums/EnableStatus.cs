namespace DalroVio.Services.Enums;


/// <summary>
/// Whether a service part (e.g. the server the service supervises) runs.
/// </summary>
[PublicAPI]
public enum EnableStatus
{
    Disabled = 0,
    Enabled = 1,
}
