/*
 * Holds the application's per-user settings as one lazily created instance, reads and writes them
 * to settings.xml in the working directory, and keeps the login credentials encrypted in
 * application settings. GetInstance builds the instance and runs Load, which parses the XML into
 * fields and company settings and then decrypts the stored credentials, moving them out of older
 * registry formats when application settings hold none. Save writes the same elements back, and
 * most public members are plain accessors over the fields Load fills. GetFileEncKey fetches and
 * caches a file key from a web service, and LoadConflictReports uses it to open each address
 * list's conflict report into a shared static table.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using TalmeRia.AddressLists;
using TalmeRia.Integration;
using TalmeRia.IO;
using TalmeRia.Logs;
using TalmeRia.Util.Cryptography;
using TalmeRia.Webservices;
using Microsoft.Win32;
using TalmeRia.Core;

#endregion

namespace TalmeRia.Settings
{
    /// <summary>
    /// Instances come only from the private constructor, called by GetInstance and by Load when the
    /// settings file is corrupt. Methods marked Synchronized lock on the instance itself, as the
    /// MultiSynch getter also does, so those members wait on one another.
    /// </summary>
    public class UserSettings
    {
        #region constants

        public const string KeyContainer = "DAQI_RSA_KEY_CONTAINER"; //name for the key container

        #endregion

        #region Singleton

        //singleton and the thread object used to control access to it
        private static UserSettings settings;
        /// <summary>
        /// Guards only the creation in GetInstance. Once the instance exists, the field is read
        /// without taking this lock.
        /// </summary>
        private static readonly Object createSync = new Object(); //for creating settings instance

        /// <summary>
        /// The second null test inside the lock stops two racing threads from each building an
        /// instance. Load runs while the lock is held, and the field is set only after it, so a
        /// thread outside the lock never gets an instance still loading. Load may put a defaults
        /// instance in the field itself, which is then what is returned.
        /// </summary>
        public static UserSettings GetInstance()
        {
            if (settings == null)
                lock (createSync)
                {
                    if (settings == null)
                    {
                        UserSettings loaded = new UserSettings();
                        loaded.Load();
                        settings = settings ?? loaded;
                    }
                }
            return settings;
        }

        /// <summary>
        /// Same result as GetInstance, so the first read of this property triggers Load.
        /// </summary>
        public static UserSettings Settings
        {
            get { return GetInstance(); }
        }

        #endregion

        private IntegrationType _integrationType; //auto qbwc or manual
        private bool _updating = false; //if the the app is still running after the update
        private string _lastStartArgs = "";
        private bool _didExitForUpdate = false;
        private IList<UpdateInfo> updateHistory;
        /// <summary>
        /// Stays at this value until Load finds a LastScheduledSync element. Save always writes it,
        /// so it goes back to disk even when it was never changed.
        /// </summary>
        private DateTime lastScheduledSync = new DateTime(1970, 1, 1);
        private bool _interactiveEnabled = true;
        private bool _developerMode = false;
        private long _userPk;
        private DateTime _started;
        private DateTime _willStop;
        private string _currentVersion;
        /// <summary>
        /// Neither Save nor Load touches this limit, so it resets to 10 on each run unless code
        /// elsewhere sets it.
        /// </summary>
        private int _duplicateEntryLimit = 10;
        private bool _canAuto = true;
        /// <summary>
        /// Always at least 1, because every write goes through the MaxToValidate setter, which
        /// clamps.
        /// </summary>
        private int _maxToValidate;

        /// <summary>
        /// Own lock object for MaxToValidate, so reads and writes of that value don't wait on the
        /// instance-wide lock held by Save and Load.
        /// </summary>
        private object maxToValidateLock = new object();
        // current password and username
        private string _password;
        private string _username;

        //schedule options
        private ScheduleOptions _schedule;
        private ScheduleOptions _stopTime;
        private ScheduleOptions pruneLogs;

        /// <summary>
        /// Set to true by Load or Save as soon as any address list reports HasUploaded. No code
        /// here ever sets it back to false, so once it is true it stays true for the life of the
        /// instance.
        /// </summary>
        private bool _updatesLeft;
        /// <summary>
        /// Defaults to true, and Save writes it only when false. A file without the element
        /// therefore leaves it true after Load.
        /// </summary>
        private bool _askToChangeDialogPrefOnHide = true;

        private bool _showDialog;
        private bool _isAuto;
        private bool _multiSynch;
        private bool _isMailMode;

        /// <summary>
        /// Static, so the table is shared by every instance, including the one Load may swap in. It
        /// is keyed by report name, and Hashtable.Add throws if the same name is added twice.
        /// </summary>
        static Hashtable conflictReports = new Hashtable();

        /// <summary>
        /// Keyed by the company file name in lower case, so lookups by file name ignore case.
        /// </summary>
        private Hashtable _companyList = new Hashtable();

        /// <summary>
        /// Sets the defaults that stay in force for any element settings.xml lacks, or for all of
        /// them when the file is missing or corrupt.
        /// </summary>
        private UserSettings()
        {
            // Goes through the property so the clamp and its lock apply even here.
            MaxToValidate = 100; //default max_to_validate
            _showDialog = false;
            _schedule.Frequency = "Days";
            _schedule.FrequencyCount = 7;

            // Save writes only the time of day from this value, so only 19:00 survives a save and
            // reload. The date part is not kept.
            _schedule.Time = new DateTime(1753, 1, 1, 19, 0, 0); //7pm

            _schedule.IsEvery = true;

            _schedule.MON = false;
            _schedule.TUE = false;
            _schedule.WED = false;
            _schedule.THUR = false;
            _schedule.FRI = false;
            _schedule.SAT = false;
            _schedule.SUN = false;

            // The stop time defaults to 07:00, and Save writes it back under AutoSynchStop.
            _stopTime.Frequency = "Days";
            _stopTime.FrequencyCount = 1;
            _stopTime.Time = new DateTime(1753, 1, 1, 7, 0, 0);

            //username and password
            _username = "";
            _password = "";

            // Save writes only the prune frequency and count. The Time set here is not written, so
            // it always comes from this constructor.
            pruneLogs.Frequency = "Months";
            pruneLogs.FrequencyCount = 1;
            pruneLogs.Time = new DateTime(1753, 1, 1, 19, 0, 0); //7pm

            // Taken from the assembly's version at construction, and it has no setter.
            _currentVersion = typeof (UserSettings).Assembly.GetName().Version.ToString();

            // Starts empty. Load appends each UpdateInfo that has both versions, and Save writes
            // each entry back.
            updateHistory = new SynchronizedList<UpdateInfo>();
        }

        public IntegrationType IntegrationType
        {
            get { return _integrationType; }
            set { _integrationType = value; }
        }

        public bool Updating
        {
            get { return _updating; }
            set { _updating = value; }
        }

        public string LastStartArgs
        {
            get { return _lastStartArgs; }
            set { _lastStartArgs = value; }
        }

        public bool DidExitForUpdate
        {
            get { return _didExitForUpdate; }
            set { _didExitForUpdate = value; }
        }

        public IList<UpdateInfo> UpdateHistory
        {
            get { return updateHistory; }
            set { updateHistory = value; }
        }

        public DateTime LastScheduledSync
        {
            get { return lastScheduledSync; }
            set { lastScheduledSync = value; }
        }

        public bool InteractiveEnabled
        {
            get { return _interactiveEnabled; }
            set { _interactiveEnabled = value; }
        }

        public bool DeveloperMode
        {
            get { return _developerMode; }
            set { _developerMode = value; }
        }

        public long UserPk
        {
            get { return _userPk; }
            set { _userPk = value; }
        }

        public DateTime Started
        {
            get { return _started; }
            set { _started = value; }
        }

        public DateTime WillStop
        {
            get { return _willStop; }
            set { _willStop = value; }
        }

        public string CurrentVersion
        {
            get { return _currentVersion; }
        }

        /// <summary>
        /// The name is spelled this way in the public member, so callers must use it as is.
        /// </summary>
        public int DuplicateEntryLmit
        {
            get { return _duplicateEntryLimit; }
            set { _duplicateEntryLimit = value; }
        }

        public bool CanAuto
        {
            get { return _canAuto; }
            set {  _canAuto = value; }
        }

        /// <summary>
        /// Reads and writes both take maxToValidateLock, so a reader never sees a value partly set
        /// by another thread.
        /// </summary>
        public int MaxToValidate
        {
            get
            {
                int max;
                lock (maxToValidateLock)
                {
                    max = _maxToValidate;
                }
                return max;
            }
            set
            {
                lock (maxToValidateLock)
                {
                    // Any value below 1 becomes 1, so 0 or -5 are stored as 1, while 250 stays
                    // 250.
                    _maxToValidate = value < 1 ? 1 : value;
                }
            }
        }

        public string Password
        {
            get { return _password; }
            set { _password = value; }
        }

        public string Username
        {
            get { return _username; }
            set { _username = value; }
        }

        public ScheduleOptions Schedule
        {
            get { return _schedule; }
            set { _schedule = value; }
        }

        public ScheduleOptions StopTime
        {
            get { return _stopTime; }
            set { _stopTime = value; }
        }

        /// <summary>
        /// Updates the in-memory credentials only when both arguments are non-empty, then stores
        /// whatever credentials the instance holds. Each value is encrypted with RSA under the
        /// KeyContainer key container, turned into base64, and saved to application settings.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void RememberPass(string user, string pass)
        {
            try
            {
                // With an empty user or pass, the current fields are kept and simply stored again,
                // which is how LoadOldUserPass and LoadUserPass reuse this method.
                if (user != "" && pass != "")
                {
                    _username = user;
                    _password = pass;
                }
                // Compared against Utils.StringEmptyOrNull, so credentials equal to that value are
                // never written to application settings.
                if (_username != Utils.StringEmptyOrNull && _password != Utils.StringEmptyOrNull)
                {
                    byte[] bUser = Encryption.EncryptRSA(_username, KeyContainer);
                    byte[] bPass = Encryption.EncryptRSA(_password, KeyContainer);

                    // Base64 turns the encrypted bytes into text that fits the string-typed
                    // application settings. LoadUserPass reverses it with
                    // Convert.FromBase64String.
                    string cUser = Convert.ToBase64String(bUser);
                    string cPass = Convert.ToBase64String(bPass);

                    Properties.Settings.Default.UserID = cUser;
                    Properties.Settings.Default.Password = cPass;
                    // Saves application settings to disk, so the credentials persist even if Save
                    // on this class is never called.
                    Properties.Settings.Default.Save();
                }
            }
            catch (Exception e)
            {
                // Any failure, whether in encryption or in saving, is logged and swallowed. The
                // in-memory username and password stay set even when nothing was stored.
                Logger.LogException(e);
            }
        }

        /// <summary>
        /// Sets the credentials with no check against a server and always returns true. Because the
        /// lock is re-entrant, calling the Synchronized RememberPass from here does not block.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public bool UncheckedLogin(string user, string pass)
        {
            _username = user;
            _password = pass;
            RememberPass(user, pass);
            //used to use registry to remember login
            return true;
        }

        /// <summary>
        /// Reads credentials in the oldest registry format, where each value is a space-separated
        /// list of decimal bytes encrypted with Rijndael. It decrypts them and, on success, stores
        /// them again through RememberPass in the RSA format. Any failure clears both fields.
        /// </summary>
        private void LoadOldUserPass()
        {
            try
            {
                string temp;

                RegistryKey key; //will hold login/pass from regsitry

                // Tries the first registry key and falls back to the second only when the first
                // does not exist.
                key =
                    Registry.CurrentUser.OpenSubKey(
                        "Software\\TalmeRia\\TalmeRia Address Quality Integrator Designed for QuickBooks\\1.4", true);

                if (key == null)
                {
                    key =
                        Registry.CurrentUser.OpenSubKey(
                            "Software\\TalmeRia\\TalmeRia Address Quality Integrator\\1.4", true);
                }

                EncryptionData udata, pdata;
                RegistryKey userkey = key.OpenSubKey("user"); //user has username value
                temp = userkey.GetValue("name").ToString();
                // The registry text has the shape BytesToString produces, such as "12 34 ".
                // StringToBytes turns it back into bytes before decryption.
                udata.data = StringToBytes(temp);

                RegistryKey passkey = key.OpenSubKey("pass"); //pass has password value
                pdata.data = StringToBytes(passkey.GetValue("value").ToString());
                userkey.Close();
                passkey.Close();
                key.Close();

                // Decrypt returns text padded with NUL characters up to the ciphertext length,
                // which is why the next lines strip "\0".
                _username = Decrypt(udata);
                _password = Decrypt(pdata);

                _username = _username.Replace("\0", ""); //remove weird chars
                _password = _password.Replace("\0", ""); //remove weird chars
                // Only re-stores credentials when both are present, so a half-read pair is not
                // copied into application settings.
                if (_username != Utils.StringEmptyOrNull && _password != Utils.StringEmptyOrNull)
                {
                    RememberPass(_username, _password);
                }
            }
            catch (Exception e)
            {
                // Any missing key, missing value or decryption error ends here. The credentials
                // are left empty, which callers treat as not logged in.
                Logger.LogException(e);
                _username = "";
                _password = "";
            }
        }

        /// <summary>
        /// Writes each byte in decimal followed by one space. For example, bytes 12 and 34 become
        /// "12 34 ", with a trailing space.
        /// </summary>
        private string BytesToString(byte[] bytes)
        {
            string str = "";
            foreach (var aByte in bytes)
            {
                str = str + aByte.ToString() + " ";
            }
            return str;
        }

        /// <summary>
        /// Reverses BytesToString and expects a trailing space. For "12 34 ", Split gives "12",
        /// "34" and "", so the array gets 3 - 1 = 2 entries and the empty last item is dropped.
        /// </summary>
        private byte[] StringToBytes(string str)
        {
            string[] strs = str.Split(' ');
            // The length is one less than the number of parts. Input without the trailing space
            // loses its last real byte, and an empty string gives a zero-length array.
            var bytes = new byte[strs.Length - 1];
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = Byte.Parse(strs[i]);
            }
            return bytes;
        }

        /// <summary>
        /// Wraps the byte array that Decrypt takes. LoadOldUserPass fills only its data field.
        /// </summary>
        [Serializable]
        private struct EncryptionData
        {
            public byte[] data;
        }

        /// <summary>
        /// Decrypts the older registry format with Rijndael in the RijndaelManaged default mode,
        /// using the key and IV built here, and decodes the result as UTF-8.
        /// </summary>
        private string Decrypt(EncryptionData data)
        {
            //make sure these are 32 bytes & 16 bytes
            var key = new Byte[]
                {
                    0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
                    0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
                    0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
                    0x00, 0x00
                };
            var inputvec = new Byte[]
                {
                    0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
                    0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00
                };

            var us = new UTF8Encoding();
            var r = new RijndaelManaged();
            Byte[] crypttext = data.data;
            Byte[] plaintext;
            ICryptoTransform decrypt = r.CreateDecryptor(key, inputvec);
            var ms = new MemoryStream(crypttext);
            var cs = new CryptoStream(ms, decrypt, CryptoStreamMode.Read);

            // The buffer is as long as the ciphertext. Padding removal makes the real plaintext
            // shorter, and the unused tail stays zero, which becomes NUL characters once decoded.
            plaintext = new Byte[crypttext.Length];
            cs.Read(plaintext, 0, plaintext.Length);

            // Trailing zero bytes decode to "\0" characters, which LoadOldUserPass removes.
            return us.GetString(plaintext);
        }

        /// <summary>
        /// Loads credentials from application settings when both are present. Otherwise it tries
        /// the registry in the newer RSA and base64 format, copies what it finds into application
        /// settings, and deletes the registry entries. If that fails, it falls back to the older
        /// Rijndael format.
        /// </summary>
        private void LoadUserPass()
        {
            string userString = Properties.Settings.Default.UserID;
            string passString = Properties.Settings.Default.Password;

            // Both the user and the password must be non-empty in application settings. If either
            // is missing, the registry path is used for both.
            if (userString == null || string.Empty.Equals(userString) ||
                passString == null || string.Empty.Equals(passString))
            {
                try
                {
                    RegistryKey key; //will hold login/pass from regsitry

                    // The same two registry keys are tried as in LoadOldUserPass. If neither
                    // exists, key is null, the next call throws, and the catch below handles it.
                    key =
                        Registry.CurrentUser.OpenSubKey(
                            "Software\\TalmeRia\\TalmeRia Address Quality Integrator Designed for QuickBooks\\1.4",
                            true);

                    if (key == null)
                    {
                        key =
                            Registry.CurrentUser.OpenSubKey(
                                "Software\\TalmeRia\\TalmeRia Address Quality Integrator\\1.4", true);
                    }

                    RegistryKey userkey = key.OpenSubKey("user"); //user has username value
                    userString = userkey.GetValue("name").ToString();

                    RegistryKey passkey = key.OpenSubKey("pass"); //pass has password value
                    passString = passkey.GetValue("value").ToString();
                    userkey.Close();
                    passkey.Close();

                    //first time getting userPass from clean install
                    byte[] cryptUser = Convert.FromBase64String(userString);
                    // In this format the registry values are base64 text of RSA-encrypted bytes,
                    // the same form RememberPass writes to application settings.
                    byte[] cryptPass = Convert.FromBase64String(passString);

                    _username = Encryption.DecryptRSAString(cryptUser, KeyContainer);
                    _password = Encryption.DecryptRSAString(cryptPass, KeyContainer);

                    _username = _username.Replace("\0", ""); //remove weird chars
                    _password = _password.Replace("\0", ""); //remove weird chars

                    // Copies the credentials into application settings first, so the registry
                    // entries below are deleted only after that call has run.
                    RememberPass(_username, _password); //adding to properties file

                    // Removes the registry copies once moved, so later runs take the application
                    // settings branch.
                    key.DeleteSubKeyTree("user");
                    key.DeleteSubKeyTree("pass");
                    key.Close();
                }
                catch (Exception e)
                {
                    Logger.LogException(e);
                    // The strings are still the empty ones read from application settings if the
                    // failure came before the registry was read, so the older format is also tried
                    // in that case.
                    if (userString != null && passString != null)
                    {
                        LoadOldUserPass();
                    }
                    else //doesn't have either or both
                    {
                        _username = "";
                        _password = "";
                    }
                }
            }
            else
            {
                try
                {
                    // Normal path: both settings hold base64 of RSA-encrypted text, which only the
                    // KeyContainer key container can decrypt. If either step fails, both
                    // credentials are cleared.
                    byte[] cryptUser = Convert.FromBase64String(userString);
                    byte[] cryptPass = Convert.FromBase64String(passString);

                    _username = Encryption.DecryptRSAString(cryptUser, KeyContainer);
                    _password = Encryption.DecryptRSAString(cryptPass, KeyContainer);

                    _username = _username.Replace("\0", ""); //remove weird chars
                    _password = _password.Replace("\0", ""); //remove weird chars
                }
                catch (Exception e)
                {
                    Logger.LogException(e);
                    _username = "";
                    _password = "";
                }
            }
        }

        /// <summary>
        /// Rewrites settings.xml in the working directory from scratch, using the system default
        /// encoding.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void Save()
        {
            //let's first write the current version clearing the file anyway
            using (var textWriter = new XmlTextWriter("settings.xml", Encoding.Default))
            {
                // Passing true asks each company to write all of its details. The overload closes
                // the writer itself, before the using block disposes it again.
                Save(textWriter, true);
            }
        }

        /// <summary>
        /// Writes the whole settings document to the given writer and closes the writer at the end,
        /// so the caller must not write to it afterwards. Element names must match the ones Load
        /// looks for, or the values fall back to defaults on the next load.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void Save(XmlTextWriter textWriter, bool allDetails)
        {
            textWriter.Formatting = Formatting.Indented;
            textWriter.WriteStartDocument();
            textWriter.WriteStartElement("Settings");

            textWriter.WriteStartElement("Updating"); //write out whether or not the app is still running after the update
            textWriter.WriteString(_updating.ToString());
            textWriter.WriteEndElement();

            textWriter.WriteStartElement("LastStartArgs"); //keep the args so that the updater can restore them
            textWriter.WriteString(_lastStartArgs);
            textWriter.WriteEndElement();

            textWriter.WriteStartElement("DidExitForUpdate");
            textWriter.WriteString(_didExitForUpdate.ToString());
            textWriter.WriteEndElement();

            textWriter.WriteStartElement("UpdateHistory");
            // Each entry is written by UpdateInfo.Save, and Load reads them back from UpdateInfo
            // elements.
            foreach (var ui in updateHistory)
                UpdateInfo.Save(textWriter, ui);
            textWriter.WriteEndElement();

            textWriter.WriteStartElement("InteractiveEnabled");
            textWriter.WriteString(_interactiveEnabled.ToString());
            textWriter.WriteEndElement();

            //guaranteed updating schedule
            textWriter.WriteStartElement("LastScheduledSync");
            // Written in the round-trip format, which Load reads back the same under any culture.
            textWriter.WriteString(lastScheduledSync.ToString("o", CultureInfo.InvariantCulture));
            textWriter.WriteEndElement();

            textWriter.WriteStartElement("VerboseLogs");
            // The verbose flag lives on Logger, not on this class, but it is saved here, and Load
            // sets Logger.Verbose from it.
            textWriter.WriteString(Logger.Verbose.ToString());
            textWriter.WriteEndElement();


            textWriter.WriteStartElement("CanAuto");
            textWriter.WriteString(_canAuto.ToString());
            textWriter.WriteEndElement();

            textWriter.WriteStartElement("max_to_validate");
            // Written through the property, so the value is read under its own lock and is never
            // below 1.
            textWriter.WriteString(MaxToValidate.ToString());
            textWriter.WriteEndElement();

            textWriter.WriteStartElement("ShowDialog");
            textWriter.WriteString(_showDialog.ToString());
            textWriter.WriteEndElement();

            //the following setting is needed for when hte integrator is started by the qbfc queue as it prompts the user for certain information 
            //we do not want to write out the setting as string.Empty and turn it on by default when it is not subsequently reloaded from settings.xml as string.Empty
            if (!_askToChangeDialogPrefOnHide)
            {
                // This is the only element written conditionally, so a settings file may lack it.
                textWriter.WriteStartElement("AskToChangeDialogPrefOnHide");
                textWriter.WriteString(_askToChangeDialogPrefOnHide.ToString());
                textWriter.WriteEndElement();
            }


            textWriter.WriteStartElement("Companies");

            // Each company writes its own Company element, which Load passes to
            // CompanySettings.Load.
            foreach (CompanySettings company in Companies.Values)
            {
                company.Save(textWriter, allDetails);
                // Also raises _updatesLeft when any list of any company has HasUploaded. The inner
                // break only stops the scan of the current company's lists.
                if (!_updatesLeft)
                {
                    foreach (AddressListSettings list in company.Lists.Values)
                    {
                        if (list.HasUploaded)
                        {
                            _updatesLeft = true;
                            break;
                        }
                    }
                }
            }
            textWriter.WriteEndElement(); //end companies


            // The schedule is written as child elements that Load reads from a subtree reader, so
            // the names Frequency and Time can repeat under PruneLogsSchedule and AutoSynchStop
            // without clashing.
            textWriter.WriteStartElement("AutoSynchSchedule");

            textWriter.WriteStartElement("Frequency");
            textWriter.WriteString(_schedule.Frequency);
            textWriter.WriteEndElement();

            textWriter.WriteStartElement("FrequencyCount");
            textWriter.WriteString(_schedule.FrequencyCount.ToString());
            textWriter.WriteEndElement();

            textWriter.WriteStartElement("Time");
            // Only the time of day is written, so 7 pm becomes "7:00:00 PM" under any culture and
            // the date part is dropped.
            textWriter.WriteString(_schedule.Time.ToString("h:mm:ss tt", CultureInfo.InvariantCulture));
            textWriter.WriteEndElement();

            textWriter.WriteStartElement("IsEvery");
            textWriter.WriteString(_schedule.IsEvery.ToString());
            textWriter.WriteEndElement();

            textWriter.WriteStartElement("MON");
            textWriter.WriteString(_schedule.MON.ToString());
            textWriter.WriteEndElement();
            textWriter.WriteStartElement("TUE");
            textWriter.WriteString(_schedule.TUE.ToString());
            textWriter.WriteEndElement();
            textWriter.WriteStartElement("WED");
            textWriter.WriteString(_schedule.WED.ToString());
            textWriter.WriteEndElement();
            textWriter.WriteStartElement("THUR");
            textWriter.WriteString(_schedule.THUR.ToString());
            textWriter.WriteEndElement();
            textWriter.WriteStartElement("FRI");
            textWriter.WriteString(_schedule.FRI.ToString());
            textWriter.WriteEndElement();
            textWriter.WriteStartElement("SAT");
            textWriter.WriteString(_schedule.SAT.ToString());
            textWriter.WriteEndElement();
            textWriter.WriteStartElement("SUN");
            textWriter.WriteString(_schedule.SUN.ToString());
            textWriter.WriteEndElement();

            textWriter.WriteEndElement();

            //we still save the stoptime, althought it is disabled
            textWriter.WriteStartElement("AutoSynchStop");

            // Only the time of day is kept for the stop time, in the same invariant format as the
            // schedule time.
            textWriter.WriteStartElement("Time");
            textWriter.WriteString(_stopTime.Time.ToString("h:mm:ss tt", CultureInfo.InvariantCulture));
            textWriter.WriteEndElement();

            textWriter.WriteEndElement();


            // Only frequency and count are written here, and Load reads only those two.
            textWriter.WriteStartElement("PruneLogsSchedule");

            textWriter.WriteStartElement("Frequency");
            textWriter.WriteString(pruneLogs.Frequency);
            textWriter.WriteEndElement();

            textWriter.WriteStartElement("FrequencyCount");
            textWriter.WriteString(pruneLogs.FrequencyCount.ToString());
            textWriter.WriteEndElement();

            textWriter.WriteEndElement();

            textWriter.WriteStartElement("MultiSynch");
            textWriter.WriteString(_multiSynch.ToString());
            textWriter.WriteEndElement();

            textWriter.WriteStartElement("MailMode");
            textWriter.WriteString(_isMailMode.ToString());
            textWriter.WriteEndElement();

            textWriter.WriteEndDocument();
            // Closing here flushes the output. In the parameterless Save, the using block then
            // disposes the already closed writer.
            textWriter.Close();
        }

        /// <summary>
        /// Runs once from GetInstance while the creation lock is held. It first upgrades
        /// application settings from a prior version, then reads settings.xml element by element
        /// and sets the matching fields, and finally loads the credentials.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        private void Load()
        {
            bool noNeedToImport = false;

            //try to upgrade the Properties.Settings - copying from prior to DAQI 1.4.10
            Properties.Settings.Default.Upgrade();
            // Replaces the list the constructor made, so companies come only from this file.
            _companyList = new Hashtable();
            try
            {
                //now read the file:
                using (var textReader = new XmlTextReader("settings.xml"))
                {
                    // With no resolver, the reader does not fetch external resources named in the
                    // document.
                    textReader.XmlResolver = null;
                    // The first Read moves past the XML declaration. Each loop Read then handles
                    // one node, matching it by name wherever it appears in the tree.
                    textReader.Read();
                    while (textReader.Read())
                    {
                        // When the reader sits on an attribute, this moves it back to the element,
                        // so Name and NodeType refer to the element.
                        textReader.MoveToElement();
                        // Only start tags of Company are handled here. Each one is passed whole to
                        // CompanySettings.Load through a subtree reader.
                        if (textReader.Name.Equals("Company") && textReader.NodeType == XmlNodeType.Element)
                        {
                            var settings = new CompanySettings();
                            settings.Load(textReader.ReadSubtree());
                            foreach (AddressListSettings addrs in settings.Lists.Values)
                            {
                                if (addrs.HasUploaded)
                                {
                                    _updatesLeft = true;
                                    break;
                                }
                                if (noNeedToImport)
                                {
                                    addrs.HasImported = true;
                                }
                            }
                            // Keyed by the lower-case company file. A second company whose file
                            // differs only in case makes Hashtable.Add throw ArgumentException,
                            // which neither catch below handles, so it leaves Load and
                            // GetInstance.
                            _companyList.Add(settings.CompanyFile.ToLower(), settings);
                        }
                        else if (textReader.Name.Equals("Updating"))
                        {
                            string temp = textReader.ReadString();
                            // bool.Parse accepts only "True" or "False" in any case, with
                            // surrounding whitespace allowed. Any other text throws
                            // FormatException, which is not caught here.
                            _updating = bool.Parse(temp);
                        }
                        else if (textReader.Name.Equals("UpdateInfo"))
                        {
                            // Entries missing either version are skipped, so a partly written
                            // history item is dropped rather than kept.
                            UpdateInfo ui = UpdateInfo.Load(textReader.ReadSubtree());
                            if (ui != null)
                            {
                                if (ui.FromVersion != null && ui.ToVersion != null)
                                    updateHistory.Add(ui);
                            }
                        }

                        else if (textReader.Name.Equals("LastStartArgs"))
                        {
                            string temp = textReader.ReadString();
                            _lastStartArgs = temp;
                        }
                        else if (textReader.Name.Equals("LastScheduledSync"))
                        {
                            string temp = textReader.ReadString();
                            // A date not in the round-trip format Save writes was written in the
                            // current culture's format and is read as such.
                            DateTime saved;
                            lastScheduledSync = DateTime.TryParseExact(temp, "o", CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out saved) ? saved : DateTime.Parse(temp);
                        }
                        else if (textReader.Name.EndsWith("DidExitForUpdate"))
                        {
                            // Matched with EndsWith, so any element whose name ends in
                            // DidExitForUpdate sets this flag.
                            string temp = textReader.ReadString();
                            _didExitForUpdate = bool.Parse(temp);
                        }
                        else if (textReader.Name.Equals("InteractiveEnabled"))
                        {
                            string temp = textReader.ReadString();
                            _interactiveEnabled = bool.Parse(temp);
                        }
                        else if (textReader.Name.Equals("VerboseLogs"))
                        {
                            string temp = textReader.ReadString();
                            Logger.Verbose = bool.Parse(temp);
                        }
                        else if (textReader.Name.Equals("CanAuto"))
                        {
                            string temp = textReader.ReadString();
                            _canAuto = bool.Parse(temp);
                        }

                        else if (textReader.Name.Equals("max_to_validate"))
                        {
                            string temp = textReader.ReadString();
                            // Set through the property, so a saved 0 or a negative number loads as
                            // 1. Text that isn't a number makes int.Parse throw.
                            if (temp != null)
                                MaxToValidate = int.Parse(temp);
                            else
                                MaxToValidate = 1;
                        }

                        else if (textReader.Name.Equals("AutoSynchSchedule"))
                        {
                            //now read the file:
                            XmlReader subReader = textReader.ReadSubtree();
                            // The subtree reader stops at the end of AutoSynchStop's sibling,
                            // AutoSynchSchedule, so its Frequency and Time never match the other
                            // sections.
                            while (subReader.Read())
                            {
                                if (subReader.Name.Equals("Frequency"))
                                {
                                    string temp = subReader.ReadString();
                                    // When no text is present, the fallback is "Days", the same as
                                    // the constructor default.
                                    if (temp != null)
                                        _schedule.Frequency = temp;
                                    else
                                        _schedule.Frequency = "Days";
                                }
                                else if (subReader.Name.Equals("FrequencyCount"))
                                {
                                    string temp = subReader.ReadString();
                                    if (temp != null)
                                        _schedule.FrequencyCount = int.Parse(temp);
                                    else
                                        _schedule.FrequencyCount = 1;
                                }
                                else if (subReader.Name.Equals("Time"))
                                {
                                    string temp = subReader.ReadString();
                                    // A time not in the form Save writes is read in the current culture.
                                    DateTime saved;
                                    if (temp != null)
                                        _schedule.Time = DateTime.TryParseExact(temp, "h:mm:ss tt", CultureInfo.InvariantCulture, DateTimeStyles.None, out saved) ? saved : DateTime.Parse(temp);
                                }
                                else if (subReader.Name.Equals("IsEvery"))
                                {
                                    string temp = subReader.ReadString();
                                    if (temp != null)
                                        _schedule.IsEvery = bool.Parse(temp);
                                    else
                                        _schedule.IsEvery = true;
                                }
                                else if (subReader.Name.Equals("MON"))
                                {
                                    // The weekday fallback here is true, while the constructor
                                    // default is false.
                                    string temp = subReader.ReadString();
                                    if (temp != null)
                                        _schedule.MON = bool.Parse(temp);
                                    else
                                        _schedule.MON = true;
                                }
                                else if (subReader.Name.Equals("TUE"))
                                {
                                    string temp = subReader.ReadString();
                                    if (temp != null)
                                        _schedule.TUE = bool.Parse(temp);
                                    else
                                        _schedule.TUE = true;
                                }
                                else if (subReader.Name.Equals("WED"))
                                {
                                    string temp = subReader.ReadString();
                                    if (temp != null)
                                        _schedule.WED = bool.Parse(temp);
                                    else
                                        _schedule.WED = true;
                                }
                                else if (subReader.Name.Equals("THUR"))
                                {
                                    string temp = subReader.ReadString();
                                    if (temp != null)
                                        _schedule.THUR = bool.Parse(temp);
                                    else
                                        _schedule.THUR = true;
                                }
                                else if (subReader.Name.Equals("FRI"))
                                {
                                    string temp = subReader.ReadString();
                                    if (temp != null)
                                        _schedule.FRI = bool.Parse(temp);
                                    else
                                        _schedule.FRI = true;
                                }
                                else if (subReader.Name.Equals("SAT"))
                                {
                                    string temp = subReader.ReadString();
                                    if (temp != null)
                                        _schedule.SAT = bool.Parse(temp);
                                    else
                                        _schedule.SAT = true;
                                }
                                else if (subReader.Name.Equals("SUN"))
                                {
                                    string temp = subReader.ReadString();
                                    if (temp != null)
                                        _schedule.SUN = bool.Parse(temp);
                                    else
                                        _schedule.SUN = true;
                                }
                            }
                        }

                        else if (textReader.Name.Equals("AutoSynchStop"))
                        {
                            //now read the file:
                            XmlReader subReader = textReader.ReadSubtree();
                            while (subReader.Read())
                            {
                                if (subReader.Name.Equals("Time"))
                                {
                                    string temp = subReader.ReadString();
                                    DateTime saved;
                                    if (temp != null)
                                        _stopTime.Time = DateTime.TryParseExact(temp, "h:mm:ss tt", CultureInfo.InvariantCulture, DateTimeStyles.None, out saved) ? saved : DateTime.Parse(temp);
                                }
                            }
                        }

                        else if (textReader.Name.Equals("PruneLogsSchedule"))
                        {
                            //now read the file:
                            XmlReader subReader = textReader.ReadSubtree();
                            // Fills only the prune frequency and count. The prune time keeps its
                            // constructor value.
                            while (subReader.Read())
                            {
                                if (subReader.Name.Equals("Frequency"))
                                {
                                    string temp = subReader.ReadString();
                                    if (temp != null)
                                        pruneLogs.Frequency = temp;
                                    else
                                        pruneLogs.Frequency = "Days";
                                }
                                else if (subReader.Name.Equals("FrequencyCount"))
                                {
                                    string temp = subReader.ReadString();
                                    if (temp != null)
                                        pruneLogs.FrequencyCount = int.Parse(temp);
                                    else
                                        pruneLogs.FrequencyCount = 1;
                                }
                            }
                        }
                        else if (textReader.Name.Equals("ShowDialog"))
                        {
                            string temp = textReader.ReadString();
                            if (temp != null)
                                _showDialog = bool.Parse(temp);
                        }

                        else if (textReader.Name.Equals("AskToChangeDialogPrefOnHide"))
                        {
                            string temp = textReader.ReadString();
                            if (temp != null)
                                _askToChangeDialogPrefOnHide = bool.Parse(temp);
                        }
                        else if (textReader.Name.Equals("MultiSynch"))
                        {
                            string temp = textReader.ReadString();
                            if (temp != null)
                                _multiSynch = bool.Parse(temp);
                        }
                        else if (textReader.Name.Equals("MailMode"))
                        {
                            string temp = textReader.ReadString();
                            if (temp != null)
                                _isMailMode = bool.Parse(temp);
                        }
                    }
                    // Closing before LoadUserPass releases settings.xml. Credentials are read only
                    // when the whole file parsed without an XmlException.
                    textReader.Close();
                }

                // Runs only after a successful parse. On a missing or corrupt file, the catches
                // below skip it and the credentials stay empty.
                LoadUserPass();
            }
            catch (FileNotFoundException e)
            {
                // A missing file is not an error: all fields keep their constructor defaults, and
                // nothing is written until Save is called.
                Logger.LogException(e);
                Logger.Log("Loading defaults, settings file not found");
            }
            catch (XmlException e)
            {
                Logger.LogException(e);
                Logger.Log("Loading defaults, settings file may be corrupt");

                //settings file is bad, move it and create a new one.
                try
                {
                    // The corrupt file is renamed so the next Save writes a fresh settings.xml. If
                    // the move fails, for example because settings.xml.bad already exists, the
                    // failure is logged and loading goes on.
                    if (File.Exists("settings.xml"))
                        File.Move("settings.xml", "settings.xml.bad");
                }
                catch(Exception ex)
                {
                    Logger.LogException(ex);
                    Logger.Log("Could not move corrupt settings file due to " + ex.Message);
                }
                // Replaces the singleton with a fresh defaults instance, discarding any fields
                // this instance had already read. GetInstance then returns the new instance
                // instead of this one.
                settings = null;
                settings = new UserSettings();
            }
        }

        /// <summary>
        /// Only Frequency and FrequencyCount of this schedule are saved and loaded.
        /// </summary>
        public ScheduleOptions PruneLogsSchedule
        {
            get { return pruneLogs; }
            set { pruneLogs = value; }
        }

        /// <summary>
        /// Read-only. The value is set only by Load and Save, and never goes back to false.
        /// </summary>
        public bool UpdatesLeft
        {
            get { return _updatesLeft; }
        }

        /// <summary>
        /// Turning the dialog on also resets AskToChangeDialogPrefOnHide to true. Turning it off
        /// leaves that preference as it was.
        /// </summary>
        public bool ShowDialog
        {
            get { return _showDialog; }
            set
            {
                _showDialog = value;
                if (_showDialog)
                {
                    _askToChangeDialogPrefOnHide = true;
                }
            }
        }

        public bool AskToChangeDialogPrefOnHide
        {
            get { return _askToChangeDialogPrefOnHide; }
            set { _askToChangeDialogPrefOnHide = value; }
        }

        public bool IsAuto
        {
            get { return _isAuto; }
            set { _isAuto = value; }
        }

        /// <summary>
        /// The getter locks on the instance, so it waits for any running Synchronized method such
        /// as Save. The setter takes no lock.
        /// </summary>
        public bool MultiSynch
        {
            get
            {
                lock (this)
                {
                    return _multiSynch;
                }
            }
            set { _multiSynch = value; }
        }

        public bool IsMailMode
        {
            get { return _isMailMode; }
            set { _isMailMode = value; }
        }

        /// <summary>
        /// Returns the live table, not a copy, so changes by callers show up in Save.
        /// </summary>
        public Hashtable CompanyList
        {
            get { return _companyList; }
        }

        /// <summary>
        /// The same table as CompanyList.
        /// </summary>
        public Hashtable Companies { get { return _companyList; } }

        /// <summary>
        /// Lower-cases the argument the same way Load lower-cases keys. A null argument or an
        /// unknown file returns null, because the Hashtable indexer gives null for a missing key.
        /// </summary>
        public CompanySettings GetCompanySettingsForFile(string companyFile)
        {
            if (companyFile == null)
                return null;
            return (CompanySettings) _companyList[companyFile.ToLower()];
        }

        /// <summary>
        /// Static and shared. It is filled by LoadConflictReport through LoadConflictReports.
        /// </summary>
        public static Hashtable ConflictReports
        {
            get { return UserSettings.conflictReports; }
        }

        /// <summary>
        /// Cached after the first successful fetch and never cleared here, so the web service is
        /// asked only once per instance.
        /// </summary>
        private byte[] fileEncKey;
        /// <summary>
        /// Held during the whole fetch, including the network call, so concurrent callers wait and
        /// then share the one result.
        /// </summary>
        private readonly object fileEncKeySyncRoot = new object();

        /// <summary>
        /// Returns the file encryption key, fetching it from the web service with the current
        /// Username and Password on first use. Each call gets its own copy.
        /// </summary>
        public byte[] GetFileEncKey()
        {
            lock (fileEncKeySyncRoot)
            {
                if (fileEncKey == null)
                {
                    bool retryForAuthentication;
                    // Repeats the whole request only after an authorization failure that was
                    // followed by a successful validation request. Any other failure ends the loop
                    // by throwing.
                    do
                    {
                        retryForAuthentication = false;
                        try
                        {
                            // The credentials are read again on each pass, so a retry uses
                            // whatever Username and Password hold at that point.
                            ServicesProxy proxy = ServicesProxy.GetProxy(Username, Password);
                            var ur = proxy.User.getCurrentUserWithEncryptionkey();
                            sbyte[] der = ur.encryptionkey;
                            // A side effect of the fetch: UserPk is updated whenever the service
                            // returns a user key.
                            if (ur.userpk.HasValue)
                                UserPk = ur.userpk.Value;

                            // The service returns signed bytes. Each is cast to an unsigned byte,
                            // so -1 becomes 255 and 127 stays 127.
                            fileEncKey = new byte[der.Length];
                            for (int a = 0; a < der.Length; a++)
                                fileEncKey[a] = (byte) der[a];
                        }
                        catch (WebException ex)
                        {
                            // A 401 is recognized only by this text in the exception message.
                            // Other WebExceptions are rethrown unchanged.
                            if (ex.Message.Contains("401: Unauthorized"))
                            {
                                // When validation is refused, the failure is reported as a
                                // LoginException that wraps the original WebException.
                                if (!Monitor.RequestValidation())
                                    throw new LoginException(ex.Message, ex);
                                retryForAuthentication = true;
                            }
                            else
                                throw;
                        }
                    } while (retryForAuthentication);
                }
                // Returns a clone, so a caller that changes its array cannot alter the cached key.
                return (byte[]) fileEncKey.Clone();
            }
        }

        /// <summary>
        /// Loads one report for each address list with a ListPk, across all companies. An exception
        /// from any list stops the loop. Because the static table rejects a duplicate name, loading
        /// the same list twice throws.
        /// </summary>
        public void LoadConflictReports()
        {
            foreach (CompanySettings coSettings in this.Companies.Values)
                foreach (AddressListSettings listSettings in coSettings.Lists.Values)
                    if (listSettings.ListPk != null)
                        LoadConflictReport(listSettings);
        }

        /// <summary>
        /// Finds the list's report file by name. It reads the file decrypted with the file key,
        /// reads it unencrypted only if that gave nothing, or creates an empty report when no file
        /// exists. It then purges old conflicts and registers the report in the static table.
        /// </summary>
        private void LoadConflictReport(AddressListSettings list)
        {
            // The report name is built from the company file, the list name and the list key. With
            // ".xml" added, it is the file name relative to the working directory.
            string reportName = QBAddressList.GetReportName(list.CompanySettings.CompanyFile, list.Name, list.ListPk);

            ConflictReport report = null;
            string reportFilename = reportName + ".xml";
            try
            {

                if (File.Exists(reportFilename))
                {
                    using (FileStream fis = new FileStream(reportFilename, FileMode.Open))
                    {
                        // Uses the singleton's key through Settings, so the first call here may go
                        // to the web service. An exception thrown while decrypting is not caught
                        // here and skips the unencrypted attempt below.
                        Stream newFis = Encryption.CreateDecryptionStream(fis, Settings.GetFileEncKey(), 16);

                        if (newFis != null)
                            using (newFis)
                                report = ConflictReport.Load(newFis); 
                                //the conflict report will make sure that we compress if it 
                                //hasn't been pruned and not otherwise
                    }
                    // The file is reopened from the start and read without decryption only when
                    // the decrypted attempt returned no stream or no report.
                    if (report == null)
                        using (FileStream fis = new FileStream(reportFilename, FileMode.Open))
                            report = ConflictReport.Load(fis);

                    // A report loaded from a file gets its stream handler set to the one
                    // AddressListSettings provides, the same one a newly created report receives.
                    if (report != null) //this should have been done before - now just need to make sure
                        report.ReportStreamHandler =
                            AddressListSettings.ReportStreamHandler;
                }
                else
                    report = new ConflictReport(reportName,
                                                AddressListSettings.ReportStreamHandler);

                // Reached only when the file existed but could not be read in either form.
                if (report == null)
                    throw new TalmeRiaException("Conflict report is not deserializable");

                //this will mean at least a bit of delay in sync
                report.PurgeConflicts(); //purge any conflicts from before
            }
            catch (Exception ex)
            {
                // Adds the report name and file name to the exception's Data before rethrowing, so
                // whoever logs it can see which report failed.
                if (ex.Data != null)
                {
                    ex.Data.Add("ConflictReport.GetInstance(string reportName).reportName", reportName);
                    ex.Data.Add("ConflictReport.GetInstance(string reportName).filename", reportFilename);
                }
                // A plain rethrow keeps the original stack trace.
                throw;
            }

            if (report != null)
            {
                report.UserData.Add("AddressListSettings", list);
                // The report also keeps a link to its list in UserData, under the
                // AddressListSettings key.
                UserSettings.conflictReports.Add(reportName, report);
            }
        }
    }
}
