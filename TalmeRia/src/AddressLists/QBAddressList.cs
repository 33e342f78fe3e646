/*
 * Manages one address list's exchange between a local QuickBooks company file and the TalmeRia
 * host. An instance picks an exporter or importer for its list type on demand and disposes both
 * when it is disposed. The static members decide whether a list needs a full sync, build the
 * update or extract job, and upload an export file. An upload decrypts the local file and zips it
 * through a compression filter. It first measures the compressed size by writing to a null stream,
 * then streams the file again to create a new server list or merge into the existing one. Settings
 * objects are read and updated in place, so their flags carry state from one call to the next.
 */
using System;
using System.IO;
using System.Collections.Generic;
using TalmeRia.Integration;
using TalmeRia.Settings;
using TalmeRia.Logs;
using TalmeRia.Webservices;
using TalmeRia.Qbfc5;
using TalmeRia.Core;
using TalmeRia.Jobs;
using TalmeRia.Resources;
using TalmeRia.Util;
using TalmeRia.Util.Cryptography;
using TalmeRia.IO;
using FlexCell;
using TalmeRia.Exceptions;
using System.Net;
using TalmeRia.AddressLists;
using ICSharpCode.SharpZipLib.Zip;
using System.Xml.XPath;
using Interop.QBFC6;

namespace TalmeRia.AddressLists
{
    /// <summary>
    /// Implements IAddressList for one list type; the exporter and importer it creates belong to
    /// the instance and are released in Dispose.
    /// </summary>
    public class QBAddressList : IAddressList, IDisposable
    {
        #region correctly concatenated listtype names for anyAddress list types

        /// <summary>
        /// Display names accepted by GetListType; GetEntityQueryType also matches these by
        /// substring, so both Customer entries resolve to the customer query.
        /// </summary>
        public const string CUSTOMER_BILLING = "Customer Billing";
        public const string CUSTOMER_SHIPPING = "Customer Shipping";
        public const string VENDOR = "Vendor";
        public const string EMPLOYEE = "Employee";
        public const string OTHER_NAME = "Other";

        #endregion

        public const long MAP_PK = 30898;
        /// <summary>
        /// Upper bound on the zip entry name built in UploadFile; longer names are shortened before
        /// compression.
        /// </summary>
        public const int MAX_LIST_NAME_LENGTH = 65;

        private IExporter exporter;
        private IImporter importer;

        private string companyFile;
        private QBListType listType;
        protected IntegrationType integrationType;
        private DateTime from;
        private bool fullSync;
        private AddressListSettings listSettings;

        /// <summary>
        /// Only stores its arguments; no exporter or importer is built until the Exporter or
        /// Importer property is first read, and those objects then receive the settings passed
        /// here.
        /// </summary>
        public QBAddressList(string companyFile, DateTime from, bool fullSync, QBListType listType, IntegrationType integrationType, AddressListSettings listSettings)
        {
            this.integrationType = integrationType;
            this.listType = listType;
            this.from = from;
            this.companyFile = companyFile;
            this.fullSync = fullSync;
            this.listSettings = listSettings;
        }

        #region IAddressList Members

        public IExporter Exporter
        {
            get
            {
                // Built lazily and rebuilt once the previous exporter has been disposed; the three
                // customer list types differ only in which addresses the CustomerExporter
                // collects.
                if (this.exporter == null || this.exporter.IsDisposed)
                {
                    switch (this.listType)
                    {
                        case QBListType.AnyCustomer:
                            exporter = new CustomerExporter(this.listSettings, this.fullSync, this.from, CustomerType.Both);
                            break;
                        case QBListType.CustomerBilling:
                            exporter = new CustomerExporter(this.listSettings, this.fullSync, this.from, CustomerType.Billing);
                            break;
                        case QBListType.CustomerShipping:
                            exporter = new CustomerExporter(this.listSettings, this.fullSync, this.from, CustomerType.Shipping);
                            break;
                        case QBListType.Vendor:
                            exporter = new VendorExporter(this.listSettings, this.fullSync, this.from);
                            break;
                        case QBListType.Employee:
                            exporter = new EmployeeExporter(this.listSettings, this.fullSync, this.from);
                            break;
                        case QBListType.OtherName:
                            exporter = new OtherNameExporter(this.listSettings, this.fullSync, this.from);
                            break;
                    }
                }
                return exporter;
            }
            // The exporter is always chosen from the list type, so assignment is refused.
            set { throw new InvalidOperationException(Messages.MethodNotImplemented); }
        }

