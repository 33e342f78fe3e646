/*
 * Keeps one cached proxy that sets up seven SOAP service clients and exposes them through
 * properties. Each client gets a WSE username token, a username-over-transport policy and a URL
 * whose host is replaced by the configured host. GetProxy reuses the cached proxy while the
 * username and password match, and otherwise disposes it and builds a new one. The clients and the
 * login callback live in static fields, so every instance and every caller shares them.
 * InvokeAndLogin runs a named service method, turns authentication, connection and database faults
 * into application exceptions, and retries after the stored login callback succeeds. Static label
 * tables for address record types and a property-merge helper support the callers that handle
 * returned records.
 */
using System;
using System.Net;
using System.IO;
using System.Web.Services.Protocols;
using System.Collections.Generic;
using System.Reflection;

using TalmeRia.Integration;
using Microsoft.Web.Services3;
using Microsoft.Web.Services3.Design;
using Microsoft.Web.Services3.Security;
using Microsoft.Web.Services3.Security.Tokens;
using System.Xml;
using TalmeRia.Security;
using TalmeRia.Logs;
using System.Runtime.Remoting.Messaging;
using TalmeRia.Webservices;

namespace TalmeRia.Webservices
{
    public class ServicesProxy
    {
        private string username;
        private string password;

        /// <summary>
        /// The clients are static, so building a new proxy replaces them for every holder of an
        /// older instance, and Dispose on any instance disposes the shared objects.
        /// </summary>
        private static CustaccessEFService _custaccess = null;
        private static UseraccessEFService _useraccess = null;
        private static UserEFService _user = null;
        private static ListdetailEFService _listDetail = null;
        private static PostMLService _postML = null;
        private static ListEFService _list = null;
        private static JobcontrolEFService _jobcontrol = null;
        /// <summary>
        /// Cache checked by GetProxy against the requested username and password.
        /// </summary>
        private static ServicesProxy currentProxy = null;

        /// <summary>
        /// Callback that InvokeAndLogin uses to ask for credentials. Every GetProxy call overwrites
        /// it, including with null.
        /// </summary>
        private static LoginRequestMethod Login = null;

        /// <summary>
        /// Reads and writes the shared Constants.Host, which the constructor splices into each
        /// client URL, so a change only affects proxies built afterwards.
        /// </summary>
        private string servicesHost
        {
            get { return TalmeRia.Webservices.Constants.Host; }
            set { TalmeRia.Webservices.Constants.Host = value; }
        }

        /// <summary>
        /// Gets the web services proxy
        /// </summary>
        /// <param name="username"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        public static ServicesProxy GetProxy(string username, string password)
        {
            // Passing null clears any callback stored by an earlier call, so later authentication
            // failures become LoginException instead of a prompt.
            return GetProxy(username, password, null);
        }

        /// <summary>
        /// Gets the web services proxy
        /// </summary>
        /// <param name="username"></param>
        /// <param name="password"></param>
        /// <param name="loginRequestMethod"></param>
        /// <returns></returns>
        public static ServicesProxy GetProxy(string username, string password, LoginRequestMethod loginRequestMethod)
        {
            // A second GetProxy("a", "b") returns the same instance; changing either value
            // rebuilds all seven clients.
            if (currentProxy == null || currentProxy.username != username || currentProxy.password != password)
            {
                if (currentProxy != null)
                {
                    // Dispose also sets currentProxy to null before the new instance is assigned
                    // below.
                    currentProxy.Dispose();
                }
                currentProxy = new ServicesProxy(username, password);
            }

            // Assigned even when the cached proxy is reused, so the most recent caller's callback
            // (or null) is the one InvokeAndLogin sees.
            Login = loginRequestMethod;

            return currentProxy;
        }

