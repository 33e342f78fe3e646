namespace TalmeRia.Webservices
{
  using System.Xml.Serialization;
  
  
  [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://ejbr.records.example")]
  public partial class JobcontrolRecord : DsRecord {
    
    private System.Nullable<long> dayofweekidField;
    
    private string dayofweekiddescField;
    
    private string dayofweekidmsgField;
    
    private System.Nullable<System.DateTime> endField;
    
    private string endmsgField;
    
    private System.Nullable<bool> intervalbeginsatjobstarttimeField;
    
    private string intervalbeginsatjobstarttimemsgField;
    
    private System.Nullable<long> intervaltypeidField;
    
    private string intervaltypeiddescField;
    
    private string intervaltypeidmsgField;
    
    private System.Nullable<long> jobcontrolpkField;
    
    private string jobcontrolpkmsgField;
    
    private string jobinfomsgField;
    
    private string jobnameField;
    
    private string jobnamemsgField;
    
    private System.Nullable<long> jobtypeidField;
    
    private string jobtypeiddescField;
    
    private string jobtypeidmsgField;
    
    private System.Nullable<bool> lastdayofmonthField;
    
    private string lastdayofmonthmsgField;
    
    private System.Nullable<System.DateTime> lastfinishField;
    
    private string lastfinishmsgField;
    
    private System.Nullable<System.DateTime> laststartField;
    
    private string laststartmsgField;
    
    private System.Nullable<long> monthdayoccurrenceidField;
    
    private string monthdayoccurrenceiddescField;
    
    private string monthdayoccurrenceidmsgField;
    
    private System.Nullable<int> monthspecificdateField;
    
    private string monthspecificdatemsgField;
    
    private System.Nullable<int> priorityField;
    
    private System.Nullable<long> priorityincreasetimeField;
    
    private string priorityincreasetimemsgField;
    
    private string prioritymsgField;
    
    private System.Nullable<long> repetitionintervalField;
    
    private string repetitionintervalmsgField;
    
    private System.Nullable<System.DateTime> startField;
    
    private string startmsgField;
    
    private System.Nullable<long> statusidField;
    
    private string statusiddescField;

    private string statusmessageField;

    private string statusmessagemsgField;

    private string statusidmsgField;
    
    private System.Nullable<long> storeidField;
    
    private string storeidmsgField;

    private string storeiddescField;

    private System.Nullable<long> recordsprocessedField;
    
    private string recordsprocessedmsgField;
    
    private System.Nullable<long> runafteridField;
    
    private string runafteridmsgField;

    private string runafteriddescField;
    
    private System.Nullable<long> customeridField;
    
    private string customeriddescField;
    
    private string customeridmsgField;
    
    private string referenceField;
    
    private string referencemsgField;
    
    private string[] joblinkField;
    
    private string joblinkmsgField;
    
    private System.Nullable<int> percentcompleteField;
    
    private string percentcompletemsgField;
    
    private string generalstatusField;
    
    private System.Nullable<int> runsequenceField;
    
    private string runsequencemsgField;
    
    private string generalstatusmsgField;
    
    private System.Nullable<long> jobdispatcherpkField;
    
    private string jobdispatcherpkmsgField;
    
    private System.Nullable<long> serverpkField;
    
    private string serverpkmsgField;
    
    private string jobdispatcherpkdescField;
    
    private string serverpkdescField;

    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public System.Nullable<long> dayofweekid {
      get {
        return this.dayofweekidField;
      }
      set {
        this.dayofweekidField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string dayofweekiddesc {
      get {
        return this.dayofweekiddescField;
      }
      set {
        this.dayofweekiddescField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string dayofweekidmsg {
      get {
        return this.dayofweekidmsgField;
      }
      set {
        this.dayofweekidmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public System.Nullable<System.DateTime> end {
      get {
        return this.endField;
      }
      set {
        this.endField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string endmsg {
      get {
        return this.endmsgField;
      }
      set {
        this.endmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public System.Nullable<bool> intervalbeginsatjobstarttime {
      get {
        return this.intervalbeginsatjobstarttimeField;
      }
      set {
        this.intervalbeginsatjobstarttimeField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string intervalbeginsatjobstarttimemsg {
      get {
        return this.intervalbeginsatjobstarttimemsgField;
      }
      set {
        this.intervalbeginsatjobstarttimemsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public System.Nullable<long> intervaltypeid {
      get {
        return this.intervaltypeidField;
      }
      set {
        this.intervaltypeidField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string intervaltypeiddesc {
      get {
        return this.intervaltypeiddescField;
      }
      set {
        this.intervaltypeiddescField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string intervaltypeidmsg {
      get {
        return this.intervaltypeidmsgField;
      }
      set {
        this.intervaltypeidmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public System.Nullable<long> jobcontrolpk {
      get {
        return this.jobcontrolpkField;
      }
      set {
        this.jobcontrolpkField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string jobcontrolpkmsg {
      get {
        return this.jobcontrolpkmsgField;
      }
      set {
        this.jobcontrolpkmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string jobinfomsg {
      get {
        return this.jobinfomsgField;
      }
      set {
        this.jobinfomsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string jobname {
      get {
        return this.jobnameField;
      }
      set {
        this.jobnameField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string jobnamemsg {
      get {
        return this.jobnamemsgField;
      }
      set {
        this.jobnamemsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public System.Nullable<long> jobtypeid {
      get {
        return this.jobtypeidField;
      }
      set {
        this.jobtypeidField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string jobtypeiddesc {
      get {
        return this.jobtypeiddescField;
      }
      set {
        this.jobtypeiddescField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string jobtypeidmsg {
      get {
        return this.jobtypeidmsgField;
      }
      set {
        this.jobtypeidmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public System.Nullable<bool> lastdayofmonth {
      get {
        return this.lastdayofmonthField;
      }
      set {
        this.lastdayofmonthField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string lastdayofmonthmsg {
      get {
        return this.lastdayofmonthmsgField;
      }
      set {
        this.lastdayofmonthmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public System.Nullable<System.DateTime> lastfinish {
      get {
        return this.lastfinishField;
      }
      set {
        this.lastfinishField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string lastfinishmsg {
      get {
        return this.lastfinishmsgField;
      }
      set {
        this.lastfinishmsgField = value;
      }
    }

    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public System.Nullable<System.DateTime> laststart {
      get {
        return this.laststartField;
      }
      set {
        this.laststartField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string laststartmsg {
      get {
        return this.laststartmsgField;
      }
      set {
        this.laststartmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public System.Nullable<long> monthdayoccurrenceid {
      get {
        return this.monthdayoccurrenceidField;
      }
      set {
        this.monthdayoccurrenceidField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string monthdayoccurrenceiddesc {
      get {
        return this.monthdayoccurrenceiddescField;
      }
      set {
        this.monthdayoccurrenceiddescField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string monthdayoccurrenceidmsg {
      get {
        return this.monthdayoccurrenceidmsgField;
      }
      set {
        this.monthdayoccurrenceidmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public System.Nullable<int> monthspecificdate {
      get {
        return this.monthspecificdateField;
      }
      set {
        this.monthspecificdateField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string monthspecificdatemsg {
      get {
        return this.monthspecificdatemsgField;
      }
      set {
        this.monthspecificdatemsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public System.Nullable<int> priority {
      get {
        return this.priorityField;
      }
      set {
        this.priorityField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public System.Nullable<long> priorityincreasetime {
      get {
        return this.priorityincreasetimeField;
      }
      set {
        this.priorityincreasetimeField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string priorityincreasetimemsg {
      get {
        return this.priorityincreasetimemsgField;
      }
      set {
        this.priorityincreasetimemsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string prioritymsg {
      get {
        return this.prioritymsgField;
      }
      set {
        this.prioritymsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public System.Nullable<long> repetitioninterval {
      get {
        return this.repetitionintervalField;
      }
      set {
        this.repetitionintervalField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string repetitionintervalmsg {
      get {
        return this.repetitionintervalmsgField;
      }
      set {
        this.repetitionintervalmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public System.Nullable<System.DateTime> start {
      get {
        return this.startField;
      }
      set {
        this.startField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string startmsg {
      get {
        return this.startmsgField;
      }
      set {
        this.startmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public System.Nullable<long> statusid {
      get {
        return this.statusidField;
      }
      set {
        this.statusidField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string statusiddesc {
      get {
        return this.statusiddescField;
      }
      set {
        this.statusiddescField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string statusmessage {
      get {
        return this.statusmessageField;
      }
      set {
        this.statusmessageField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string statusmessagemsg {
      get {
        return this.statusmessagemsgField;
      }
      set {
        this.statusmessagemsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string statusidmsg {
      get {
        return this.statusidmsgField;
      }
      set {
        this.statusidmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public System.Nullable<long> storeid {
      get {
        return this.storeidField;
      }
      set {
        this.storeidField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string storeidmsg {
      get {
        return this.storeidmsgField;
      }
      set {
        this.storeidmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string storeiddesc {
      get {
        return this.storeiddescField;
      }
      set {
        this.storeiddescField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public System.Nullable<long> recordsprocessed {
      get {
        return this.recordsprocessedField;
      }
      set {
        this.recordsprocessedField = value;
      }
    }

    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string recordsprocessedmsg {
      get {
        return this.recordsprocessedmsgField;
      }
      set {
        this.recordsprocessedmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public System.Nullable<long> runafterid {
      get {
        return this.runafteridField;
      }
      set {
        this.runafteridField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string runafteridmsg {
      get {
        return this.runafteridmsgField;
      }
      set {
        this.runafteridmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string runafteriddesc {
      get {
        return this.runafteriddescField;
      }
      set {
        this.runafteriddescField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public System.Nullable<long> customerid {
      get {
        return this.customeridField;
      }
      set {
        this.customeridField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string customeriddesc {
      get {
        return this.customeriddescField;
      }
      set {
        this.customeriddescField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string customeridmsg {
      get {
        return this.customeridmsgField;
      }
      set {
        this.customeridmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string reference {
      get {
        return this.referenceField;
      }
      set {
        this.referenceField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string referencemsg {
      get {
        return this.referencemsgField;
      }
      set {
        this.referencemsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    [System.Xml.Serialization.XmlArrayItemAttribute("java.lang.String", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string[] joblink {
      get {
        return this.joblinkField;
      }
      set {
        this.joblinkField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string joblinkmsg {
      get {
        return this.joblinkmsgField;
      }
      set {
        this.joblinkmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public System.Nullable<int> percentcomplete {
      get {
        return this.percentcompleteField;
      }
      set {
        this.percentcompleteField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string percentcompletemsg {
      get {
        return this.percentcompletemsgField;
      }
      set {
        this.percentcompletemsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string generalstatus {
      get {
        return this.generalstatusField;
      }
      set {
        this.generalstatusField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public System.Nullable<int> runsequence {
      get {
        return this.runsequenceField;
      }
      set {
        this.runsequenceField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string runsequencemsg {
      get {
        return this.runsequencemsgField;
      }
      set {
        this.runsequencemsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string generalstatusmsg {
      get {
        return this.generalstatusmsgField;
      }
      set {
        this.generalstatusmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public System.Nullable<long> jobdispatcherpk {
      get {
        return this.jobdispatcherpkField;
      }
      set {
        this.jobdispatcherpkField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string jobdispatcherpkmsg {
      get {
        return this.jobdispatcherpkmsgField;
      }
      set {
        this.jobdispatcherpkmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public System.Nullable<long> serverpk {
      get {
        return this.serverpkField;
      }
      set {
        this.serverpkField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string serverpkmsg {
      get {
        return this.serverpkmsgField;
      }
      set {
        this.serverpkmsgField = value;
      }
    }

    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string jobdispatcherpkdesc {
      get {
        return this.jobdispatcherpkdescField;
      }
      set {
        this.jobdispatcherpkdescField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string serverpkdesc {
      get {
        return this.serverpkdescField;
      }
      set {
        this.serverpkdescField = value;
      }
    }
  }
}
