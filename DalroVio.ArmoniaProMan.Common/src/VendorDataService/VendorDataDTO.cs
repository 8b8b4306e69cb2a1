namespace DalroVio.ArmoniaProMan.Common.VendorDataService
{
    /// <summary>
    /// A verified vendor as the vendor data service returns it: the data the licence is made from.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name = "VendorDataDTO", Namespace = "http://services.vendor-manager.example/WebVendorManager/VendorDataService")]
    public class VendorDataDTO
    {
        [System.Runtime.Serialization.DataMemberAttribute]
        public string VendorName { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute]
        public string ActivationCode { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute]
        public long UserOptions { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute]
        public int UserType { get; set; }
    }
}
