#pragma warning disable 1591

namespace ELDETEC.Updater.Common {
    using System;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;

    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ServiceSoap", Namespace="http://webtest.example/ELDETEC.Updater/")]
    public class ServiceProxy : System.Web.Services.Protocols.SoapHttpClientProtocol, IServiceProxy{
        
        private System.Threading.SendOrPostCallback GetUpdateVersionOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetUpdateSetupOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetUpdateInformationOperationCompleted;
        
        private System.Threading.SendOrPostCallback FirstRunOperationCompleted;

        public ServiceProxy() {
            this.Url = "http://webtest.example/ELDETEC.Updater/Service.asmx";
        }
        
        public ServiceProxy(string baseUrl)
        {
            this.Url = baseUrl + "/Service.asmx";
        }

        public event GetUpdateVersionCompletedEventHandler GetUpdateVersionCompleted;
        
        public event GetUpdateSetupCompletedEventHandler GetUpdateSetupCompleted;
        
        public event GetUpdateInformationCompletedEventHandler GetUpdateInformationCompleted;
        
        public event FirstRunCompletedEventHandler FirstRunCompleted;

        public void RefreshProxy()
        {
            Proxy = Rentano.Utils.ProxyManager.ProxySettings.Proxy;
        }
        
        private static void ValidateVersion(string version)
        {
            try
            {
                new Version(version);
            }
            catch (ArgumentNullException)
            {
                throw new WrongVersionException();
            }
            catch (ArgumentException)
            {
                throw new WrongVersionException();
            }
            catch (FormatException)
            {
                throw new WrongVersionException();
            }
        }
        
        private static void ValidateProduct(string product)
        {
            if (string.IsNullOrEmpty(product))
            {
                throw new ArgumentNullException("product");
            }
        }
        
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://webtest.example/ELDETEC.Updater/GetUpdateVersion", RequestNamespace="http://webtest.example/ELDETEC.Updater/", ResponseNamespace="http://webtest.example/ELDETEC.Updater/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetUpdateVersion(string product, string version) {
            ValidateVersion(version);
            ValidateProduct(product);
            RefreshProxy();
            object[] results = this.Invoke("GetUpdateVersion", new object[] {
                        product,
                        version});
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginGetUpdateVersion(string product, string version, System.AsyncCallback callback, object asyncState) {
            ValidateProduct(product);
            ValidateVersion(version);
            RefreshProxy();
            return this.BeginInvoke("GetUpdateVersion", new object[] {
                        product,
                        version}, callback, asyncState);
        }
        
        public string EndGetUpdateVersion(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        public void GetUpdateVersionAsync(string product, string version) {
            ValidateVersion(version);
            ValidateProduct(product);
            RefreshProxy();
            this.GetUpdateVersionAsync(product, version, null);
        }
        
        public void GetUpdateVersionAsync(string product, string version, object userState) {
            if ((this.GetUpdateVersionOperationCompleted == null)) {
                this.GetUpdateVersionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetUpdateVersionOperationCompleted);
            }
            this.InvokeAsync("GetUpdateVersion", new object[] {
                        product,
                        version}, this.GetUpdateVersionOperationCompleted, userState);
        }
        
