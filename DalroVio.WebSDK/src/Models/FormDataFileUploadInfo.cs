/*
 * Bundles a stream, file name and form-data key for an upload. It disposes the stream only when it
 * opened that stream itself. The path constructor opens the file for reading, takes the name from
 * the path and marks the stream as owned. A stream passed in directly stays the caller's to
 * dispose.
 */
using DalroVio.BaseImplementations;

namespace DalroVio.WebSDK.Models;

public class FormDataFileUploadInfo : DisposableBase
{
    public Stream File { get; }
    public string FileName { get; }
    public string FormDataKey { get; }
    public bool IOwnFileStream { get; }

    public FormDataFileUploadInfo(string filePath, string? formDataKey = null)
        : this(System.IO.File.OpenRead(filePath), Path.GetFileName(filePath), formDataKey)
    {
        IOwnFileStream = true;
    }

    public FormDataFileUploadInfo(Stream fileStream, string? fileName = null, string? formDataKey = null)
    {
        File = fileStream;
        FileName = fileName!;
        FormDataKey = formDataKey!;
    }

    protected override void DisposeManagedResources()
    {
        if (IOwnFileStream)
        {
            File.Dispose();
        }

        base.DisposeManagedResources();
    }
}
