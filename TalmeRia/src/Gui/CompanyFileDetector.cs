/*
 * Shows a settings dialog that lists QuickBooks company files and lets the user choose which to
 * integrate, the company, store and customer each one is tied to, and which address lists it
 * synchronizes. On load, a background worker collects file paths from the registry and from saved
 * settings, makes sure the user has working credentials, and asks the web service which companies,
 * stores and customers the user may use, keeping them in the nested Companies map. The worker then
 * passes the paths to InitGrid on the dialog's thread, which fills the grid and prefills rows from
 * saved settings. As the user edits, the combo handlers rebuild their choices from Companies. The
 * Integrate Books button checks the rows, opens new files in QuickBooks to confirm them, writes
 * each row's choices into the settings and saves. Closing sets the canceling flag, which the
 * worker checks between steps, and then waits for the worker to end.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Collections;
using System.ComponentModel;
using System.Configuration;
using System.Web.Services.Protocols;
using System.Xml;
using System.Windows.Forms;
using TalmeRia.Logs;
using FlexCell;
using Microsoft.Win32;
using TalmeRia.Core;
using TalmeRia.Gui;
using TalmeRia.Integration;
using TalmeRia.Resources;
using TalmeRia.Settings;
using TalmeRia.Webservices;
using Interop.QBFC6;
using Microsoft.Web.Services3;

namespace TalmeRia.Gui
{
    /// <summary>
    /// Initialize runs on _workerThread and reaches the controls only through BeginInvoke
    /// (InitGrid, Close, Tell), while the grid, button and form handlers run on the dialog's
    /// thread.
    /// </summary>
    public class CompanyFileDetector : Form
    {
        #region Embedded classes
        /// <summary>
        /// Thrown by the list builders when the user declines to enter new credentials; Initialize
        /// catches it and closes the dialog without showing another message.
        /// </summary>
        private class QuitException : Exception
        {
            public QuitException() { }
        }
        /// <summary>
        /// One company the user may access, stored in Companies under its service id; Stores maps
        /// store ids to the stores found for it.
        /// </summary>
        private class Company
        {
            public string Name;
            public Dictionary<long, Store> Stores;
            public Company()
            { }
        }
        /// <summary>
        /// A store under a company; Customers maps customer ids to the customers the service grants
        /// for that store and is filled by BuildCustomerList.
        /// </summary>
        private class Store
        {
            public string Name;
            public Dictionary<long, Customer> Customers;
            public Store()
            { }
        }
        /// <summary>
        /// Holds only the display name; the customer's id is its key in Store.Customers.
        /// </summary>
        private class Customer
        {
            public string Name;
            public Customer()
            { }
        }
        #endregion

        #region Constants
        /// <summary>
        /// Grid column indexes. Column 0 is hidden and holds each row's full company file path.
        /// Rows 0 and 1 are headers, so data rows start at 2. The designer gives the grid 11
        /// columns, so OtherCol is the last index.
        /// </summary>
        private const short CompanyFileCol = 1;
        private const short IntegrateCol = 2;
        private const short CompanyCol = 3;
        private const short StoreCol = 4;
        private const short CustomerCol = 5;
        private const short CustBillingCol = 6;
        private const short CustShippingCol = 7;
        private const short VendorCol = 8;
        private const short EmployeeCol = 9;
        private const short OtherCol = 10;
        #endregion

        #region Members
        #region private
        /// <summary>
        /// Web service proxy used by the list builders; it is replaced by a new one built from the
        /// saved username and password each time the user re-validates.
        /// </summary>
        private ServicesProxy _proxy;
        /// <summary>
        /// Static, so every instance shares it and reads it through DetectingFiles; it is true from
        /// construction until FormClosed.
        /// </summary>
        private static bool _detectingFiles;

        /// <summary>
        /// Company id to Company, then store id to Store, then customer id to Customer; rebuilt by
        /// BuildStoreAndCompanyList and read by InitGrid and the combo handlers.
        /// </summary>
        private Dictionary<long, Company> _companies;
        #endregion
        #endregion

        #region Designer
        /// <summary>
        /// Runs Initialize; OnClosing waits for this thread to finish before the form closes.
        /// </summary>
        private Thread _workerThread;
        /// <summary>
        /// Set by OnClosing on the dialog's thread; the worker checks it between steps and returns
        /// quietly instead of showing messages or queuing another Close.
        /// </summary>
        private bool canceling;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button nextButton;
        private FlexCell.Grid grid1;
        private System.Windows.Forms.Button button1;
        private Label loading;
        private LinkLabel linkLabel1;
        private ErrorProvider errorProvider1;
        private Label lblErrorMsg;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel locationStatusLabel;
        #endregion

        public CompanyFileDetector()
        {
            // Marks detection as running until FormClosed clears it.
            _detectingFiles = true;
            // Required for Windows Form Designer support
            InitializeComponent();

            // The result stays Cancel unless the Integrate Books handler finishes and sets OK, so
            // any other way of closing reports Cancel.
            DialogResult = DialogResult.Cancel;
            locationStatusLabel.Text = "";
        }

        /// <summary>
        /// Called by the Worker thread on creation of this form.
        /// Searches the registry and the UI memory for known company files.
        /// Builds the list of know companies/customers ect.
        /// After the list is built initializes the grid with the above information.
        /// </summary>
        private void Initialize()
        {
            // The inner blocks handle expected failures, each ending with a message and a Close
            // queued on the dialog's thread; anything else falls to the outer catches.
            try
            {
                #region Common Initialization

                // build list of files known in memory
                ArrayList knownFiles = new ArrayList();

                // Build a list of known company files from the Registry.
                RegistryKey reg = null;
                // If a key above QuickBooks is missing, OpenSubKey returns null and the next
                // OpenSubKey call throws NullReferenceException, so an absent install reaches the
                // catch below and is reported as not installed.
                try
                {
                    RegistryKey softwareKey = Registry.LocalMachine.OpenSubKey("Software");
                    RegistryKey intuitKey = softwareKey.OpenSubKey("Intuit");
                    RegistryKey qbKey = intuitKey.OpenSubKey("QuickBooks");

                    // legacy registry check - default to HKLM
                    RegistryKey registryRoot = Registry.LocalMachine;

                    // versions starting with QB v17 (2015) use the CurrentUser RegistryKey for company file history
                    if (qbKey != null && qbKey.SubKeyCount > 0)
                    {
                        String[] subKeyNames = qbKey.GetSubKeyNames();

                        // Only a subkey named exactly 17.0 moves the history lookup to the current
                        // user's hive; the loop stops at the first match, and otherwise the local
                        // machine hive is kept.
                        foreach (String keyName in subKeyNames)
                        {
                            if (keyName.Equals("17.0"))
                            {
                                Logger.Log("QB 17.0 is installed");
                                registryRoot = Registry.CurrentUser;
                                break;
                            }

                            Sleep();
                        }
                    }

                    // get the QBFinder registry location
                    var softwareKey2 = registryRoot.OpenSubKey("Software");
                    // The null-conditional chain turns any missing key into a null reg rather than
                    // an exception, and the check after the catch handles that case.
                    var intuitKey2 = softwareKey2?.OpenSubKey("Intuit");
                    var qbCommonKey2 = intuitKey2?.OpenSubKey("QuickBooksCommon");
                    reg = qbCommonKey2?.OpenSubKey("QBFinder");
                }
                catch (Exception ex)
                {
                    Logger.LogException(ex);
                    LogManager.EmailException(ex, "Error detecting QB Installation", UserSettings.Settings.Username);

                    MessageBox.Show("QuickBooks must be installed to run TalmeRia Address Quality Integrator", "QuickBooks is not installed", MessageBoxButtons.OK);
                    Logger.LogFine("QuickBooks must be installed to run TalmeRia Address Quality Integrator");

                    // If the user is already closing the dialog, no second Close is queued;
                    // otherwise Close is sent through BeginInvoke because this code runs on the
                    // worker.
                    if (canceling) return;
                    BeginInvoke(new DefaultDelegate(Close));
                    return;
                }

                // Without the file history key, the run can still go on when saved settings name
                // at least one company; it stops here only when there are none.
                if (reg == null)
                {
                    if ((UserSettings.Settings == null)
                        || (UserSettings.Settings.Companies == null)
                        || (UserSettings.Settings.Companies.Count == 0))
                    {
                        //QB is installed, but was never run
                        MessageBox.Show("You must have previously opened at least one company file in QuickBooks", "QuickBooks files not found", MessageBoxButtons.OK,
                                        MessageBoxIcon.Hand);
                        Logger.LogFine("You must have previously opened at least one company file in QuickBooks");

                        if (canceling) return;
                        BeginInvoke(new DefaultDelegate(Close));
                        return;
                    }
                }


                // load known files from Registry
                if (reg != null)
                {
                    String[] valueNames = reg.GetValueNames();

                    for (int i = 0; i < valueNames.Length; i++)
                    {
                        try
                        {
                            String file = reg.GetValue(valueNames[i]).ToString();

                            // The two removals cut off everything from the last two '|'
                            // characters, so "C:\co.qbw|a|b" becomes "C:\co.qbw|a" and then
                            // "C:\co.qbw".
                            file = file.Remove(file.LastIndexOf('|'));
                            file = file.Remove(file.LastIndexOf('|'));

                            //Quickbooks keeps a list of files it has used in the past.
                            //some may be missing. If we can't find one or those, we don't
                            //want them on our list
                            if (File.Exists(file))
                                knownFiles.Add(file);

                            Sleep();
                        }
                        catch (IOException e)
                        {
                            // An I/O error or a missing value stops reading the remaining values;
                            // files found so far are kept.
                            Logger.LogException(e);
                            break;
                        }
                        catch (NullReferenceException e)
                        {
                            Logger.LogException(e);
                            break;
                        }
                    }
                }

                // Add previously integrated files.
                foreach (CompanySettings company in Core.JobControl.Settings.Companies.Values)
                {
                    if (!knownFiles.Contains(company.CompanyFile))
                    {
                        knownFiles.Add(company.CompanyFile);
                    }
                    Sleep();
                }

                #endregion

                // Handle login issues
                var continueChecking = false;
                // Repeats until neither username nor password equals Utils.StringEmptyOrNull; each
                // pass asks the user through RequestValidation, and a refusal closes the dialog.
                do
                {
                    continueChecking = false;
                    if (UserSettings.Settings.Username == Utils.StringEmptyOrNull ||
                        UserSettings.Settings.Password == Utils.StringEmptyOrNull)
                    {
                        continueChecking = true;

                        if (!Core.Monitor.RequestValidation())
                        {
                            MessageBox.Show("Please register with TalmeRia at talmeria.com for a username and password.", "DAQI Login Failed");
                            BeginInvoke(new DefaultDelegate(Close));
                            return;
                        }
                    }

                    if (canceling) return;
                } while (continueChecking);


                // Login to the webservice.
                do
                {
                    // Fetching the file key is the first call that tests the credentials: a
                    // WS-Security FailedAuthentication fault asks for new ones and retries, and
                    // any other SOAP fault is rethrown to the outer catch.
                    continueChecking = false;

                    try
                    {
                        UserSettings.Settings.GetFileEncKey();
                    }
                    catch (SoapException e)
                    {
                        if (e.Code == new XmlQualifiedName("FailedAuthentication", "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd"))
                        {
                            continueChecking = true;
                            if (!Core.Monitor.RequestValidation())
                            {
                                MessageBox.Show(TalmeRia.Resources.Errors.ValidLoginRequired, TalmeRia.Properties.Resources.DAQI_Title,
                                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk,
                                    MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                                BeginInvoke(new DefaultDelegate(Close));
                                return;
                            }
                        }
                        else
                        {
                            throw;
                        }
                    }
                } while (continueChecking);

                // The log manager is replaced and the bootstrap log removed only after the
                // credential loops above have passed.
                Core.Monitor.GetInstance().LogManager = new LogManager();
                LogManager.RemoveBootstrapLog();

                do
                {
                    continueChecking = false;

                    // A new proxy is built on every pass, so a retry after re-validation uses the
                    // credentials just entered.
                    _proxy = ServicesProxy.GetProxy(JobControl.Settings.Username, JobControl.Settings.Password);
                    try
                    {
                        if (canceling) return;
                        // Order matters: BuildCustomerList walks the stores that
                        // BuildStoreAndCompanyList put into Companies. Both calls get the _proxy
                        // field, and a retry inside the first call replaces that field, so the
                        // second call receives the new proxy.
                        BuildStoreAndCompanyList(_proxy);
                        if (canceling) return;
                        BuildCustomerList(_proxy);

                        if (canceling) return;
                        // The grid may only be touched on the dialog's thread, so the file list is
                        // handed to InitGrid through BeginInvoke; the worker then ends without
                        // waiting for it.
                        BeginInvoke(new InitDelegate(InitGrid), new object[] { knownFiles.ToArray(typeof(String)) });
                    }
                    catch (WebException e)//webservice login
                    {
                        // A 401 in the message means the credentials were refused: the user is
                        // asked again and the loop rebuilds both lists. Any other WebException
                        // shows a notification and closes.
                        if (e.Message.Contains("401: Unauthorized"))
                        {
                            continueChecking = true;
                            if (!Core.Monitor.RequestValidation())
                            {
                                MessageBox.Show("Please register with TalmeRia at talmeria.com for a username and password.", "DAQI Login Failed");
                                BeginInvoke(new DefaultDelegate(Close));
                                return;
                            }
                        }
                        else
                        {
                            Logger.LogException(e);
                            string ErrorMsg = Resources.Errors.ProblemCommunicatingWithServer;
                            Notifier.ShowMessage(Properties.Resources.DAQI_Title, ErrorMsg, ToolTipType.None);
                            BeginInvoke(new DefaultDelegate(Close));
                            return;
                        }
                    }
                    catch (SoapException e)//webservice login
                    {
                        if (e.Code == new XmlQualifiedName("FailedAuthentication", "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd"))
                        {
                            continueChecking = true;
                            if (!Core.Monitor.RequestValidation())
                            {
                                MessageBox.Show("Please register with TalmeRia at talmeria.com for a username and password.", "DAQI Login Failed");
                                BeginInvoke(new DefaultDelegate(Close));
                                return;
                            }
                        }
                        else
                        {
                            Logger.LogException(e);
                            string ErrorMsg = Resources.Errors.ProblemCommunicatingWithServer;
                            Notifier.ShowMessage(Properties.Resources.DAQI_Title, ErrorMsg, ToolTipType.None);
                            BeginInvoke(new DefaultDelegate(Close));
                            return;
                        }
                    }
                    catch (QuitException)
                    {
                        // A list builder has already shown its message before throwing
                        // QuitException, so this branch only closes.
                        if (canceling) return;
                        BeginInvoke(new DefaultDelegate(Close));
                        return;
                    }
                } while (continueChecking);

            }
            catch (System.Threading.ThreadAbortException e)
            {
                // A thread abort ends the worker with at most a verbose log entry.
                if (Logger.Verbose)
                    Logger.LogException(e);
            }
            catch (Exception e)
            {
                // Any other error is logged, sent through EmailException, shown to the user unless
                // the dialog is closing, and then rethrown out of the worker's entry method.
                Logger.LogException(e);
                LogManager.EmailException(e, "Fatal Exception in Company File Settings", JobControl.Settings.Username);
                
                if (canceling) return;

                String title = Properties.Resources.DAQI_Title;
                String exceptionMessage = String.Format("{0}  {1}", Resources.Errors.UnexepectedError, Resources.Errors.NoFurtherActionRequired);
                MessageBox.Show(exceptionMessage, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                throw;
            }
        }

        /// <summary>
        /// Runs on the dialog's thread at the end of InitGrid. It swaps the wait label for the
        /// grid, enables Integrate Books and sets up the grid's shared combo editor (index 0),
        /// which grid1_ComboDropDown refills for each cell.
        /// </summary>
        private void DoneLoading()
        {
            loading.Visible = false;
            grid1.Visible = true;
            nextButton.Enabled = true;
            Cursor = Cursors.Default;

            FlexCell.ComboBox cb = grid1.ComboBox(0);
            cb.AutoComplete = true;
            cb.Locked = true;

            grid1.Refresh();
        }

        /// <summary>
        /// Can be called from either thread: off the dialog's thread it queues itself again through
        /// BeginInvoke, and once the form is disposed the message is dropped.
        /// </summary>
        private void Tell(string msg)
        {
            if (loading.InvokeRequired || IsDisposed)
            {
                try
                {
                    if (!IsDisposed) BeginInvoke(new TellMsg(Tell), new object[] { msg });
                }
                catch (ThreadInterruptedException)//closed before we could kill all the threads
                { }
                return;
            }

            loading.Text = msg;
        }

        /// <summary>
        /// Asks the service, store by store, for the customers the user may access and adds them to
        /// each Store.Customers. Companies must already be filled. On a 401 or FailedAuthentication
        /// it asks for credentials and calls itself again with a new proxy; a refusal throws
        /// QuitException, and other errors go up to Initialize.
        /// </summary>
        private void BuildCustomerList(ServicesProxy proxy)
        {
            try
            {
                Tell("Building customer access list");

                WsUserRecord user = null;
                try
                {
                    user = proxy.User.getWsCurrentUser();
                    if (canceling) return;
                }
                catch (InvalidOperationException e)
                {
                    // For errors other than 401, the proxy's response data is shown first; in both
                    // cases the exception is rethrown to the outer catches.
                    if (!e.Message.Contains("401: Unauthorized"))
                    {
                        proxy.ShowResponseData(proxy.User);
                    }
                    throw;
                }

                foreach (var comp in Companies.Values)
                {
                    foreach (long storeId in comp.Stores.Keys)
                    {
                        var store = comp.Stores[storeId];
                        // The same user record is reused for every store; only its storeid changes
                        // before each request, so each call returns that store's customers.
                        user.storeid = storeId;
                        WsCustaccessRecord[] customers = null;
                        try
                        {
                            customers = proxy.CustomerAccess.getWsCustAccessLoginPVs(user);
                            if (canceling) return;
                        }
                        catch (InvalidOperationException e)
                        {
                            if (!e.Message.Contains("401: Unauthorized"))
                            {
                                proxy.ShowResponseData(proxy.CustomerAccess);
                            }
                            throw;
                        }

                        foreach (WsCustaccessRecord c in customers)
                        {
                            // Ids already present are skipped, which keeps the first name seen and
                            // lets a retried run add only what is missing.
                            if (!store.Customers.ContainsKey(c.customerid.Value))
                            {
                                Customer cust = new Customer();
                                cust.Name = c.customeriddesc;
                                store.Customers.Add(c.customerid.Value, cust);
                            }
                            Sleep();
                        }
                    }
                    Sleep();
                }
            }
            catch (WebException e)
            {
                if (canceling) return;

                // After the user re-validates, the list is rebuilt with a fresh proxy by calling
                // this method again. Declining ends with QuitException, which Initialize turns
                // into a quiet close.
                if (e.Message.Contains("401: Unauthorized"))
                {
                    if (!Core.Monitor.RequestValidation())
                    {
                        MessageBox.Show("Please register with TalmeRia at talmeria.com for a username and password.");
                        throw new QuitException();
                    }

                    _proxy = ServicesProxy.GetProxy(JobControl.Settings.Username, JobControl.Settings.Password);
                    BuildCustomerList(_proxy);
                }
                else
                {
                    throw;
                }
            }
            catch (SoapException e)
            {
                if (canceling) return;

                if (e.Code == new XmlQualifiedName("FailedAuthentication", "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd"))
                {
                    if (!Core.Monitor.RequestValidation())
                    {
                        MessageBox.Show("Please register with TalmeRia at talmeria.com for a username and password.", "DAQI Login Failed");
                        throw new QuitException();
                    }

                    _proxy = ServicesProxy.GetProxy(JobControl.Settings.Username, JobControl.Settings.Password);
                    BuildCustomerList(_proxy);
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Requests the current user and that user's access records, then groups them into
        /// Companies: one Company per companyid and one Store per storeid under it. Companies is
        /// replaced on each call, so a retry after re-validation starts from an empty map. Errors
        /// are handled the same way as in BuildCustomerList.
        /// </summary>
        private void BuildStoreAndCompanyList(ServicesProxy proxy)
        {
            try
            {
                if (Logger.Verbose) Logger.LogFine("Building store and company list");
                Companies = new Dictionary<long, Company>();

                WsUserRecord user = null;
                try
                {
                    Tell("Requesting user credentials");

                    user = proxy.User.getWsCurrentUser();
                    if (canceling) return;
                }
                catch (InvalidOperationException e)
                {
                    if (!e.Message.Contains("401: Unauthorized"))
                    {
                        proxy.ShowResponseData(proxy.User);
                    }

                    throw;
                }

                WsUseraccessRecord[] usersCompanies = null;
                try
                {
                    Tell("Requesting user access");

                    usersCompanies = proxy.UserAccess.getWsLoginPVs(user);
                    if (canceling) return;
                }
                catch (InvalidOperationException e)
                {
                    if (!e.Message.Contains("401: Unauthorized"))
                    {
                        proxy.ShowResponseData(proxy.UserAccess);
                    }

                    throw;
                }
                if (Logger.Verbose)
                    Logger.LogFine("Webservice calls complete, building lists");

                Tell("Building store and company access lists");

                foreach (WsUseraccessRecord usersCompany in usersCompanies)
                {
                    if (canceling) return;

                    // The first record for a company supplies its name, later records only add
                    // stores, and a repeated store id is ignored. Example: records (1,10), (1,11),
                    // (2,10) give company 1 with stores 10 and 11, and company 2 with store 10.
                    if (!Companies.ContainsKey(usersCompany.companyid.Value))
                    {
                        Company company = new Company();
                        company.Name = usersCompany.companyiddesc;
                        company.Stores = new Dictionary<long, Store>();
                        Companies.Add(usersCompany.companyid.Value, company);
                    }

                    if (!Companies[usersCompany.companyid.Value].
                                        Stores.ContainsKey(usersCompany.storeid.Value))
                    {
                        Store store = new Store();
                        store.Customers = new Dictionary<long, Customer>();
                        store.Name = usersCompany.storeiddesc;
                        Companies[usersCompany.companyid.Value].Stores.Add(usersCompany.storeid.Value, store);
                    }
                    Sleep();
                }

                if (Logger.Verbose)
                    Logger.LogFine("Finished building lists.");
            }
            catch (WebException e)
            {
                if (canceling) return;

                if (Logger.Verbose) Logger.LogFine("System.Net.WebException occured");
                if (e.Message.Contains("401: Unauthorized"))
                {
                    if (Logger.Verbose) Logger.LogFine("401: Unauthorized... requesting user credentials.");

                    if (!Core.Monitor.RequestValidation())
                    {
                        MessageBox.Show("Please register with TalmeRia at talmeria.com for a userid and password.");
                        if (Logger.Verbose)
                        {
                            Logger.LogFine("Please register with TalmeRia at talmeria.com for a userid and password.");
                            Logger.LogFine("No user credentials... quitting");
                        }
                        throw new QuitException();
                    }

                    // The recursive call rebuilds Companies from scratch with the new proxy.
                    _proxy = ServicesProxy.GetProxy(JobControl.Settings.Username, JobControl.Settings.Password);
                    BuildStoreAndCompanyList(_proxy);
                }
                else
                {
                    if (Logger.Verbose)
                    {
                        Logger.LogFine("Couldn't handle exception");
                        Logger.LogException(e);
                    }

                    throw;
                }
            }
            catch (SoapException e)
            {
                if (canceling) return;

                if (Logger.Verbose) Logger.LogFine("System.Web.Services.Protocols.SoapException occured");
                if (e.Code == new XmlQualifiedName("FailedAuthentication", "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd"))
                {
                    if (Logger.Verbose) Logger.LogFine("FailedAuthentication, requesting user credentials.");

                    if (!Core.Monitor.RequestValidation())
                    {
                        MessageBox.Show("Please register with TalmeRia at talmeria.com for a username and password.", "DAQI Login Failed");
                        if (Logger.Verbose)
                        {
                            Logger.LogFine("Please register with TalmeRia at talmeria.com for a userid and password.");
                            Logger.LogFine("No user credentials... quitting");
                        }
                        throw new QuitException();
                    }
                    _proxy = ServicesProxy.GetProxy(JobControl.Settings.Username, JobControl.Settings.Password);
                    BuildStoreAndCompanyList(_proxy);
                }
                else
                {
                    if (Logger.Verbose)
                    {
                        Logger.LogFine("Couldn't handle exception");
                        Logger.LogException(e);
                    }
                    throw;
                }
            }
        }

        /// <summary>
        /// A one-millisecond yield used inside the long loops so the dialog keeps handling messages
        /// when they run on its thread.
        /// </summary>
        private void Sleep()
        {
            Sleep(1);
        }

        /// <summary>
        /// On the dialog's thread this is not a thread sleep. It calls Application.DoEvents repeatedly until the time
        /// spent inside DoEvents adds up to the timeout, keeping this thread's message loop
        /// running. DoEvents runs at least once, and only time inside it is counted. On the worker it sleeps.
        /// </summary>
        private void Sleep(int millisecondsTimeout)
        {
            // Example on the dialog's thread: if each DoEvents call takes 0.3 ms, the total
            // reaches 0.9 ms after three passes and 1.2 ms after the fourth, so the loop runs four
            // times; one call longer than the timeout ends it after a single pass.
            TimeSpan elapsed = new TimeSpan(0);
            do
            {
                DateTime d = DateTime.Now;
                try
                {
                    // Only the dialog's thread has messages to pump; under Mono a second thread
                    // reading the shared X connection can crash the process.
                    if (InvokeRequired)
                        Thread.Sleep(1);
                    else
                        Application.DoEvents();
                }
                catch (System.Threading.ThreadStateException)
                {//Stopped by application start, no big deal I guess
                }
                TimeSpan elapsedInLoop = DateTime.Now - d;

                elapsed = elapsed.Add(elapsedInLoop);
            }
            while (elapsed.TotalMilliseconds < millisecondsTimeout);
        }

        /// <summary>
        /// Runs on the dialog's thread, queued by Initialize, and builds the grid from scratch: two
        /// header rows, column types and widths, then one row per path in companyFiles. Each row
        /// shows a shortened path, keeps the full path in hidden column 0, and starts with all five
        /// list boxes checked. Rows matching a saved company, ignoring case, are marked to
        /// integrate and get their saved company, store, customer and lists.
        /// </summary>
        public void InitGrid(String[] companyFiles)
        {
            lblErrorMsg.Visible = false;
            Tell("Initializing Grid");
            if (Logger.Verbose) Logger.LogFine("Initializing Grid");

            // When a row is entered, the handler shows that row's full path in the status bar.
            grid1.EnterRow += new FlexCell.Grid.EnterRowEventHandler(grid_EnterRow);
            #region Header
            grid1.Cell(0, CompanyFileCol).Text = "Company File";
            grid1.Cell(0, IntegrateCol).Text = "Integrate";
            grid1.Cell(0, CustBillingCol).Text = "Lists to Synchronize";
            grid1.Cell(1, CompanyCol).Text = "Company";
            grid1.Cell(1, StoreCol).Text = "Store";
            grid1.Cell(1, CustomerCol).Text = "Customer";
            #endregion

            #region Merges
            // Columns 0 to 5 each span both header rows. Row 0 above columns 6 to 10 becomes one
            // "Lists to Synchronize" band over the titles of the individual lists in row 1.
            grid1.Range(0, 0, 1, 0).Merge();
            grid1.Range(0, CompanyFileCol, 1, CompanyFileCol).Merge();
            grid1.Range(0, IntegrateCol, 1, IntegrateCol).Merge();
            grid1.Range(0, CompanyCol, 1, CompanyCol).Merge();
            grid1.Range(0, StoreCol, 1, StoreCol).Merge();
            grid1.Range(0, CustomerCol, 1, CustomerCol).Merge();
            grid1.Range(0, CustBillingCol, 0, OtherCol).Merge();
            #endregion

            #region More Header
            grid1.Cell(1, CustBillingCol).Text = "Customer Billing";
            grid1.Cell(1, CustShippingCol).Text = "Customer Shipping";
            grid1.Cell(1, VendorCol).Text = "Vendor";
            grid1.Cell(1, EmployeeCol).Text = "Employee";
            grid1.Cell(1, OtherCol).Text = "Other";
            #endregion

            #region Set Cell Types
            grid1.Column(CompanyFileCol).CellType = CellTypeEnum.TextBox;
            grid1.Column(IntegrateCol).CellType = CellTypeEnum.CheckBox;

            grid1.Column(CustBillingCol).CellType = CellTypeEnum.CheckBox;
            grid1.Column(CustShippingCol).CellType = CellTypeEnum.CheckBox;
            grid1.Column(VendorCol).CellType = CellTypeEnum.CheckBox;
            grid1.Column(EmployeeCol).CellType = CellTypeEnum.CheckBox;
            grid1.Column(OtherCol).CellType = CellTypeEnum.CheckBox;
            grid1.Column(CompanyFileCol).Locked = true;
            #endregion

            #region Widths
            grid1.Column(CompanyFileCol).Width = 245;
            grid1.Column(IntegrateCol).Width = 65;
            grid1.Column(CustBillingCol).Width = 100;
            grid1.Column(CustShippingCol).Width = 100;
            grid1.Column(VendorCol).Width = 65;
            grid1.Column(EmployeeCol).Width = 65;
            grid1.Column(OtherCol).Width = 65;
            grid1.Column(CompanyCol).Width = 100;
            grid1.Column(StoreCol).Width = 100;
            grid1.Column(CustomerCol).Width = 100;
            #endregion

            grid1.Column(0).Visible = false;

            // The row count is the two header rows plus one per file, so file i goes on row i + 2.
            int numRows = 2;
            grid1.Rows = companyFiles.Length + numRows;

            if (Logger.Verbose) Logger.LogFine("Loading company files into grid");
            Tell("Loading company file information");
            int row = numRows;
            for (int i = 0; i < companyFiles.Length; i++)
            {
                Sleep();
                // Only the company, store and customer cells become combo boxes; their entries are
                // filled by grid1_ComboDropDown when the list is opened.
                grid1.Cell(row, CompanyCol).CellType = CellTypeEnum.ComboBox;
                grid1.Cell(row, StoreCol).CellType = CellTypeEnum.ComboBox;
                grid1.Cell(row, CustomerCol).CellType = CellTypeEnum.ComboBox;

                //This is for formatting the company file path
                StringBuilder compPath = new StringBuilder();
                string companyFile = companyFiles[i];
                // Existence is checked again here because saved companies were added without a
                // check; a missing file turns its name red and shows the warning label with an
                // error icon.
                bool fileExists = File.Exists(companyFile);
                grid1.Cell(row, 0).Text = companyFile;
                // Keeps everything up to the second directory separator plus the part from the last
                // one, so "C:\Data\Books\Main\co.qbw" shows as "C:\Data\...\co.qbw". With a
                // single backslash, as in "C:\co.qbw", the first part is empty and the cell shows
                // "...\co.qbw".
                int start = companyFile.IndexOf(Path.DirectorySeparatorChar);
                start = companyFile.IndexOf(Path.DirectorySeparatorChar, start);
                int end = companyFile.IndexOf(Path.DirectorySeparatorChar, start) + 1;
                end = companyFile.IndexOf(Path.DirectorySeparatorChar, end) + 1;
                compPath.Append(companyFile.Substring(0, end));
                end = companyFile.LastIndexOf(Path.DirectorySeparatorChar);
                start = companyFile.LastIndexOf(Path.DirectorySeparatorChar, end);
                compPath.Append("...");
                compPath.Append(companyFile.Substring(start, companyFile.Length - start));
                if (!fileExists)
                {
                    errorProvider1.SetError(lblErrorMsg, "One or more integrated company files were not found at the path specified");
                    errorProvider1.SetIconAlignment(lblErrorMsg, ErrorIconAlignment.MiddleLeft);
                    grid1.Cell(row, CompanyFileCol).ForeColor = Color.Red;
                    lblErrorMsg.Visible = true;
                }

                grid1.Cell(row, CompanyFileCol).Text = compPath.ToString();
                // Checkbox cells use "1" for checked and "0" for unchecked; every list starts
                // checked, and only a saved company can clear one.
                grid1.Cell(row, CustBillingCol).Text = "1";
                grid1.Cell(row, CustShippingCol).Text = "1";
                grid1.Cell(row, VendorCol).Text = "1";
                grid1.Cell(row, EmployeeCol).Text = "1";
                grid1.Cell(row, OtherCol).Text = "1";

                if (JobControl.Settings.Companies.Values.Count > 0)
                {
                    if (Logger.Verbose) Logger.LogFine("Prefilling company file" + companyFile);
                    foreach (CompanySettings s in JobControl.Settings.Companies.Values)
                    {
                        Sleep();
                        // The comparison ignores case, so a saved path that differs only in letter
                        // case still matches.
                        if (String.Compare(s.CompanyFile, companyFiles[i], true) == 0)
                        {
                            grid1.Cell(row, IntegrateCol).Text = "1";

                            // Cells show the saved names with the ids in the "Name - id" form that
                            // getPk parses later.
                            long customer = s.CustomerInfo.PrimaryKey;
                            long store = s.Store.PrimaryKey;
                            long parentCompany = s.ParentCompany.PrimaryKey;

                            // A saved company, store or customer is kept only while the service
                            // still grants it. A missing company also drops its store and
                            // customer, and a missing store drops its customer. Each -1 is then
                            // replaced by the first key its dictionary enumerates, if it has one.
                            if (Companies.ContainsKey(parentCompany))
                            {
                                grid1.Cell(row, CompanyCol).Text = s.ParentCompany.Name + " - " + parentCompany.ToString();

                                if (Companies[parentCompany].Stores.ContainsKey(store))
                                {
                                    grid1.Cell(row, StoreCol).Text =
                                        s.Store.Name + " - " + store.ToString();

                                    if (Companies[parentCompany].Stores[store].
                                        Customers.ContainsKey(customer))
                                    {
                                        grid1.Cell(row, CustomerCol).Text =
                                            s.CustomerInfo.Name + " - " + customer.ToString();
                                    }
                                    else
                                    {
                                        customer = -1;
                                    }
                                }
                                else
                                {
                                    store = -1;
                                    customer = -1;
                                }
                            }
                            else
                            {
                                parentCompany = -1;
                                store = -1;
                                customer = -1;
                            }

                            // Example: saved company 7 is still granted but store 12 is not, so
                            // store and customer become -1. The company cell keeps 7, the store
                            // cell gets the first store key of company 7, and the customer cell
                            // gets the first customer of that store. A store with no customers
                            // leaves its cell empty, which the Integrate Books check then rejects.
                            if (parentCompany == -1)
                            {
                                IEnumerator enumerator =
                                    Companies.Keys.GetEnumerator();

                                if (enumerator.MoveNext())
                                {
                                    parentCompany = (long)enumerator.Current;

                                    grid1.Cell(row, CompanyCol).Text =
                                        Companies[parentCompany].Name + " - " + parentCompany.ToString();
                                }
                            }

                            // The parentCompany test keeps an empty Companies from being indexed
                            // with -1.
                            if (store == -1 && parentCompany != -1)
                            {
                                IEnumerator enumerator =
                                    Companies[parentCompany].
                                    Stores.Keys.GetEnumerator();

                                if (enumerator.MoveNext())
                                {
                                    store = (long)enumerator.Current;

                                    grid1.Cell(row, StoreCol).Text =
                                        Companies[parentCompany].Stores[store].
                                            Name + " - " + store.ToString();
                                }
                            }

                            if (customer == -1 && store != -1)
                            {
                                IEnumerator enumerator =
                                    Companies[parentCompany].Stores[store].Customers.Keys.
                                        GetEnumerator();

                                if (enumerator.MoveNext())
                                {
                                    customer = (long)enumerator.Current;

                                    grid1.Cell(row, CustomerCol).Text =
                                        Companies[parentCompany].Stores[store].
                                            Customers[customer].Name + " - " + customer.ToString();
                                }
                            }

                            // A saved company without a given list clears that box; the lists it
                            // has stay checked from the defaults set above.
                            if (!s.Lists.ContainsKey("Customer Billing"))
                            {
                                grid1.Cell(row, CustBillingCol).Text = "0";
                            }

                            if (!s.Lists.ContainsKey("Customer Shipping"))
                            {
                                grid1.Cell(row, CustShippingCol).Text = "0";
                            }

                            if (!s.Lists.ContainsKey("Vendor"))
                            {
                                grid1.Cell(row, VendorCol).Text = "0";
                            }

                            if (!s.Lists.ContainsKey("Employee"))
                            {
                                grid1.Cell(row, EmployeeCol).Text = "0";
                            }

                            if (!s.Lists.ContainsKey("Other"))
                            {
                                grid1.Cell(row, OtherCol).Text = "0";
                            }
                        }
                    }

                    if (Logger.Verbose) Logger.LogFine("Finished prefilling company file" + companyFile);
                }

                row++;
                Sleep();
            }

            if (Logger.Verbose) Logger.LogFine("Company files finished loading into grid");
            // DoneLoading runs only after every row is filled, so the grid stays hidden while it
            // is built.
            DoneLoading();
        }

        /// <summary>
        /// Column 0 holds the full path that the shortened display hides.
        /// </summary>
        private void grid_EnterRow(object Sender, FlexCell.Grid.EnterRowEventArgs e)
        {
            int row = e.Row;
            locationStatusLabel.Text = "Location: " + grid1.Cell(row, 0).Text;
        }

        /// <summary>
        /// Fills the shared combo with "Name - id" entries for the customers of the given store, in
        /// the dictionary's order; a company or store id not in Companies raises
        /// KeyNotFoundException.
        /// </summary>
        private void PopulateCustomerList(FlexCell.ComboBox cb, long company, long store)
        {
            if (Logger.Verbose)
            Logger.LogFine("Populating customer list");
            cb.AutoComplete = true;
            cb.DropDownFont = new System.Drawing.Font("Courier New", 9.0f);
            cb.SelectedIndex = -1; 

            foreach (long customerID in Companies[company].Stores[store].Customers.Keys)
            {
                cb.Items.Add(Companies[company].Stores[store].Customers[customerID].Name + " - " + customerID.ToString());
                Sleep(); 
            }
        }

        /// <summary>
        /// Same pattern as PopulateCustomerList, listing the stores of one company.
        /// </summary>
        private void PopulateStoreList(FlexCell.ComboBox cb, long company)
        {
            if (Logger.Verbose)
            Logger.LogFine("Populating store list");
            cb.AutoComplete = true;
            cb.DropDownFont = new System.Drawing.Font("Courier New", 9.0f); 
            cb.SelectedIndex = -1; 

            foreach (long storeID in Companies[company].Stores.Keys)
            {
                cb.Items.Add(Companies[company].Stores[storeID].Name + " - " + (storeID).ToString());
                Sleep(); 
            }
        }

        /// <summary>
        /// Lists every company in Companies, with no selection reset, unlike the store and customer
        /// lists.
        /// </summary>
        private void PopulateCompanyList(FlexCell.ComboBox cb)
        {
            if (Logger.Verbose)
            Logger.LogFine("Populating company list");
            cb.AutoComplete = true;
            cb.DropDownFont = new System.Drawing.Font("Courier New", 9.0f); 
            foreach (long companyID in Companies.Keys)
            {
                cb.Items.Add(Companies[companyID].Name + " - " + (companyID).ToString());
                Sleep(); 
            }
        }

        /// <summary>
        /// Signature used to run ConnectToFile through the delegate's BeginInvoke and EndInvoke,
        /// which puts the call on a thread-pool thread.
        /// </summary>
        private delegate string ConnectToFileHanlder(string str);

        /// <summary>
        /// Opens a QBFC session on fileName and returns the name of the file QuickBooks actually
        /// opened. The session, once begun, and the connection are closed in finally, also when
        /// opening fails, and exceptions reach the caller.
        /// </summary>
        private string ConnectToFile(string fileName)
        {
            Logger.LogFine("Connecting to file");

            var manager = new QBSessionManager();

            manager.QBAuthPreferences.PutAuthFlags(15);

            string actualFile = null;
            bool sessionBegun = false;
            try
            {
                manager.OpenConnection("YOUR_QB_APP_ID", "DAQI");
                Logger.LogFine("Connection open");

                manager.BeginSession(fileName, ENOpenMode.omDoNotCare);
                sessionBegun = true;
                Logger.LogFine("Session started");

                // CheckFile tests this name: null counts as not connected, and the user is asked
                // again.
                actualFile = manager.GetCurrentCompanyFileName();
                Logger.LogFine("Connected to " + actualFile);
            }
            finally
            {
                Logger.LogFine("Ending Session");
                if (sessionBegun) manager.EndSession();

                Logger.LogFine("Session Ended... closing connection.");
                manager.CloseConnection();

                Logger.LogFine("Connection closed");
            }

            Logger.LogFine("Returning " + actualFile);
            return actualFile;
        }

        /// <summary>
        /// Starts the newest installed QuickBooks edition on fileName, lets the user confirm
        /// through CheckFile, and adds a new CompanySettings under the lower-cased path when the
        /// check succeeds and the path is not saved yet. If any key along the History\Install path
        /// is missing, the chained OpenSubKey calls throw.
        /// </summary>
        private void DetectFile(string fileName)
        {
            if (Logger.Verbose)
            {
                Logger.LogFine("Detecting File " + fileName);
            }
            RegistryKey key = Registry.LocalMachine.OpenSubKey("Software").
                                OpenSubKey("Intuit").
                                OpenSubKey("QuickBooksCommon").
                                OpenSubKey("History").
                                OpenSubKey("Install");

            // The default path comes from the Install key itself; a subkey replaces it, along with
            // its flavor, only when its name parses to a larger number. Example: subkeys "9" and
            // "12" give the path and flavor of "12". With no subkeys, flavor stays null and the
            // default case applies.
            string[] subKeys = key.GetSubKeyNames();
            string path = (string)key.GetValue("path");
            string flavor = null;

            if (Logger.Verbose)
            {
                Logger.LogFine("Finding newest QuickBooks version");
            }
            ulong latest = 0;
            for (int i = 0; i < subKeys.Length; i++)
            {
                // ulong.Parse throws on a subkey name that is not a number, which ends DetectFile
                // before anything is started.
                ulong test = ulong.Parse(subKeys[i]);
                if (test > latest)
                {
                    latest = test;
                    RegistryKey tempKey = key.OpenSubKey(subKeys[i]);
                    path = (string)tempKey.GetValue("path");
                    flavor = (string)tempKey.GetValue("flavor");
                }
                Sleep();
            }
            if (Logger.Verbose) Logger.LogFine("Found " + path + " " + flavor);

            string exe;
            switch (flavor)
            {
                case "superpro":
                    if (Logger.Verbose) Logger.LogFine("superpro is supported");
                    // The path is joined directly to the program name, so the stored path must end
                    // with a directory separator.
                    exe = path + "QBW32PremierGeneric.exe";
                    break;
                case "pro":
                    if (Logger.Verbose) Logger.LogFine("pro is supported");
                    exe = path + "qbw32pro.exe";
                    break;
                case "bel":
                    if (Logger.Verbose) Logger.LogFine("bel (Enterprise) is supported");
                    exe = path + "QBW32Enterprise.exe";
                    break;
                case "atom":
                    if (Logger.Verbose) Logger.LogFine("atom (Simplestart) is supported");
                    exe = path + "QBW32simplestart.exe";
                    break;
                default:
                    exe = path + "qbw32.exe";
                    Logger.LogFine(flavor + " may not be supported, trying " + exe);
                    break;
            }

            Logger.LogFine("Using.. " + exe);
            // The file name is quoted so a path containing spaces reaches the program as one
            // argument; this method does not wait for the program.
            System.Diagnostics.Process.Start(exe, "\"" + fileName + "\"");

            // A declined check leaves the settings unchanged.
            if (!CheckFile(fileName))
            {
                Logger.LogFine("Failed check " + fileName);
                return;
            }

            // Keys are lower-cased paths, so the same file written with different letter case is
            // not added twice.
            if (Core.JobControl.Settings.Companies.ContainsKey(fileName.ToLower()))
                return;

            CompanySettings s = new CompanySettings(fileName);
            Core.JobControl.Settings.CompanyList.Add(fileName.ToLower(), s);
        }

        /// <summary>
        /// The key is lower-cased to match how DetectFile adds entries.
        /// </summary>
        private void RemoveFromSettings(string fileName)
        {
            if (Logger.Verbose)
            {
                Logger.LogFine("Removing file from settings" + fileName);
            }
            JobControl.Settings.CompanyList.Remove(fileName.ToLower());
        }

        /// <summary>
        /// Copies one grid row's choices into settings. It finds the row whose hidden path equals
        /// settings.CompanyFile, ignoring case, adds or removes each of the five address lists to
        /// match its checkbox, and sets the customer, store and company names and keys from the
        /// "Name - id" cells. A file with no row is left unchanged.
        /// </summary>
        private void SetOptions(CompanySettings settings)
        {
            // loop through all rows in the grid
            if (Logger.Verbose)
            {
                Logger.LogFine("Setting options for each row");
            }
            for (int row = 0; row < grid1.Rows; row++)
            {
                // find the company file in the grid.
                if (String.Compare(grid1.Cell(row, 0).Text, settings.CompanyFile, true) == 0)
                {
                    #region Update Settings File

                    // update lists based on whether or not the checkbox next to them are checked.
                    if (grid1.Cell(row, CustShippingCol).Text == "1")
                    {
                        // add the lists to the settings
                        if (!settings.Lists.ContainsKey("Customer Shipping"))
                        {
                            // A new list gets its defaults from CheckDefaults; a list already
                            // present keeps its settings as long as its box stays checked.
                            AddressListSettings shippingListSettings = new AddressListSettings(settings);
                            shippingListSettings.Name = "Customer Shipping";
                            shippingListSettings.CheckDefaults();
                            settings.Lists.Add(shippingListSettings.Name, shippingListSettings);
                        }
                    }
                    else
                    {
                        // remove the lists from the settings
                        if (settings.Lists.ContainsKey("Customer Shipping"))
                        {
                            settings.Lists.Remove("Customer Shipping");
                        }
                    }

                    if (grid1.Cell(row, CustBillingCol).Text == "1")
                    {
                        // add list to the settings if needed.
                        if (!settings.Lists.ContainsKey("Customer Billing"))
                        {
                            AddressListSettings listSettings = new AddressListSettings(settings);
                            listSettings.Name = "Customer Billing";
                            listSettings.CheckDefaults();
                            settings.Lists.Add("Customer Billing", listSettings);
                        }
                    }
                    else
                    {
                        // remove the list from the settings
                        if (settings.Lists.ContainsKey("Customer Billing"))
                        {
                            settings.Lists.Remove("Customer Billing");
                        }
                    }

                    if (grid1.Cell(row, EmployeeCol).Text == "1")
                    {
                        // add list to the settings if needed.
                        if (!settings.Lists.ContainsKey("Employee"))
                        {
                            AddressListSettings listSettings = new AddressListSettings(settings);
                            listSettings.Name = "Employee";
                            listSettings.CheckDefaults();
                            settings.Lists.Add("Employee", listSettings);
                        }
                    }
                    else
                    {
                        // remove the list from the settings
                        if (settings.Lists.ContainsKey("Employee"))
                        {
                            settings.Lists.Remove("Employee");
                        }
                    }

                    if (grid1.Cell(row, VendorCol).Text == "1")
                    {
                        // add list to the settings if needed.
                        if (!settings.Lists.ContainsKey("Vendor"))
                        {
                            AddressListSettings listSettings = new AddressListSettings(settings);
                            listSettings.Name = "Vendor";
                            listSettings.CheckDefaults();
                            settings.Lists.Add("Vendor", listSettings);
                        }
                    }
                    else
                    {
                        // remove the list from the settings
                        if (settings.Lists.ContainsKey("Vendor"))
                        {
                            settings.Lists.Remove("Vendor");
                        }
                    }

                    if (grid1.Cell(row, OtherCol).Text == "1")
                    {
                        // add list to the settings if needed.
                        if (!settings.Lists.ContainsKey("Other"))
                        {
                            AddressListSettings listSettings = new AddressListSettings(settings);
                            listSettings.Name = "Other";
                            listSettings.CheckDefaults();
                            settings.Lists.Add("Other", listSettings);
                        }
                    }
                    else
                    {
                        // remove the list from the settings
                        if (settings.Lists.ContainsKey("Other"))
                        {
                            settings.Lists.Remove("Other");
                        }
                    }

                    // update settings to match those chosen in the grid.
                    string temp = grid1.Cell(row, CustomerCol).Text;          
                    // Example: "Main Store - 42" gives the name "Main Store" and, through getPk,
                    // the key 42. For integrated rows, empty cells are already stopped by the
                    // check in nextButton_Click.
                    string val = temp.Substring(0, temp.LastIndexOf(" - "));
                    settings.CustomerInfo.Name = val;
                    settings.CustomerInfo.PrimaryKey = getPk(row, CustomerCol);

                    temp = grid1.Cell(row, StoreCol).Text;
                    val = temp.Substring(0, temp.LastIndexOf(" - "));
                    settings.Store.Name = val;
                    settings.Store.PrimaryKey = getPk(row, StoreCol);

                    temp = grid1.Cell(row, CompanyCol).Text;
                    val = temp.Substring(0, temp.LastIndexOf(" - "));
                    settings.ParentCompany.Name = val;
                    settings.ParentCompany.PrimaryKey = getPk(row, CompanyCol);
                    #endregion

                    // Stops at the first matching row.
                    return;
                }
                Sleep();
            }
            if (Logger.Verbose)
            {
                Logger.LogFine("Done setting options");
            }

        }

        /// <summary>
        /// Saves the dialog's choices. It refuses while a sync is running and requires company,
        /// store and customer on every integrated row. It then detects files not yet in the
        /// settings, removes unchecked ones, applies SetOptions to every saved company, saves, and
        /// closes with OK.
        /// </summary>
        private void nextButton_Click(object sender, EventArgs e)
        {
            if (JobControl.State != SynchState.Dead)
            {
                MessageBox.Show("You cannot change these settings while a sync is in progress.");
                return;
            }

            #region Validate Required Fields

            // Data rows start at 2, below the two header rows.
            for (int row = 2; row < grid1.Rows; row++)
            {
                if (grid1.Cell(row, IntegrateCol).Text == "1")
                {
                    if (grid1.Cell(row, StoreCol).Text == "" ||
                        grid1.Cell(row, CompanyCol).Text == "" ||
                        grid1.Cell(row, CustomerCol).Text == "")
                    {
                        MessageBox.Show("The fields (Company, Store, and Customer) are required for all integrated books.",
                                        "Required fields missing",
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Exclamation);
                        return;
                    }
                }
                Sleep();
            }
            #endregion

            if (Logger.Verbose) Logger.LogFine("Detecting selected files");
            for (int row = 2; row < grid1.Rows; row++)
            {
                if (grid1.Cell(row, IntegrateCol).Text.Equals("1"))
                {
                    string fileName = grid1.Cell(row, 0).Text;
                    // isNew means the file is not yet in the settings. Only such files go through
                    // DetectFile, which launches QuickBooks.
                    bool isNew = true;

                    if (JobControl.Settings.CompanyList.ContainsKey(fileName.ToLower()))
                        isNew = false;

                    // A new file whose check fails is never added, so SetOptions below skips it
                    // and it stays unintegrated.
                    if (isNew)
                        DetectFile(fileName);
                }
                else
                {
                    RemoveFromSettings(grid1.Cell(row, 0).Text);
                }
                Sleep();
            }

            // Runs after detection and removal, so SetOptions sees the files just added and not
            // the ones just removed.
            foreach (CompanySettings s in JobControl.Settings.Companies.Values)
            {
                SetOptions(s);
                Sleep();
            }

            JobControl.Settings.Save();

            // Setting DialogResult before Close gives the caller OK instead of the Cancel set in
            // the constructor.
            Hide();
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Delegate types used to queue worker calls onto the dialog's thread with BeginInvoke.
        /// </summary>
        private delegate void DefaultDelegate();
        private delegate void InitDelegate(String[] s);
        private delegate void TellMsg(String s);

        /// <summary>
        /// Starts ConnectToFile on a thread-pool thread and returns at once; EndConnectToFile
        /// completes it there, and EndInvoke rethrows any exception ConnectToFile raised.
        /// </summary>
        private void BeginConnectToFile(String str)
        {
            ConnectToFileHanlder handler = new ConnectToFileHanlder(ConnectToFile);
            handler.BeginInvoke(str, new AsyncCallback(EndConnectToFile), handler);
        }

        private void EndConnectToFile(IAsyncResult result)
        {
            ConnectToFileHanlder handler = (ConnectToFileHanlder)result.AsyncState;

            handler.EndInvoke(result);
        }

        /// <summary>
        /// Shows FileDetector and, on OK, opens a QBFC session on the file, returning true once
        /// QuickBooks reports an open file name. A null name asks again, and a COM error first
        /// shows a message and then asks again; both retries happen by this method calling itself.
        /// It returns false only when the user closes the prompt without OK.
        /// </summary>
        private bool CheckFile(string fileName)
        {
            if (Logger.Verbose)
            {
                Logger.LogFine("Checking file " + fileName);
            }
            FileDetector fileDetector = new FileDetector(fileName);

            if (fileDetector.ShowDialog() == DialogResult.OK)
            {
                var handler = new ConnectToFileHanlder(ConnectToFile);
                // Calling EndInvoke right after BeginInvoke waits for the pool thread, so
                // ConnectToFile runs off this thread while the caller still blocks; its exceptions
                // come back through EndInvoke.
                var asyncResult = handler.BeginInvoke(fileName, null, null);
                try
                {
                    if (handler.EndInvoke(asyncResult) == null)
                    {
                        return CheckFile(fileName);
                    }
                    return true;
                }
                catch (System.Runtime.InteropServices.COMException cmEx)
                {
                    /*
                     QB error codes:
                       0x8004041A  -2147220966  Logging in to The QuickBooks company file failed  
                       0x80040408  -2147220984  Couldn't locate QuickBooks. Please manually launch QuickBooks and then retry your operation   
                       0x8004040B  -2147220981  Couldn't locate QuickBooks running in multiple-user mode. Please manually launch QuickBooks in multiple-user mode and then retry your operation  
                       0x80040414  -2147220972  QuickBooks wants to be active. The operation timed out or it was cancelled  
                      */
                    Logger.LogFine("COMException has occured " + cmEx.Message);
                    int errCode = cmEx.ErrorCode;
                    // ToString("X") prints a negative int as its 32-bit two's-complement hex, so
                    // -2147220972 becomes "80040414", as in the table above.
                    if (errCode.ToString("X").Equals("80040414"))
                    {
                        Logger.LogFine(
                            "QuickBooks is locked in a modal state and cannot be accessed.  Please close any dialog boxes in QuickBooks and then continue");
                        // Once the form is disposed, messages are skipped but the retry below
                        // still happens.
                        if (!this.IsDisposed) {
                            MessageBox.Show(
                                        "QuickBooks is locked in a modal state and cannot be accessed.  Please close any dialog boxes in QuickBooks and then continue",
                                        "DAQI Cannot Connec to QuickBooks", MessageBoxButtons.OK,
                                        MessageBoxIcon.Error);
                        }
                    }
                    else {
                        if (!this.IsDisposed) MessageBox.Show(cmEx.Message, "DAQI Cannot Connect to QuickBooks");
                    }
                    return CheckFile(fileName);
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Cancel leaves the settings unsaved; OnClosing still waits for the worker before the form
        /// closes.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Hide();
            Close();
        }

        /// <summary>
        /// Lets other code see whether a detector dialog is open; the value is shared by every
        /// instance.
        /// </summary>
        public static bool DetectingFiles
        {
            get { return _detectingFiles; }
            set { _detectingFiles = value; }
        }

        private void CompanyFileDetector_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Cleared on every close, whether from OK, Cancel or a Close queued by the worker.
            _detectingFiles = false;
        }

        private Dictionary<long, Company> Companies
        {
            get { return _companies; }
            set { _companies = value; }
        }

        /// <summary>
        /// Runs after the user picks an entry. A new company resets the store to that company's
        /// first store and then falls through; a new store resets the customer to the store's first
        /// customer. An id not in Companies, such as -1 from an empty cell, raises
        /// KeyNotFoundException and clears the cell the user changed.
        /// </summary>
        private void grid1_ComboClick(object Sender, FlexCell.Grid.ComboClickEventArgs e)
        {
            int row = grid1.ActiveCell.Row;
            int col = grid1.ActiveCell.Col;

            try
            {
                // The company key is read before the switch; for a click in the customer column no
                // case matches and nothing changes.
                int company = getPk(row, CompanyCol);
                switch (col)
                {
                    case CompanyCol:
                    {
                        IEnumerator enumerator =
                                Companies[company].
                                Stores.Keys.GetEnumerator();

                        grid1.Cell(row, StoreCol).Text = "";
                        if (enumerator.MoveNext())
                        {
                            long store = (long)enumerator.Current;

                            grid1.Cell(row, StoreCol).Text =
                                Companies[company].Stores[store].
                                    Name + " - " + (store);
                        }
                    }
                    goto case StoreCol;
                    case StoreCol:
                    {
                        grid1.Cell(row, CustomerCol).Text = "";
                        IEnumerator enumerator =
                                Companies[company].
                                Stores.Keys.GetEnumerator();

                        // This first enumerator only checks that the company has any store; the
                        // store actually used is read back from the store cell, which the company
                        // case may just have rewritten.
                        if (enumerator.MoveNext())
                        {
                            long store = getPk(row, StoreCol);

                            enumerator =
                                Companies[company].Stores[store].Customers.Keys.
                                    GetEnumerator();

                            if (enumerator.MoveNext())
                            {
                                long customer = (long)enumerator.Current;

                                grid1.Cell(row, CustomerCol).Text =
                                    Companies[company].Stores[store].
                                        Customers[customer].Name + " - " + customer;
                            }
                        }
                        break;
                    }
                }
            }
            catch (KeyNotFoundException)
            {
                grid1.Cell(row, col).Text = "";
            }
        }

        /// <summary>
        /// Returns the number after the first " - " in a cell, so "Acme - 42" gives 42. Text
        /// without the separator, including an empty cell, splits into one piece and gives -1; a
        /// second piece that is not a whole number raises FormatException to the caller.
        /// </summary>
        private int getPk(int row, int column)
        {
            string[] deLim = { " - " };
            try
            {
                string tempText = grid1.Cell(row, column).Text;
                int pk = int.Parse(tempText.Split(deLim, StringSplitOptions.None)[1]);
                return pk;
            }
            catch (IndexOutOfRangeException)
            {
                return -1;
            }
            catch (ArgumentException)
            {
                return -1;
            }
        }

        /// <summary>
        /// Refills the shared combo for the cell being opened with all companies, the stores of the
        /// row's company, or the customers of its store. Store and customer lists need the company
        /// or store cell filled first; otherwise the user is told and the cell is cleared.
        /// </summary>
        private void grid1_ComboDropDown(object Sender, FlexCell.Grid.ComboDropDownEventArgs e)
        {
            FlexCell.ComboBox cb = grid1.ComboBox(0);
            cb.AutoComplete = true;
            cb.Locked = true;
            cb.Items.Clear();

            string storeText = grid1.Cell(e.Row, StoreCol).Text;
            string compText = grid1.Cell(e.Row, CompanyCol).Text;

            switch (e.Col)
            {
                case CompanyCol:
                    cb.DropDownWidth = 150;
                    PopulateCompanyList(cb);
                    break;
                case StoreCol:
                    cb.DropDownWidth = 150;
                    if (compText == string.Empty || compText == null)
                    {
                        MessageBox.Show("Please select a company before selecting a store.", "No company selected",
                                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                        grid1.Cell(e.Row, e.Col).Text = "";
                        return;
                    }
                    // getPk gives -1 for text without " - ", and PopulateStoreList then looks up
                    // that key in Companies.
                    PopulateStoreList(cb, getPk(e.Row, CompanyCol));
                    break;
                case CustomerCol:
                    cb.DropDownWidth = 300;
                    if (storeText == string.Empty || storeText == null)
                    {
                        MessageBox.Show("Please select a store before selecting a customer.", "No store selected",
                                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                        grid1.Cell(e.Row, e.Col).Text = "";
                        return;
                    }
                    
                    PopulateCustomerList(cb, getPk(e.Row, CompanyCol), getPk(e.Row, StoreCol));
                    break;
            }
        }

        /// <summary>
        /// Shows the wait label, hides the grid and disables Integrate Books until DoneLoading
        /// runs, then starts Initialize on an STA background thread, which does not keep the
        /// process alive on its own.
        /// </summary>
        private void CompanyFileDetector_Load(object sender, EventArgs e)
        {
            canceling = false;
            loading.Visible = true;
            grid1.Visible = false;
            nextButton.Enabled = false;
            Cursor = Cursors.AppStarting;

            _workerThread = new Thread(Initialize);

            _workerThread.SetApartmentState(ApartmentState.STA);
            _workerThread.Name = "CompanyFileDetector Worker Thread";
            _workerThread.IsBackground = true;
            _workerThread.Start();
        }

        /// <summary>
        /// Runs on the dialog's thread. It hides the form at once, sets canceling so the worker
        /// stops at its next check, and waits for the worker with Sleep(200), which keeps pumping
        /// messages so work the worker queued with BeginInvoke can still run meanwhile.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            // Hide the form.
            Hide();
            // Request the thread to stop.
            canceling = true;

            Logger.LogFine("PrepClosing");
            while (_workerThread != null && _workerThread.IsAlive)
            {
                // Each pass counts 200 ms spent inside DoEvents before IsAlive is checked again.
                Sleep(200);
            }

            Logger.LogFine("Worker Stopped");
            Logger.LogFine("Closing");

            base.OnClosing(e);
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start("http://talmeria.com/TalmeRia%20for%20QuickBooks%20End%20User%20Guide.v1.4.11.pdf");
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                // Without a program to open web pages with (Mono with no browser) the start fails
                // and nothing opens.
                Logger.LogException(ex);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CompanyFileDetector));
            this.label1 = new System.Windows.Forms.Label();
            this.nextButton = new System.Windows.Forms.Button();
            this.grid1 = new FlexCell.Grid();
            this.button1 = new System.Windows.Forms.Button();
            this.loading = new System.Windows.Forms.Label();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.lblErrorMsg = new System.Windows.Forms.Label();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.locationStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(488, 169);
            this.label1.TabIndex = 0;
            this.label1.Text = resources.GetString("label1.Text");
            // 
            // nextButton
            // 
            this.nextButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.nextButton.Location = new System.Drawing.Point(900, 558);
            this.nextButton.Name = "nextButton";
            this.nextButton.Size = new System.Drawing.Size(104, 23);
            this.nextButton.TabIndex = 3;
            this.nextButton.Text = "&Integrate Books";
            this.nextButton.UseVisualStyleBackColor = true;
            this.nextButton.Click += new System.EventHandler(this.nextButton_Click);
            // 
            // grid1
            // 
            this.grid1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grid1.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(241)))), ((int)(((byte)(245)))), ((int)(((byte)(250)))));
            this.grid1.BorderStyle = FlexCell.BorderStyleEnum.FixedSingle;
            this.grid1.CheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("grid1.CheckedImage")));
            this.grid1.Cols = 11;
            this.grid1.DisplayFocusRect = false;
            this.grid1.FixedRows = 2;
            this.grid1.FrozenRows = 2;
            this.grid1.Location = new System.Drawing.Point(12, 194);
            this.grid1.MultiSelect = false;
            this.grid1.Name = "grid1";
            this.grid1.Size = new System.Drawing.Size(992, 345);
            this.grid1.TabIndex = 4;
            this.grid1.TopRow = 4;
            this.grid1.UncheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("grid1.UncheckedImage")));
            this.grid1.ComboClick += new FlexCell.Grid.ComboClickEventHandler(this.grid1_ComboClick);
            this.grid1.ComboDropDown += new FlexCell.Grid.ComboDropDownEventHandler(this.grid1_ComboDropDown);
            // 
            // button1
            // 
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button1.Location = new System.Drawing.Point(790, 558);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(104, 23);
            this.button1.TabIndex = 5;
            this.button1.Text = "&Cancel";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // loading
            // 
            this.loading.AutoSize = true;
            this.loading.Location = new System.Drawing.Point(258, 300);
            this.loading.Name = "loading";
            this.loading.Size = new System.Drawing.Size(240, 13);
            this.loading.TabIndex = 6;
            this.loading.Text = "Please wait while data is loaded from TalmeRia...";
            // 
            // linkLabel1
            // 
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.Location = new System.Drawing.Point(9, 178);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(62, 13);
            this.linkLabel1.TabIndex = 7;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "Need help?";
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // lblErrorMsg
            // 
            this.lblErrorMsg.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblErrorMsg.AutoSize = true;
            this.lblErrorMsg.ForeColor = System.Drawing.Color.Red;
            this.errorProvider1.SetIconAlignment(this.lblErrorMsg, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.lblErrorMsg.Location = new System.Drawing.Point(649, 542);
            this.lblErrorMsg.Name = "lblErrorMsg";
            this.lblErrorMsg.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblErrorMsg.Size = new System.Drawing.Size(355, 13);
            this.lblErrorMsg.TabIndex = 8;
            this.lblErrorMsg.Text = "One or more integrated company files were not found at the path specified";
            this.lblErrorMsg.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.lblErrorMsg.Visible = false;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.locationStatusLabel});
            this.statusStrip1.Location = new System.Drawing.Point(0, 584);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(1016, 22);
            this.statusStrip1.TabIndex = 9;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // locationStatusLabel
            // 
            this.locationStatusLabel.BackColor = System.Drawing.Color.Transparent;
            this.locationStatusLabel.Name = "locationStatusLabel";
            this.locationStatusLabel.Size = new System.Drawing.Size(54, 17);
            this.locationStatusLabel.Text = "Location: ";
            this.locationStatusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // CompanyFileDetector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(237)))), ((int)(((byte)(240)))));
            this.ClientSize = new System.Drawing.Size(1016, 606);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.lblErrorMsg);
            this.Controls.Add(this.linkLabel1);
            this.Controls.Add(this.loading);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.grid1);
            this.Controls.Add(this.nextButton);
            this.Controls.Add(this.label1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "CompanyFileDetector";
            this.Text = "Company File Settings";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.CompanyFileDetector_FormClosed);
            this.Load += new System.EventHandler(this.CompanyFileDetector_Load);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
