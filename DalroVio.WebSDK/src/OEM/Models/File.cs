using DalroVio.WebSDK.Models;

namespace DalroVio.WebSDK.OEM.Models;

/// <summary>
/// A file of the OEM cloud's store: the record that a local synchronizable file keeps of its cloud copy.
/// Each upload of the same identifier and type gives a higher revision; a deleted file keeps its record
/// with Status Deleted.
/// </summary>
public class File : BaseModel
{
    public Guid FileId { get; set; }

    /// <summary>
    /// The local item's identity (a model's unique id, the logo's file name)
    /// </summary>
    public string? Identifier { get; set; }

    /// <summary>
    /// The kind of file (a FileType, for models followed by "|" and the DSP type)
    /// </summary>
    public string? Type { get; set; }

    public int Revision { get; set; }
}