        public IImporter Importer
        {
            get
            {
                // Only the five specific list types have a case; for AnyCustomer nothing matches
                // and the getter returns whatever the field already holds.
                if (this.importer == null || this.importer.IsDisposed)
                {
                    switch (this.listType)
                    {
                        case QBListType.CustomerBilling:
                            importer = new CustomerImporter(this.companyFile, this.listSettings, CustomerType.Billing);
                            break;
                        case QBListType.CustomerShipping:
                            importer = new CustomerImporter(this.companyFile, this.listSettings, CustomerType.Shipping);
                            break;
                        case QBListType.Vendor:
                            importer = new VendorImporter(this.companyFile, this.listSettings);
                            break;
                        case QBListType.Employee:
                            importer = new EmployeeImporter(this.companyFile, this.listSettings);
                            break;
                        case QBListType.OtherName:
                            importer = new OtherNameImporter(this.companyFile, this.listSettings);
                            break;
                    }
                }
                return importer;
            }
            set { throw new InvalidOperationException(Messages.MethodNotImplemented); }
        }

        /// <summary>
        /// The exporter chosen for this list type must be a QBExporter, since the cast throws
        /// InvalidCastException otherwise.
        /// </summary>
        public int TotalInQB()
        {
            return ((QBExporter)this.Exporter).TotalInQB();
        }

        /// <summary>
        /// Deletes this list's record on the host. The call is repeated only after a 401 answer: a
        /// successful revalidation retries it, and a failed one ends in LoginException.
        /// </summary>
        public void RemoveServerList()
        {
            ListRecord list = new ListRecord();
            list.listpk = this.listSettings.ListPk;
            ServicesProxy proxy = ServicesProxy.GetProxy(UserSettings.Settings.Username, UserSettings.Settings.Password);
            bool repeat = false;
            do
            {
                // cancel job
                if (JobControl.State != SynchState.Synching)
                {
                    throw new CancelException();
                }

                try
                {
                    repeat = false;
                    proxy.List.removeEntity(list);
                }
                catch (WebException ex)
                {
                    // Authorization failures are recognized by the message text; any other
                    // WebException is logged and rethrown.
                    if (ex.Message.Contains("401: Unauthorized"))
                    {
                        repeat = true;
                        if (!Monitor.RequestValidation())
                        {
                            throw new LoginException("Login failed for user: " + UserSettings.Settings.Username);
                        }
                    }
                    else
                    {
                        Logger.LogException(ex);
                        throw;
                    }
                }
                catch (ListNotFoundException)
                {
                }
                catch (ObjectNotFoundException)
                {
                }
                catch (Exception ex)
                {
                    // Other failures get the list key and name attached, under keys prefixed with
                    // this type's name, before they are rethrown.
                    if (ex.Data != null)
                    {
                        ex.Data.Add(this.GetType().ToString() + ".RemoveServerList.list", this.listSettings.ListPk);
                        ex.Data.Add(this.GetType().ToString() + ".RemoveServerList.listname", this.listSettings.Name);
                    }
                    throw;
                }
            } while (repeat);
        }

        /// <summary>
        /// Example: company file C:\Books\Books.QBW and list Vendor give Books_Vendor_edits.csv;
        /// the directory is dropped, so used as a path the name resolves against the current
        /// directory.
        /// </summary>
        public string GetEditSequenceFileName()
        {
            return Path.GetFileNameWithoutExtension(this.companyFile) + "_" + this.listSettings.Name + "_edits.csv";
        }

        #endregion

        public static string GetFileNameForResolution(string reportName)
        {
            return reportName + "_resolution.csv";
        }

