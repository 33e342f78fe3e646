namespace TalmeRia.Webservices {
    using System;
    using System.ComponentModel;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void createEntityWsCompletedEventHandler(object sender, createEntityWsCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public class createEntityWsCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;
        
        internal createEntityWsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public WsListdetailRecord Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((WsListdetailRecord)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void findEntityByForeignIdWsCompletedEventHandler(object sender, findEntityByForeignIdWsCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public class findEntityByForeignIdWsCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;
        
        internal findEntityByForeignIdWsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public WsListdetailRecord Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((WsListdetailRecord)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void getMaxModifiedCompletedEventHandler(object sender, getMaxModifiedCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public class getMaxModifiedCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;
        
        internal getMaxModifiedCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public System.Nullable<System.DateTime> Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((System.Nullable<System.DateTime>)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void removeEntityWsCompletedEventHandler(object sender, AsyncCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void storeEntityWsCompletedEventHandler(object sender, storeEntityWsCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public class storeEntityWsCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;
        
        internal storeEntityWsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public WsListdetailRecord Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((WsListdetailRecord)(this.results[0]));
            }
        }
    }
}
