namespace DalroVio.Audio.Windows.InstallSys.Commands
{
    /// <summary>
    /// The parameters of the installation system server's limit routes ("/limit/{destination}/{id}/{parameter}",
    /// the name in lower case).
    /// </summary>
    public enum InstSysStatusParameter
    {
        Gain,
    }
}