        /// <summary>
        /// Same pattern without the _edits part, e.g. Books_Vendor.csv; IsFullSync tests this
        /// relative name with File.Exists, which resolves it against the process's current
        /// directory.
        /// </summary>
        public static string GetExportFileName(AddressListSettings listSettings, string companyFile)
        {
            return Path.GetFileNameWithoutExtension(companyFile) + "_" + listSettings.Name + ".csv";
        }

        #region upload methods

        /// <summary>
        /// Decides whether the next sync must export the whole list. A stored FullSync flag wins,
        /// then the integration type is checked, and finally the age of the last sync.
        /// </summary>
        public static bool IsFullSync(AddressListSettings listSettings, IntegrationType integrationType)
        {
            if (listSettings.FullSync)
            {
                return true;
            }

            if (integrationType == IntegrationType.Direct)
            {
                // Without a list key a full sync is required. The exception is a full extract that
                // finished but was never uploaded and whose export file still exists: it is
                // resumed, and control falls through to the age check.
                if (listSettings.ListPk == null)
                {
                    if (listSettings.HasExtracted && !listSettings.HasUploaded && listSettings.LastExtractFull && File.Exists(GetExportFileName(listSettings, listSettings.CompanySettings.CompanyFile)))
                    {
                        Logger.Log("Does not have a listpk, trying to resume from last full extract");
                    }
                    else
                    {
                        Logger.Log("Full sync needed, does not have a listpk");
                        return true;
                    }
                }
                else
                {
                    // check if the list exists on the server
                    ServicesProxy proxy = ServicesProxy.GetProxy(UserSettings.Settings.Username, UserSettings.Settings.Password);
                    // A stored list key is verified against the host; a missing list clears the
                    // cached info so that the next upload creates a new list.
                    ListRecord list = new ListRecord();
                    list.listpk = listSettings.ListPk;

                    try
                    {
                        // The host record also reports which mapping the list was built with; when
                        // it is null or differs from Synchronizer.MAP_MASTER_PK, a full sync is
                        // needed to rebuild it.
                        list = proxy.List.findEntity(list, "findByPrimaryKey");
                        if (list == null)
                        {
                            Logger.Log("Full sync needed, list not found on TalmeRia");
                            listSettings.ClearCachedInfo();
                            return true;
                        }

                        // check if the integration map has changed
                        if (list.jobdefid != Synchronizer.MAP_MASTER_PK || list.jobdefid == null)
                        {
                            // the export is outdated. make full sync
                            Logger.Log("Full sync needed, export mapping is outdated");
                            return true;
                        }
                    }
                    catch (ObjectNotFoundException)
                    {
                        Logger.Log("Full sync needed, list not found on TalmeRia");
                        listSettings.ClearCachedInfo();
                        return true;
                    }
                    catch (ListNotFoundException)
                    {
                        Logger.Log("Full sync needed, list not found on TalmeRia");
                        listSettings.ClearCachedInfo();
                        return true;
                    }
                }
            }
            else if (integrationType == IntegrationType.DataTap)
            {
                // DataTap only needs a list key and does no server lookup.
                if (listSettings.ListPk == null)
                {
                    return true;
                }
            }

            DateTime lastSync = listSettings.LastSync;
            // Lists with no uploads have their last sync moved back five hours, so they reach the
            // three-month limit earlier. Example: a list synced three months minus two hours ago
            // stays incremental if it has uploads, but with UploadCount 0 it counts as three
            // months plus three hours old and gets a full sync.
            if (listSettings.UploadCount < 1)
            {
                Logger.LogFine("LastSync (" + lastSync + ") modified -5 hours");
                lastSync = lastSync.AddHours(-5);
            }

            lastSync = lastSync.AddMonths(3);
            if (lastSync < DateTime.Now)
            {
                // three months have passed, do a full sync
                Logger.Log("3 months since last sync, running full sync.");
                return true;
            }

            return false;
        }

