namespace DalroVio.Plugins
{
    /// <summary>
    /// The application that hosts the OEM licence of the plugins it loads. The programs export their host
    /// under this contract; no caller asks it for a member.
    /// </summary>
    public interface IOemLicenceHost
    {
    }
}
