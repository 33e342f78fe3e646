using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.Security.Cryptography;
using System.Xml.XPath;

namespace TalmeRia.Settings
{
    /// <summary>
    /// Per-company settings for one accounting company file. Save writes them as a Company element
    /// and Load reads them back by element name, so a new field needs matching code in both.
    /// </summary>
    public class CompanySettings
    {
        private string _companyFile = "";
        private string _companyName = "";
        private Dictionary<string, AddressListSettings> _lists;
        private string _originZip;
        private string qbVersion;

        #region constructors

        public CompanySettings()
        {
            Init();     
        }

        public CompanySettings(string companyFile)
        {
            Init();
            CompanyFile = companyFile;
        }

        /// <summary>
        /// Creates the list dictionary and the three name/value pairs so Save can read Name and
        /// PrimaryKey without null checks. A null assigned later through the setters would make
        /// Save throw.
        /// </summary>
        private void Init()
        {
            _lists = new Dictionary<string, AddressListSettings>();
            // Same date Load uses when LastSynch has no value; keep the two equal.
            LastSynch = new DateTime(1971, 1, 1);
            _customer = new NameValuePair();
            _parentCompany = new NameValuePair();
            _store = new NameValuePair();       
        }
        #endregion

        #region accessors & mutators

        /// <summary>
        /// All possible address lists associated with this settings object.
        /// </summary>
        public Dictionary<string, AddressListSettings> Lists
        {
            get { return _lists; }
            set { _lists = value; }
        }

        /// <summary>
        /// Origin zip is the zip code from which the freight will be shipped
        /// </summary>
        public string OriginZip
        {
            get { return _originZip; }
            set { _originZip = value; }
        }

        /// <summary>
        /// Quickbooks version
        /// </summary>
        public string QbVersion
        {
            get { return qbVersion; }
            set { qbVersion = value; }
        }

        /// <summary>
        /// The QuickBooks company file associated with this company settings.
        /// </summary>
        public string CompanyFile
        {
            get { return _companyFile; }
            set
            {
                _companyFile = value;
                // Takes the text between the last directory separator and the last dot. "C:\Books\Acme.QBW"
                // gives start 9, stop 13, name "Acme". Without a separator start is 0. A null
                // value throws here.
                int start = _companyFile.LastIndexOf(System.IO.Path.DirectorySeparatorChar) + 1;
                int stop = _companyFile.LastIndexOf('.');
                // If the file name has no dot, or the only dot is in a folder name as in
                // "C:\my.dir\Acme", stop falls before start. The name then runs to the end, giving
                // "Acme".
                if (stop < start)
                {
                    stop = _companyFile.Length;
                }
                _companyName = _companyFile.Substring(start, stop - start);
            }
        }

        /// <summary>
        /// Company name is ultimatly derived from the company file, typically based on the company file's name excluding the file extension.
        /// </summary>
        public string CompanyName
        {
            get { return _companyName; }
        }

        /// <summary>
        /// The last time this company was synced out to TalmeRia.
        /// </summary>
        public DateTime LastSynch
        {
            get { return _lastSynch; }
            set { _lastSynch = value; }
        }

        /// <summary>
        /// TalmeRia's account number for the QuickBooks license owner, typically
        /// your company.
        /// </summary>
        public NameValuePair CustomerInfo
        {
            get { return _customer; }
            set { _customer = value; }
        }

        /// <summary>
        /// TalmeRia's ID for this company's parent company. If this company is the parent,
        /// then this value will be the same as the company's ID.
        /// </summary>
        public NameValuePair ParentCompany
        {
            get { return _parentCompany; }
            set { _parentCompany = value; }
        }

        /// <summary>
        /// TalmeRia's ID for the store in which the associates using this company file work
        /// or shop.
        /// </summary>
        public NameValuePair Store
        {
            get { return _store; }
            set { _store = value; }
        }
        #endregion

        #region I/O

