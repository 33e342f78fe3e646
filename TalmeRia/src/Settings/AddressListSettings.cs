using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using TalmeRia.AddressLists;
using TalmeRia.Util.Cryptography;
using System.IO;
using TalmeRia.Integration;
using TalmeRia.Core;
using System.Xml.Serialization;

namespace TalmeRia.Settings
{
	/// <summary>
	/// Holds all the information about a single TalmeRia list.
	/// </summary>
	public class AddressListSettings : ICloneable
	{
		public const string TYPE_NAME = "AddressListSettings";


		/// <summary>
		/// This date stays 1 Jan 1971 until Load reads a LastSync attribute or the property is set.
		/// </summary>
		private DateTime lastSync = new System.DateTime(1971,1,1);
		/// <summary>
		/// Export times are held in UTC. Save and Load use LastExportLocal and CurrentExportLocal,
		/// so the file holds local times.
		/// </summary>
		private DateTime lastExport = new System.DateTime(0).ToUniversalTime();
		private DateTime currentExport = new System.DateTime(0).ToUniversalTime();

		private int uploadCount = 0;
		private string name;
		private bool dirty;
		private long? listPk;

		// If true, the next sync should ignore lastsync and re-upload
		// everything.
		private bool fullSync;
		// If true, the last export was a complete extract, and not just the
		// changed addresses. We save this to file, because the different importers
		// might act differently depending on this value.
		private bool lastExtractFull;

		// These are used for a list that has been restarted, 
		//  it has information about 
		private string lastSynchStop;

		private SyncReport report;

		private bool hasUploaded = false;
		private bool hasExtracted = false;
		private bool hasExported = false;
		private bool hasImported = false;
		private bool hasDownloaded = false;
		private int itemsWritten = 0;
		private int badAddressCount = 0;
		
		private bool forceUpdate = false; 

		private CompanySettings companySettings;

		// the UserMappings property.
		private List<UserMapping> userMappings;

		private bool excludeFromSync = false;

		public AddressListSettings(CompanySettings companySettings)
		{
			this.lastSynchStop = "";
			this.report = new SyncReport();
			this.companySettings = companySettings;
			this.userMappings = new List<UserMapping>();
			
		}

		/// <summary>
		/// A default mapping is added only when the list has none, so loaded or user mappings are
		/// never touched. Both customer lists map to Userdata3, Vendor to Userdata4 and Employee to
		/// Userdata5. Any other name adds nothing.
		/// </summary>
		public void CheckDefaults()
		{
			
			// Add the default mappings
			switch (Name)
			{
				case "Customer Billing":
				case "Customer Shipping":
					if (UserMappings.Count == 0)
					{
						UserMapping map = new UserMapping();
						map.LocalField = TalmeRia.Resources.Defaults.CustomerDefaultMappingField;
						map.LocalQuery = TalmeRia.Resources.Defaults.CustomerTypeRefXPath;
						map.RemoteField = "Userdata3";
						this.UserMappings.Add(map);
					}
					break;

				case "Vendor":
					if (UserMappings.Count == 0)
					{
						UserMapping map = new UserMapping();
						map.LocalField = TalmeRia.Resources.Defaults.VendorDefaultMappingField;
						map.LocalQuery = TalmeRia.Resources.Defaults.VendorTypeRefXPath;
						map.RemoteField = "Userdata4";
						this.UserMappings.Add(map);
					}
					break;

				case "Employee":
					if (UserMappings.Count == 0)
					{
						UserMapping map = new UserMapping();
						map.LocalField = TalmeRia.Resources.Defaults.EmployeeDefaultMappingField;
						map.LocalQuery = TalmeRia.Resources.Defaults.EmployeeTypeXPath;
						map.RemoteField = "Userdata5";
						this.UserMappings.Add(map);
					}
					break;
			}
		}

		#region ICloneable Members

		/// <summary>
		/// Make a copy of this list
		/// </summary>
		/// <returns></returns>
		public object Clone()
		{
			// MemberwiseClone shares userMappings and companySettings with the copy. Only the
			// SyncReport is cloned, so the copy gets its own report.
			AddressListSettings other = (AddressListSettings)this.MemberwiseClone();
			other.Report = (SyncReport)this.Report.Clone();

			return other;
		}

		#endregion

