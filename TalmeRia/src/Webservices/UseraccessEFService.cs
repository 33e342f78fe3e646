using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using System.Xml;
namespace TalmeRia.Webservices {

	[System.Web.Services.WebServiceBindingAttribute(Name="UseraccessEFSoapBinding", Namespace="http://ejbf.ds.com")]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]

	public class UseraccessEFService : Microsoft.Web.Services3.WebServicesClientProtocol {

		private System.Threading.SendOrPostCallback getWsLoginPVsOperationCompleted;

		private getWsLoginPVsCompletedEventHandler getWsLoginPVsCompletedHandler;

		public UseraccessEFService() {
			this.Url = "https://localhost:443/dsWS/services/UseraccessEF";
		}

		public event getWsLoginPVsCompletedEventHandler getWsLoginPVsCompleted {
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add {
				getWsLoginPVsCompletedHandler += value;
			}
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove {
				getWsLoginPVsCompletedHandler -= value;
			}
		}

		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://ejbf.ds.com", ResponseNamespace="http://ejbf.ds.com", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[return: System.Xml.Serialization.XmlArrayItemAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		[return: System.Xml.Serialization.XmlArrayAttribute("getWsLoginPVsReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
		public WsUseraccessRecord[] getWsLoginPVs([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)] WsUserRecord record) {
			object[] results;
			string methodName = "getWsLoginPVs";
			object[] parameters = new object[1];
			parameters[0] = record;
			results = this.Invoke(methodName, parameters);
			return ((WsUseraccessRecord[])(results[0]));
		}

		public System.IAsyncResult BegingetWsLoginPVs(WsUserRecord record, System.AsyncCallback callback, object asyncState) {
			string methodName = "getWsLoginPVs";
			object[] parameters = new object[1];
			parameters[0] = record;
			return this.BeginInvoke(methodName, parameters, callback, asyncState);
		}

		public WsUseraccessRecord[] EndgetWsLoginPVs(System.IAsyncResult asyncResult) {
			object[] results;
			results = this.EndInvoke(asyncResult);
			return ((WsUseraccessRecord[])(results[0]));
		}

		public void getWsLoginPVsAsync(WsUserRecord record) {
			this.getWsLoginPVsAsync(record, null);
		}

		public void getWsLoginPVsAsync(WsUserRecord record, object userState) {
			if ((this.getWsLoginPVsOperationCompleted == null)) {
				this.getWsLoginPVsOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetWsLoginPVsOperationCompleted);
			}
			string methodName = "getWsLoginPVs";
			object[] parameters = new object[1];
			parameters[0] = record;
			this.InvokeAsync(methodName, parameters, this.getWsLoginPVsOperationCompleted, userState);
		}
		
		private void OngetWsLoginPVsOperationCompleted(object arg) {
			if ((getWsLoginPVsCompletedHandler != null)) {
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				getWsLoginPVsCompletedHandler(this, new getWsLoginPVsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}
		public new void CancelAsync(object userState) {
			base.CancelAsync(userState);
		}
	}
	
	public class UseraccessEFWrapper: UseraccessEFService  {
        protected override System.Net.WebRequest GetWebRequest(Uri uri) {
            WebRequest request = base.GetWebRequest(uri);
            if (request is HttpWebRequest)
            { ((HttpWebRequest)request).KeepAlive = false; }
            return request;
        }
    }
}
