namespace DalroVio.ArmoniaProMan.Common.VendorDataService
{
    [System.ServiceModel.MessageContractAttribute(WrapperName = "IsUserAuthorizedToManageThisCustomDevice", WrapperNamespace = "http://services.vendor-manager.example/WebVendorManager/VendorDataService", IsWrapped = true)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class IsUserAuthorizedToManageThisCustomDeviceRequest
    {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://services.vendor-manager.example/WebVendorManager/VendorDataService", Order = 0)]
        public Device device;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://services.vendor-manager.example/WebVendorManager/VendorDataService", Order = 1)]
        public string vendorCode;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://services.vendor-manager.example/WebVendorManager/VendorDataService", Order = 2)]
        public string discoveryString;

        public IsUserAuthorizedToManageThisCustomDeviceRequest()
        {
        }

        public IsUserAuthorizedToManageThisCustomDeviceRequest(Device device, string vendorCode, string discoveryString)
        {
            this.device = device;
            this.vendorCode = vendorCode;
            this.discoveryString = discoveryString;
        }
    }
}