        /// <summary>
        /// Only reachable through GetProxy, so the cached instance stays the single owner of the
        /// static clients.
        /// </summary>
        private ServicesProxy(string username, string password)
        {
            Logger.LogVerbose("Creating webservices proxy with host " + servicesHost + " and user id " + username);
            this.username = username;
            this.password = password;
            CertificatePolicy certPolicy = new CertificatePolicy();

            // The password goes into the token as-is (SendPlainText), paired with the
            // username-over-transport assertion added to the policy below.
            UsernameToken token = new UsernameToken(username, password, PasswordOption.SendPlainText);

            // Starts from an empty assertion list, so the policy holds only the
            // username-over-transport assertion.
            Policy policy = new Policy(new PolicyAssertion[0]);
            policy.Assertions.Add(new UsernameOverTransportAssertion());

            NetworkCredential defaultCredential = new NetworkCredential(username, password);

            // Gathered so the credential, policy and URL steps below run once per client.
            List<WebServicesClientProtocol> protocols = new List<WebServicesClientProtocol>();

            // protocol instantiation    
            _postML = new PostMLWrapper();
            protocols.Add(_postML);

            _custaccess = new CustaccessEFWrapper();
            protocols.Add(_custaccess);

            _useraccess = new UseraccessEFWrapper();
            protocols.Add(_useraccess);

            _user = new UserEFWrapper();
            protocols.Add(_user);

            // The list-detail client is the keep-alive-disabled wrapper.
            _listDetail = new ListdetailWrapper();
            protocols.Add(_listDetail);

            _list = new ListEFWrapper();
            protocols.Add(_list);

            _jobcontrol = new JobcontrolEFWrapper();
            protocols.Add(_jobcontrol);

            // assign credentials
            Logger.LogVerbose("Setting credentials for each service type");
            foreach (WebServicesClientProtocol protocol in protocols)
            {
                // All clients share the same token and policy instances.
                protocol.SetClientCredential<UsernameToken>(token);
                protocol.SetPolicy(policy);

                string url = protocol.Url;
                // Without "://" IndexOf returns -1, so index becomes 2 and the first two
                // characters are treated as the scheme.
                int index = (url.IndexOf("://")) + 3;
                string first = url.Substring(0, index);
                url = url.Remove(0, index);

                int length = 0;
                // The remainder must contain a "/" after the host. Otherwise index is -1, length
                // exceeds the string and Substring throws ArgumentOutOfRangeException.
                index = url.IndexOf("/");
                length = url.Length - index;

                string last = url.Substring(index, length);
                protocol.Url = first + servicesHost + last;
            }

            Logger.LogVerbose("Credentials set");

            // initiliaze hint mappings
            InitializeHintMappings();
        }

        /// <summary>
        /// Reads the whole body as text and closes both the reader and the response in every case.
        /// Any exception while reading is swallowed and leads to the empty string below.
        /// </summary>
        private string GetResponseData(HttpWebResponse response)
        {
            StreamReader sr = null;
            try
            {
                sr = new StreamReader(response.GetResponseStream());
                return sr.ReadToEnd();
            }
            catch (Exception) { }
            finally
            {
                if (sr != null)
                {
                    sr.Close();
                }
                if (response != null)
                {
                    response.Close();
                }
            }

            // Reached only when reading threw.
            return "";
        }

        public void ShowResponseData(WebServicesClientProtocol service)
        {
        }

        /// <summary>
        /// Disposes each static client that exists and clears the cached proxy so the next GetProxy
        /// builds a new one. The fields keep their references, so the properties below still return
        /// the disposed clients until a new proxy is constructed.
        /// </summary>
        public void Dispose()
        {
            if (_custaccess != null)
            {
                _custaccess.Dispose();
            }
            if (_useraccess != null)
            {
                _useraccess.Dispose();
            }
            if (_user != null)
            {
                _user.Dispose();
            }
            if (_listDetail != null)
            {
                _listDetail.Dispose();
            }
            if (_postML != null)
            {
                _postML.Dispose();
            }
            if (_list != null)
            {
                _list.Dispose();
            }
            if (_list != null)
            {
                _list.Dispose();
            }
            if (_jobcontrol != null)
            {
                _jobcontrol.Dispose();
            }
            currentProxy = null;
        }

