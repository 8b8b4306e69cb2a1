namespace DalroVio.ArmoniaProMan.Common.VendorDataService
{
    [System.ServiceModel.MessageContractAttribute(WrapperName = "IsLicenceValidResponse", WrapperNamespace = "http://services.vendor-manager.example/WebVendorManager/VendorDataService", IsWrapped = true)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class IsLicenceValidResponse
    {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://services.vendor-manager.example/WebVendorManager/VendorDataService", Order = 0)]
        public bool IsLicenceValidResult;

        public IsLicenceValidResponse()
        {
        }

        public IsLicenceValidResponse(bool IsLicenceValidResult)
        {
            this.IsLicenceValidResult = IsLicenceValidResult;
        }
    }
}