		/// <summary>
		/// Save the settings of this list to an xml stream.
		/// </summary>
		/// <param name="textWriter">the file to write to</param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public void Save(XmlTextWriter textWriter, bool allDetails)
		{
			// Synchronized locks on this instance, so Save and Load on one list never interleave.
			// Bools, ints and dates are written with ToString and read back with Parse, and both
			// sides use the current culture.
			textWriter.WriteStartElement("List");

			textWriter.WriteStartAttribute("name");
			textWriter.WriteString(this.name);
			textWriter.WriteEndAttribute();

			textWriter.WriteStartAttribute("LastNameSynched");
			textWriter.WriteString(this.lastSynchStop);
			textWriter.WriteEndAttribute();

			textWriter.WriteStartAttribute("HasUploaded");
			textWriter.WriteString(this.hasUploaded.ToString());
			textWriter.WriteEndAttribute();

			textWriter.WriteStartAttribute("HasExtracted");
			textWriter.WriteString(this.hasExtracted.ToString());
			textWriter.WriteEndAttribute();

			textWriter.WriteStartAttribute("ItemsWritten");
			textWriter.WriteString(this.itemsWritten.ToString());
			textWriter.WriteEndAttribute();

			textWriter.WriteStartAttribute("HasExported");
			textWriter.WriteString(this.hasExported.ToString());
			textWriter.WriteEndAttribute();

			textWriter.WriteStartAttribute("HasDownloaded");
			textWriter.WriteString(this.hasDownloaded.ToString());
			textWriter.WriteEndAttribute();

			textWriter.WriteStartAttribute("HasImported");
			textWriter.WriteString(this.hasImported.ToString());
			textWriter.WriteEndAttribute();

			textWriter.WriteStartAttribute("LastExtractFull");
			textWriter.WriteString(this.lastExtractFull.ToString());
			textWriter.WriteEndAttribute();

			textWriter.WriteStartAttribute("BadAddressCount");
			textWriter.WriteString(this.badAddressCount.ToString());
			textWriter.WriteEndAttribute();


			// The pk attribute is left out while listPk is null. Loading such a file keeps
			// whatever listPk already holds.
			if (listPk != null)
			{
				textWriter.WriteStartAttribute("pk");
				textWriter.WriteString(this.listPk.ToString());
				textWriter.WriteEndAttribute();
			}

			textWriter.WriteStartAttribute("LastSync");
			textWriter.WriteString(LastSync.ToString());
			textWriter.WriteEndAttribute();

			textWriter.WriteStartAttribute("LastExport");
			textWriter.WriteString(LastExportLocal.ToString());
			textWriter.WriteEndAttribute();

			textWriter.WriteStartAttribute("CurrentExport");
			textWriter.WriteString(CurrentExportLocal.ToString());
			textWriter.WriteEndAttribute();

			// An empty mapping list writes no UserMappings element. CheckDefaults can then add the
			// defaults again after the next load.
			if (UserMappings != null && UserMappings.Count > 0)
			{
				XmlSerializer us = new XmlSerializer(typeof(UserMapping));
				textWriter.WriteStartElement("UserMappings");
				// The lock is taken on the list object itself, so code that changes the mappings
				// must lock the same list.
				lock (this.UserMappings)
				{
					foreach (UserMapping userMapping in this.UserMappings)
					{
						us.Serialize(textWriter, userMapping);
					}
				}
				textWriter.WriteEndElement();
			}

			// The SyncReport is written last, inside List. report is not checked for null here.
			report.Save(textWriter);

			textWriter.WriteEndElement();
		}

