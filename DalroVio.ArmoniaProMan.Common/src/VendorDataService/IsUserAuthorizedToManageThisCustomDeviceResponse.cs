namespace DalroVio.ArmoniaProMan.Common.VendorDataService
{
    using System.Xml.Serialization;

    [System.ServiceModel.MessageContractAttribute(WrapperName = "IsUserAuthorizedToManageThisCustomDeviceResponse", WrapperNamespace = "http://services.vendor-manager.example/WebVendorManager/VendorDataService", IsWrapped = true)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class IsUserAuthorizedToManageThisCustomDeviceResponse
    {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://services.vendor-manager.example/WebVendorManager/VendorDataService", Order = 0)]
        public bool IsUserAuthorizedToManageThisCustomDeviceResult;

        public IsUserAuthorizedToManageThisCustomDeviceResponse()
        {
        }

        public IsUserAuthorizedToManageThisCustomDeviceResponse(bool IsUserAuthorizedToManageThisCustomDeviceResult)
        {
            this.IsUserAuthorizedToManageThisCustomDeviceResult = IsUserAuthorizedToManageThisCustomDeviceResult;
        }
    }
}
