/*
 * Drives the program's login dialog from a test thread. Each LogIn waits for the LoginForm, fills
 * it on the form's own thread, and waits until it closes, so two calls in a row answer a refused
 * login and then an accepted one. One test checks that a start with no stored login ends with the
 * user and password kept in the program's settings, RSA-encrypted with UserSettings' key
 * container. The other checks that Synchronizer.Login, run on its own thread, returns true only
 * after the service takes the password.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using TalmeRia.Gui;
using TalmeRia.Settings;
using TalmeRia.Tests.Service;
using TalmeRia.Util.Cryptography;
using Xunit;

namespace TalmeRia.Tests.Setup
{
    /// <summary>
    /// The login dialog as the program asks with it (Monitor.RequestValidation, also behind Preferences' "Password
    /// Settings..."), against the replacement service.
    /// </summary>
    [Collection("Server")]
    public class LoginTests
    {
        private readonly ServerFixture server;

        public LoginTests(ServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public void StartAsksForTheLoginStoresItEncryptedAndAsksAgainWhenTheServiceRefusesIt()
        {
            // Built without the fixture, so no user is logged in and the host is set by hand.
            // Starting the monitor then has to ask for the login.
            new ProgramEnvironment(null);
            TalmeRia.Webservices.Constants.Host = server.Host;
            TalmeRia.Core.Monitor monitor = Ui.StartMonitor(() =>
            {
                LogIn(ServerFixture.User, "wrong");
                LogIn(ServerFixture.User, ServerFixture.Password);
            });
            try
            {
                Assert.NotNull(monitor.LogManager);
                // The stored values are read back through base64 and RSA decryption, so a match
                // with the plain password shows that it was saved encrypted.
                Assert.Equal(ServerFixture.Password, Decrypt(Stored("Password")));
                Assert.Equal(ServerFixture.User, Decrypt(Stored("UserID")));
            }
            finally
            {
                Ui.Quit(monitor);
            }
        }

        [Fact]
        public void LoginAsksAgainUntilTheServiceTakesTheLogin()
        {
            new ProgramEnvironment(server);
            TalmeRia.Core.Monitor monitor = Ui.StartMonitor();
            try
            {
                // Synchronizer is looked up by its type name through reflection. Its Login runs on
                // a background thread because it blocks while the dialog waits for this thread to
                // answer.
                Type synchronizer = typeof(TalmeRia.Core.Monitor).Assembly.GetType("TalmeRia.Core.Synchronizer");
                object instance = Activator.CreateInstance(synchronizer);
                object loggedOn = null;
                new Thread(() => loggedOn = synchronizer.GetMethod("Login").Invoke(instance, new object[] { ServerFixture.Customer, ServerFixture.Store, ServerFixture.Company })) { IsBackground = true }.Start();
                LogIn(ServerFixture.User, "wrong");
                LogIn(ServerFixture.User, ServerFixture.Password);
                // loggedOn stays null until Login returns, and the bool it then holds must be
                // true.
                Ui.Until(() => loggedOn != null);
                Assert.True((bool)loggedOn);
            }
            finally
            {
                Ui.Quit(monitor);
            }
        }

        /// <summary>
        /// A value of the program's user settings (the internal Properties.Settings), as stored in user.config.
        /// </summary>
        private static string Stored(string name)
        {
            // Properties.Settings is reached through its static Default property by reflection,
            // and each value is read through the property of the given name.
            object settings = typeof(UserSettings).Assembly.GetType("TalmeRia.Properties.Settings").GetProperty("Default").GetValue(null);
            return (string)settings.GetType().GetProperty(name).GetValue(settings);
        }

        private static string Decrypt(string stored)
        {
            // Undoes how the program stores a login value: the base64 text is decoded, then
            // RSA-decrypted with UserSettings.KeyContainer.
            return Encryption.DecryptRSAString(Convert.FromBase64String(stored), UserSettings.KeyContainer);
        }

        private static void LogIn(string user, string password)
        {
            LoginForm login = Ui.WaitFor<LoginForm>();
            // The fields are filled and AcceptButton is clicked through Invoke, on the form's own
            // thread.
            login.Invoke(new MethodInvoker(() =>
            {
                Ui.Field<TextBox>(login, "txtUsername").Text = user;
                Ui.Field<TextBox>(login, "txtPassword").Text = password;
                ((Button)login.AcceptButton).PerformClick();
            }));
            // Waiting for disposal keeps the next LogIn from finding this same form again.
            Ui.Until(() => login.IsDisposed);
        }
    }
}
