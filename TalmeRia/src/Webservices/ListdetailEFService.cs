namespace TalmeRia.Webservices
{
	using System.Diagnostics;
	using System.Xml.Serialization;
	using System;
	using System.Web.Services.Protocols;
	using System.Web.Services;
	using Microsoft.Web.Services3;
	using System.ComponentModel;
	using System.Threading;
	using System.Windows.Forms;
	
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Web.Services.WebServiceBindingAttribute(Name="ListdetailEFSoapBinding", Namespace="http://ejbf.ds.com")]
	public class ListdetailEFService : Microsoft.Web.Services3.WebServicesClientProtocol {
		
		private System.Threading.SendOrPostCallback createEntityWsOperationCompleted;
		
		private System.Threading.SendOrPostCallback findEntityByForeignIdWsOperationCompleted;
		
		private System.Threading.SendOrPostCallback getMaxModifiedOperationCompleted;
		
		private System.Threading.SendOrPostCallback removeEntityWsOperationCompleted;
		
		private System.Threading.SendOrPostCallback storeEntityWsOperationCompleted;
		
		/// <remarks/>
		public ListdetailEFService() {
			this.Url = "https://localhost:443/dsWS/services/ListdetailEF";
		}
		
		/// <remarks/>
		public event createEntityWsCompletedEventHandler createEntityWsCompleted;
		
		/// <remarks/>
		public event findEntityByForeignIdWsCompletedEventHandler findEntityByForeignIdWsCompleted;
		
		/// <remarks/>
		public event getMaxModifiedCompletedEventHandler getMaxModifiedCompleted;
		
		/// <remarks/>
		public event removeEntityWsCompletedEventHandler removeEntityWsCompleted;
		
		/// <remarks/>
		public event storeEntityWsCompletedEventHandler storeEntityWsCompleted;
		
		/// <remarks/>
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://ejbf.ds.com", ResponseNamespace="http://ejbf.ds.com", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[return: System.Xml.Serialization.XmlElementAttribute("createEntityWsReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
		public WsListdetailRecord createEntityWs([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)] WsListdetailRecord record) {
			object[] results = this.Invoke("createEntityWs", new object[] {
						record});
			return ((WsListdetailRecord)(results[0]));
		}
		
		/// <remarks/>
		public System.IAsyncResult BegincreateEntityWs(WsListdetailRecord record, System.AsyncCallback callback, object asyncState) {
			return this.BeginInvoke("createEntityWs", new object[] {
						record}, callback, asyncState);
		}
		
		/// <remarks/>
		public WsListdetailRecord EndcreateEntityWs(System.IAsyncResult asyncResult) {
			object[] results = this.EndInvoke(asyncResult);
			return ((WsListdetailRecord)(results[0]));
		}
		
		/// <remarks/>
		public void createEntityWsAsync(WsListdetailRecord record) {
			this.createEntityWsAsync(record, null);
		}
		
		/// <remarks/>
		public void createEntityWsAsync(WsListdetailRecord record, object userState) {
			if ((this.createEntityWsOperationCompleted == null)) {
				this.createEntityWsOperationCompleted = new System.Threading.SendOrPostCallback(this.OncreateEntityWsOperationCompleted);
			}
			this.InvokeAsync("createEntityWs", new object[] {
						record}, this.createEntityWsOperationCompleted, userState);
		}
		
		private void OncreateEntityWsOperationCompleted(object arg) {
			if ((this.createEntityWsCompleted != null)) {
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.createEntityWsCompleted(this, new createEntityWsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}
		
		/// <remarks/>
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://ejbf.ds.com", ResponseNamespace="http://ejbf.ds.com", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[return: System.Xml.Serialization.XmlElementAttribute("findEntityByForeignIdWsReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
		public WsListdetailRecord findEntityByForeignIdWs([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)] WsListdetailRecord record) {
			object[] results = this.Invoke("findEntityByForeignIdWs", new object[] {
						record});
			return ((WsListdetailRecord)(results[0]));
		}
		
		/// <remarks/>
		public System.IAsyncResult BeginfindEntityByForeignIdWs(WsListdetailRecord record, System.AsyncCallback callback, object asyncState) {
			return this.BeginInvoke("findEntityByForeignIdWs", new object[] {
						record}, callback, asyncState);
		}
		
		/// <remarks/>
		public WsListdetailRecord EndfindEntityByForeignIdWs(System.IAsyncResult asyncResult) {
			object[] results = this.EndInvoke(asyncResult);
			return ((WsListdetailRecord)(results[0]));
		}
		
		/// <remarks/>
		public void findEntityByForeignIdWsAsync(WsListdetailRecord record) {
			this.findEntityByForeignIdWsAsync(record, null);
		}
		
		/// <remarks/>
		public void findEntityByForeignIdWsAsync(WsListdetailRecord record, object userState) {
			if ((this.findEntityByForeignIdWsOperationCompleted == null)) {
				this.findEntityByForeignIdWsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnfindEntityByForeignIdWsOperationCompleted);
			}
			this.InvokeAsync("findEntityByForeignIdWs", new object[] {
						record}, this.findEntityByForeignIdWsOperationCompleted, userState);
		}
		
		private void OnfindEntityByForeignIdWsOperationCompleted(object arg) {
			if ((this.findEntityByForeignIdWsCompleted != null)) {
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.findEntityByForeignIdWsCompleted(this, new findEntityByForeignIdWsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}
		
		/// <remarks/>
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://ejbf.ds.com", ResponseNamespace="http://ejbf.ds.com", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[return: System.Xml.Serialization.XmlElementAttribute("getMaxModifiedReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
		public System.Nullable<System.DateTime> getMaxModified([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)] System.Nullable<long> listpk) {
			object[] results = this.Invoke("getMaxModified", new object[] {
						listpk});
			return ((System.Nullable<System.DateTime>)(results[0]));
		}
		
		/// <remarks/>
		public System.IAsyncResult BegingetMaxModified(System.Nullable<long> listpk, System.AsyncCallback callback, object asyncState) {
			return this.BeginInvoke("getMaxModified", new object[] {
						listpk}, callback, asyncState);
		}
		
		/// <remarks/>
		public System.Nullable<System.DateTime> EndgetMaxModified(System.IAsyncResult asyncResult) {
			object[] results = this.EndInvoke(asyncResult);
			return ((System.Nullable<System.DateTime>)(results[0]));
		}
		
		/// <remarks/>
		public void getMaxModifiedAsync(System.Nullable<long> listpk) {
			this.getMaxModifiedAsync(listpk, null);
		}
		
		/// <remarks/>
		public void getMaxModifiedAsync(System.Nullable<long> listpk, object userState) {
			if ((this.getMaxModifiedOperationCompleted == null)) {
				this.getMaxModifiedOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetMaxModifiedOperationCompleted);
			}
			this.InvokeAsync("getMaxModified", new object[] {
						listpk}, this.getMaxModifiedOperationCompleted, userState);
		}
		
		private void OngetMaxModifiedOperationCompleted(object arg) {
			if ((this.getMaxModifiedCompleted != null)) {
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.getMaxModifiedCompleted(this, new getMaxModifiedCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}
		
		/// <remarks/>
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://ejbf.ds.com", ResponseNamespace="http://ejbf.ds.com", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public void removeEntityWs([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)] WsListdetailRecord record) {
			this.Invoke("removeEntityWs", new object[] {
						record});
		}
		
		/// <remarks/>
		public System.IAsyncResult BeginremoveEntityWs(WsListdetailRecord record, System.AsyncCallback callback, object asyncState) {
			return this.BeginInvoke("removeEntityWs", new object[] {
						record}, callback, asyncState);
		}
		
		/// <remarks/>
		public void EndremoveEntityWs(System.IAsyncResult asyncResult) {
			this.EndInvoke(asyncResult);
		}
		
		/// <remarks/>
		public void removeEntityWsAsync(WsListdetailRecord record) {
			this.removeEntityWsAsync(record, null);
		}
		
		/// <remarks/>
		public void removeEntityWsAsync(WsListdetailRecord record, object userState) {
			if ((this.removeEntityWsOperationCompleted == null)) {
				this.removeEntityWsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnremoveEntityWsOperationCompleted);
			}
			this.InvokeAsync("removeEntityWs", new object[] {
						record}, this.removeEntityWsOperationCompleted, userState);
		}
		
		private void OnremoveEntityWsOperationCompleted(object arg) {
			if ((this.removeEntityWsCompleted != null)) {
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.removeEntityWsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}
		
		/// <remarks/>
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://ejbf.ds.com", ResponseNamespace="http://ejbf.ds.com", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[return: System.Xml.Serialization.XmlElementAttribute("storeEntityWsReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
		public WsListdetailRecord storeEntityWs([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)] WsListdetailRecord record) {
			object[] results = this.Invoke("storeEntityWs", new object[] {
						record});
			return ((WsListdetailRecord)(results[0]));
		}
		
		/// <remarks/>
		public System.IAsyncResult BeginstoreEntityWs(WsListdetailRecord record, System.AsyncCallback callback, object asyncState) {
			return this.BeginInvoke("storeEntityWs", new object[] {
						record}, callback, asyncState);
		}
		
		/// <remarks/>
		public WsListdetailRecord EndstoreEntityWs(System.IAsyncResult asyncResult) {
			object[] results = this.EndInvoke(asyncResult);
			return ((WsListdetailRecord)(results[0]));
		}
		
		/// <remarks/>
		public void storeEntityWsAsync(WsListdetailRecord record) {
			this.storeEntityWsAsync(record, null);
		}
		
		/// <remarks/>
		public void storeEntityWsAsync(WsListdetailRecord record, object userState) {
			if ((this.storeEntityWsOperationCompleted == null)) {
				this.storeEntityWsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnstoreEntityWsOperationCompleted);
			}
			this.InvokeAsync("storeEntityWs", new object[] {
						record}, this.storeEntityWsOperationCompleted, userState);
		}
		
		private void OnstoreEntityWsOperationCompleted(object arg) {
			if ((this.storeEntityWsCompleted != null)) {
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.storeEntityWsCompleted(this, new storeEntityWsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}
		
		/// <remarks/>
		public new void CancelAsync(object userState) {
			base.CancelAsync(userState);
		}
		
		protected new object[] Invoke(string methodName, object[] parameters) {
			return ServicesProxy.InvokeAndLogin(new InvokeService(base.Invoke), methodName, parameters);
		}
	}
}