		/// <summary>
		/// Load a list from file.
		/// </summary>
		/// <param name="textReader"></param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public void Load(XmlReader textReader)
		{
			XmlSerializer us = new XmlSerializer(typeof(UserMapping));
			// Mappings read from the file are appended to the current UserMappings, and the list
			// is not cleared first.
			while (textReader.Read())
			{
				XmlReader sub = textReader.ReadSubtree();
				sub.Read();

				if (sub.MoveToAttribute("name"))
				{
					this.name = textReader.Value;
				}

				if (sub.MoveToAttribute("LastNameSynched"))
				{
					this.lastSynchStop = textReader.Value;
				}

				if (sub.MoveToAttribute("HasUploaded"))
				{
					this.hasUploaded = Boolean.Parse(textReader.Value);
				}

				if (sub.MoveToAttribute("HasExtracted"))
				{
					this.hasExtracted = Boolean.Parse(textReader.Value);
				}

				
				if (sub.MoveToAttribute("HasExported"))
				{
					this.hasExported = Boolean.Parse(textReader.Value);
				}
				if (sub.MoveToAttribute("HasDownloaded"))
				{
					this.hasDownloaded = Boolean.Parse(textReader.Value);
				}
				if (sub.MoveToAttribute("HasImported"))
				{
					this.hasImported = Boolean.Parse(textReader.Value);
				}
				if (sub.MoveToAttribute("LastExtractFull"))
				{
					this.lastExtractFull = Boolean.Parse(textReader.Value);
				}

				if (sub.MoveToAttribute("LastExport"))
				{
					this.LastExportLocal = DateTime.Parse(textReader.Value);
				}

				if (sub.MoveToAttribute("CurrentExport"))
				{
					this.CurrentExportLocal = DateTime.Parse(textReader.Value);
				}

				if (sub.MoveToAttribute("ItemsWritten"))
				{
					this.itemsWritten = int.Parse(textReader.Value);
				}
				if (sub.MoveToAttribute("BadAddressCount"))
				{
					this.badAddressCount = int.Parse(textReader.Value);
				}

				// A pk that does not parse as a long clears listPk instead of failing. Bad
				// boolean, number or date text in the other attributes throws.
				if (sub.MoveToAttribute("pk"))
				{
					long pk;
					if (long.TryParse(textReader.Value, out pk))
					{
						this.listPk = pk;
					}
					else
					{
						this.listPk = null;
					}
				}

				if (sub.MoveToAttribute("LastSync"))
				{
					this.lastSync = DateTime.Parse(textReader.Value);
				}

				while (sub.Read())
				{
					if (sub.Name != null)
					{
						if (sub.Name == "SyncReport")
						{
							// Any SyncReport element replaces the current report with a freshly
							// loaded one.
							report = new SyncReport();
							report.Load(sub.ReadSubtree());
						}
						else if (sub.Name.Equals("UserMappings"))
						{
							XmlReader userMappings = sub.ReadSubtree();
							while (userMappings.Read())
							{
								userMappings.MoveToElement();
								if (userMappings.Name.Equals("UserMapping"))
								{
									UserMapping userMapping = (UserMapping)us.Deserialize(userMappings.ReadSubtree());
									if (userMapping != null)
									{
										UserMappings.Add(userMapping);
									}
								}

							}
						}
					}
				}
			}
		}

		#region Properties
		
		public SyncReport Report
		{
			get
			{
				return report;
			}
			set
			{
				report = value;
			}				
		}

		public bool ExcludeFromSync
		{
			get { return excludeFromSync; }
			set { excludeFromSync = value; }
		}

		public DateTime LastExport
		{
			get { return lastExport; }
			set { lastExport = value; }
		}

		public DateTime CurrentExport
		{
			get { return currentExport; }
			set { currentExport = value; }
		}  

		public DateTime LastExportLocal
		{
			get { return lastExport.ToLocalTime(); }
			set { lastExport = value.ToUniversalTime(); }
		}

		public DateTime CurrentExportLocal
		{
			get { return currentExport.ToLocalTime(); }
			set { currentExport = value.ToUniversalTime(); }
		}

		public DateTime LastSync
		{
			get { return lastSync; }
			set { lastSync = value; }
		}   

		/// <summary>
		/// Setting true resets uploadCount to 0. Setting false leaves the count as it is.
		/// </summary>
		public bool FullSync
		{
			get { return fullSync; }
			set
			{
				if (value)
				{
					this.uploadCount = 0;
				}
				this.fullSync = value;
			}
		}   
		
		public bool LastExtractFull
		{
			get { return lastExtractFull; }
			set { lastExtractFull = value; }
		}

		/// <summary>
		/// Setting true marks the list uploaded and extracted but not downloaded, then saves at
		/// once. Setting false only clears the flag and does not save.
		/// </summary>
		public bool ForceUpdate
		{
			get { return this.forceUpdate; }
			set
			{
				forceUpdate = value;
				if (value)
				{
					this.hasUploaded = true;
					this.hasExtracted = true;
					this.hasDownloaded = false;
					JobControl.Settings.Save();
				}
			}
		}

		public bool IsDirty
		{
			get { return dirty; }
			set { dirty = value; }
		}

		public int UploadCount
		{
			get { return uploadCount; }
			set { uploadCount = value; }
		}

		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		/// <summary>
		/// This is set once from the integration, and cannot be changed after it is initialized.
		/// When the list is first used and no value is set, do not use this.
		/// </summary>
		public long? ListPk
		{
			get { return listPk; }
		}


		public string LastSynchStop
		{
			get { return lastSynchStop; }
			set { lastSynchStop = value; }
		}

		/// <summary>
		/// true if the list has been uploaded
		/// </summary>
		public bool HasUploaded
		{
			get { return hasUploaded; }
			// Each set saves the whole settings file, even when the value does not change.
			set
			{
				hasUploaded = value;
				JobControl.Settings.Save();
			}
		}