        private void OnGetUpdateVersionOperationCompleted(object arg) {
            if ((this.GetUpdateVersionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetUpdateVersionCompleted(this, new GetUpdateVersionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://webtest.example/ELDETEC.Updater/GetUpdateSetup", RequestNamespace="http://webtest.example/ELDETEC.Updater/", ResponseNamespace="http://webtest.example/ELDETEC.Updater/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetUpdateSetup(string product) {
            ValidateProduct(product);
            RefreshProxy();
            object[] results = this.Invoke("GetUpdateSetup", new object[] {
                        product});
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginGetUpdateSetup(string product, System.AsyncCallback callback, object asyncState) {
            ValidateProduct(product);
            RefreshProxy();
            return this.BeginInvoke("GetUpdateSetup", new object[] {
                        product}, callback, asyncState);
        }
        
        public string EndGetUpdateSetup(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        public void GetUpdateSetupAsync(string product) {
            ValidateProduct(product);
            RefreshProxy();
            this.GetUpdateSetupAsync(product, null);
        }
        
        public void GetUpdateSetupAsync(string product, object userState) {
            if ((this.GetUpdateSetupOperationCompleted == null)) {
                this.GetUpdateSetupOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetUpdateSetupOperationCompleted);
            }
            this.InvokeAsync("GetUpdateSetup", new object[] {
                        product}, this.GetUpdateSetupOperationCompleted, userState);
        }
        
        private void OnGetUpdateSetupOperationCompleted(object arg) {
            if ((this.GetUpdateSetupCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetUpdateSetupCompleted(this, new GetUpdateSetupCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://webtest.example/ELDETEC.Updater/GetUpdateInformation", RequestNamespace="http://webtest.example/ELDETEC.Updater/", ResponseNamespace="http://webtest.example/ELDETEC.Updater/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public UpdateInformation GetUpdateInformation(string product, string version) {
            ValidateVersion(version);
            ValidateProduct(product);
            RefreshProxy();
            object[] results = this.Invoke("GetUpdateInformation", new object[] {
                        product,
                        version});
            return ((UpdateInformation)(results[0]));
        }
        
        public System.IAsyncResult BeginGetUpdateInformation(string product, string version, System.AsyncCallback callback, object asyncState) {
            ValidateVersion(version);
            ValidateProduct(product);
            RefreshProxy();
            return this.BeginInvoke("GetUpdateInformation", new object[] {
                        product,
                        version}, callback, asyncState);
        }
        
        public UpdateInformation EndGetUpdateInformation(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((UpdateInformation)(results[0]));
        }
        
        public void GetUpdateInformationAsync(string product, string version) {
            ValidateVersion(version);
            ValidateProduct(product);
            RefreshProxy();
            this.GetUpdateInformationAsync(product, version, null);
        }
        
        public void GetUpdateInformationAsync(string product, string version, object userState) {
            if ((this.GetUpdateInformationOperationCompleted == null)) {
                this.GetUpdateInformationOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetUpdateInformationOperationCompleted);
            }
            this.InvokeAsync("GetUpdateInformation", new object[] {
                        product,
                        version}, this.GetUpdateInformationOperationCompleted, userState);
        }

        private void OnGetUpdateInformationOperationCompleted(object arg) {
            if ((this.GetUpdateInformationCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetUpdateInformationCompleted(this, new GetUpdateInformationCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://webtest.example/ELDETEC.Updater/FirstRun", RequestNamespace="http://webtest.example/ELDETEC.Updater/", ResponseNamespace="http://webtest.example/ELDETEC.Updater/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void FirstRun(string product, string version) {
            ValidateVersion(version);
            ValidateProduct(product);
            RefreshProxy();
            this.Invoke("FirstRun", new object[] {
                        product,
                        version});
        }
        
        public System.IAsyncResult BeginFirstRun(string product, string version, System.AsyncCallback callback, object asyncState) {
            ValidateProduct(product);
            ValidateVersion(version);
            RefreshProxy();
            return this.BeginInvoke("FirstRun", new object[] {
                        product,
                        version}, callback, asyncState);
        }
        
        public void EndFirstRun(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }

        public void FirstRunAsync(string product, string version) {
            ValidateVersion(version);
            ValidateProduct(product);
            RefreshProxy();
            this.FirstRunAsync(product, version, null);
        }
        
        public void FirstRunAsync(string product, string version, object userState) {
            if ((this.FirstRunOperationCompleted == null)) {
                this.FirstRunOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFirstRunOperationCompleted);
            }
            this.InvokeAsync("FirstRun", new object[] {
                        product,
                        version}, this.FirstRunOperationCompleted, userState);
        }
        
        private void OnFirstRunOperationCompleted(object arg)
        {
            if ((FirstRunCompleted != null))
            {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                FirstRunCompleted(this, new FirstRunCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }

        string IServiceProxy.Url
        {
            get { return Url; }
            set { Url = value; }
        }
    }
    
	#region Class UpdateInformation
	[System.SerializableAttribute()]
	public class UpdateInformation
	{
		#region Fields

		private string _productName;
		private string _productTradeName;
		private string _currentVersion;
		private string _currentVersionName;
		private string _newVersion;
		private string _newVersionName;
		private string _changeLog;
		private string _setupUrl;
		private bool _hasUpdate;

		#endregion  Fields

		#region Properties
		
		public string ProductName
		{
			get { return _productName; }
			set { _productName = value; }
		}
		
		public string ProductTradeName
		{
			get { return _productTradeName; }
			set { _productTradeName = value; }
		}
		
		public string CurrentVersion
		{
			get { return _currentVersion; }
			set { _currentVersion = value; }
		}
		
		public string CurrentVersionName
		{
			get { return _currentVersionName; }
			set { _currentVersionName = value; }
		}
		
		public string NewVersion
		{
			get { return _newVersion; }
			set { _newVersion = value; }
		}
		
		public string NewVersionName
		{
			get { return _newVersionName; }
			set { _newVersionName = value; }
		}
		
		public string ChangeLog
		{
			get { return _changeLog; }
			set { _changeLog = value; }
		}

		public string SetupUrl
		{
			get { return _setupUrl; }
			set { _setupUrl = value; }
		}
		
		public bool HasUpdate
		{
			get { return _hasUpdate; }
			set { _hasUpdate = value; }
		}
		
		#endregion  Properties

	}
	#endregion  Class UpdateInformation

}
#pragma warning restore 1591