        /// <summary>
        /// Saves the settings to an XmlTextWriter
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public void Save(XmlTextWriter textWriter, bool allDetails)
        {
            // Synchronized locks this instance, so Save and Load on the same object never overlap.
            // Element order here is free, because Load matches names rather than positions.
            textWriter.WriteStartElement("Company");

            textWriter.WriteStartElement("CompanyFile");
            textWriter.WriteString(this.CompanyFile);
            textWriter.WriteEndElement();

            textWriter.WriteStartElement("LastSynch");
            // Written in the round-trip format, which reads back the same under any culture.
            textWriter.WriteString(this.LastSynch.ToString("o", CultureInfo.InvariantCulture));
            textWriter.WriteEndElement();

            textWriter.WriteStartElement("QbVersion");
            // A null version or origin zip writes an empty element, which Load reads back as an
            // empty string.
            textWriter.WriteString(qbVersion);
            textWriter.WriteEndElement();

            textWriter.WriteStartElement("CustomerName");
            textWriter.WriteString(this.CustomerInfo.Name);
            textWriter.WriteEndElement();

            textWriter.WriteStartElement("CustomerPk");
            textWriter.WriteString(this.CustomerInfo.PrimaryKey.ToString());
            textWriter.WriteEndElement();

            textWriter.WriteStartElement("ParentCompanyName");
            textWriter.WriteString(this.ParentCompany.Name);
            textWriter.WriteEndElement();

            textWriter.WriteStartElement("ParentCompanyPk");
            textWriter.WriteString(this.ParentCompany.PrimaryKey.ToString());
            textWriter.WriteEndElement();

            textWriter.WriteStartElement("StoreName");
            textWriter.WriteString(this.Store.Name);
            textWriter.WriteEndElement();

            textWriter.WriteStartElement("OriginZip");
            textWriter.WriteString(this.OriginZip);
            textWriter.WriteEndElement();

            textWriter.WriteStartElement("StorePk");
            textWriter.WriteString(this.Store.PrimaryKey.ToString());
            textWriter.WriteEndElement();

            // The wrapper is left out when there are no lists. Load finds List elements by name
            // and ignores AddressLists itself.
            if (this.Lists.Count > 0)
            {
                textWriter.WriteStartElement("AddressLists");
                foreach (AddressListSettings l in this.Lists.Values)
                {
                    l.Save(textWriter, allDetails);
                }
                textWriter.WriteEndElement();
            }

            textWriter.WriteEndElement();

        }

        /// <summary>
        /// Loads settings from an XmlTextReader
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public void Load(XmlReader textReader)
        {
            // Walks every node of the reader and reacts to known element names at any depth and in
            // any order. Unknown names are skipped.
            string value = null;

            while (textReader.Read())
            {
                if (textReader.Name.Equals("CompanyFile"))
                {
                    value = textReader.ReadString();
                    if (value != null)
                    {
                        this.CompanyFile = value;
                    }
                    else
                    {
                        this.CompanyFile = "";
                    }
                }
                else if (textReader.Name.Equals("LastSynch"))
                {
                    value = textReader.ReadString();
                    if (value != null)
                    {
                        // A date not in the round-trip format was written in the current culture's
                        // format and is read as such. A malformed date throws FormatException. The
                        // primary keys below likewise throw on an empty or non-numeric value.
                        DateTime saved;
                        this.LastSynch = DateTime.TryParseExact(value, "o", CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out saved) ? saved : DateTime.Parse(value);
                    }
                    else
                    {
                        this.LastSynch = new DateTime(1971, 1, 1);
                    }
                }
                else if (textReader.Name.Equals("QbVersion"))
                {                
                        qbVersion = textReader.ReadString();
                }
                else if (textReader.Name.Equals("List"))
                {
                    AddressListSettings l = new AddressListSettings(this);
                    l.Load(textReader.ReadSubtree());
                    // Only the five known list names are kept; any other list is read and dropped.
                    // Lists is not cleared first, so a repeated name, or loading twice into one
                    // object, makes Dictionary.Add throw.
                    switch(l.Name)
                    {
                        case "Customer Billing":
                        case "Customer Shipping":
                        case "Vendor":
                        case "Employee":
                        case "Other":
                            this.Lists.Add(l.Name, l);
                            // Defaults are checked only for lists that were kept.
                            l.CheckDefaults();
                        break;
                    }
                }
                else if (textReader.Name.Equals("CustomerPk"))
                {
                    value = textReader.ReadString();
                    if (value != null)
                    {
                        this.CustomerInfo.PrimaryKey = int.Parse(value);
                    }
                }
                else if (textReader.Name.Equals("CustomerName"))
                {
                    value = textReader.ReadString();
                    if (value != null)
                    {
                        this.CustomerInfo.Name = value;
                    }
                }
                else if (textReader.Name.Equals("ParentCompanyPk"))
                {
                    value = textReader.ReadString();
                    if (value != null)
                    {
                        this.ParentCompany.PrimaryKey = int.Parse(value);
                    }
                }
                else if (textReader.Name.Equals("ParentCompanyName"))
                {
                    value = textReader.ReadString();
                    if (value != null)
                    {
                        this.ParentCompany.Name = value;
                    }
                }
                else if (textReader.Name.Equals("StorePk"))
                {
                    value = textReader.ReadString();
                    if (value != null)
                    {
                        this.Store.PrimaryKey = int.Parse(value);
                    }
                }
                else if (textReader.Name.Equals("StoreName"))
                {
                    value = textReader.ReadString();
                    if (value != null)
                    {
                        this.Store.Name = value;
                    }
                }
                else if (textReader.Name.Equals("OriginZip"))
                {
                    value = textReader.ReadString();
                    if (value != null)
                    {
                        this.OriginZip = value;
                    }
                }                
            }
        }
        #endregion

        private NameValuePair _customer;
        private NameValuePair _parentCompany;
        private NameValuePair _store;
        private DateTime _lastSynch;
    }
}