        /// <summary>
        /// Uploads a file using the currently configured user and company
        /// </summary>
        /// <param name="listSettings"></param>
        /// <param name="filename"></param>
        public static void UploadFile(AddressListSettings listSettings, CompanySettings companySettings, string filename)
        {
            // upload
            UploadFile(listSettings, companySettings, filename, true);
        }

        /// <summary>
        /// Uploads one encrypted export file and retries on deadlocks and host errors. The list key
        /// is captured once: a null key makes the file create a new list whose key is stored in the
        /// settings, otherwise the file is merged into the existing list.
        /// </summary>
        public static void UploadFile(AddressListSettings listSettings, CompanySettings companySettings, string filename, bool queueValidate)
        {
            TalmeRiaProxy proxy = new TalmeRiaProxy();
            proxy.Host = Constants.Host;

            string username = UserSettings.Settings.Username;
            string password = UserSettings.Settings.Password;
            long custpk = companySettings.CustomerInfo.PrimaryKey;
            long storepk = companySettings.Store.PrimaryKey;
            long companypk = companySettings.ParentCompany.PrimaryKey;
            long? listPk = listSettings.ListPk;

            try
            {
                bool repeat = false;
                int count = 0;
                // Deadlocks are retried with no attempt limit; host errors are retried until the
                // seventh attempt, whose failure is rethrown.
                do
                {
                    repeat = false;
                    count++;

                    // cancel job
                    if (JobControl.State != SynchState.Synching)
                    {
                        throw new CancelException();
                    }

                    try
                    {
                        Logger.Log("Uploading " + filename + " User: " + username + " custpk: " + custpk + " storepk:" + storepk);
                        if (count > 1)
                        {
                            Logger.Log("Attempt #" + count);
                        }

                        // upload file
                        
                        string zipname = Path.GetFileName(filename + ".zip");
                        // The archive keeps the full file name plus .zip; only the entry inside it
                        // is shortened to MAX_LIST_NAME_LENGTH.
                        string entryName = Path.GetFileName(filename);

                        int diff;
                        int pos;
                        string stem, suffix;

                        // Shortening trims the part before the last underscore so that the suffix
                        // survives. Example: a 60-character stem plus _edits.csv makes 70
                        // characters, diff is 5, the stem is cut to 55 and the name becomes 65.
                        // With no underscore, or a stem no longer than diff, the last diff
                        // characters of the whole name are dropped instead, which can cut into the
                        // extension.
                        if (entryName.Length > MAX_LIST_NAME_LENGTH)
                        {
                            diff = entryName.Length - MAX_LIST_NAME_LENGTH;
                            pos = entryName.LastIndexOf('_');
                            if (pos > -1)
                            {
                                stem = entryName.Substring(0, pos);
                                suffix = entryName.Substring(pos, (entryName.Length - pos));
                                if (stem.Length > diff)
                                {
                                    stem = stem.Substring(0, stem.Length - diff);
                                    entryName = stem + suffix;
                                }
                                else
                                {
                                    entryName = entryName.Substring(0, entryName.Length - diff);
                                }
                            }
                            else
                            {
                                entryName = entryName.Substring(0, entryName.Length - diff);
                            }
                        }

                        // One handler serves both the measuring pass and the sending pass; each
                        // call wraps a new zip stream with the same entry name and level.
                        StreamFilterHandler compressHandler = CreateCompressionFilter(entryName, Configuration.CompressionLevel);

                        // In the first pass the decrypted file is compressed into Stream.Null
                        // through a StatStream only to count the bytes, and that count is the size
                        // handed to the proxy. The compressed stream is disposed before
                        // BytesWritten is read so that the end of the archive is counted too.
                        long fileSize = 0;
                        using (Stream encryptedFileInput = AddDecryption(File.Open(filename, FileMode.Open)))
                        using (StatStream exportStorageStream = new StatStream(Stream.Null))
                        {
                            using (Stream compressedStream = compressHandler(exportStorageStream))
                            {
                                FileManager.CopyStreams(encryptedFileInput, compressedStream);
                            }
                            fileSize = exportStorageStream.BytesWritten;
                        }

                        // The second pass reopens the file because the first stream was consumed.
                        // With no key the upload creates a list under Synchronizer.MAP_PK, and the
                        // returned key is saved to the settings.
                        if (listPk == null)
                        {
                            using (Stream encryptedFileInput = AddDecryption(File.Open(filename, FileMode.Open)))
                            {
                                listPk = proxy.UploadFile(encryptedFileInput, fileSize, compressHandler, zipname, null, username, password, custpk, storepk, companypk, Synchronizer.MAP_PK, null);
                                if (listPk != null)
                                {
                                    listSettings.SetListPk((long)listPk);
                                }
                            }
                        }
                        else
                        {
                            // merge into the existing list
                            Logger.Log("Merging into listpk: " + listPk);
                            // For an existing list, Epoch is called on every attempt before the
                            // merge.
                            proxy.Epoch(username, password, custpk, storepk, companypk, (long)listPk);
                            using (Stream encryptedFileInput = AddDecryption(File.Open(filename, FileMode.Open)))
                            {
                                proxy.MergeCurrent(encryptedFileInput, fileSize, compressHandler, zipname, username, password, custpk, storepk, companypk, (long)listPk, false, queueValidate);
                            }
                        }

                        
                        // Reached only when the upload or merge returned without throwing.
                        listSettings.HasUploaded = true;
                    }
                    catch (SqlDeadlockException sdEx)
                    {
                        Logger.LogException(sdEx);
                        JobControl.Progress.Tell("Couldn't upload QB data to TalmeRia.  Sql Deadlock occured.  Will try again.", false);

                        // Waits five seconds between deadlock retries, and one minute once more
                        // than six attempts have been made, using WaitOnJobLock.
                        if (count > 6)
                        {
                            // last try, take it easy on quickbooks
                            Monitor.GetInstance().JobControl.WaitOnJobLock(TimeSpan.FromMinutes(1));
                        }
                        else
                        {
                            Monitor.GetInstance().JobControl.WaitOnJobLock(TimeSpan.FromSeconds(5));
                        }
                        repeat = true;
                    }
                    catch (Integration.TalmeRiaException dsEx)
                    {
                        Logger.LogException(dsEx);
                        // Each host failure is also emailed together with its attempt number.
                        LogManager.EmailException(dsEx, "DAQI Upload Problem: attempt(" + count + ")", UserSettings.Settings.Username);
                        JobControl.Progress.Tell("Couldn't upload QB data to TalmeRia.  Problem communicating.  Will try again.", false);
                        if (count > 6)
                        {
                            Logger.Log("Aborting sync due to error communicating with TalmeRia");
                            throw;
                        }

                        Monitor.GetInstance().JobControl.WaitOnJobLock(TimeSpan.FromSeconds(5));
                        repeat = true;
                    }
                } while (repeat);
            }
            catch (WebException)
            {
                // Web and login errors pass through unchanged and skip the context added in the
                // general handler.
                throw;
            }
            catch (LoginException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // dirty way to tell if the listpk does not exist on the host
                // the webservices should probably throw some sort of listnotfound exception
                if (ex.Message.Contains("javax.ejb.ObjectNotFoundException: " + listPk))
                {
                    // A merge into a pk the host no longer has is recognized from the message
                    // text. The exception is not rethrown: the stored pk is cleared and the list
                    // marked not uploaded, so the next sync uploads it in full as a new list.
                    Logger.Log("Listpk " + listPk + " not found.");
                    listSettings.ClearCachedInfo();
                    listSettings.HasUploaded = false;
                    listSettings.FullSync = true;
                }
                else
                {
                    // Any other failure gets the host, user and keys attached to its Data and is
                    // rethrown.
                    if (ex.Data != null)
                    {
                        ex.Data.Add("Export.Host", Constants.Host);
                        ex.Data.Add("Export.User", username);
                        ex.Data.Add("Export.CustomerPk", custpk);
                        ex.Data.Add("Export.StorePk", storepk);
                        ex.Data.Add("Export.CompanyPk", companypk);
                        ex.Data.Add("Export.ListPk", listPk);

                        throw;
                    }
                    else
                    {
                        throw;
                    }
                }
            }
        }

