namespace TalmeRia.Webservices {
    using System;
    using System.Net;
    using System.ComponentModel;
    using System.Xml.Schema;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://ejbr.ds.com")]
    public class ListRecord : DsRecord {
        
        [XmlElement(Form=XmlSchemaForm.Unqualified, IsNullable=true)]
        public long? listpk { get; set; }
        
        [XmlElement(Form=XmlSchemaForm.Unqualified, IsNullable=true)]
        public long? customerid { get; set; }
        
        [XmlElement(Form=XmlSchemaForm.Unqualified, IsNullable=true)]
        public string b4addresslistname { get; set; }
        
        [XmlElement(Form=XmlSchemaForm.Unqualified, IsNullable=true)]
        public long? jobdefid { get; set; }
        
        [XmlElement(Form=XmlSchemaForm.Unqualified, IsNullable=true)]
        public string errormessage { get; set; }
    }
    
    public class ListEFWrapper : ListEFService {
        protected override WebRequest GetWebRequest(Uri uri) {
            WebRequest request = base.GetWebRequest(uri);
            if (request is HttpWebRequest)
            { ((HttpWebRequest)request).KeepAlive = false; }
            return request;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void storeEntityCompletedEventHandler(object sender, storeEntityCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public class storeEntityCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;
        
        internal storeEntityCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public ListRecord Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ListRecord)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void removeEntityCompletedEventHandler(object sender, AsyncCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void createEntityCompletedEventHandler(object sender, createEntityCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public class createEntityCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;
        
        internal createEntityCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public ListRecord Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ListRecord)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void findEntityCompletedEventHandler(object sender, findEntityCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public class findEntityCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;
        
        internal findEntityCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public ListRecord Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ListRecord)(this.results[0]));
            }
        }
    }
}
