namespace DalroVio.Entities
{
    /// <summary>
    /// Marks a model that requires its OEM certificate to be uploaded to the device.
    /// </summary>
    public interface IRequireOemCertUpload
    {
    }
}