        #endregion

        #region static utility methods

        /// <summary>
        /// Accepts the display names and, for the two customer lists, the same names without the
        /// space. Any other text, including plain Customer, maps to AnyCustomer.
        /// </summary>
        public static QBListType GetListType(string listname)
        {
            // customer as a default
            QBListType listType = QBListType.AnyCustomer;
            switch (listname)
            {
                case CUSTOMER_BILLING:
                case "CustomerBilling":
                    listType = QBListType.CustomerBilling;
                    break;
                case CUSTOMER_SHIPPING:
                case "CustomerShipping":
                    listType = QBListType.CustomerShipping;
                    break;
                case VENDOR:
                    listType = QBListType.Vendor;
                    break;
                case EMPLOYEE:
                    listType = QBListType.Employee;
                    break;
                case OTHER_NAME:
                    listType = QBListType.OtherName;
                    break;
            }
            return listType;
        }

        public static Job GetUpdateJob(AddressListSettings listSettings, CompanySettings settings)
        {
            return GetUpdateJob(listSettings, settings, false);
        }

        /// <summary>
        /// Recomputes and stores FullSync, then returns an UpdateJob only when a batch is pending.
        /// Null means a full sync, unresolved conflicts or nothing pending, and GetJob then decides
        /// what to do.
        /// </summary>
        public static Job GetUpdateJob(AddressListSettings listSettings, CompanySettings settings, bool sendEdits)
        {
            // variable is updated by the job commands so we need to calculate the fullSync again
            listSettings.FullSync = IsFullSync(listSettings, UserSettings.Settings.IntegrationType);

            if (listSettings.FullSync)
            {
                Logger.LogVerbose("Full sync true \"" + listSettings.Name + "\": import is not needed");
                return null;
            }

            if (HasConflicts(listSettings))
            {
                return null;
            }

            // Pending means the list was uploaded at most once, or it was never extracted and
            // never uploaded. Example: HasUploaded with UploadCount 1 qualifies, while UploadCount
            // 2 does not.
            if ((listSettings.HasUploaded && listSettings.UploadCount <= 1) || (!listSettings.HasExtracted && listSettings.UploadCount == 0))
            {
                Logger.LogVerbose("Batch is pending for: " + settings.CompanyName + "_" + listSettings.Name);
                
                ListCredential cred = new ListCredential();
                cred.CompanyFile = settings.CompanyFile;
                cred.ListSettings = listSettings;
                cred.Settings = settings;
                Logger.LogVerbose("Checking Credential: " + cred);

                if (!listSettings.HasDownloaded)
                {
                    // if the list has downloaded, that means that this is an upload retry, and we should assume that we don't need to export
                    listSettings.HasExported = false;
                }

                // The job name is the company name and list name joined by an underscore.
                return new UpdateJob(settings.CompanyName + "_" + listSettings.Name, cred, sendEdits);
            }
            return null;
        }

