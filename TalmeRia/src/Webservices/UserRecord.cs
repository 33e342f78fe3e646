#pragma warning disable 1591

namespace TalmeRia.Webservices {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using Microsoft.Web.Services3;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://records.example/schemas/2007/04/06")]
    public class UserRecord : DsRecord {
        
        private System.Nullable<long> controlusertypeidField;
        
        private string dlField;
        
        private string emailField;
        
        private System.Nullable<long> storeidField;
        
        private string homeaddressField;
        
        private string homecityField;
        
        private string homephoneField;
        
        private string homestateField;
        
        private string homezipField;
        
        private System.Nullable<long> companyidField;
        
        private System.Nullable<long> lastorderidField;
        
        private System.Nullable<long> lastorderbatchidField;
        
        private System.Nullable<long> lastpaymentbatchidField;
        
        private string nameField;
        
        private string positionField;
        
        private string ssnField;
        
        private string tigercensusblockField;
        
        private string tigercensustractField;
        
        private string tigercmsaField;
        
        private string tigerfromlatitudeField;
        
        private string tigerfromlongitudeField;
        
        private string tigerlineidField;
        
        private string tigermultimatchField;
        
        private string tigerpmsaField;
        
        private string tigerrightleftflagField;
        
        private string tigertolatitudeField;
        
        private string tigertolongitudeField;
        
        private string timezoneField;
        
        private string useridField;
        
        private string workphoneField;
        
        private string controlusertypeidmsgField;
        
        private string dlmsgField;
        
        private string emailmsgField;
        
        private string storeidmsgField;
        
        private string homeaddressmsgField;
        
        private string homecitymsgField;
        
        private string homephonemsgField;
        
        private string homestatemsgField;
        
        private string homezipmsgField;
        
        private string companyidmsgField;
        
        private string lastorderbatchidmsgField;
        
        private string lastorderidmsgField;
        
        private string lastpaymentbatchidmsgField;
        
        private string namemsgField;
        
        private string positionmsgField;
        
        private string ssnmsgField;
        
        private string tigercensusblockmsgField;
        
        private string tigercensustractmsgField;
        
        private string tigercmsamsgField;
        
        private string tigerfromlatitudemsgField;
        
        private string tigerfromlongitudemsgField;
        
        private string tigerlineidmsgField;
        
        private string tigermultimatchmsgField;
        
        private string tigerpmsamsgField;
        
        private string tigerrightleftflagmsgField;
        
        private string tigertolatitudemsgField;
        
        private string tigertolongitudemsgField;
        
        private string timezonemsgField;
        
        private string useridmsgField;
        
        private string workphonemsgField;
        
        private string companyiddescField;
        
        private string lastorderbatchdescField;
        
        private string lastorderdescField;
        
        private string lastpaymentbatchField;
        
        private string storeiddescField;
        
        private string usertypeiddescField;
        
        private System.Nullable<long> userpkField;
        
        private string userpkmsgField;
        
        private string userpkdescField;
        
        private string pmtmodeField;
        
        private string pmtmodemsgField;
        
        private System.Nullable<long> terminalpkField;
        
        private string terminalpkdescField;
        
        private string terminalpkmsgField;
        
        private string pkNameField;
        
        private System.Nullable<long> customeridField;
        
        private string customeriddescField;
        
        private string customeridmsgField;
        
        private string carrierrouteidField;
        
        private string carrierrouteidmsgField;
        
        private string dpcField;
        
        private string dpcmsgField;
        
        private string foreigncountrynameField;
        
        private string foreigncountrynamemsgField;
        
        private string foreignpostalcodeField;
        
        private string foreignpostalcodemsgField;
        
        private string elotascdesField;
        
        private string elotascdesmsgField;
        
        private string elotseqnumField;
        
        private string elotseqnummsgField;
        
        private string urbanizationField;
        
        private string urbanizationmsgField;
        
        private string validationstatusField;
        
        private string addressValidationParametersField;
        
        private string givenNameField;
        
        private string passwordField;
        
        private string snField;
        
