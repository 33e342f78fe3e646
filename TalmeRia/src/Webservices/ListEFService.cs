namespace TalmeRia.Webservices {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DsRecord))]
    [System.Web.Services.WebServiceBindingAttribute(Name="ListEFSoapBinding", Namespace="http://ejbf.ds.com")]
    public class ListEFService : Microsoft.Web.Services3.WebServicesClientProtocol {
        
        private System.Threading.SendOrPostCallback storeEntityOperationCompleted;
        
        private System.Threading.SendOrPostCallback removeEntityOperationCompleted;
        
        private System.Threading.SendOrPostCallback createEntityOperationCompleted;
        
        private System.Threading.SendOrPostCallback findEntityOperationCompleted;
        
        private storeEntityCompletedEventHandler storeEntityCompletedEvent;
        
        private removeEntityCompletedEventHandler removeEntityCompletedEvent;
        
        private createEntityCompletedEventHandler createEntityCompletedEvent;
        
        private findEntityCompletedEventHandler findEntityCompletedEvent;
        
        /// <remarks/>
        public ListEFService() {
            this.Url = "https://localhost:443/dsWS/services/ListEF";
        }
        
        /// <remarks/>
        public event storeEntityCompletedEventHandler storeEntityCompleted {
            [System.Diagnostics.DebuggerStepThroughAttribute()]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                this.storeEntityCompletedEvent = ((storeEntityCompletedEventHandler)(System.Delegate.Combine(this.storeEntityCompletedEvent, value)));
            }
            [System.Diagnostics.DebuggerStepThroughAttribute()]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                this.storeEntityCompletedEvent = ((storeEntityCompletedEventHandler)(System.Delegate.Remove(this.storeEntityCompletedEvent, value)));
            }
        }
        
        /// <remarks/>
        public event removeEntityCompletedEventHandler removeEntityCompleted {
            [System.Diagnostics.DebuggerStepThroughAttribute()]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                this.removeEntityCompletedEvent = ((removeEntityCompletedEventHandler)(System.Delegate.Combine(this.removeEntityCompletedEvent, value)));
            }
            [System.Diagnostics.DebuggerStepThroughAttribute()]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                this.removeEntityCompletedEvent = ((removeEntityCompletedEventHandler)(System.Delegate.Remove(this.removeEntityCompletedEvent, value)));
            }
        }
        
        /// <remarks/>
        public event createEntityCompletedEventHandler createEntityCompleted {
            [System.Diagnostics.DebuggerStepThroughAttribute()]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                this.createEntityCompletedEvent = ((createEntityCompletedEventHandler)(System.Delegate.Combine(this.createEntityCompletedEvent, value)));
            }
            [System.Diagnostics.DebuggerStepThroughAttribute()]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                this.createEntityCompletedEvent = ((createEntityCompletedEventHandler)(System.Delegate.Remove(this.createEntityCompletedEvent, value)));
            }
        }
        
        /// <remarks/>
        public event findEntityCompletedEventHandler findEntityCompleted {
            [System.Diagnostics.DebuggerStepThroughAttribute()]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                this.findEntityCompletedEvent = ((findEntityCompletedEventHandler)(System.Delegate.Combine(this.findEntityCompletedEvent, value)));
            }
            [System.Diagnostics.DebuggerStepThroughAttribute()]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                this.findEntityCompletedEvent = ((findEntityCompletedEventHandler)(System.Delegate.Remove(this.findEntityCompletedEvent, value)));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://ejbf.ds.com", ResponseNamespace="http://ejbf.ds.com", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("storeEntityReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public ListRecord storeEntity([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)] ListRecord listRecord) {
            object[] results = this.Invoke("storeEntity", new object[] {
                        listRecord});
            return ((ListRecord)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginstoreEntity(ListRecord listRecord, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("storeEntity", new object[] {
                        listRecord}, callback, asyncState);
        }
        
        /// <remarks/>
        public ListRecord EndstoreEntity(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ListRecord)(results[0]));
        }
        
        /// <remarks/>
        public void storeEntityAsync(ListRecord listRecord) {
            this.storeEntityAsync(listRecord, null);
        }
        
        /// <remarks/>
        public void storeEntityAsync(ListRecord listRecord, object userState) {
            if ((this.storeEntityOperationCompleted == null)) {
                this.storeEntityOperationCompleted = new System.Threading.SendOrPostCallback(this.OnstoreEntityOperationCompleted);
            }
            this.InvokeAsync("storeEntity", new object[] {
                        listRecord}, this.storeEntityOperationCompleted, userState);
        }
        
        private void OnstoreEntityOperationCompleted(object arg) {
            if ((this.storeEntityCompletedEvent != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.storeEntityCompletedEvent(this, new storeEntityCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://ejbf.ds.com", ResponseNamespace="http://ejbf.ds.com", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void removeEntity([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)] ListRecord record) {
            this.Invoke("removeEntity", new object[] {
                        record});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginremoveEntity(ListRecord record, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("removeEntity", new object[] {
                        record}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndremoveEntity(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void removeEntityAsync(ListRecord record) {
            this.removeEntityAsync(record, null);
        }
        
        /// <remarks/>
        public void removeEntityAsync(ListRecord record, object userState) {
            if ((this.removeEntityOperationCompleted == null)) {
                this.removeEntityOperationCompleted = new System.Threading.SendOrPostCallback(this.OnremoveEntityOperationCompleted);
            }
            this.InvokeAsync("removeEntity", new object[] {
                        record}, this.removeEntityOperationCompleted, userState);
        }
        
        private void OnremoveEntityOperationCompleted(object arg) {
            if ((this.removeEntityCompletedEvent != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.removeEntityCompletedEvent(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://ejbf.ds.com", ResponseNamespace="http://ejbf.ds.com", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("createEntityReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public ListRecord createEntity([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)] ListRecord listRecord) {
            object[] results = this.Invoke("createEntity", new object[] {
                        listRecord});
            return ((ListRecord)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BegincreateEntity(ListRecord listRecord, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("createEntity", new object[] {
                        listRecord}, callback, asyncState);
        }
        
        /// <remarks/>
        public ListRecord EndcreateEntity(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ListRecord)(results[0]));
        }
        
        /// <remarks/>
        public void createEntityAsync(ListRecord listRecord) {
            this.createEntityAsync(listRecord, null);
        }
        
        /// <remarks/>
        public void createEntityAsync(ListRecord listRecord, object userState) {
            if ((this.createEntityOperationCompleted == null)) {
                this.createEntityOperationCompleted = new System.Threading.SendOrPostCallback(this.OncreateEntityOperationCompleted);
            }
            this.InvokeAsync("createEntity", new object[] {
                        listRecord}, this.createEntityOperationCompleted, userState);
        }
        
        private void OncreateEntityOperationCompleted(object arg) {
            if ((this.createEntityCompletedEvent != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.createEntityCompletedEvent(this, new createEntityCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://ejbf.ds.com", ResponseNamespace="http://ejbf.ds.com", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("findEntityReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public ListRecord findEntity([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)] ListRecord listRecord, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)] string method) {
            object[] results = this.Invoke("findEntity", new object[] {
                        listRecord,
                        method});
            return ((ListRecord)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginfindEntity(ListRecord listRecord, string method, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("findEntity", new object[] {
                        listRecord,
                        method}, callback, asyncState);
        }
        
        /// <remarks/>
        public ListRecord EndfindEntity(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ListRecord)(results[0]));
        }
        
        /// <remarks/>
        public void findEntityAsync(ListRecord listRecord, string method) {
            this.findEntityAsync(listRecord, method, null);
        }
        
        /// <remarks/>
        public void findEntityAsync(ListRecord listRecord, string method, object userState) {
            if ((this.findEntityOperationCompleted == null)) {
                this.findEntityOperationCompleted = new System.Threading.SendOrPostCallback(this.OnfindEntityOperationCompleted);
            }
            this.InvokeAsync("findEntity", new object[] {
                        listRecord,
                        method}, this.findEntityOperationCompleted, userState);
        }
        
        private void OnfindEntityOperationCompleted(object arg) {
            if ((this.findEntityCompletedEvent != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.findEntityCompletedEvent(this, new findEntityCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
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
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ListRecord))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://ejbr.ds.com")]
    public abstract class DsRecord {
        
        private int? errorlevelField;
        
        private System.DateTime? modifiedField;
        
        private long? modifyuserpkField;
        
        private bool errorField;
        
        private string modifiedmsgField;
        
        private string modifyuserpkmsgField;
        
        private string errormsgField;
        
        private string modifyuserpkdescField;
        
        private System.DateTime? createdField;
        
        private string createdmsgField;
        
        private bool? activeField;
        
        private string activemsgField;
        
        private long? createuserpkField;
        
        private string createuserpkdescField;
        
        private string createuserpkmsgField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public int? errorlevel {
            get {
                return this.errorlevelField;
            }
            set {
                this.errorlevelField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.DateTime? modified {
            get {
                return this.modifiedField;
            }
            set {
                this.modifiedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public long? modifyuserpk {
            get {
                return this.modifyuserpkField;
            }
            set {
                this.modifyuserpkField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool error {
            get {
                return this.errorField;
            }
            set {
                this.errorField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string modifiedmsg {
            get {
                return this.modifiedmsgField;
            }
            set {
                this.modifiedmsgField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string modifyuserpkmsg {
            get {
                return this.modifyuserpkmsgField;
            }
            set {
                this.modifyuserpkmsgField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string errormsg {
            get {
                return this.errormsgField;
            }
            set {
                this.errormsgField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string modifyuserpkdesc {
            get {
                return this.modifyuserpkdescField;
            }
            set {
                this.modifyuserpkdescField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.DateTime? created {
            get {
                return this.createdField;
            }
            set {
                this.createdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string createdmsg {
            get {
                return this.createdmsgField;
            }
            set {
                this.createdmsgField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public bool? active {
            get {
                return this.activeField;
            }
            set {
                this.activeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string activemsg {
            get {
                return this.activemsgField;
            }
            set {
                this.activemsgField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public long? createuserpk {
            get {
                return this.createuserpkField;
            }
            set {
                this.createuserpkField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string createuserpkdesc {
            get {
                return this.createuserpkdescField;
            }
            set {
                this.createuserpkdescField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string createuserpkmsg {
            get {
                return this.createuserpkmsgField;
            }
            set {
                this.createuserpkmsgField = value;
            }
        }
    }
}