		/// <summary>
		/// If true, this list is already extracted
		/// </summary>
		public bool HasExtracted
		{
			get { return hasExtracted; }
			set
			{
				hasExtracted = value;
				JobControl.Settings.Save();
			}
		}

		/// <summary>
		/// True if the list has been exported.
		/// </summary>
		public bool HasExported
		{
			get { return hasExported; }
			set
			{
				hasExported = value;
				JobControl.Settings.Save();
			}
		}

		/// <summary>
		/// True if the list has been downloaded
		/// </summary>
		public bool HasDownloaded
		{
			get { return hasDownloaded; }
			set
			{
				hasDownloaded = value;
				JobControl.Settings.Save();
			}
		}

		/// <summary>
		/// True if the list has been imported
		/// </summary>
		public bool HasImported
		{
			get { return hasImported; }
			// Setting true ends the cycle. All five stage flags, this one included, go back to
			// false before the save.
			set
			{
				hasImported = value;
				if (hasImported)
				{
					this.hasDownloaded = false;
					this.hasExported = false;
					this.hasUploaded = false;
					this.hasExtracted = false;
					this.hasImported = false;

				}
				JobControl.Settings.Save();
			}
		}

		/// <summary>
		/// The number of item that were written off the the CF last time it was uploaded.
		/// </summary>
		public int ItemsWritten
		{
			get { return itemsWritten; }
			set
			{
				itemsWritten = value;
				JobControl.Settings.Save();
			}
		}

		/// <summary>
		/// Unlike the stage flags, this setter does not save. The value reaches the file on the
		/// next Save.
		/// </summary>
		public int BadAddressCount
		{
			get { return badAddressCount; }
			set { badAddressCount = value; }
		}

		public CompanySettings CompanySettings
		{
			get { return companySettings; }
		}

		public ConflictReport ConflictReport
		{
			get
			{
				// Null until a pk is set. It is also null when no report is registered under the
				// name built from the pk.
				if (ListPk == null)
				{
					return null;
				}
				string name = QBAddressList.GetReportName(companySettings.CompanyFile, Name, ListPk);
				return (ConflictReport)UserSettings.ConflictReports[name];
			}
		}
		
		/// <summary>
		/// A List of [user field] -> [local field] mappings
		/// </summary>
		public List<UserMapping> UserMappings
		{
			get { return this.userMappings; }
			set { this.userMappings = value; }
		}

		#endregion
		
		/// <summary>
		/// If the list has a pk, clear the mapping in the UserSettings,
		/// and set the pk to null, so that new mapping will be crated next time
		/// the list is uploaded.
		/// </summary>
		public void ClearCachedInfo()
		{
			// With no pk there is no report name to build, so there is nothing to clear.
			if (listPk == null)
			{
				
				return;
			}
			Hashtable reportList = UserSettings.ConflictReports;
			string name = QBAddressList.GetReportName(companySettings.CompanyFile, Name, ListPk);
			ConflictReport report = (ConflictReport)reportList[name];
			if (report != null)
			{
				//Delete file if exists
				if (File.Exists(report.ReportFileName))
				{
					File.Delete(report.ReportFileName);
				}
				reportList.Remove(name);
			}

			// Cleared last, because the report name above is built from the pk.
			this.listPk = null;
		}

		/// <summary>
		/// Set the list primary key to the long,
		/// and register a new conflict report in the user settings.
		/// </summary>
		/// <param name="listPk">The qb primary key</param>
		public void SetListPk(long listPk)
		{
			// The pk can be set only once, and a second call throws. If Hashtable.Add throws
			// because the name is already registered, listPk has already been assigned.
			if (this.listPk == null)
			{
				this.listPk = listPk;
				string name = QBAddressList.GetReportName(companySettings.CompanyFile, Name, listPk);
				ConflictReport report = new ConflictReport(name, ReportStreamHandler);
				// Under TYPE_NAME, a report holder can get back to the list that owns it.
				report.UserData.Add(TYPE_NAME, this);
				Hashtable reportList = UserSettings.ConflictReports;
				reportList.Add(name, report);
			}
			else
			{
				throw new ArgumentException("ListPk already initialized");
			}
		}

		/// <summary>
		/// Stream handler used to create writable report streams.
		/// </summary>
		/// <param name="report"></param>
		/// <returns></returns>
		public static Stream ReportStreamHandler(ConflictReport report)
		{			
			string filename = report.ReportFileName;
			// FileMode.Create truncates an existing report file. The caller owns the returned
			// encrypting stream and must dispose it.
			Stream fileStrem = new FileStream(filename, FileMode.Create);
			return Encryption.CreateEncryptionStream(fileStrem, UserSettings.Settings.GetFileEncKey());
		}
	}
}
