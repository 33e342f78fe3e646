namespace TalmeRia.Webservices {
    using System;
    using System.Net;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Schema;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DsRecord))]
    [System.Web.Services.WebServiceBindingAttribute(Name="UserEFSoapBinding", Namespace="http://ejbf.ds.com")]
    public class UserEFService : Microsoft.Web.Services3.WebServicesClientProtocol {
        
        /// <remarks/>
        public UserEFService() {
            this.Url = "https://localhost:443/dsWS/services/UserEF";
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://ejbf.ds.com", ResponseNamespace="http://ejbf.ds.com", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("getWsCurrentUserReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public WsUserRecord getWsCurrentUser() {
            object[] results = this.Invoke("getWsCurrentUser", new object[0]);
            return ((WsUserRecord)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://ejbf.ds.com", ResponseNamespace="http://ejbf.ds.com", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("getCurrentUserWithEncryptionkeyReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public UserRecord getCurrentUserWithEncryptionkey() {
            object[] results = this.Invoke("getCurrentUserWithEncryptionkey", new object[0]);
            return ((UserRecord)(results[0]));
        }
    }
    
    public class UserEFWrapper : UserEFService {
        protected override WebRequest GetWebRequest(Uri uri) {
            WebRequest request = base.GetWebRequest(uri);
            if (request is HttpWebRequest)
            { ((HttpWebRequest)request).KeepAlive = false; }
            return request;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://ejbr.ds.com")]
    public class WsUserRecord {
        
        [XmlElement(Form=XmlSchemaForm.Unqualified, IsNullable=true)]
        public long? storeid { get; set; }
    }
}
