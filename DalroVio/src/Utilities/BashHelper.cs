/*
 * Runs a command through /bin/bash -c, waits for it to exit and discards its output.
 */
namespace DalroVio.Utilities;

using System.Diagnostics;

public static class BashHelper
{
    public static void Exec(string cmd)
    {
        // Escapes double quotes so the command stays inside the quoted -c argument.
        var escapedArgs = cmd.Replace("\"", "\\\"");
        using var process = new Process();
        process.StartInfo = new ProcessStartInfo {
            RedirectStandardOutput = true,
            UseShellExecute = false,
            CreateNoWindow = true,
            WindowStyle = ProcessWindowStyle.Hidden,
            FileName = "/bin/bash",
            Arguments = $"-c \"{escapedArgs}\""
        };
        process.Start();
        // Draining stdout before WaitForExit keeps a full pipe from blocking the child.
        process.StandardOutput.ReadToEnd();
        process.WaitForExit();
    }
}
