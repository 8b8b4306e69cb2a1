namespace DalroVio.ArmoniaProMan.Common.VendorDataService
{
    [System.ServiceModel.MessageContractAttribute(WrapperName = "IsLicenceValid", WrapperNamespace = "http://services.vendor-manager.example/WebVendorManager/VendorDataService", IsWrapped = true)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class IsLicenceValidRequest
    {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://services.vendor-manager.example/WebVendorManager/VendorDataService", Order = 0)]
        public string vendorCode;

        public IsLicenceValidRequest()
        {
        }

        public IsLicenceValidRequest(string vendorCode)
        {
            this.vendorCode = vendorCode;
        }
    }
}
