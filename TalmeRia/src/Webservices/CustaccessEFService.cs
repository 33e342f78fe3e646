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
    [System.Web.Services.WebServiceBindingAttribute(Name="CustaccessEFSoapBinding", Namespace="http://ejbf.ds.com")]
    public class CustaccessEFService : Microsoft.Web.Services3.WebServicesClientProtocol {
        
        /// <remarks/>
        public CustaccessEFService() {
            this.Url = "https://localhost:443/dsWS/services/CustaccessEF";
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://ejbf.ds.com", ResponseNamespace="http://ejbf.ds.com", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayAttribute("getWsCustAccessLoginPVsReturn", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public WsCustaccessRecord[] getWsCustAccessLoginPVs([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)] WsUserRecord record) {
            object[] results = this.Invoke("getWsCustAccessLoginPVs", new object[] {
                        record});
            return ((WsCustaccessRecord[])(results[0]));
        }
    }
    
    public class CustaccessEFWrapper : CustaccessEFService {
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
    public class WsCustaccessRecord {
        
        [XmlElement(Form=XmlSchemaForm.Unqualified, IsNullable=true)]
        public long? customerid { get; set; }
        
        [XmlElement(Form=XmlSchemaForm.Unqualified, IsNullable=true)]
        public string customeriddesc { get; set; }
    }
}
