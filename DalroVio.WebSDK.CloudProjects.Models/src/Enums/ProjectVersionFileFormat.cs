namespace DalroVio.WebSDK.CloudProjects.Enums;

public enum ProjectVersionFileFormat
{
    /// <summary>
    /// The implicit values Paw3 = 0 and Paw4 = 1 are sent, so keep this order.
    /// </summary>
    Paw3,
    Paw4,

    /// <summary>
    /// A version held in a local file (an auto-save), not in the cloud
    /// </summary>
    LocalProject
}