        /// <summary>
        /// These read the static fields, so after GetProxy rebuilds with new credentials, an older
        /// instance also returns the new clients.
        /// </summary>
        public CustaccessEFService CustomerAccess { get { return _custaccess; } }
        public UserEFService User { get { return _user; } }
        public UseraccessEFService UserAccess { get { return _useraccess; } }
        public ListdetailEFService ListDetail { get { return _listDetail; } }
        public PostMLService PostML { get { return _postML; } }
        public ListEFService List { get { return _list; } }
        public JobcontrolEFService Jobcontrol { get { return _jobcontrol; } }

        /// <summary>
        /// Picks the label table by the record's runtime type. Any other type, or null, yields
        /// null. The tables stay empty until a proxy has been constructed, because
        /// InitializeHintMappings runs only from the constructor.
        /// </summary>
        public static Dictionary<string, string> GetMappingFor(object record)
        {
            if (record is WsZip4Record)
            {
                return zip4Mapping;
            }
            else if (record is WsCitystateRecord)
            {
                return cityStateMapping;
            }
            else if (record is WsStateRecord)
            {
                return stateMapping;
            }
            else if (record is WsStatecityRecord)
            {
                return stateCityMapping;
            }
            else if (record is WsStatecitystreetRecord)
            {
                return stateCityStreetMapping;
            }

            return null;
        }

        /// <summary>
        /// Set before filling so the Add calls never run twice. A second Add of an existing key
        /// would throw ArgumentException.
        /// </summary>
        private static bool hasMapped = false;
        private static Dictionary<string, string> zip4Mapping = new Dictionary<string, string>();
        private static Dictionary<string, string> cityStateMapping = new Dictionary<string, string>();
        private static Dictionary<string, string> stateMapping = new Dictionary<string, string>();
        private static Dictionary<string, string> stateCityMapping = new Dictionary<string, string>();
        private static Dictionary<string, string> stateCityStreetMapping = new Dictionary<string, string>();
        /// <summary>
        /// Runs from every constructor, but only the first call fills the tables. Keys are
        /// lowercase field names, and one key can carry different labels in different tables;
        /// streetname is "Street Name" for ZIP+4 records and "Street" for state-city-street
        /// records.
        /// </summary>
        private static void InitializeHintMappings()
        {
            if (!hasMapped)
            {
                hasMapped = true;

                // if the fields match, we don't bother to list them

                // zip 4 body
                zip4Mapping.Add("addresssecondarylownum", "Address Secondary Low No.");
                zip4Mapping.Add("addresssecondaryhighnum", "Address Secondary High No.");
                zip4Mapping.Add("addresssecondaryabbr", "Address Secondary Abbreviation");
                zip4Mapping.Add("addressprimarylownum", "Address Primary Low No.");
                zip4Mapping.Add("addressprimaryhighnum", "Address Primary High No.");
                zip4Mapping.Add("streetpredirectionalabbr", "Street Pre-Directional Abbr");
                zip4Mapping.Add("streetname", "Street Name");
                zip4Mapping.Add("streetsuffixabbr", "Street Suffix Abbreviation");
                zip4Mapping.Add("streetpostdirectionalabbr", "Street Post-Directional Abbr");
                zip4Mapping.Add("zipcode", "ZIP Code");

                // city state body
                cityStateMapping.Add("citystatename", "City");
                cityStateMapping.Add("stateabbr", "State");
                cityStateMapping.Add("zipcode", "ZIP Code");

                // state body
                stateMapping.Add("stateid", "State");

                // state city body
                stateCityMapping.Add("city", "City");
                stateCityMapping.Add("state", "State");

                // state city street
                stateCityStreetMapping.Add("streetpredirectional", "Street Pre-Directional");
                stateCityStreetMapping.Add("streetname", "Street");
                stateCityStreetMapping.Add("streetpostdirectional", "Street Post-Directional");
                stateCityStreetMapping.Add("streetsuffix", "Street Suffix");
                stateCityStreetMapping.Add("city", "City");
                stateCityStreetMapping.Add("state", "State");
            }
        }