        /// <summary>
        /// Gets the job to import or export a file.
        /// </summary>
        /// <returns></returns>
        public static Job GetJob(AddressListSettings listSettings, CompanySettings companySettings)
        {
            string companyfilename = companySettings.CompanyFile;
            // GetUpdateJob also refreshes listSettings.FullSync, which the conflict test below
            // reads; a full sync ignores conflicts and falls through to an extract job.
            Job job = GetUpdateJob(listSettings, companySettings);

            if (listSettings.FullSync == false && HasConflicts(listSettings))
            {
                return null;
            }

            if (job != null)
            {
                // we havema job to do for updating
                return job;
            }

            // do a setup job if there are no pending edits
            ListCredential cred = new ListCredential();
            cred.CompanyFile = companySettings.CompanyFile;
            cred.ListSettings = listSettings;
            cred.Settings = companySettings;
            // Reached on a full sync, or when no update batch is pending and there are no
            // conflicts.
            job = new ExtractJob(companySettings.CompanyName + "_" + listSettings.Name, cred);

            return job;
        }

        #endregion

        #region Report Methods

        public static bool HasConflicts(AddressListSettings listSettings)
        {
            ConflictReport report = listSettings.ConflictReport;

            // A missing report counts as no conflicts.
            if (report == null)
            {
                return false;
            }

            return report.Count > 0;
        }

