namespace TalmeRia.Webservices {
    using System;
    using System.ComponentModel;
    using System.Xml.Schema;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://ejbr.ds.com")]
    public class WsUseraccessRecord {
        
        [XmlElement(Form=XmlSchemaForm.Unqualified, IsNullable=true)]
        public long? companyid { get; set; }
        
        [XmlElement(Form=XmlSchemaForm.Unqualified, IsNullable=true)]
        public string companyiddesc { get; set; }
        
        [XmlElement(Form=XmlSchemaForm.Unqualified, IsNullable=true)]
        public long? storeid { get; set; }
        
        [XmlElement(Form=XmlSchemaForm.Unqualified, IsNullable=true)]
        public string storeiddesc { get; set; }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void getWsLoginPVsCompletedEventHandler(object sender, getWsLoginPVsCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public class getWsLoginPVsCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;
        
        internal getWsLoginPVsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public WsUseraccessRecord[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((WsUseraccessRecord[])(this.results[0]));
            }
        }
    }
}