        /// <summary>
        /// Runs methodName through method and unwraps a TargetInvocationException so the service's
        /// own exception reaches the outer handlers. The loop repeats only after a successful login
        /// prompt or when a dropped connection is retried. Every other path returns the result or
        /// throws.
        /// </summary>
        internal static object[] InvokeAndLogin(InvokeService method, string methodName, params object[] parameters)
        {
            bool requestLoginAndRetry = false;
            // Counts every attempt, including retries after a login, so a login retry uses up part
            // of the three-attempt budget for closed-connection errors.
            int retries = 0;

            //do the service enquiry but keep coming back in a loop until the user clicks cancel - or logs in successfully for the first time
            do
            {
                requestLoginAndRetry = false;
                retries++;
                try
                {
                    try
                    {
                        return method.Invoke(methodName, parameters);
                    }
                    catch (System.Reflection.TargetInvocationException e)
                    {
                        // Throwing the inner exception here sends it to the outer catch clauses,
                        // so WebException and SOAP faults raised by the service are handled by
                        // type.
                        var dsex = e.InnerException;
                        if (dsex != null)
                            throw dsex;

                        //if our inner call threw something unrecongnised, rethrow the inner exception
                        throw;
                    }
                }
                catch (WebException e)
                {
                    // Authorization failure is recognised only by message text. A true result from
                    // Login retries the call; false or a missing callback ends in LoginException
                    // wrapping the WebException.
                    if (e.Message.Contains("401: Unauthorized"))
                    {
                        //we've failed to get a valid user login - ask the user if they want to go to talmeria to register now
                        if (Login != null)
                        {
                            //this call will either go and get an account for the user, or it will come back saying they can't get through
                            //people who have no account should click cancel on the webservices login dialog (ie: Login.Invoke() returns false) - 
                            //whereas people who have accounts but haven't
                            //specified them yet should log on and then click ok (ie: Login.Invoke() returns true)
                            if (Login.Invoke())
                            {
                                requestLoginAndRetry = true; //continue on and re-request the service - this time we should have a valid user account
                            }
                            else
                            {
                                var message = "A valid login is required to use TalmeRia Address Quality Service.  Please visit talmeria.example to register for an account.";

                                //our login request failed - rethrow that as an exception
                                requestLoginAndRetry = false;
                                throw new TalmeRia.Integration.LoginException(message, e);
                            }
                        }
                        else
                        {
                            throw new TalmeRia.Integration.LoginException(e.Message, e);
                        }
                    }
                    //this exception is known to happen quite a bit
                    else if (e.Message.Contains("The underlying connection was closed: An unexpected error occurred on a receive"))
                    {
                        //retry up to X times, then give up
                        if (retries < 3)
                        {
                            // With retries starting at 1, the first and second failures retry and
                            // the third is rethrown. One earlier login retry leaves only one more
                            // attempt.
                            requestLoginAndRetry = true;
                        }
                        else
                        {
                            throw;
                        }
                    }
                    else
                    {
                        throw;
                    }
                }
                catch (System.Web.Services.Protocols.SoapHeaderException e)
                {
                    //check if the error is from the database part of the webservice
                    if (e.Message.Contains("Address List Not Found! Listpk:"))
                    {
                        // The server's fault text is matched by substring to choose an application
                        // exception. SoapHeaderException is caught before SoapException because it
                        // derives from it, and C# rejects a catch whose type is already covered by
                        // an earlier catch.
                        throw new ListNotFoundException(e.Message, e);
                    }
                    else if (e.Message.Contains("javax.ejb.ObjectNotFoundException: "))
                    {
                        throw new ObjectNotFoundException(e.Message, e); 
                    }
                    //check for deadlock exceptions thrown by DB2
                    else if (e.Message.Contains("nested exception is: com.ibm.db2.jcc.a.SqlException: The current transaction has been rolled back because of a deadlock or timeout.  Reason code \"68\"") ||
                             e.Message.Contains("java.sql.SQLException: DB2 SQL error: SQLCODE: -911, SQLSTATE: 40001"))
                    {
                        // Either DB2 wording, the nested driver message or SQLCODE -911, maps to
                        // the same SqlDeadlockException. The caller decides whether to retry.
                        throw new TalmeRia.Integration.SqlDeadlockException("Deadlock occured on TalmeRia", e);
                    }
                    else if (e.Message.Contains("User is not currently logged into a customer"))
                    {
                        // Same prompt-and-retry handling as the HTTP 401 case, driven by the
                        // server's not-logged-in message.
                        if (Login != null)
                        {
                            if (Login.Invoke())
                            {
                                requestLoginAndRetry = true; //continue on and re-request the service - this time we should have a valid user account
                            }
                            else
                            {
                                var message = "A valid login is required to use TalmeRia Address Quality Service.  Please visit talmeria.example to register for an account.";
                                requestLoginAndRetry = false;
                                throw new TalmeRia.Integration.LoginException(message, e);
                            }
                        }
                        else
                        {
                            //this branch is only used by harness - shouldn't really happen anymore
                            throw new TalmeRia.Integration.LoginException(e.Message, e);
                        }
                    }
                    else
                    {
                        throw;
                    }
                }
                catch (System.Web.Services.Protocols.SoapException e)
                {
                    //test whether we have been trying to use the webservice without logging in a user
                    //if so, try to log in
                    if (e.Code != null && e.Code == new XmlQualifiedName("FailedAuthentication", "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd"))
                    {
                        // Only a WS-Security FailedAuthentication fault code leads here.
                        // XmlQualifiedName equality compares both the name and the namespace, so a
                        // FailedAuthentication fault in another namespace is rethrown unchanged.
                        if (Login != null)
                        {
                            if (Login.Invoke())
                            {
                                requestLoginAndRetry = true; //continue on and re-request the service - this time we should have a valid user account
                            }
                            else
                            {
                                var message = "A valid login is required to use TalmeRia Address Quality Service.  Please visit talmeria.example to register for an account.";
                                requestLoginAndRetry = false;
                                throw new TalmeRia.Integration.LoginException(message, e);
                            }
                        }
                        else
                        {
                            //this branch is only used by harness - shouldn't really happen anymore
                            throw new TalmeRia.Integration.LoginException(e.Message, e);
                        }
                    }
                    else
                    {
                        // Any other SOAP fault propagates with its original type.
                        throw;
                    }
                }
            } while (requestLoginAndRetry);

            // Each catch path either sets requestLoginAndRetry or throws, so the loop ends by
            // returning or throwing. This one-element array holding null is the fallback result.
            return new object[1];
        }

        /// <summary>
        /// Copies each readable and writable property of T from source to dest unless the source
        /// value is null, so nulls never overwrite existing data. A value-type property is boxed
        /// and never null, so an int of 0 is still copied. Properties are taken from the static
        /// type T, so ones that exist only on a subclass are skipped. An indexer would make
        /// GetValue throw, because no index arguments are passed.
        /// </summary>
        public static void MergeRecords<T>(T source, T dest)
        {
            foreach (var p in typeof(T).GetProperties())
            {
                if (p.CanRead && p.CanWrite)
                {
                    var srcValue = p.GetValue(source, null);
                    if (srcValue != null)
                        p.SetValue(dest, srcValue, null);
                }
            }
        }

    }
}
