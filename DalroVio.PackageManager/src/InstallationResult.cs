using System.Runtime.InteropServices;

namespace DalroVio.PackageManager;

/// <summary>
/// Installation results
/// </summary>
[StructLayout(LayoutKind.Auto)]
public struct InstallationResult
{
    /// <summary>
    /// Static Success result
    /// </summary>
    public static InstallationResult Success = new InstallationResult(true, false);

    /// <summary>
    /// Static Failure result
    /// </summary>
    public static InstallationResult Failure = new InstallationResult(false, false);

    /// <summary>
    /// Combining with + is AND on Result and OR on RestartRequired.
    /// </summary>
    public bool Result;
    public bool RestartRequired;

    /// <summary>
    /// Sum operator for InstallationResult structs
    /// </summary>
    /// <param name="a">installation result</param>
    /// <param name="b">installation result</param>
    /// <returns>Sumed installation result</returns>
    public static InstallationResult operator+(InstallationResult a, InstallationResult b)
    {
        // Success + (false, true) gives (false, true): any failure fails the whole, any restart
        // request is kept.
        return new InstallationResult(a.Result && b.Result, a.RestartRequired || b.RestartRequired);
    }

    /// <summary>
    /// Public constructor
    /// </summary>
    /// <param name="result">was success</param>
    /// <param name="restartRequired">is restart required</param>
    public InstallationResult(bool result, bool restartRequired)
    {
        this.Result = result;
        this.RestartRequired = restartRequired;
    }

    /// <summary>
    /// Keeps this result's restart flag but forces Result to false, e.g. (true, true).Fail() gives
    /// (false, true).
    /// </summary>
    public InstallationResult Fail()
    {
        return this + Failure;
    }
}
