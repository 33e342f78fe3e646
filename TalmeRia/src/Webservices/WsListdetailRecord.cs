namespace TalmeRia.Webservices {
  [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://ejbr.ds.com")]
  public class WsListdetailRecord {
    private System.Nullable<int> absolutesequenceField;
    
    private string absolutesequencemsgField;
    
    private System.Nullable<bool> activeField;
    
    private string activemsgField;
    
    private System.Nullable<bool> addressinputparsedynField;
    
    private string addressinputparsedynmsgField;
    
    private string addressmatchingresultindField;
    
    private string addressmatchingresultindmsgField;
    
    private string addressprimarynumberanswerField;
    
    private string addressprimarynumberanswermsgField;
    
    private string addressprimarynumbercoaanswerField;
    
    private string addressprimarynumbercoaanswermsgField;
    
    private string addressprimarynumberinputField;
    
    private string addressprimarynumberinputmsgField;
    
    private string addressprimaryoddevencodeField;
    
    private string addressprimaryoddevencodemsgField;
    
    private string addresssecondaryabbrField;
    
    private string addresssecondaryabbrcoaanswerField;
    
    private string addresssecondaryabbrcoaanswermsgField;
    
    private string addresssecondaryabbrinputField;
    
    private string addresssecondaryabbrinputmsgField;
    
    private string addresssecondaryabbrmsgField;
    
    private string addresssecondarynumberanswerField;
    
    private string addresssecondarynumberanswermsgField;
    
    private string addresssecondarynumberinputField;
    
    private string addresssecondarynumberinputmsgField;
    
    private string addresssecondarynumcoaanswerField;
    
    private string addresssecondarynumcoaanswermsgField;
    
    private string addresssecondaryoddevencodeField;
    
    private string addresssecondaryoddevencodemsgField;
    
    private string approvedabbrsecunitField;
    
    private string approvedabbrsecunitmsgField;
    
    private string buildingtypeField;
    
    private string buildingtypemsgField;
    
    private string carrierroutealtanswerallowedField;
    
    private string carrierroutealtanswerallowedmsgField;
    
    private string carrierrouteanswerField;
    
    private string carrierrouteanswermsgField;
    
    private string carrierroutecoaanswerField;
    
    private string carrierroutecoaanswermsgField;
    
    private string carrierrouteincludein3553Field;
    
    private string carrierrouteincludein3553MsgField;
    
    private string catsubcatindField;
    
    private string catsubcatinddescField;
    
    private string catsubcatindmsgField;
    
    private System.Nullable<bool> changedField;
    
    private string citymailingnameanswerField;
    
    private string citymailingnameanswermsgField;
    
    private string citynamealtanswerallowedField;
    
    private string citynamealtanswerallowedmsgField;
    
    private string citynameanswerField;
    
    private string citynameanswermsgField;
    
    private string citynamecoaanswerField;
    
    private string citynamecoaanswermsgField;
    
    private string citynameinputField;
    
    private string citynameinputmsgField;
    
    private System.Nullable<bool> citystatemailingnameindField;
    
    private string citystatemailingnameindmsgField;
    
    private string coafootnoteField;
    
    private string coafootnotedescField;
    
    private string coafootnotemsgField;
    
    private System.Nullable<bool> coafuseneededField;
    
    private string coafuseneededmsgField;
    
    private System.Nullable<bool> coamatchrejectedField;
    
    private string coamatchrejectedmsgField;
    
    private System.Nullable<int> coareleasenumberField;
    
    private string coareleasenumbermsgField;
    
    private string congressionaldistrictnumField;
    
    private string congressionaldistrictnummsgField;
    
    private string countynameField;
    
    private string countynamemsgField;
    
    private string countynumField;
    
    private string countynummsgField;
    
    private System.Nullable<System.DateTime> createdField;
    
    private string createdmsgField;
    
    private System.Nullable<long> createuserpkField;
    
    private string createuserpkdescField;
    
    private string createuserpkmsgField;
    
    private string customeridField;
    
    private string customeridmsgField;
    
    private string decimalof17ResultvalueField;

    private bool decimalof17ResultvalueDirtyField;

    private string decimalof17ResultvaluemsgField;
    
    private string defaultflagField;
    
    private string defaultflagmsgField;
    
    private string delivaddrline1AltanswerallowedField;
    
    private string delivaddrline1AltanswerallowedmsgField;
    
    private string delivaddrline2AltanswerallowedField;
    
    private string delivaddrline2AltanswerallowedmsgField;
    
    private string deliveryaddressline1AnswerField;
    
    private string deliveryaddressline1AnswermsgField;
    
    private string deliveryaddressline1InputField;
    
    private string deliveryaddressline1InputmsgField;
    
    private string deliveryaddressline1ShortanswrField;
    
    private string deliveryaddressline1ShortanswrmsgField;
    
    private string deliveryaddressline2AnswerField;
    
    private string deliveryaddressline2AnswermsgField;
    
    private string deliveryaddressline2InputField;
    
    private string deliveryaddressline2InputmsgField;
    
    private string deliveryaddressline2ShortanswrField;
    
    private string deliveryaddressline2ShortanswrmsgField;
    
    private string deliveryline1CoaanswerField;
    
    private string deliveryline1CoaanswermsgField;
    
    private string deliveryline2CoaanswerField;
    
    private string deliveryline2CoaanswermsgField;
    
    private string deliverypointanswerField;
    
    private string deliverypointanswermsgField;
    
    private string deliverypointcheckdigitanswerField;
    
    private string deliverypointcheckdigitanswermsgField;
    
    private string deliverypointincludein3553Field;
    
    private string deliverypointincludein3553MsgField;
    
    private string departmentinputField;
    
    private string departmentinputmsgField;
    
    private string dpbcanswerField;
    
    private string dpbccoaanswerField;
    
    private string dpbccoaanswermsgField;
    
    private string dpvcmraindField;
    
    private string dpvcmrainddescField;
    
    private string dpvcmraindmsgField;
    
    private string dpvconfirmationindField;
    
    private string dpvconfirmationinddescField;
    
    private string dpvconfirmationindmsgField;
    
    private string dpvfalsepositiveindField;
    
    private string dpvfalsepositiveinddescField;
    
    private string dpvfalsepositiveindmsgField;
    
    private string dpvfootnote1Field;
    
    private string dpvfootnote1DescField;
    
    private string dpvfootnote1MsgField;
    
    private string dpvfootnote2Field;
    
    private string dpvfootnote2DescField;
    
    private string dpvfootnote2MsgField;
    
    private string dpvfootnote3Field;
    
    private string dpvfootnote3DescField;
    
    private string dpvfootnote3MsgField;
    
    private string dropflagindField;
    
    private string dropflagindmsgField;
    
    private string dropnflagindField;
    
    private string dropnflagindmsgField;
    
    private string dsf2BusinessindField;
    
    private string dsf2BusinessindmsgField;
    
    private string dsf2DeliverytypeField;
    
    private string dsf2DeliverytypemsgField;
    
    private string dsf2DropcountField;
    
    private string dsf2DropcountmsgField;
    
    private string dsf2DropindField;
    
    private string dsf2DropindmsgField;
    
    private string dsf2EducationalindField;
    
    private string dsf2EducationalindmsgField;
    
    private string dsf2LacsindField;
    
    private string dsf2LacsindmsgField;
    
    private string dsf2NostatsindField;
    
    private string dsf2NostatsindmsgField;
    
    private string dsf2PrimarynumbererrorflagField;
    
    private string dsf2PrimarynumbererrorflagmsgField;
    
    private string dsf2SeasonalindField;
    
    private string dsf2SeasonalindmsgField;
    
    private string dsf2SecondarynumbererrorflagField;
    
    private string dsf2SecondarynumbererrorflagmsgField;
    
    private string dsf2ThrowbackindField;
    
    private string dsf2ThrowbackindmsgField;
    
    private string dsf2VacantindField;
    
    private string dsf2VacantindmsgField;
    
    private string elotascdescField;
    
    private string elotascdescanswerField;
    
    private string elotascdescanswermsgField;
    
    private string elotascdescmsgField;
    
    private string elotsequenceField;
    
    private string elotsequenceanswerField;
    
    private string elotsequenceanswermsgField;
    
    private string elotsequencemsgField;
    
    private string emailField;
    
    private string emailmsgField;
    
    private System.Nullable<int> epochversionField;
    
    private string epochversionmsgField;
    
    private bool errorField;
    
    private string errormsgField;
    
    private string ewsflagField;
    
    private string ewsflagmsgField;
    
    private string financenumField;
    
    private string financenummsgField;
    
    private string firmnameanswerField;
    
    private string firmnameanswermsgField;
    
    private string firmorrecipientinputField;
    
    private string firmorrecipientinputmsgField;
    
    private string firstnameanswerField;
    
    private string firstnameanswermsgField;
    
    private string firstnameinputField;
    
    private string firstnameinputmsgField;
    
    private string firstnameof48ObjectField;
    
    private string firstnameof48ObjectmsgField;
    
    private string foreignidField;
    
    private string foreignidmsgField;
    
    private string functionaltitleinputField;
    
    private string functionaltitleinputmsgField;
    
    private string gendercoaanswerField;
    
    private string gendercoaanswermsgField;
    
    private string hexemdpField;
    
    private string hexemdpmsgField;
    
    private string hexofdataretrievedField;
    
    private string hexofdataretrievedmsgField;
    
    private string hexoffirst8Of48ObjectField;
    
    private string hexoffirst8Of48ObjectmsgField;
    
    private string hexshaemdpField;
    
    private string hexshaemdpmsgField;
    
    private string hexshaof48ObjectField;
    
    private string hexshaof48ObjectmsgField;
    
    private System.Nullable<bool> highrisedefaultalternateField;
    
    private string highrisedefaultalternatemsgField;
    
    private string hintcoaanswerField;
    
    private string hintcoaanswermsgField;
    
    private System.Nullable<bool> hrdefaultflagField;
    
    private string hrdefaultflagmsgField;
    
    private System.Nullable<bool> hrflagField;
    
    private string hrflagmsgField;
    
    private string internalresearchdevindField;
    
    private string internalresearchdevindmsgField;
    
    private string internaluse1Field;
    
    private string internaluse1MsgField;
    
    private string internaluse2Field;
    
    private string internaluse2MsgField;
    
    private string internaluse3Field;
    
    private string internaluse3MsgField;
    
    private string labelField;
    
    private string labelidField;
    
    private string labelidmsgField;
    
    private string labelindicatorField;
    
    private string labelindicatormsgField;
    
    private string labellistnameField;
    
    private string labellistnamemsgField;
    
    private string labelmiscField;
    
    private string labelmiscmsgField;
    
    private string labelmsgField;
    
    private string labelstateField;
    
    private string labelstatemsgField;
    
    private string labelzipField;
    
    private string labelzipmsgField;
    
    private string lacslinkindField;
    
    private string lacslinkindmsgField;
    
    private string lacslinkreturncodeField;
    
    private string lacslinkreturncodemsgField;
    
    private string lastlineanswerField;
    
    private string lastlineanswermsgField;
    
    private string lastlinecoaanswerField;
    
    private string lastlinecoaanswermsgField;
    
    private string lastlineinputField;
    
    private string lastlineinputmsgField;
    
    private System.Nullable<bool> lastlineinputparsedynField;
    
    private string lastlineinputparsedynmsgField;
    
    private string lastnameanswerField;
    
    private string lastnameanswermsgField;
    
    private string lastnameinputField;
    
    private string lastnameinputmsgField;
    
    private string lastnameof48ObjectField;
    
    private string lastnameof48ObjectmsgField;
    
    private System.Nullable<long> listdetailpkField;
    
    private string listdetailpkmsgField;
    
    private System.Nullable<long> listpkField;
    
    private string listpkmsgField;
    
    private string localeField;
    
    private string locatableaddressconversionindField;
    
    private string locatableaddressconversionindmsgField;
    
    private string mailstopcodeinputField;
    
    private string mailstopcodeinputmsgField;
    
    private System.Nullable<int> mergeversionField;
    
    private string mergeversionmsgField;
    
    private string middlenameanswerField;
    
    private string middlenameanswermsgField;
    
    private string middlenamecoaanswerField;
    
    private string middlenamecoaanswermsgField;
    
    private string middlenameinputField;
    
    private string middlenameinputmsgField;
    
    private string moveeffectivedatecoaanswerField;
    
    private string moveeffectivedatecoaanswermsgField;
    
    private string movetypeindField;
    
    private string movetypeindmsgField;
    
    private string multipleresponsezip4Answer1Field;
    
    private string multipleresponsezip4Answer1MsgField;
    
    private string multipleresponsezip4Answer2Field;
    
    private string multipleresponsezip4Answer2MsgField;
    
    private System.Nullable<bool> nameinputparsedynField;
    
    private string nameinputparsedynmsgField;
    
    private string ndicodeField;
    
    private string ndicodemsgField;
    
    private string nondeliverablerecordindField;
    
    private string nondeliverablerecordindmsgField;
    
    private string oelField;
    
    private string oelmsgField;
    
    private string phoneField;
    
    private string phonemsgField;
    
    private string planetField;
    
    private string planetmsgField;
    
    private string pmbdesignatorField;
    
    private string pmbdesignatormsgField;
    
    private string pmbnumberField;
    
    private string pmbnumbermsgField;
    
    private string prefixtitleanswerField;
    
    private string prefixtitleanswermsgField;
    
    private string prefixtitleinputField;
    
    private string prefixtitleinputmsgField;
    
    private string professionaltitleinputField;
    
    private string professionaltitleinputmsgField;
    
    private System.Nullable<int> pseudosequenceField;
    
    private string pseudosequencemsgField;
    
    private System.Nullable<long> rateclassidField;
    
    private string rateclassiddescField;
    
    private string rateclassidmsgField;
    
    private string recordtypecodeField;
    
    private string recordtypecodemsgField;
    
    private string residentialdeliveryindField;
    
    private string residentialdeliveryindmsgField;
    
    private System.Nullable<bool> rrdefaultflagField;
    
    private string rrdefaultflagmsgField;
    
    private System.Nullable<bool> rrflagField;
    
    private string rrflagmsgField;
    
    private string secondaryabbr1Field;
    
    private string secondaryabbr1MsgField;
    
    private string secondaryabbr2Field;
    
    private string secondaryabbr2MsgField;
    
    private string secondarynumber1Field;
    
    private string secondarynumber1MsgField;
    
    private string secondarynumber2Field;
    
    private string secondarynumber2MsgField;
    
    private string standardsecunitField;
    
    private string standardsecunitmsgField;
    
    private string statecodeanswerField;
    
    private string statecodeanswermsgField;
    
    private string statecodecoaanswerField;
    
    private string statecodecoaanswermsgField;
    
    private string statecodeinputField;
    
    private string statecodeinputmsgField;
    
    private string streetnameabbranswerField;
    
    private string streetnameabbranswermsgField;
    
    private string streetnameanswerField;
    
    private string streetnameanswermsgField;
    
    private string streetnamecoaanswerField;
    
    private string streetnamecoaanswermsgField;
    
    private string streetnameinputField;
    
    private string streetnameinputmsgField;
    
    private string streetpostdirectionalabbrField;
    
    private string streetpostdirectionalabbrinputField;
    
    private string streetpostdirectionalabbrinputmsgField;
    
    private string streetpostdirectionalabbrmsgField;
    
    private string streetpostdirectionalcoaanswerField;
    
    private string streetpostdirectionalcoaanswermsgField;
    
    private string streetpredirectionalabbrField;
    
    private string streetpredirectionalabbrinputField;
    
    private string streetpredirectionalabbrinputmsgField;
    
    private string streetpredirectionalabbrmsgField;
    
    private string streetpredirectionalcoaanswerField;
    
    private string streetpredirectionalcoaanswermsgField;
    
    private string streetsuffixabbrField;
    
    private string streetsuffixabbrcoaanswerField;
    
    private string streetsuffixabbrcoaanswermsgField;
    
    private string streetsuffixabbrinputField;
    
    private string streetsuffixabbrinputmsgField;
    
    private string streetsuffixabbrmsgField;
    
    private string streetsuffixanswerField;
    
    private string streetsuffixanswermsgField;
    
    private string streetsuffixprimarynameanswerField;
    
    private string streetsuffixprimarynameanswermsgField;
    
    private string suffixnameof48ObjectField;
    
    private string suffixnameof48ObjectmsgField;
    
    private string suffixtitleanswerField;
    
    private string suffixtitleanswermsgField;
    
    private string suffixtitleinputField;
    
    private string suffixtitleinputmsgField;
    
    private System.Nullable<int> totalnumcoaqueriesField;
    
    private string totalnumcoaqueriesmsgField;
    
    private System.Nullable<int> containerField;
    
    private string containersortationlevelField;
    
    private string containersortationlevelmsgField;
    
    private string containermsgField;
    
    private System.Nullable<int> containersequenceField;
    
    private string containersequencemsgField;
    
    private System.Nullable<int> containertypeField;
    
    private string containertypemsgField;
    
    private string unparsednameinputField;
    
    private string unparsednameinputmsgField;
    
    private System.Nullable<System.DateTime> modifiedField;
    
    private string modifiedmsgField;
    
    private System.Nullable<long> modifyuserpkField;
    
    private string modifyuserpkdescField;
    
    private string modifyuserpkmsgField;
    
    private string urbanizationanswerField;
    
    private string urbanizationanswermsgField;
    
    private string urbanizationcoaanswerField;
    
    private string urbanizationcoaanswermsgField;
    
    private string urbanizationinputField;
    
    private string urbanizationinputmsgField;
    
    private string userdataField;
    
    private string userdata2Field;
    
    private string userdata2MsgField;
    
    private string userdata3Field;
    
    private string userdata3MsgField;
    
    private string userdata4Field;
    
    private string userdata4MsgField;
    
    private string userdata5Field;
    
    private string userdata5MsgField;
    
    private string userdata6Field;
    
    private string userdata6MsgField;
    
    private string userdata7Field;
    
    private string userdata7MsgField;
    
    private string userdata8Field;
    
    private string userdata8MsgField;
    
    private string userdatamsgField;
    
    private string zip4AddonanswerField;
    
    private string zip4AddonanswermsgField;
    
    private string zip4AddoncoaanswerField;
    
    private string zip4AddoncoaanswermsgField;
    
    private string zip4Addonincludein3553Field;
    
    private string zip4Addonincludein3553MsgField;
    
    private string zip4AddoninputField;
    
    private string zip4AddoninputmsgField;
    
    private string zipclasstypeField;
    
    private string zipclasstypemsgField;
    
    private string zipcodealtanswerallowedField;
    
    private string zipcodealtanswerallowedmsgField;
    
    private string zipcodeanswerField;
    
    private string zipcodeanswermsgField;
    
    private string zipcodecoaanswerField;
    
    private string zipcodecoaanswermsgField;
    
    private string zipcodeincludein3553Field;
    
    private string zipcodeincludein3553MsgField;
    
    private string zipcodeinputField;
    
    private string zipcodeinputmsgField;
    
    private string zipplus4AnswerField;
    
    private string zipsectoranswerField;
    
    private string zipsectoranswermsgField;
    
    private string zipsegmentanswerField;
    
    private string zipsegmentanswermsgField;
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public System.Nullable<int> absolutesequence {
      get {
        return this.absolutesequenceField;
      }
      set {
        this.absolutesequenceField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string absolutesequencemsg {
      get {
        return this.absolutesequencemsgField;
      }
      set {
        this.absolutesequencemsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public System.Nullable<bool> active {
      get {
        return this.activeField;
      }
      set {
        this.activeField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string activemsg {
      get {
        return this.activemsgField;
      }
      set {
        this.activemsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public System.Nullable<bool> addressinputparsedyn {
      get {
        return this.addressinputparsedynField;
      }
      set {
        this.addressinputparsedynField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string addressinputparsedynmsg {
      get {
        return this.addressinputparsedynmsgField;
      }
      set {
        this.addressinputparsedynmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string addressmatchingresultind {
      get {
        return this.addressmatchingresultindField;
      }
      set {
        this.addressmatchingresultindField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string addressmatchingresultindmsg {
      get {
        return this.addressmatchingresultindmsgField;
      }
      set {
        this.addressmatchingresultindmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string addressprimarynumberanswer {
      get {
        return this.addressprimarynumberanswerField;
      }
      set {
        this.addressprimarynumberanswerField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string addressprimarynumberanswermsg {
      get {
        return this.addressprimarynumberanswermsgField;
      }
      set {
        this.addressprimarynumberanswermsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string addressprimarynumbercoaanswer {
      get {
        return this.addressprimarynumbercoaanswerField;
      }
      set {
        this.addressprimarynumbercoaanswerField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string addressprimarynumbercoaanswermsg {
      get {
        return this.addressprimarynumbercoaanswermsgField;
      }
      set {
        this.addressprimarynumbercoaanswermsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string addressprimarynumberinput {
      get {
        return this.addressprimarynumberinputField;
      }
      set {
        this.addressprimarynumberinputField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string addressprimarynumberinputmsg {
      get {
        return this.addressprimarynumberinputmsgField;
      }
      set {
        this.addressprimarynumberinputmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string addressprimaryoddevencode {
      get {
        return this.addressprimaryoddevencodeField;
      }
      set {
        this.addressprimaryoddevencodeField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string addressprimaryoddevencodemsg {
      get {
        return this.addressprimaryoddevencodemsgField;
      }
      set {
        this.addressprimaryoddevencodemsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string addresssecondaryabbr {
      get {
        return this.addresssecondaryabbrField;
      }
      set {
        this.addresssecondaryabbrField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string addresssecondaryabbrcoaanswer {
      get {
        return this.addresssecondaryabbrcoaanswerField;
      }
      set {
        this.addresssecondaryabbrcoaanswerField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string addresssecondaryabbrcoaanswermsg {
      get {
        return this.addresssecondaryabbrcoaanswermsgField;
      }
      set {
        this.addresssecondaryabbrcoaanswermsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string addresssecondaryabbrinput {
      get {
        return this.addresssecondaryabbrinputField;
      }
      set {
        this.addresssecondaryabbrinputField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string addresssecondaryabbrinputmsg {
      get {
        return this.addresssecondaryabbrinputmsgField;
      }
      set {
        this.addresssecondaryabbrinputmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string addresssecondaryabbrmsg {
      get {
        return this.addresssecondaryabbrmsgField;
      }
      set {
        this.addresssecondaryabbrmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string addresssecondarynumberanswer {
      get {
        return this.addresssecondarynumberanswerField;
      }
      set {
        this.addresssecondarynumberanswerField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string addresssecondarynumberanswermsg {
      get {
        return this.addresssecondarynumberanswermsgField;
      }
      set {
        this.addresssecondarynumberanswermsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string addresssecondarynumberinput {
      get {
        return this.addresssecondarynumberinputField;
      }
      set {
        this.addresssecondarynumberinputField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string addresssecondarynumberinputmsg {
      get {
        return this.addresssecondarynumberinputmsgField;
      }
      set {
        this.addresssecondarynumberinputmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string addresssecondarynumcoaanswer {
      get {
        return this.addresssecondarynumcoaanswerField;
      }
      set {
        this.addresssecondarynumcoaanswerField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string addresssecondarynumcoaanswermsg {
      get {
        return this.addresssecondarynumcoaanswermsgField;
      }
      set {
        this.addresssecondarynumcoaanswermsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string addresssecondaryoddevencode {
      get {
        return this.addresssecondaryoddevencodeField;
      }
      set {
        this.addresssecondaryoddevencodeField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string addresssecondaryoddevencodemsg {
      get {
        return this.addresssecondaryoddevencodemsgField;
      }
      set {
        this.addresssecondaryoddevencodemsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string approvedabbrsecunit {
      get {
        return this.approvedabbrsecunitField;
      }
      set {
        this.approvedabbrsecunitField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string approvedabbrsecunitmsg {
      get {
        return this.approvedabbrsecunitmsgField;
      }
      set {
        this.approvedabbrsecunitmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string buildingtype {
      get {
        return this.buildingtypeField;
      }
      set {
        this.buildingtypeField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string buildingtypemsg {
      get {
        return this.buildingtypemsgField;
      }
      set {
        this.buildingtypemsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string carrierroutealtanswerallowed {
      get {
        return this.carrierroutealtanswerallowedField;
      }
      set {
        this.carrierroutealtanswerallowedField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string carrierroutealtanswerallowedmsg {
      get {
        return this.carrierroutealtanswerallowedmsgField;
      }
      set {
        this.carrierroutealtanswerallowedmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string carrierrouteanswer {
      get {
        return this.carrierrouteanswerField;
      }
      set {
        this.carrierrouteanswerField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string carrierrouteanswermsg {
      get {
        return this.carrierrouteanswermsgField;
      }
      set {
        this.carrierrouteanswermsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string carrierroutecoaanswer {
      get {
        return this.carrierroutecoaanswerField;
      }
      set {
        this.carrierroutecoaanswerField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string carrierroutecoaanswermsg {
      get {
        return this.carrierroutecoaanswermsgField;
      }
      set {
        this.carrierroutecoaanswermsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string carrierrouteincludein3553 {
      get {
        return this.carrierrouteincludein3553Field;
      }
      set {
        this.carrierrouteincludein3553Field = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string carrierrouteincludein3553Msg {
      get {
        return this.carrierrouteincludein3553MsgField;
      }
      set {
        this.carrierrouteincludein3553MsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string catsubcatind {
      get {
        return this.catsubcatindField;
      }
      set {
        this.catsubcatindField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string catsubcatinddesc {
      get {
        return this.catsubcatinddescField;
      }
      set {
        this.catsubcatinddescField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string catsubcatindmsg {
      get {
        return this.catsubcatindmsgField;
      }
      set {
        this.catsubcatindmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public System.Nullable<bool> changed {
      get {
        return this.changedField;
      }
      set {
        this.changedField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string citymailingnameanswer {
      get {
        return this.citymailingnameanswerField;
      }
      set {
        this.citymailingnameanswerField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string citymailingnameanswermsg {
      get {
        return this.citymailingnameanswermsgField;
      }
      set {
        this.citymailingnameanswermsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string citynamealtanswerallowed {
      get {
        return this.citynamealtanswerallowedField;
      }
      set {
        this.citynamealtanswerallowedField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string citynamealtanswerallowedmsg {
      get {
        return this.citynamealtanswerallowedmsgField;
      }
      set {
        this.citynamealtanswerallowedmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string citynameanswer {
      get {
        return this.citynameanswerField;
      }
      set {
        this.citynameanswerField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string citynameanswermsg {
      get {
        return this.citynameanswermsgField;
      }
      set {
        this.citynameanswermsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string citynamecoaanswer {
      get {
        return this.citynamecoaanswerField;
      }
      set {
        this.citynamecoaanswerField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string citynamecoaanswermsg {
      get {
        return this.citynamecoaanswermsgField;
      }
      set {
        this.citynamecoaanswermsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string citynameinput {
      get {
        return this.citynameinputField;
      }
      set {
        this.citynameinputField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string citynameinputmsg {
      get {
        return this.citynameinputmsgField;
      }
      set {
        this.citynameinputmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public System.Nullable<bool> citystatemailingnameind {
      get {
        return this.citystatemailingnameindField;
      }
      set {
        this.citystatemailingnameindField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string citystatemailingnameindmsg {
      get {
        return this.citystatemailingnameindmsgField;
      }
      set {
        this.citystatemailingnameindmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string coafootnote {
      get {
        return this.coafootnoteField;
      }
      set {
        this.coafootnoteField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string coafootnotedesc {
      get {
        return this.coafootnotedescField;
      }
      set {
        this.coafootnotedescField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string coafootnotemsg {
      get {
        return this.coafootnotemsgField;
      }
      set {
        this.coafootnotemsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public System.Nullable<bool> coafuseneeded {
      get {
        return this.coafuseneededField;
      }
      set {
        this.coafuseneededField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string coafuseneededmsg {
      get {
        return this.coafuseneededmsgField;
      }
      set {
        this.coafuseneededmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public System.Nullable<bool> coamatchrejected {
      get {
        return this.coamatchrejectedField;
      }
      set {
        this.coamatchrejectedField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string coamatchrejectedmsg {
      get {
        return this.coamatchrejectedmsgField;
      }
      set {
        this.coamatchrejectedmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public System.Nullable<int> coareleasenumber {
      get {
        return this.coareleasenumberField;
      }
      set {
        this.coareleasenumberField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string coareleasenumbermsg {
      get {
        return this.coareleasenumbermsgField;
      }
      set {
        this.coareleasenumbermsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string congressionaldistrictnum {
      get {
        return this.congressionaldistrictnumField;
      }
      set {
        this.congressionaldistrictnumField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string congressionaldistrictnummsg {
      get {
        return this.congressionaldistrictnummsgField;
      }
      set {
        this.congressionaldistrictnummsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string countyname {
      get {
        return this.countynameField;
      }
      set {
        this.countynameField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string countynamemsg {
      get {
        return this.countynamemsgField;
      }
      set {
        this.countynamemsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string countynum {
      get {
        return this.countynumField;
      }
      set {
        this.countynumField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string countynummsg {
      get {
        return this.countynummsgField;
      }
      set {
        this.countynummsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public System.Nullable<System.DateTime> created {
      get {
        return this.createdField;
      }
      set {
        this.createdField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string createdmsg {
      get {
        return this.createdmsgField;
      }
      set {
        this.createdmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public System.Nullable<long> createuserpk {
      get {
        return this.createuserpkField;
      }
      set {
        this.createuserpkField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string createuserpkdesc {
      get {
        return this.createuserpkdescField;
      }
      set {
        this.createuserpkdescField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string createuserpkmsg {
      get {
        return this.createuserpkmsgField;
      }
      set {
        this.createuserpkmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string customerid {
      get {
        return this.customeridField;
      }
      set {
        this.customeridField = value;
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
    public string decimalof17Resultvalue {
      get {
        return this.decimalof17ResultvalueField;
      }
      set {
        this.decimalof17ResultvalueField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public bool decimalof17ResultvalueDirty {
      get {
        return this.decimalof17ResultvalueDirtyField;
      }
      set {
        this.decimalof17ResultvalueDirtyField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string decimalof17Resultvaluemsg {
      get {
        return this.decimalof17ResultvaluemsgField;
      }
      set {
        this.decimalof17ResultvaluemsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string defaultflag {
      get {
        return this.defaultflagField;
      }
      set {
        this.defaultflagField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string defaultflagmsg {
      get {
        return this.defaultflagmsgField;
      }
      set {
        this.defaultflagmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string delivaddrline1Altanswerallowed {
      get {
        return this.delivaddrline1AltanswerallowedField;
      }
      set {
        this.delivaddrline1AltanswerallowedField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string delivaddrline1Altanswerallowedmsg {
      get {
        return this.delivaddrline1AltanswerallowedmsgField;
      }
      set {
        this.delivaddrline1AltanswerallowedmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string delivaddrline2Altanswerallowed {
      get {
        return this.delivaddrline2AltanswerallowedField;
      }
      set {
        this.delivaddrline2AltanswerallowedField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string delivaddrline2Altanswerallowedmsg {
      get {
        return this.delivaddrline2AltanswerallowedmsgField;
      }
      set {
        this.delivaddrline2AltanswerallowedmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string deliveryaddressline1Answer {
      get {
        return this.deliveryaddressline1AnswerField;
      }
      set {
        this.deliveryaddressline1AnswerField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string deliveryaddressline1Answermsg {
      get {
        return this.deliveryaddressline1AnswermsgField;
      }
      set {
        this.deliveryaddressline1AnswermsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string deliveryaddressline1Input {
      get {
        return this.deliveryaddressline1InputField;
      }
      set {
        this.deliveryaddressline1InputField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string deliveryaddressline1Inputmsg {
      get {
        return this.deliveryaddressline1InputmsgField;
      }
      set {
        this.deliveryaddressline1InputmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string deliveryaddressline1Shortanswr {
      get {
        return this.deliveryaddressline1ShortanswrField;
      }
      set {
        this.deliveryaddressline1ShortanswrField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string deliveryaddressline1Shortanswrmsg {
      get {
        return this.deliveryaddressline1ShortanswrmsgField;
      }
      set {
        this.deliveryaddressline1ShortanswrmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string deliveryaddressline2Answer {
      get {
        return this.deliveryaddressline2AnswerField;
      }
      set {
        this.deliveryaddressline2AnswerField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string deliveryaddressline2Answermsg {
      get {
        return this.deliveryaddressline2AnswermsgField;
      }
      set {
        this.deliveryaddressline2AnswermsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string deliveryaddressline2Input {
      get {
        return this.deliveryaddressline2InputField;
      }
      set {
        this.deliveryaddressline2InputField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string deliveryaddressline2Inputmsg {
      get {
        return this.deliveryaddressline2InputmsgField;
      }
      set {
        this.deliveryaddressline2InputmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string deliveryaddressline2Shortanswr {
      get {
        return this.deliveryaddressline2ShortanswrField;
      }
      set {
        this.deliveryaddressline2ShortanswrField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string deliveryaddressline2Shortanswrmsg {
      get {
        return this.deliveryaddressline2ShortanswrmsgField;
      }
      set {
        this.deliveryaddressline2ShortanswrmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string deliveryline1Coaanswer {
      get {
        return this.deliveryline1CoaanswerField;
      }
      set {
        this.deliveryline1CoaanswerField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string deliveryline1Coaanswermsg {
      get {
        return this.deliveryline1CoaanswermsgField;
      }
      set {
        this.deliveryline1CoaanswermsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string deliveryline2Coaanswer {
      get {
        return this.deliveryline2CoaanswerField;
      }
      set {
        this.deliveryline2CoaanswerField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string deliveryline2Coaanswermsg {
      get {
        return this.deliveryline2CoaanswermsgField;
      }
      set {
        this.deliveryline2CoaanswermsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string deliverypointanswer {
      get {
        return this.deliverypointanswerField;
      }
      set {
        this.deliverypointanswerField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string deliverypointanswermsg {
      get {
        return this.deliverypointanswermsgField;
      }
      set {
        this.deliverypointanswermsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string deliverypointcheckdigitanswer {
      get {
        return this.deliverypointcheckdigitanswerField;
      }
      set {
        this.deliverypointcheckdigitanswerField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string deliverypointcheckdigitanswermsg {
      get {
        return this.deliverypointcheckdigitanswermsgField;
      }
      set {
        this.deliverypointcheckdigitanswermsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string deliverypointincludein3553 {
      get {
        return this.deliverypointincludein3553Field;
      }
      set {
        this.deliverypointincludein3553Field = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string deliverypointincludein3553Msg {
      get {
        return this.deliverypointincludein3553MsgField;
      }
      set {
        this.deliverypointincludein3553MsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string departmentinput {
      get {
        return this.departmentinputField;
      }
      set {
        this.departmentinputField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string departmentinputmsg {
      get {
        return this.departmentinputmsgField;
      }
      set {
        this.departmentinputmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string dpbcanswer {
      get {
        return this.dpbcanswerField;
      }
      set {
        this.dpbcanswerField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string dpbccoaanswer {
      get {
        return this.dpbccoaanswerField;
      }
      set {
        this.dpbccoaanswerField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string dpbccoaanswermsg {
      get {
        return this.dpbccoaanswermsgField;
      }
      set {
        this.dpbccoaanswermsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string dpvcmraind {
      get {
        return this.dpvcmraindField;
      }
      set {
        this.dpvcmraindField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string dpvcmrainddesc {
      get {
        return this.dpvcmrainddescField;
      }
      set {
        this.dpvcmrainddescField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string dpvcmraindmsg {
      get {
        return this.dpvcmraindmsgField;
      }
      set {
        this.dpvcmraindmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string dpvconfirmationind {
      get {
        return this.dpvconfirmationindField;
      }
      set {
        this.dpvconfirmationindField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string dpvconfirmationinddesc {
      get {
        return this.dpvconfirmationinddescField;
      }
      set {
        this.dpvconfirmationinddescField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string dpvconfirmationindmsg {
      get {
        return this.dpvconfirmationindmsgField;
      }
      set {
        this.dpvconfirmationindmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string dpvfalsepositiveind {
      get {
        return this.dpvfalsepositiveindField;
      }
      set {
        this.dpvfalsepositiveindField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string dpvfalsepositiveinddesc {
      get {
        return this.dpvfalsepositiveinddescField;
      }
      set {
        this.dpvfalsepositiveinddescField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string dpvfalsepositiveindmsg {
      get {
        return this.dpvfalsepositiveindmsgField;
      }
      set {
        this.dpvfalsepositiveindmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string dpvfootnote1 {
      get {
        return this.dpvfootnote1Field;
      }
      set {
        this.dpvfootnote1Field = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string dpvfootnote1Desc {
      get {
        return this.dpvfootnote1DescField;
      }
      set {
        this.dpvfootnote1DescField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string dpvfootnote1Msg {
      get {
        return this.dpvfootnote1MsgField;
      }
      set {
        this.dpvfootnote1MsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string dpvfootnote2 {
      get {
        return this.dpvfootnote2Field;
      }
      set {
        this.dpvfootnote2Field = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string dpvfootnote2Desc {
      get {
        return this.dpvfootnote2DescField;
      }
      set {
        this.dpvfootnote2DescField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string dpvfootnote2Msg {
      get {
        return this.dpvfootnote2MsgField;
      }
      set {
        this.dpvfootnote2MsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string dpvfootnote3 {
      get {
        return this.dpvfootnote3Field;
      }
      set {
        this.dpvfootnote3Field = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string dpvfootnote3Desc {
      get {
        return this.dpvfootnote3DescField;
      }
      set {
        this.dpvfootnote3DescField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string dpvfootnote3Msg {
      get {
        return this.dpvfootnote3MsgField;
      }
      set {
        this.dpvfootnote3MsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string dropflagind {
      get {
        return this.dropflagindField;
      }
      set {
        this.dropflagindField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string dropflagindmsg {
      get {
        return this.dropflagindmsgField;
      }
      set {
        this.dropflagindmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string dropnflagind {
      get {
        return this.dropnflagindField;
      }
      set {
        this.dropnflagindField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string dropnflagindmsg {
      get {
        return this.dropnflagindmsgField;
      }
      set {
        this.dropnflagindmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string dsf2Businessind {
      get {
        return this.dsf2BusinessindField;
      }
      set {
        this.dsf2BusinessindField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string dsf2Businessindmsg {
      get {
        return this.dsf2BusinessindmsgField;
      }
      set {
        this.dsf2BusinessindmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string dsf2Deliverytype {
      get {
        return this.dsf2DeliverytypeField;
      }
      set {
        this.dsf2DeliverytypeField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string dsf2Deliverytypemsg {
      get {
        return this.dsf2DeliverytypemsgField;
      }
      set {
        this.dsf2DeliverytypemsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string dsf2Dropcount {
      get {
        return this.dsf2DropcountField;
      }
      set {
        this.dsf2DropcountField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string dsf2Dropcountmsg {
      get {
        return this.dsf2DropcountmsgField;
      }
      set {
        this.dsf2DropcountmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string dsf2Dropind {
      get {
        return this.dsf2DropindField;
      }
      set {
        this.dsf2DropindField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string dsf2Dropindmsg {
      get {
        return this.dsf2DropindmsgField;
      }
      set {
        this.dsf2DropindmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string dsf2Educationalind {
      get {
        return this.dsf2EducationalindField;
      }
      set {
        this.dsf2EducationalindField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string dsf2Educationalindmsg {
      get {
        return this.dsf2EducationalindmsgField;
      }
      set {
        this.dsf2EducationalindmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string dsf2Lacsind {
      get {
        return this.dsf2LacsindField;
      }
      set {
        this.dsf2LacsindField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string dsf2Lacsindmsg {
      get {
        return this.dsf2LacsindmsgField;
      }
      set {
        this.dsf2LacsindmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string dsf2Nostatsind {
      get {
        return this.dsf2NostatsindField;
      }
      set {
        this.dsf2NostatsindField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string dsf2Nostatsindmsg {
      get {
        return this.dsf2NostatsindmsgField;
      }
      set {
        this.dsf2NostatsindmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string dsf2Primarynumbererrorflag {
      get {
        return this.dsf2PrimarynumbererrorflagField;
      }
      set {
        this.dsf2PrimarynumbererrorflagField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string dsf2Primarynumbererrorflagmsg {
      get {
        return this.dsf2PrimarynumbererrorflagmsgField;
      }
      set {
        this.dsf2PrimarynumbererrorflagmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string dsf2Seasonalind {
      get {
        return this.dsf2SeasonalindField;
      }
      set {
        this.dsf2SeasonalindField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string dsf2Seasonalindmsg {
      get {
        return this.dsf2SeasonalindmsgField;
      }
      set {
        this.dsf2SeasonalindmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string dsf2Secondarynumbererrorflag {
      get {
        return this.dsf2SecondarynumbererrorflagField;
      }
      set {
        this.dsf2SecondarynumbererrorflagField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string dsf2Secondarynumbererrorflagmsg {
      get {
        return this.dsf2SecondarynumbererrorflagmsgField;
      }
      set {
        this.dsf2SecondarynumbererrorflagmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string dsf2Throwbackind {
      get {
        return this.dsf2ThrowbackindField;
      }
      set {
        this.dsf2ThrowbackindField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string dsf2Throwbackindmsg {
      get {
        return this.dsf2ThrowbackindmsgField;
      }
      set {
        this.dsf2ThrowbackindmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string dsf2Vacantind {
      get {
        return this.dsf2VacantindField;
      }
      set {
        this.dsf2VacantindField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string dsf2Vacantindmsg {
      get {
        return this.dsf2VacantindmsgField;
      }
      set {
        this.dsf2VacantindmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string elotascdesc {
      get {
        return this.elotascdescField;
      }
      set {
        this.elotascdescField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string elotascdescanswer {
      get {
        return this.elotascdescanswerField;
      }
      set {
        this.elotascdescanswerField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string elotascdescanswermsg {
      get {
        return this.elotascdescanswermsgField;
      }
      set {
        this.elotascdescanswermsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string elotascdescmsg {
      get {
        return this.elotascdescmsgField;
      }
      set {
        this.elotascdescmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string elotsequence {
      get {
        return this.elotsequenceField;
      }
      set {
        this.elotsequenceField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string elotsequenceanswer {
      get {
        return this.elotsequenceanswerField;
      }
      set {
        this.elotsequenceanswerField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string elotsequenceanswermsg {
      get {
        return this.elotsequenceanswermsgField;
      }
      set {
        this.elotsequenceanswermsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string elotsequencemsg {
      get {
        return this.elotsequencemsgField;
      }
      set {
        this.elotsequencemsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string email {
      get {
        return this.emailField;
      }
      set {
        this.emailField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string emailmsg {
      get {
        return this.emailmsgField;
      }
      set {
        this.emailmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public System.Nullable<int> epochversion {
      get {
        return this.epochversionField;
      }
      set {
        this.epochversionField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string epochversionmsg {
      get {
        return this.epochversionmsgField;
      }
      set {
        this.epochversionmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public bool error {
      get {
        return this.errorField;
      }
      set {
        this.errorField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string errormsg {
      get {
        return this.errormsgField;
      }
      set {
        this.errormsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string ewsflag {
      get {
        return this.ewsflagField;
      }
      set {
        this.ewsflagField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string ewsflagmsg {
      get {
        return this.ewsflagmsgField;
      }
      set {
        this.ewsflagmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string financenum {
      get {
        return this.financenumField;
      }
      set {
        this.financenumField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string financenummsg {
      get {
        return this.financenummsgField;
      }
      set {
        this.financenummsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string firmnameanswer {
      get {
        return this.firmnameanswerField;
      }
      set {
        this.firmnameanswerField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string firmnameanswermsg {
      get {
        return this.firmnameanswermsgField;
      }
      set {
        this.firmnameanswermsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string firmorrecipientinput {
      get {
        return this.firmorrecipientinputField;
      }
      set {
        this.firmorrecipientinputField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string firmorrecipientinputmsg {
      get {
        return this.firmorrecipientinputmsgField;
      }
      set {
        this.firmorrecipientinputmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string firstnameanswer {
      get {
        return this.firstnameanswerField;
      }
      set {
        this.firstnameanswerField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string firstnameanswermsg {
      get {
        return this.firstnameanswermsgField;
      }
      set {
        this.firstnameanswermsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string firstnameinput {
      get {
        return this.firstnameinputField;
      }
      set {
        this.firstnameinputField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string firstnameinputmsg {
      get {
        return this.firstnameinputmsgField;
      }
      set {
        this.firstnameinputmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string firstnameof48Object {
      get {
        return this.firstnameof48ObjectField;
      }
      set {
        this.firstnameof48ObjectField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string firstnameof48Objectmsg {
      get {
        return this.firstnameof48ObjectmsgField;
      }
      set {
        this.firstnameof48ObjectmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string foreignid {
      get {
        return this.foreignidField;
      }
      set {
        this.foreignidField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string foreignidmsg {
      get {
        return this.foreignidmsgField;
      }
      set {
        this.foreignidmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string functionaltitleinput {
      get {
        return this.functionaltitleinputField;
      }
      set {
        this.functionaltitleinputField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string functionaltitleinputmsg {
      get {
        return this.functionaltitleinputmsgField;
      }
      set {
        this.functionaltitleinputmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string gendercoaanswer {
      get {
        return this.gendercoaanswerField;
      }
      set {
        this.gendercoaanswerField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string gendercoaanswermsg {
      get {
        return this.gendercoaanswermsgField;
      }
      set {
        this.gendercoaanswermsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string hexemdp {
      get {
        return this.hexemdpField;
      }
      set {
        this.hexemdpField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string hexemdpmsg {
      get {
        return this.hexemdpmsgField;
      }
      set {
        this.hexemdpmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string hexofdataretrieved {
      get {
        return this.hexofdataretrievedField;
      }
      set {
        this.hexofdataretrievedField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string hexofdataretrievedmsg {
      get {
        return this.hexofdataretrievedmsgField;
      }
      set {
        this.hexofdataretrievedmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string hexoffirst8Of48Object {
      get {
        return this.hexoffirst8Of48ObjectField;
      }
      set {
        this.hexoffirst8Of48ObjectField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string hexoffirst8Of48Objectmsg {
      get {
        return this.hexoffirst8Of48ObjectmsgField;
      }
      set {
        this.hexoffirst8Of48ObjectmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string hexshaemdp {
      get {
        return this.hexshaemdpField;
      }
      set {
        this.hexshaemdpField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string hexshaemdpmsg {
      get {
        return this.hexshaemdpmsgField;
      }
      set {
        this.hexshaemdpmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string hexshaof48Object {
      get {
        return this.hexshaof48ObjectField;
      }
      set {
        this.hexshaof48ObjectField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string hexshaof48Objectmsg {
      get {
        return this.hexshaof48ObjectmsgField;
      }
      set {
        this.hexshaof48ObjectmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public System.Nullable<bool> highrisedefaultalternate {
      get {
        return this.highrisedefaultalternateField;
      }
      set {
        this.highrisedefaultalternateField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string highrisedefaultalternatemsg {
      get {
        return this.highrisedefaultalternatemsgField;
      }
      set {
        this.highrisedefaultalternatemsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string hintcoaanswer {
      get {
        return this.hintcoaanswerField;
      }
      set {
        this.hintcoaanswerField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string hintcoaanswermsg {
      get {
        return this.hintcoaanswermsgField;
      }
      set {
        this.hintcoaanswermsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public System.Nullable<bool> hrdefaultflag {
      get {
        return this.hrdefaultflagField;
      }
      set {
        this.hrdefaultflagField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string hrdefaultflagmsg {
      get {
        return this.hrdefaultflagmsgField;
      }
      set {
        this.hrdefaultflagmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public System.Nullable<bool> hrflag {
      get {
        return this.hrflagField;
      }
      set {
        this.hrflagField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string hrflagmsg {
      get {
        return this.hrflagmsgField;
      }
      set {
        this.hrflagmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string internalresearchdevind {
      get {
        return this.internalresearchdevindField;
      }
      set {
        this.internalresearchdevindField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string internalresearchdevindmsg {
      get {
        return this.internalresearchdevindmsgField;
      }
      set {
        this.internalresearchdevindmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string internaluse1 {
      get {
        return this.internaluse1Field;
      }
      set {
        this.internaluse1Field = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string internaluse1Msg {
      get {
        return this.internaluse1MsgField;
      }
      set {
        this.internaluse1MsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string internaluse2 {
      get {
        return this.internaluse2Field;
      }
      set {
        this.internaluse2Field = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string internaluse2Msg {
      get {
        return this.internaluse2MsgField;
      }
      set {
        this.internaluse2MsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string internaluse3 {
      get {
        return this.internaluse3Field;
      }
      set {
        this.internaluse3Field = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string internaluse3Msg {
      get {
        return this.internaluse3MsgField;
      }
      set {
        this.internaluse3MsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string label {
      get {
        return this.labelField;
      }
      set {
        this.labelField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string labelid {
      get {
        return this.labelidField;
      }
      set {
        this.labelidField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string labelidmsg {
      get {
        return this.labelidmsgField;
      }
      set {
        this.labelidmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string labelindicator {
      get {
        return this.labelindicatorField;
      }
      set {
        this.labelindicatorField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string labelindicatormsg {
      get {
        return this.labelindicatormsgField;
      }
      set {
        this.labelindicatormsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string labellistname {
      get {
        return this.labellistnameField;
      }
      set {
        this.labellistnameField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string labellistnamemsg {
      get {
        return this.labellistnamemsgField;
      }
      set {
        this.labellistnamemsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string labelmisc {
      get {
        return this.labelmiscField;
      }
      set {
        this.labelmiscField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string labelmiscmsg {
      get {
        return this.labelmiscmsgField;
      }
      set {
        this.labelmiscmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string labelmsg {
      get {
        return this.labelmsgField;
      }
      set {
        this.labelmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string labelstate {
      get {
        return this.labelstateField;
      }
      set {
        this.labelstateField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string labelstatemsg {
      get {
        return this.labelstatemsgField;
      }
      set {
        this.labelstatemsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string labelzip {
      get {
        return this.labelzipField;
      }
      set {
        this.labelzipField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string labelzipmsg {
      get {
        return this.labelzipmsgField;
      }
      set {
        this.labelzipmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string lacslinkind {
      get {
        return this.lacslinkindField;
      }
      set {
        this.lacslinkindField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string lacslinkindmsg {
      get {
        return this.lacslinkindmsgField;
      }
      set {
        this.lacslinkindmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string lacslinkreturncode {
      get {
        return this.lacslinkreturncodeField;
      }
      set {
        this.lacslinkreturncodeField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string lacslinkreturncodemsg {
      get {
        return this.lacslinkreturncodemsgField;
      }
      set {
        this.lacslinkreturncodemsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string lastlineanswer {
      get {
        return this.lastlineanswerField;
      }
      set {
        this.lastlineanswerField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string lastlineanswermsg {
      get {
        return this.lastlineanswermsgField;
      }
      set {
        this.lastlineanswermsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string lastlinecoaanswer {
      get {
        return this.lastlinecoaanswerField;
      }
      set {
        this.lastlinecoaanswerField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string lastlinecoaanswermsg {
      get {
        return this.lastlinecoaanswermsgField;
      }
      set {
        this.lastlinecoaanswermsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string lastlineinput {
      get {
        return this.lastlineinputField;
      }
      set {
        this.lastlineinputField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string lastlineinputmsg {
      get {
        return this.lastlineinputmsgField;
      }
      set {
        this.lastlineinputmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public System.Nullable<bool> lastlineinputparsedyn {
      get {
        return this.lastlineinputparsedynField;
      }
      set {
        this.lastlineinputparsedynField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string lastlineinputparsedynmsg {
      get {
        return this.lastlineinputparsedynmsgField;
      }
      set {
        this.lastlineinputparsedynmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string lastnameanswer {
      get {
        return this.lastnameanswerField;
      }
      set {
        this.lastnameanswerField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string lastnameanswermsg {
      get {
        return this.lastnameanswermsgField;
      }
      set {
        this.lastnameanswermsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string lastnameinput {
      get {
        return this.lastnameinputField;
      }
      set {
        this.lastnameinputField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string lastnameinputmsg {
      get {
        return this.lastnameinputmsgField;
      }
      set {
        this.lastnameinputmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string lastnameof48Object {
      get {
        return this.lastnameof48ObjectField;
      }
      set {
        this.lastnameof48ObjectField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string lastnameof48Objectmsg {
      get {
        return this.lastnameof48ObjectmsgField;
      }
      set {
        this.lastnameof48ObjectmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public System.Nullable<long> listdetailpk {
      get {
        return this.listdetailpkField;
      }
      set {
        this.listdetailpkField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string listdetailpkmsg {
      get {
        return this.listdetailpkmsgField;
      }
      set {
        this.listdetailpkmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public System.Nullable<long> listpk {
      get {
        return this.listpkField;
      }
      set {
        this.listpkField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string listpkmsg {
      get {
        return this.listpkmsgField;
      }
      set {
        this.listpkmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string locale {
      get {
        return this.localeField;
      }
      set {
        this.localeField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string locatableaddressconversionind {
      get {
        return this.locatableaddressconversionindField;
      }
      set {
        this.locatableaddressconversionindField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string locatableaddressconversionindmsg {
      get {
        return this.locatableaddressconversionindmsgField;
      }
      set {
        this.locatableaddressconversionindmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string mailstopcodeinput {
      get {
        return this.mailstopcodeinputField;
      }
      set {
        this.mailstopcodeinputField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string mailstopcodeinputmsg {
      get {
        return this.mailstopcodeinputmsgField;
      }
      set {
        this.mailstopcodeinputmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public System.Nullable<int> mergeversion {
      get {
        return this.mergeversionField;
      }
      set {
        this.mergeversionField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string mergeversionmsg {
      get {
        return this.mergeversionmsgField;
      }
      set {
        this.mergeversionmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string middlenameanswer {
      get {
        return this.middlenameanswerField;
      }
      set {
        this.middlenameanswerField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string middlenameanswermsg {
      get {
        return this.middlenameanswermsgField;
      }
      set {
        this.middlenameanswermsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string middlenamecoaanswer {
      get {
        return this.middlenamecoaanswerField;
      }
      set {
        this.middlenamecoaanswerField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string middlenamecoaanswermsg {
      get {
        return this.middlenamecoaanswermsgField;
      }
      set {
        this.middlenamecoaanswermsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string middlenameinput {
      get {
        return this.middlenameinputField;
      }
      set {
        this.middlenameinputField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string middlenameinputmsg {
      get {
        return this.middlenameinputmsgField;
      }
      set {
        this.middlenameinputmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string moveeffectivedatecoaanswer {
      get {
        return this.moveeffectivedatecoaanswerField;
      }
      set {
        this.moveeffectivedatecoaanswerField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string moveeffectivedatecoaanswermsg {
      get {
        return this.moveeffectivedatecoaanswermsgField;
      }
      set {
        this.moveeffectivedatecoaanswermsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string movetypeind {
      get {
        return this.movetypeindField;
      }
      set {
        this.movetypeindField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string movetypeindmsg {
      get {
        return this.movetypeindmsgField;
      }
      set {
        this.movetypeindmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string multipleresponsezip4Answer1 {
      get {
        return this.multipleresponsezip4Answer1Field;
      }
      set {
        this.multipleresponsezip4Answer1Field = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string multipleresponsezip4Answer1Msg {
      get {
        return this.multipleresponsezip4Answer1MsgField;
      }
      set {
        this.multipleresponsezip4Answer1MsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string multipleresponsezip4Answer2 {
      get {
        return this.multipleresponsezip4Answer2Field;
      }
      set {
        this.multipleresponsezip4Answer2Field = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string multipleresponsezip4Answer2Msg {
      get {
        return this.multipleresponsezip4Answer2MsgField;
      }
      set {
        this.multipleresponsezip4Answer2MsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public System.Nullable<bool> nameinputparsedyn {
      get {
        return this.nameinputparsedynField;
      }
      set {
        this.nameinputparsedynField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string nameinputparsedynmsg {
      get {
        return this.nameinputparsedynmsgField;
      }
      set {
        this.nameinputparsedynmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string ndicode {
      get {
        return this.ndicodeField;
      }
      set {
        this.ndicodeField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string ndicodemsg {
      get {
        return this.ndicodemsgField;
      }
      set {
        this.ndicodemsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string nondeliverablerecordind {
      get {
        return this.nondeliverablerecordindField;
      }
      set {
        this.nondeliverablerecordindField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string nondeliverablerecordindmsg {
      get {
        return this.nondeliverablerecordindmsgField;
      }
      set {
        this.nondeliverablerecordindmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string oel {
      get {
        return this.oelField;
      }
      set {
        this.oelField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string oelmsg {
      get {
        return this.oelmsgField;
      }
      set {
        this.oelmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string phone {
      get {
        return this.phoneField;
      }
      set {
        this.phoneField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string phonemsg {
      get {
        return this.phonemsgField;
      }
      set {
        this.phonemsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string planet {
      get {
        return this.planetField;
      }
      set {
        this.planetField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string planetmsg {
      get {
        return this.planetmsgField;
      }
      set {
        this.planetmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string pmbdesignator {
      get {
        return this.pmbdesignatorField;
      }
      set {
        this.pmbdesignatorField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string pmbdesignatormsg {
      get {
        return this.pmbdesignatormsgField;
      }
      set {
        this.pmbdesignatormsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string pmbnumber {
      get {
        return this.pmbnumberField;
      }
      set {
        this.pmbnumberField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string pmbnumbermsg {
      get {
        return this.pmbnumbermsgField;
      }
      set {
        this.pmbnumbermsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string prefixtitleanswer {
      get {
        return this.prefixtitleanswerField;
      }
      set {
        this.prefixtitleanswerField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string prefixtitleanswermsg {
      get {
        return this.prefixtitleanswermsgField;
      }
      set {
        this.prefixtitleanswermsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string prefixtitleinput {
      get {
        return this.prefixtitleinputField;
      }
      set {
        this.prefixtitleinputField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string prefixtitleinputmsg {
      get {
        return this.prefixtitleinputmsgField;
      }
      set {
        this.prefixtitleinputmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string professionaltitleinput {
      get {
        return this.professionaltitleinputField;
      }
      set {
        this.professionaltitleinputField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string professionaltitleinputmsg {
      get {
        return this.professionaltitleinputmsgField;
      }
      set {
        this.professionaltitleinputmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public System.Nullable<int> pseudosequence {
      get {
        return this.pseudosequenceField;
      }
      set {
        this.pseudosequenceField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string pseudosequencemsg {
      get {
        return this.pseudosequencemsgField;
      }
      set {
        this.pseudosequencemsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public System.Nullable<long> rateclassid {
      get {
        return this.rateclassidField;
      }
      set {
        this.rateclassidField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string rateclassiddesc {
      get {
        return this.rateclassiddescField;
      }
      set {
        this.rateclassiddescField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string rateclassidmsg {
      get {
        return this.rateclassidmsgField;
      }
      set {
        this.rateclassidmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string recordtypecode {
      get {
        return this.recordtypecodeField;
      }
      set {
        this.recordtypecodeField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string recordtypecodemsg {
      get {
        return this.recordtypecodemsgField;
      }
      set {
        this.recordtypecodemsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string residentialdeliveryind {
      get {
        return this.residentialdeliveryindField;
      }
      set {
        this.residentialdeliveryindField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string residentialdeliveryindmsg {
      get {
        return this.residentialdeliveryindmsgField;
      }
      set {
        this.residentialdeliveryindmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public System.Nullable<bool> rrdefaultflag {
      get {
        return this.rrdefaultflagField;
      }
      set {
        this.rrdefaultflagField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string rrdefaultflagmsg {
      get {
        return this.rrdefaultflagmsgField;
      }
      set {
        this.rrdefaultflagmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public System.Nullable<bool> rrflag {
      get {
        return this.rrflagField;
      }
      set {
        this.rrflagField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string rrflagmsg {
      get {
        return this.rrflagmsgField;
      }
      set {
        this.rrflagmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string secondaryabbr1 {
      get {
        return this.secondaryabbr1Field;
      }
      set {
        this.secondaryabbr1Field = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string secondaryabbr1Msg {
      get {
        return this.secondaryabbr1MsgField;
      }
      set {
        this.secondaryabbr1MsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string secondaryabbr2 {
      get {
        return this.secondaryabbr2Field;
      }
      set {
        this.secondaryabbr2Field = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string secondaryabbr2Msg {
      get {
        return this.secondaryabbr2MsgField;
      }
      set {
        this.secondaryabbr2MsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string secondarynumber1 {
      get {
        return this.secondarynumber1Field;
      }
      set {
        this.secondarynumber1Field = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string secondarynumber1Msg {
      get {
        return this.secondarynumber1MsgField;
      }
      set {
        this.secondarynumber1MsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string secondarynumber2 {
      get {
        return this.secondarynumber2Field;
      }
      set {
        this.secondarynumber2Field = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string secondarynumber2Msg {
      get {
        return this.secondarynumber2MsgField;
      }
      set {
        this.secondarynumber2MsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string standardsecunit {
      get {
        return this.standardsecunitField;
      }
      set {
        this.standardsecunitField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string standardsecunitmsg {
      get {
        return this.standardsecunitmsgField;
      }
      set {
        this.standardsecunitmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string statecodeanswer {
      get {
        return this.statecodeanswerField;
      }
      set {
        this.statecodeanswerField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string statecodeanswermsg {
      get {
        return this.statecodeanswermsgField;
      }
      set {
        this.statecodeanswermsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string statecodecoaanswer {
      get {
        return this.statecodecoaanswerField;
      }
      set {
        this.statecodecoaanswerField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string statecodecoaanswermsg {
      get {
        return this.statecodecoaanswermsgField;
      }
      set {
        this.statecodecoaanswermsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string statecodeinput {
      get {
        return this.statecodeinputField;
      }
      set {
        this.statecodeinputField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string statecodeinputmsg {
      get {
        return this.statecodeinputmsgField;
      }
      set {
        this.statecodeinputmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string streetnameabbranswer {
      get {
        return this.streetnameabbranswerField;
      }
      set {
        this.streetnameabbranswerField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string streetnameabbranswermsg {
      get {
        return this.streetnameabbranswermsgField;
      }
      set {
        this.streetnameabbranswermsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string streetnameanswer {
      get {
        return this.streetnameanswerField;
      }
      set {
        this.streetnameanswerField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string streetnameanswermsg {
      get {
        return this.streetnameanswermsgField;
      }
      set {
        this.streetnameanswermsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string streetnamecoaanswer {
      get {
        return this.streetnamecoaanswerField;
      }
      set {
        this.streetnamecoaanswerField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string streetnamecoaanswermsg {
      get {
        return this.streetnamecoaanswermsgField;
      }
      set {
        this.streetnamecoaanswermsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string streetnameinput {
      get {
        return this.streetnameinputField;
      }
      set {
        this.streetnameinputField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string streetnameinputmsg {
      get {
        return this.streetnameinputmsgField;
      }
      set {
        this.streetnameinputmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string streetpostdirectionalabbr {
      get {
        return this.streetpostdirectionalabbrField;
      }
      set {
        this.streetpostdirectionalabbrField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string streetpostdirectionalabbrinput {
      get {
        return this.streetpostdirectionalabbrinputField;
      }
      set {
        this.streetpostdirectionalabbrinputField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string streetpostdirectionalabbrinputmsg {
      get {
        return this.streetpostdirectionalabbrinputmsgField;
      }
      set {
        this.streetpostdirectionalabbrinputmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string streetpostdirectionalabbrmsg {
      get {
        return this.streetpostdirectionalabbrmsgField;
      }
      set {
        this.streetpostdirectionalabbrmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string streetpostdirectionalcoaanswer {
      get {
        return this.streetpostdirectionalcoaanswerField;
      }
      set {
        this.streetpostdirectionalcoaanswerField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string streetpostdirectionalcoaanswermsg {
      get {
        return this.streetpostdirectionalcoaanswermsgField;
      }
      set {
        this.streetpostdirectionalcoaanswermsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string streetpredirectionalabbr {
      get {
        return this.streetpredirectionalabbrField;
      }
      set {
        this.streetpredirectionalabbrField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string streetpredirectionalabbrinput {
      get {
        return this.streetpredirectionalabbrinputField;
      }
      set {
        this.streetpredirectionalabbrinputField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string streetpredirectionalabbrinputmsg {
      get {
        return this.streetpredirectionalabbrinputmsgField;
      }
      set {
        this.streetpredirectionalabbrinputmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string streetpredirectionalabbrmsg {
      get {
        return this.streetpredirectionalabbrmsgField;
      }
      set {
        this.streetpredirectionalabbrmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string streetpredirectionalcoaanswer {
      get {
        return this.streetpredirectionalcoaanswerField;
      }
      set {
        this.streetpredirectionalcoaanswerField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string streetpredirectionalcoaanswermsg {
      get {
        return this.streetpredirectionalcoaanswermsgField;
      }
      set {
        this.streetpredirectionalcoaanswermsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string streetsuffixabbr {
      get {
        return this.streetsuffixabbrField;
      }
      set {
        this.streetsuffixabbrField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string streetsuffixabbrcoaanswer {
      get {
        return this.streetsuffixabbrcoaanswerField;
      }
      set {
        this.streetsuffixabbrcoaanswerField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string streetsuffixabbrcoaanswermsg {
      get {
        return this.streetsuffixabbrcoaanswermsgField;
      }
      set {
        this.streetsuffixabbrcoaanswermsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string streetsuffixabbrinput {
      get {
        return this.streetsuffixabbrinputField;
      }
      set {
        this.streetsuffixabbrinputField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string streetsuffixabbrinputmsg {
      get {
        return this.streetsuffixabbrinputmsgField;
      }
      set {
        this.streetsuffixabbrinputmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string streetsuffixabbrmsg {
      get {
        return this.streetsuffixabbrmsgField;
      }
      set {
        this.streetsuffixabbrmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string streetsuffixanswer {
      get {
        return this.streetsuffixanswerField;
      }
      set {
        this.streetsuffixanswerField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string streetsuffixanswermsg {
      get {
        return this.streetsuffixanswermsgField;
      }
      set {
        this.streetsuffixanswermsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string streetsuffixprimarynameanswer {
      get {
        return this.streetsuffixprimarynameanswerField;
      }
      set {
        this.streetsuffixprimarynameanswerField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string streetsuffixprimarynameanswermsg {
      get {
        return this.streetsuffixprimarynameanswermsgField;
      }
      set {
        this.streetsuffixprimarynameanswermsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string suffixnameof48Object {
      get {
        return this.suffixnameof48ObjectField;
      }
      set {
        this.suffixnameof48ObjectField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string suffixnameof48Objectmsg {
      get {
        return this.suffixnameof48ObjectmsgField;
      }
      set {
        this.suffixnameof48ObjectmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string suffixtitleanswer {
      get {
        return this.suffixtitleanswerField;
      }
      set {
        this.suffixtitleanswerField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string suffixtitleanswermsg {
      get {
        return this.suffixtitleanswermsgField;
      }
      set {
        this.suffixtitleanswermsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string suffixtitleinput {
      get {
        return this.suffixtitleinputField;
      }
      set {
        this.suffixtitleinputField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string suffixtitleinputmsg {
      get {
        return this.suffixtitleinputmsgField;
      }
      set {
        this.suffixtitleinputmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public System.Nullable<int> totalnumcoaqueries {
      get {
        return this.totalnumcoaqueriesField;
      }
      set {
        this.totalnumcoaqueriesField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string totalnumcoaqueriesmsg {
      get {
        return this.totalnumcoaqueriesmsgField;
      }
      set {
        this.totalnumcoaqueriesmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public System.Nullable<int> container {
      get {
        return this.containerField;
      }
      set {
        this.containerField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string containersortationlevel {
      get {
        return this.containersortationlevelField;
      }
      set {
        this.containersortationlevelField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string containersortationlevelmsg {
      get {
        return this.containersortationlevelmsgField;
      }
      set {
        this.containersortationlevelmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string containermsg {
      get {
        return this.containermsgField;
      }
      set {
        this.containermsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public System.Nullable<int> containersequence {
      get {
        return this.containersequenceField;
      }
      set {
        this.containersequenceField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string containersequencemsg {
      get {
        return this.containersequencemsgField;
      }
      set {
        this.containersequencemsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public System.Nullable<int> containertype {
      get {
        return this.containertypeField;
      }
      set {
        this.containertypeField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string containertypemsg {
      get {
        return this.containertypemsgField;
      }
      set {
        this.containertypemsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string unparsednameinput {
      get {
        return this.unparsednameinputField;
      }
      set {
        this.unparsednameinputField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string unparsednameinputmsg {
      get {
        return this.unparsednameinputmsgField;
      }
      set {
        this.unparsednameinputmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public System.Nullable<System.DateTime> modified {
      get {
        return this.modifiedField;
      }
      set {
        this.modifiedField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string modifiedmsg {
      get {
        return this.modifiedmsgField;
      }
      set {
        this.modifiedmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public System.Nullable<long> modifyuserpk {
      get {
        return this.modifyuserpkField;
      }
      set {
        this.modifyuserpkField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string modifyuserpkdesc {
      get {
        return this.modifyuserpkdescField;
      }
      set {
        this.modifyuserpkdescField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string modifyuserpkmsg {
      get {
        return this.modifyuserpkmsgField;
      }
      set {
        this.modifyuserpkmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string urbanizationanswer {
      get {
        return this.urbanizationanswerField;
      }
      set {
        this.urbanizationanswerField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string urbanizationanswermsg {
      get {
        return this.urbanizationanswermsgField;
      }
      set {
        this.urbanizationanswermsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string urbanizationcoaanswer {
      get {
        return this.urbanizationcoaanswerField;
      }
      set {
        this.urbanizationcoaanswerField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string urbanizationcoaanswermsg {
      get {
        return this.urbanizationcoaanswermsgField;
      }
      set {
        this.urbanizationcoaanswermsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string urbanizationinput {
      get {
        return this.urbanizationinputField;
      }
      set {
        this.urbanizationinputField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string urbanizationinputmsg {
      get {
        return this.urbanizationinputmsgField;
      }
      set {
        this.urbanizationinputmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string userdata {
      get {
        return this.userdataField;
      }
      set {
        this.userdataField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string userdata2 {
      get {
        return this.userdata2Field;
      }
      set {
        this.userdata2Field = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string userdata2Msg {
      get {
        return this.userdata2MsgField;
      }
      set {
        this.userdata2MsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string userdata3 {
      get {
        return this.userdata3Field;
      }
      set {
        this.userdata3Field = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string userdata3Msg {
      get {
        return this.userdata3MsgField;
      }
      set {
        this.userdata3MsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string userdata4 {
      get {
        return this.userdata4Field;
      }
      set {
        this.userdata4Field = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string userdata4Msg {
      get {
        return this.userdata4MsgField;
      }
      set {
        this.userdata4MsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string userdata5 {
      get {
        return this.userdata5Field;
      }
      set {
        this.userdata5Field = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string userdata5Msg {
      get {
        return this.userdata5MsgField;
      }
      set {
        this.userdata5MsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string userdata6 {
      get {
        return this.userdata6Field;
      }
      set {
        this.userdata6Field = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string userdata6Msg {
      get {
        return this.userdata6MsgField;
      }
      set {
        this.userdata6MsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string userdata7 {
      get {
        return this.userdata7Field;
      }
      set {
        this.userdata7Field = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string userdata7Msg {
      get {
        return this.userdata7MsgField;
      }
      set {
        this.userdata7MsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string userdata8 {
      get {
        return this.userdata8Field;
      }
      set {
        this.userdata8Field = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string userdata8Msg {
      get {
        return this.userdata8MsgField;
      }
      set {
        this.userdata8MsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string userdatamsg {
      get {
        return this.userdatamsgField;
      }
      set {
        this.userdatamsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string zip4Addonanswer {
      get {
        return this.zip4AddonanswerField;
      }
      set {
        this.zip4AddonanswerField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string zip4Addonanswermsg {
      get {
        return this.zip4AddonanswermsgField;
      }
      set {
        this.zip4AddonanswermsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string zip4Addoncoaanswer {
      get {
        return this.zip4AddoncoaanswerField;
      }
      set {
        this.zip4AddoncoaanswerField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string zip4Addoncoaanswermsg {
      get {
        return this.zip4AddoncoaanswermsgField;
      }
      set {
        this.zip4AddoncoaanswermsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string zip4Addonincludein3553 {
      get {
        return this.zip4Addonincludein3553Field;
      }
      set {
        this.zip4Addonincludein3553Field = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string zip4Addonincludein3553Msg {
      get {
        return this.zip4Addonincludein3553MsgField;
      }
      set {
        this.zip4Addonincludein3553MsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string zip4Addoninput {
      get {
        return this.zip4AddoninputField;
      }
      set {
        this.zip4AddoninputField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string zip4Addoninputmsg {
      get {
        return this.zip4AddoninputmsgField;
      }
      set {
        this.zip4AddoninputmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string zipclasstype {
      get {
        return this.zipclasstypeField;
      }
      set {
        this.zipclasstypeField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string zipclasstypemsg {
      get {
        return this.zipclasstypemsgField;
      }
      set {
        this.zipclasstypemsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string zipcodealtanswerallowed {
      get {
        return this.zipcodealtanswerallowedField;
      }
      set {
        this.zipcodealtanswerallowedField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string zipcodealtanswerallowedmsg {
      get {
        return this.zipcodealtanswerallowedmsgField;
      }
      set {
        this.zipcodealtanswerallowedmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string zipcodeanswer {
      get {
        return this.zipcodeanswerField;
      }
      set {
        this.zipcodeanswerField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string zipcodeanswermsg {
      get {
        return this.zipcodeanswermsgField;
      }
      set {
        this.zipcodeanswermsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string zipcodecoaanswer {
      get {
        return this.zipcodecoaanswerField;
      }
      set {
        this.zipcodecoaanswerField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string zipcodecoaanswermsg {
      get {
        return this.zipcodecoaanswermsgField;
      }
      set {
        this.zipcodecoaanswermsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string zipcodeincludein3553 {
      get {
        return this.zipcodeincludein3553Field;
      }
      set {
        this.zipcodeincludein3553Field = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string zipcodeincludein3553Msg {
      get {
        return this.zipcodeincludein3553MsgField;
      }
      set {
        this.zipcodeincludein3553MsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string zipcodeinput {
      get {
        return this.zipcodeinputField;
      }
      set {
        this.zipcodeinputField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string zipcodeinputmsg {
      get {
        return this.zipcodeinputmsgField;
      }
      set {
        this.zipcodeinputmsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string zipplus4Answer {
      get {
        return this.zipplus4AnswerField;
      }
      set {
        this.zipplus4AnswerField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string zipsectoranswer {
      get {
        return this.zipsectoranswerField;
      }
      set {
        this.zipsectoranswerField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string zipsectoranswermsg {
      get {
        return this.zipsectoranswermsgField;
      }
      set {
        this.zipsectoranswermsgField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string zipsegmentanswer {
      get {
        return this.zipsegmentanswerField;
      }
      set {
        this.zipsegmentanswerField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string zipsegmentanswermsg {
      get {
        return this.zipsegmentanswermsgField;
      }
      set {
        this.zipsegmentanswermsgField = value;
      }
    }
    
    public override string ToString() {
        System.Text.StringBuilder buffer = new System.Text.StringBuilder();
        buffer.AppendLine(this.GetType().ToString());
        System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(typeof(WsListdetailRecord));
        using (System.IO.StringWriter writer = new System.IO.StringWriter(buffer))
        {
            ser.Serialize(writer, this);
        }
        return buffer.ToString();
    }
}
}