        private string dnField;
        
        private string ouField;
        
        private string dnmsgField;
        
        private string oumsgField;
        
        private string passwordmsgField;
        
        private sbyte[] encryptionkeyField;
        
        private string encryptionkeymsgField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<long> controlusertypeid {
            get {
                return this.controlusertypeidField;
            }
            set {
                this.controlusertypeidField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string dl {
            get {
                return this.dlField;
            }
            set {
                this.dlField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string email {
            get {
                return this.emailField;
            }
            set {
                this.emailField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<long> storeid {
            get {
                return this.storeidField;
            }
            set {
                this.storeidField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string homeaddress {
            get {
                return this.homeaddressField;
            }
            set {
                this.homeaddressField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string homecity {
            get {
                return this.homecityField;
            }
            set {
                this.homecityField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string homephone {
            get {
                return this.homephoneField;
            }
            set {
                this.homephoneField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string homestate {
            get {
                return this.homestateField;
            }
            set {
                this.homestateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string homezip {
            get {
                return this.homezipField;
            }
            set {
                this.homezipField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<long> companyid {
            get {
                return this.companyidField;
            }
            set {
                this.companyidField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<long> lastorderid {
            get {
                return this.lastorderidField;
            }
            set {
                this.lastorderidField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<long> lastorderbatchid {
            get {
                return this.lastorderbatchidField;
            }
            set {
                this.lastorderbatchidField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<long> lastpaymentbatchid {
            get {
                return this.lastpaymentbatchidField;
            }
            set {
                this.lastpaymentbatchidField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string position {
            get {
                return this.positionField;
            }
            set {
                this.positionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ssn {
            get {
                return this.ssnField;
            }
            set {
                this.ssnField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string tigercensusblock {
            get {
                return this.tigercensusblockField;
            }
            set {
                this.tigercensusblockField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string tigercensustract {
            get {
                return this.tigercensustractField;
            }
            set {
                this.tigercensustractField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string tigercmsa {
            get {
                return this.tigercmsaField;
            }
            set {
                this.tigercmsaField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string tigerfromlatitude {
            get {
                return this.tigerfromlatitudeField;
            }
            set {
                this.tigerfromlatitudeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string tigerfromlongitude {
            get {
                return this.tigerfromlongitudeField;
            }
            set {
                this.tigerfromlongitudeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string tigerlineid {
            get {
                return this.tigerlineidField;
            }
            set {
                this.tigerlineidField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string tigermultimatch {
            get {
                return this.tigermultimatchField;
            }
            set {
                this.tigermultimatchField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string tigerpmsa {
            get {
                return this.tigerpmsaField;
            }
            set {
                this.tigerpmsaField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string tigerrightleftflag {
            get {
                return this.tigerrightleftflagField;
            }
            set {
                this.tigerrightleftflagField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string tigertolatitude {
            get {
                return this.tigertolatitudeField;
            }
            set {
                this.tigertolatitudeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string tigertolongitude {
            get {
                return this.tigertolongitudeField;
            }
            set {
                this.tigertolongitudeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string timezone {
            get {
                return this.timezoneField;
            }
            set {
                this.timezoneField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string userid {
            get {
                return this.useridField;
            }
            set {
                this.useridField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string workphone {
            get {
                return this.workphoneField;
            }
            set {
                this.workphoneField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string controlusertypeidmsg {
            get {
                return this.controlusertypeidmsgField;
            }
            set {
                this.controlusertypeidmsgField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string dlmsg {
            get {
                return this.dlmsgField;
            }
            set {
                this.dlmsgField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string emailmsg {
            get {
                return this.emailmsgField;
            }
            set {
                this.emailmsgField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string storeidmsg {
            get {
                return this.storeidmsgField;
            }
            set {
                this.storeidmsgField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string homeaddressmsg {
            get {
                return this.homeaddressmsgField;
            }
            set {
                this.homeaddressmsgField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string homecitymsg {
            get {
                return this.homecitymsgField;
            }
            set {
                this.homecitymsgField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string homephonemsg {
            get {
                return this.homephonemsgField;
            }
            set {
                this.homephonemsgField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string homestatemsg {
            get {
                return this.homestatemsgField;
            }
            set {
                this.homestatemsgField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string homezipmsg {
            get {
                return this.homezipmsgField;
            }
            set {
                this.homezipmsgField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string companyidmsg {
            get {
                return this.companyidmsgField;
            }
            set {
                this.companyidmsgField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string lastorderbatchidmsg {
            get {
                return this.lastorderbatchidmsgField;
            }
            set {
                this.lastorderbatchidmsgField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string lastorderidmsg {
            get {
                return this.lastorderidmsgField;
            }
            set {
                this.lastorderidmsgField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string lastpaymentbatchidmsg {
            get {
                return this.lastpaymentbatchidmsgField;
            }
            set {
                this.lastpaymentbatchidmsgField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string namemsg {
            get {
                return this.namemsgField;
            }
            set {
                this.namemsgField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string positionmsg {
            get {
                return this.positionmsgField;
            }
            set {
                this.positionmsgField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ssnmsg {
            get {
                return this.ssnmsgField;
            }
            set {
                this.ssnmsgField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string tigercensusblockmsg {
            get {
                return this.tigercensusblockmsgField;
            }
            set {
                this.tigercensusblockmsgField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string tigercensustractmsg {
            get {
                return this.tigercensustractmsgField;
            }
            set {
                this.tigercensustractmsgField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string tigercmsamsg {
            get {
                return this.tigercmsamsgField;
            }
            set {
                this.tigercmsamsgField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string tigerfromlatitudemsg {
            get {
                return this.tigerfromlatitudemsgField;
            }
            set {
                this.tigerfromlatitudemsgField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string tigerfromlongitudemsg {
            get {
                return this.tigerfromlongitudemsgField;
            }
            set {
                this.tigerfromlongitudemsgField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string tigerlineidmsg {
            get {
                return this.tigerlineidmsgField;
            }
            set {
                this.tigerlineidmsgField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string tigermultimatchmsg {
            get {
                return this.tigermultimatchmsgField;
            }
            set {
                this.tigermultimatchmsgField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string tigerpmsamsg {
            get {
                return this.tigerpmsamsgField;
            }
            set {
                this.tigerpmsamsgField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string tigerrightleftflagmsg {
            get {
                return this.tigerrightleftflagmsgField;
            }
            set {
                this.tigerrightleftflagmsgField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string tigertolatitudemsg {
            get {
                return this.tigertolatitudemsgField;
            }
            set {
                this.tigertolatitudemsgField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string tigertolongitudemsg {
            get {
                return this.tigertolongitudemsgField;
            }
            set {
                this.tigertolongitudemsgField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string timezonemsg {
            get {
                return this.timezonemsgField;
            }
            set {
                this.timezonemsgField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string useridmsg {
            get {
                return this.useridmsgField;
            }
            set {
                this.useridmsgField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string workphonemsg {
            get {
                return this.workphonemsgField;
            }
            set {
                this.workphonemsgField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string companyiddesc {
            get {
                return this.companyiddescField;
            }
            set {
                this.companyiddescField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string lastorderbatchdesc {
            get {
                return this.lastorderbatchdescField;
            }
            set {
                this.lastorderbatchdescField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string lastorderdesc {
            get {
                return this.lastorderdescField;
            }
            set {
                this.lastorderdescField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string lastpaymentbatch {
            get {
                return this.lastpaymentbatchField;
            }
            set {
                this.lastpaymentbatchField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string storeiddesc {
            get {
                return this.storeiddescField;
            }
            set {
                this.storeiddescField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string usertypeiddesc {
            get {
                return this.usertypeiddescField;
            }
            set {
                this.usertypeiddescField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<long> userpk {
            get {
                return this.userpkField;
            }
            set {
                this.userpkField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string userpkmsg {
            get {
                return this.userpkmsgField;
            }
            set {
                this.userpkmsgField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string userpkdesc {
            get {
                return this.userpkdescField;
            }
            set {
                this.userpkdescField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string pmtmode {
            get {
                return this.pmtmodeField;
            }
            set {
                this.pmtmodeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string pmtmodemsg {
            get {
                return this.pmtmodemsgField;
            }
            set {
                this.pmtmodemsgField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<long> terminalpk {
            get {
                return this.terminalpkField;
            }
            set {
                this.terminalpkField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string terminalpkdesc {
            get {
                return this.terminalpkdescField;
            }
            set {
                this.terminalpkdescField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string terminalpkmsg {
            get {
                return this.terminalpkmsgField;
            }
            set {
                this.terminalpkmsgField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string pkName {
            get {
                return this.pkNameField;
            }
            set {
                this.pkNameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<long> customerid {
            get {
                return this.customeridField;
            }
            set {
                this.customeridField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string customeriddesc {
            get {
                return this.customeriddescField;
            }
            set {
                this.customeriddescField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string customeridmsg {
            get {
                return this.customeridmsgField;
            }
            set {
                this.customeridmsgField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string carrierrouteid {
            get {
                return this.carrierrouteidField;
            }
            set {
                this.carrierrouteidField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string carrierrouteidmsg {
            get {
                return this.carrierrouteidmsgField;
            }
            set {
                this.carrierrouteidmsgField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string dpc {
            get {
                return this.dpcField;
            }
            set {
                this.dpcField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string dpcmsg {
            get {
                return this.dpcmsgField;
            }
            set {
                this.dpcmsgField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string foreigncountryname {
            get {
                return this.foreigncountrynameField;
            }
            set {
                this.foreigncountrynameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string foreigncountrynamemsg {
            get {
                return this.foreigncountrynamemsgField;
            }
            set {
                this.foreigncountrynamemsgField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string foreignpostalcode {
            get {
                return this.foreignpostalcodeField;
            }
            set {
                this.foreignpostalcodeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string foreignpostalcodemsg {
            get {
                return this.foreignpostalcodemsgField;
            }
            set {
                this.foreignpostalcodemsgField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string elotascdes {
            get {
                return this.elotascdesField;
            }
            set {
                this.elotascdesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string elotascdesmsg {
            get {
                return this.elotascdesmsgField;
            }
            set {
                this.elotascdesmsgField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string elotseqnum {
            get {
                return this.elotseqnumField;
            }
            set {
                this.elotseqnumField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string elotseqnummsg {
            get {
                return this.elotseqnummsgField;
            }
            set {
                this.elotseqnummsgField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string urbanization {
            get {
                return this.urbanizationField;
            }
            set {
                this.urbanizationField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string urbanizationmsg {
            get {
                return this.urbanizationmsgField;
            }
            set {
                this.urbanizationmsgField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string validationstatus {
            get {
                return this.validationstatusField;
            }
            set {
                this.validationstatusField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string addressValidationParameters {
            get {
                return this.addressValidationParametersField;
            }
            set {
                this.addressValidationParametersField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string givenName {
            get {
                return this.givenNameField;
            }
            set {
                this.givenNameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string password {
            get {
                return this.passwordField;
            }
            set {
                this.passwordField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string sN {
            get {
                return this.snField;
            }
            set {
                this.snField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string dn {
            get {
                return this.dnField;
            }
            set {
                this.dnField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ou {
            get {
                return this.ouField;
            }
            set {
                this.ouField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string dnmsg {
            get {
                return this.dnmsgField;
            }
            set {
                this.dnmsgField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string oumsg {
            get {
                return this.oumsgField;
            }
            set {
                this.oumsgField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string passwordmsg {
            get {
                return this.passwordmsgField;
            }
            set {
                this.passwordmsgField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        public sbyte[] encryptionkey {
            get {
                return this.encryptionkeyField;
            }
            set {
                this.encryptionkeyField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string encryptionkeymsg {
            get {
                return this.encryptionkeymsgField;
            }
            set {
                this.encryptionkeymsgField = value;
            }
        }
    }
}
#pragma warning restore 1591
