namespace DalroVio.ArmoniaProMan.Common.VendorDataService
{
    [System.ServiceModel.MessageContractAttribute(WrapperName = "VerifyVendorResponse", WrapperNamespace = "http://services.vendor-manager.example/WebVendorManager/VendorDataService", IsWrapped = true)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class VerifyVendorResponse
    {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://services.vendor-manager.example/WebVendorManager/VendorDataService", Order = 0)]
        public VendorDataDTO VerifyVendorResult;

        public VerifyVendorResponse()
        {
        }

        public VerifyVendorResponse(VendorDataDTO VerifyVendorResult)
        {
            this.VerifyVendorResult = VerifyVendorResult;
        }
    }
}
