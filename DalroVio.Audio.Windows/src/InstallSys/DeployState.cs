namespace DalroVio.Audio.Windows.InstallSys
{
    /// <summary>
    /// The steps a deploy shows while the installation system manager runs it: under way, waiting for
    /// the user to accept this PC as the server, failed, succeeded with the last checks running, done.
    /// </summary>
    public enum DeployState
    {
        Deploying,
        ConfirmLocalHost,
        Failed,
        Succeeding,
        Succeeded
    }
}
