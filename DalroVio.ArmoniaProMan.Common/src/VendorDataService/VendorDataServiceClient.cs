namespace DalroVio.ArmoniaProMan.Common.VendorDataService
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class VendorDataServiceClient : System.ServiceModel.ClientBase<DalroVio.ArmoniaProMan.Common.VendorDataService.IVendorDataService>, DalroVio.ArmoniaProMan.Common.VendorDataService.IVendorDataService
    {
        
        private System.ServiceModel.ClientBase<DalroVio.ArmoniaProMan.Common.VendorDataService.IVendorDataService>.BeginOperationDelegate onBeginVerifyVendorDelegate;
        
        private System.ServiceModel.ClientBase<DalroVio.ArmoniaProMan.Common.VendorDataService.IVendorDataService>.EndOperationDelegate onEndVerifyVendorDelegate;
        
        private System.Threading.SendOrPostCallback onVerifyVendorCompletedDelegate;
        
        private System.ServiceModel.ClientBase<DalroVio.ArmoniaProMan.Common.VendorDataService.IVendorDataService>.BeginOperationDelegate onBeginIsLicenceValidDelegate;
        
        private System.ServiceModel.ClientBase<DalroVio.ArmoniaProMan.Common.VendorDataService.IVendorDataService>.EndOperationDelegate onEndIsLicenceValidDelegate;
        
        private System.Threading.SendOrPostCallback onIsLicenceValidCompletedDelegate;
        
        private System.ServiceModel.ClientBase<DalroVio.ArmoniaProMan.Common.VendorDataService.IVendorDataService>.BeginOperationDelegate onBeginIsUserAuthorizedToManageThisCustomDeviceDelegate;
        
        private System.ServiceModel.ClientBase<DalroVio.ArmoniaProMan.Common.VendorDataService.IVendorDataService>.EndOperationDelegate onEndIsUserAuthorizedToManageThisCustomDeviceDelegate;
        
        private System.Threading.SendOrPostCallback onIsUserAuthorizedToManageThisCustomDeviceCompletedDelegate;
        
        // .NET 10's WCF client reads no configuration file: the endpoint is the service's binding at the
        // address of the setting (VendorDataServiceClient.Endpoint.cs), with the credentials of the
        // current credential provider.
        public VendorDataServiceClient() : 
                base(DefaultBinding(), DefaultAddress())
        {
            ApplyCredentials();
        }
        
        public VendorDataServiceClient(string endpointConfigurationName) : 
                this()
        {
        }
        
        public VendorDataServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(DefaultBinding(), new System.ServiceModel.EndpointAddress(remoteAddress))
        {
        }
        
        public VendorDataServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(DefaultBinding(), remoteAddress)
        {
        }
        
        public VendorDataServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress)
        {
        }
        
        public event System.EventHandler<DalroVio.ArmoniaProMan.Common.VendorDataService.VerifyVendorCompletedEventArgs> VerifyVendorCompleted;
        
        public event System.EventHandler<DalroVio.ArmoniaProMan.Common.VendorDataService.IsLicenceValidCompletedEventArgs> IsLicenceValidCompleted;
        
        public event System.EventHandler<DalroVio.ArmoniaProMan.Common.VendorDataService.IsUserAuthorizedToManageThisCustomDeviceCompletedEventArgs> IsUserAuthorizedToManageThisCustomDeviceCompleted;
        
        public DalroVio.ArmoniaProMan.Common.VendorDataService.VerifyVendorResponse VerifyVendor(DalroVio.ArmoniaProMan.Common.VendorDataService.VerifyVendorRequest request)
        {
            return base.Channel.VerifyVendor(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginVerifyVendor(DalroVio.ArmoniaProMan.Common.VendorDataService.VerifyVendorRequest request, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginVerifyVendor(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public DalroVio.ArmoniaProMan.Common.VendorDataService.VerifyVendorResponse EndVerifyVendor(System.IAsyncResult result)
        {
            return base.Channel.EndVerifyVendor(result);
        }
        
        private System.IAsyncResult OnBeginVerifyVendor(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            DalroVio.ArmoniaProMan.Common.VendorDataService.VerifyVendorRequest request = ((DalroVio.ArmoniaProMan.Common.VendorDataService.VerifyVendorRequest)(inValues[0]));
            return this.BeginVerifyVendor(request, callback, asyncState);
        }
        
        private object[] OnEndVerifyVendor(System.IAsyncResult result)
        {
            DalroVio.ArmoniaProMan.Common.VendorDataService.VerifyVendorResponse retVal = this.EndVerifyVendor(result);
            return new object[] {
                    retVal};
        }
        
        private void OnVerifyVendorCompleted(object state)
        {
            if ((this.VerifyVendorCompleted != null))
            {
                System.ServiceModel.ClientBase<DalroVio.ArmoniaProMan.Common.VendorDataService.IVendorDataService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<DalroVio.ArmoniaProMan.Common.VendorDataService.IVendorDataService>.InvokeAsyncCompletedEventArgs)(state));
                this.VerifyVendorCompleted(this, new DalroVio.ArmoniaProMan.Common.VendorDataService.VerifyVendorCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void VerifyVendorAsync(DalroVio.ArmoniaProMan.Common.VendorDataService.VerifyVendorRequest request)
        {
            this.VerifyVendorAsync(request, null);
        }
        
        public void VerifyVendorAsync(DalroVio.ArmoniaProMan.Common.VendorDataService.VerifyVendorRequest request, object userState)
        {
            if ((this.onBeginVerifyVendorDelegate == null))
            {
                this.onBeginVerifyVendorDelegate = new System.ServiceModel.ClientBase<DalroVio.ArmoniaProMan.Common.VendorDataService.IVendorDataService>.BeginOperationDelegate(this.OnBeginVerifyVendor);
            }
            if ((this.onEndVerifyVendorDelegate == null))
            {
                this.onEndVerifyVendorDelegate = new System.ServiceModel.ClientBase<DalroVio.ArmoniaProMan.Common.VendorDataService.IVendorDataService>.EndOperationDelegate(this.OnEndVerifyVendor);
            }
            if ((this.onVerifyVendorCompletedDelegate == null))
            {
                this.onVerifyVendorCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnVerifyVendorCompleted);
            }
            base.InvokeAsync(this.onBeginVerifyVendorDelegate, new object[] {
                        request}, this.onEndVerifyVendorDelegate, this.onVerifyVendorCompletedDelegate, userState);
        }
        
        public DalroVio.ArmoniaProMan.Common.VendorDataService.IsLicenceValidResponse IsLicenceValid(DalroVio.ArmoniaProMan.Common.VendorDataService.IsLicenceValidRequest request)
        {
            return base.Channel.IsLicenceValid(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginIsLicenceValid(DalroVio.ArmoniaProMan.Common.VendorDataService.IsLicenceValidRequest request, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginIsLicenceValid(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public DalroVio.ArmoniaProMan.Common.VendorDataService.IsLicenceValidResponse EndIsLicenceValid(System.IAsyncResult result)
        {
            return base.Channel.EndIsLicenceValid(result);
        }
        
        private System.IAsyncResult OnBeginIsLicenceValid(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            DalroVio.ArmoniaProMan.Common.VendorDataService.IsLicenceValidRequest request = ((DalroVio.ArmoniaProMan.Common.VendorDataService.IsLicenceValidRequest)(inValues[0]));
            return this.BeginIsLicenceValid(request, callback, asyncState);
        }
        
        private object[] OnEndIsLicenceValid(System.IAsyncResult result)
        {
            DalroVio.ArmoniaProMan.Common.VendorDataService.IsLicenceValidResponse retVal = this.EndIsLicenceValid(result);
            return new object[] {
                    retVal};
        }
        
        private void OnIsLicenceValidCompleted(object state)
        {
            if ((this.IsLicenceValidCompleted != null))
            {
                System.ServiceModel.ClientBase<DalroVio.ArmoniaProMan.Common.VendorDataService.IVendorDataService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<DalroVio.ArmoniaProMan.Common.VendorDataService.IVendorDataService>.InvokeAsyncCompletedEventArgs)(state));
                this.IsLicenceValidCompleted(this, new DalroVio.ArmoniaProMan.Common.VendorDataService.IsLicenceValidCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void IsLicenceValidAsync(DalroVio.ArmoniaProMan.Common.VendorDataService.IsLicenceValidRequest request)
        {
            this.IsLicenceValidAsync(request, null);
        }
        
        public void IsLicenceValidAsync(DalroVio.ArmoniaProMan.Common.VendorDataService.IsLicenceValidRequest request, object userState)
        {
            if ((this.onBeginIsLicenceValidDelegate == null))
            {
                this.onBeginIsLicenceValidDelegate = new System.ServiceModel.ClientBase<DalroVio.ArmoniaProMan.Common.VendorDataService.IVendorDataService>.BeginOperationDelegate(this.OnBeginIsLicenceValid);
            }
            if ((this.onEndIsLicenceValidDelegate == null))
            {
                this.onEndIsLicenceValidDelegate = new System.ServiceModel.ClientBase<DalroVio.ArmoniaProMan.Common.VendorDataService.IVendorDataService>.EndOperationDelegate(this.OnEndIsLicenceValid);
            }
            if ((this.onIsLicenceValidCompletedDelegate == null))
            {
                this.onIsLicenceValidCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnIsLicenceValidCompleted);
            }
            base.InvokeAsync(this.onBeginIsLicenceValidDelegate, new object[] {
                        request}, this.onEndIsLicenceValidDelegate, this.onIsLicenceValidCompletedDelegate, userState);
        }
        
        public DalroVio.ArmoniaProMan.Common.VendorDataService.IsUserAuthorizedToManageThisCustomDeviceResponse IsUserAuthorizedToManageThisCustomDevice(DalroVio.ArmoniaProMan.Common.VendorDataService.IsUserAuthorizedToManageThisCustomDeviceRequest request)
        {
            return base.Channel.IsUserAuthorizedToManageThisCustomDevice(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginIsUserAuthorizedToManageThisCustomDevice(DalroVio.ArmoniaProMan.Common.VendorDataService.IsUserAuthorizedToManageThisCustomDeviceRequest request, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginIsUserAuthorizedToManageThisCustomDevice(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public DalroVio.ArmoniaProMan.Common.VendorDataService.IsUserAuthorizedToManageThisCustomDeviceResponse EndIsUserAuthorizedToManageThisCustomDevice(System.IAsyncResult result)
        {
            return base.Channel.EndIsUserAuthorizedToManageThisCustomDevice(result);
        }
        
        private System.IAsyncResult OnBeginIsUserAuthorizedToManageThisCustomDevice(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            DalroVio.ArmoniaProMan.Common.VendorDataService.IsUserAuthorizedToManageThisCustomDeviceRequest request = ((DalroVio.ArmoniaProMan.Common.VendorDataService.IsUserAuthorizedToManageThisCustomDeviceRequest)(inValues[0]));
            return this.BeginIsUserAuthorizedToManageThisCustomDevice(request, callback, asyncState);
        }
        
        private object[] OnEndIsUserAuthorizedToManageThisCustomDevice(System.IAsyncResult result)
        {
            DalroVio.ArmoniaProMan.Common.VendorDataService.IsUserAuthorizedToManageThisCustomDeviceResponse retVal = this.EndIsUserAuthorizedToManageThisCustomDevice(result);
            return new object[] {
                    retVal};
        }
        
        private void OnIsUserAuthorizedToManageThisCustomDeviceCompleted(object state)
        {
            if ((this.IsUserAuthorizedToManageThisCustomDeviceCompleted != null))
            {
                System.ServiceModel.ClientBase<DalroVio.ArmoniaProMan.Common.VendorDataService.IVendorDataService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<DalroVio.ArmoniaProMan.Common.VendorDataService.IVendorDataService>.InvokeAsyncCompletedEventArgs)(state));
                this.IsUserAuthorizedToManageThisCustomDeviceCompleted(this, new DalroVio.ArmoniaProMan.Common.VendorDataService.IsUserAuthorizedToManageThisCustomDeviceCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void IsUserAuthorizedToManageThisCustomDeviceAsync(DalroVio.ArmoniaProMan.Common.VendorDataService.IsUserAuthorizedToManageThisCustomDeviceRequest request)
        {
            this.IsUserAuthorizedToManageThisCustomDeviceAsync(request, null);
        }
        
        public void IsUserAuthorizedToManageThisCustomDeviceAsync(DalroVio.ArmoniaProMan.Common.VendorDataService.IsUserAuthorizedToManageThisCustomDeviceRequest request, object userState)
        {
            if ((this.onBeginIsUserAuthorizedToManageThisCustomDeviceDelegate == null))
            {
                this.onBeginIsUserAuthorizedToManageThisCustomDeviceDelegate = new System.ServiceModel.ClientBase<DalroVio.ArmoniaProMan.Common.VendorDataService.IVendorDataService>.BeginOperationDelegate(this.OnBeginIsUserAuthorizedToManageThisCustomDevice);
            }
            if ((this.onEndIsUserAuthorizedToManageThisCustomDeviceDelegate == null))
            {
                this.onEndIsUserAuthorizedToManageThisCustomDeviceDelegate = new System.ServiceModel.ClientBase<DalroVio.ArmoniaProMan.Common.VendorDataService.IVendorDataService>.EndOperationDelegate(this.OnEndIsUserAuthorizedToManageThisCustomDevice);
            }
            if ((this.onIsUserAuthorizedToManageThisCustomDeviceCompletedDelegate == null))
            {
                this.onIsUserAuthorizedToManageThisCustomDeviceCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnIsUserAuthorizedToManageThisCustomDeviceCompleted);
            }
            base.InvokeAsync(this.onBeginIsUserAuthorizedToManageThisCustomDeviceDelegate, new object[] {
                        request}, this.onEndIsUserAuthorizedToManageThisCustomDeviceDelegate, this.onIsUserAuthorizedToManageThisCustomDeviceCompletedDelegate, userState);
        }
    }
}
