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
    [System.Web.Services.WebServiceBindingAttribute(Name="PostMLSoapBinding", Namespace="http://ejbf.ds.com")]
    public class PostMLService : Microsoft.Web.Services3.WebServicesClientProtocol {
        
        /// <remarks/>
        public PostMLService() {
            this.Url = "https://localhost:443/dsWS/services/PostML";
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://ejbf.ds.com", ResponseNamespace="http://ejbf.ds.com", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void validateInteractive([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)] WsPostalinputRecordFilter record) {
            this.Invoke("validateInteractive", new object[] {
                        record});
        }
    }
    
    public class PostMLWrapper : PostMLService {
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
    public class WsPostalinputRecordFilter {
        
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public bool updateinputs { get; set; }
        
        [XmlIgnore]
        public bool updateinputsSpecified { get; set; }
        
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public long listpk { get; set; }
        
        [XmlIgnore]
        public bool listpkSpecified { get; set; }
        
        [XmlElement(Form=XmlSchemaForm.Unqualified, IsNullable=true)]
        public long? customerpk { get; set; }
        
        [XmlElement(Form=XmlSchemaForm.Unqualified, IsNullable=true)]
        public string foreignid { get; set; }
        
        [XmlElement(Form=XmlSchemaForm.Unqualified, IsNullable=true)]
        public string unparsednameinput { get; set; }
        
        [XmlElement(Form=XmlSchemaForm.Unqualified, IsNullable=true)]
        public string firstnameinput { get; set; }
        
        [XmlElement(Form=XmlSchemaForm.Unqualified, IsNullable=true)]
        public string middlenameinput { get; set; }
        
        [XmlElement(Form=XmlSchemaForm.Unqualified, IsNullable=true)]
        public string lastnameinput { get; set; }
        
        [XmlElement(Form=XmlSchemaForm.Unqualified, IsNullable=true)]
        public string firmorrecipientinput { get; set; }
        
        [XmlElement(Form=XmlSchemaForm.Unqualified, IsNullable=true)]
        public string deliveryaddressline1Input { get; set; }
        
        [XmlElement(Form=XmlSchemaForm.Unqualified, IsNullable=true)]
        public string deliveryaddressline2Input { get; set; }
        
        [XmlElement(Form=XmlSchemaForm.Unqualified, IsNullable=true)]
        public string lastlineinput { get; set; }
        
        [XmlElement(Form=XmlSchemaForm.Unqualified, IsNullable=true)]
        public string userdata { get; set; }
        
        [XmlElement(Form=XmlSchemaForm.Unqualified, IsNullable=true)]
        public string userdata2 { get; set; }
        
        [XmlElement(Form=XmlSchemaForm.Unqualified, IsNullable=true)]
        public string userdata3 { get; set; }
        
        [XmlElement(Form=XmlSchemaForm.Unqualified, IsNullable=true)]
        public string userdata4 { get; set; }
        
        [XmlElement(Form=XmlSchemaForm.Unqualified, IsNullable=true)]
        public string userdata5 { get; set; }
        
        [XmlElement(Form=XmlSchemaForm.Unqualified, IsNullable=true)]
        public string userdata6 { get; set; }
        
        [XmlElement(Form=XmlSchemaForm.Unqualified, IsNullable=true)]
        public string userdata7 { get; set; }
        
        [XmlElement(Form=XmlSchemaForm.Unqualified, IsNullable=true)]
        public string userdata8 { get; set; }
        
        /// <summary>
        /// The record validateInteractive sends: the filter itself.
        /// </summary>
        [XmlIgnore]
        public WsPostalinputRecordFilter Record {
            get {
                return this;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://ejbr.ds.com")]
    public class WsZip4Record {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://ejbr.ds.com")]
    public class WsCitystateRecord {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://ejbr.ds.com")]
    public class WsStateRecord {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://ejbr.ds.com")]
    public class WsStatecityRecord {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://ejbr.ds.com")]
    public class WsStatecitystreetRecord {
    }
}
