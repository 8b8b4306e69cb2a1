namespace DalroVio.ArmoniaProMan.Common.VendorDataService
{
    [System.ServiceModel.MessageContractAttribute(WrapperName = "VerifyVendor", WrapperNamespace = "http://services.vendor-manager.example/WebVendorManager/VendorDataService", IsWrapped = true)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class VerifyVendorRequest
    {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://services.vendor-manager.example/WebVendorManager/VendorDataService", Order = 0)]
        public string vendorCode;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://services.vendor-manager.example/WebVendorManager/VendorDataService", Order = 1)]
        public string vendorUserId;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://services.vendor-manager.example/WebVendorManager/VendorDataService", Order = 2)]
        public string vendorPassword;

        public VerifyVendorRequest()
        {
        }

        public VerifyVendorRequest(string vendorCode, string vendorUserId, string vendorPassword)
        {
            this.vendorCode = vendorCode;
            this.vendorUserId = vendorUserId;
            this.vendorPassword = vendorPassword;
        }
    }
}
