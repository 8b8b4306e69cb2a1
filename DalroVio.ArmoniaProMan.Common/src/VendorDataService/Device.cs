namespace DalroVio.ArmoniaProMan.Common.VendorDataService
{
    /// <summary>
    /// The custom device families the service authorizes a vendor for (sent by name).
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name = "Device", Namespace = "http://services.vendor-manager.example/WebVendorManager/VendorDataService")]
    public enum Device
    {
        [System.Runtime.Serialization.EnumMemberAttribute]
        Ipal,

        [System.Runtime.Serialization.EnumMemberAttribute]
        Mdrive,

        [System.Runtime.Serialization.EnumMemberAttribute]
        Dsp4Adau,
    }
}
