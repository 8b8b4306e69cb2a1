/*
 * Carries the local source path and the remote destination path of a finished upload; both are
 * fixed at construction because their setters are private.
 */
using System;

namespace DalroVio.ArmoniaProMan.Security;

public class ScpUploadCompletedEventArgs : EventArgs
{
    public string SourceFilePath { get; private set; }
    public string DestinationFilePath { get; private set; }

    public ScpUploadCompletedEventArgs(string sourceFilePath, string destinationFilePath)
    {
        SourceFilePath = sourceFilePath;
        DestinationFilePath = destinationFilePath;
    }
}