        public static string GetReportName(string companyFile, string listname, long? listPrimaryKey)
        {
            // Example: C:\Books\Books.QBW, list Vendor and key 12 give books_Vendor_12. Only the
            // file part is lowercased, and a null key leaves a trailing underscore.
            return Path.GetFileNameWithoutExtension(companyFile.ToLower()) + "_" + listname + "_" + listPrimaryKey;
        }

        #endregion

        #region Entity Query Methods

        public static EntityQueryType GetEntityQueryType(string listName)
        {
            // Matches by substring in this order, so any name containing Customer gives a customer
            // query even if it also contains another type; unknown names throw ArgumentException.
            if (listName.Contains("Customer"))
            {
                return EntityQueryType.Customer;
            }
            else if (listName.Contains(EMPLOYEE))
            {
                return EntityQueryType.Employee;
            }
            else if (listName.Contains(VENDOR))
            {
                return EntityQueryType.Vendor;
            }
            else if (listName.Contains(OTHER_NAME))
            {
                return EntityQueryType.Other;
            }
            else
            {
                throw new ArgumentException("Unknown list type: " + listName);
            }
        }
        #endregion

        #region encryption / decryption / compress methods

        public static Stream AddEncryption(Stream baseStream)
        {
            // Encryption and decryption use the same key from user settings, so files written
            // through AddEncryption are read back with AddDecryption.
            return Encryption.CreateEncryptionStream(baseStream, UserSettings.Settings.GetFileEncKey());
        }

        public static Stream AddDecryption(Stream baseStream)
        {
            return Encryption.CreateDecryptionStream(baseStream, UserSettings.Settings.GetFileEncKey());
        }

        public static Stream AddDecompression(Stream baseStream)
        {
            // Moves the zip stream to its first entry so that reads return that entry's data; the
            // entry object itself is not used.
            ZipInputStream zipStream = new ZipInputStream(baseStream);
            ZipEntry entry = zipStream.GetNextEntry();
            return zipStream;
        }

        public static StreamFilterHandler CreateCompressionFilter(string zipName, int compressionLevel)
        {
            // maximum and min compression levels are 9 and 0, respectively
            compressionLevel = Math.Min(compressionLevel, 9);
            compressionLevel = Math.Max(compressionLevel, 0);

            StreamFilterHandler handler = delegate(Stream baseStream)
            {
                // write it back
                ZipOutputStream zipOut = new ZipOutputStream(baseStream);

                // Only the file part of the name is kept for the entry.
                string entryName = Path.GetFileName(zipName);
                
                zipOut.SetLevel(compressionLevel);
                ZipEntry zipEntry = new ZipEntry(entryName);
                zipOut.PutNextEntry(zipEntry);                    
                return zipOut;
            };
            return handler;
        }

        public static StreamFilterHandler CreateDecompressionFilter()
        {
            // The returned handler skips entries until export-response.txt so that reads come from
            // that entry; if no entry has that name, the loop runs to the end of the archive.
            StreamFilterHandler handler = delegate(Stream baseStream)
            {
                // unzip it
                ZipInputStream zipStream = new ZipInputStream(baseStream);
                ZipEntry entry;
                while ((entry = zipStream.GetNextEntry()) != null)
                {
                    if (entry.Name == "export-response.txt")
                    {
                        break;
                    }
                }
                return zipStream;
            };
            return handler;
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            // Passes the current flag, so only the first call disposes the exporter and importer
            // and later calls do nothing.
            Dispose(this.disposed);
            this.disposed = true;
        }

        private bool disposed;
        protected void Dispose(bool disposed)
        {
            if (!disposed)
            {
                if (this.exporter != null)
                {
                    this.exporter.Dispose();
                }
                if (this.importer != null)
                {
                    this.importer.Dispose();
                }
            }
        }
        #endregion
    }
}
