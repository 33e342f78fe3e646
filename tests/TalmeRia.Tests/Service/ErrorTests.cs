/*
 * Checks how the service's refusals reach the program's two clients. A bad password shows up as a
 * SOAP authentication fault on the generated web-service proxies and as a LoginException from
 * TalmeRiaProxy. An unknown list pk becomes a not-found exception on both. A server error page
 * becomes a TalmeRiaException that carries the service's error text. All tests share the
 * ServerFixture of the "Server" collection, so the lists uploaded here stay on that one service
 * for the whole run.
 */
using System.Web.Services.Protocols;
using TalmeRia.Integration;
using TalmeRia.Webservices;
using Xunit;

namespace TalmeRia.Tests.Service
{
    /// <summary>
    /// The service's refusals, in the forms the program and the library react to.
    /// </summary>
    [Collection("Server")]
    public class ErrorTests
    {
        /// <summary>
        /// Used as a pk that the service holds no list for.
        /// </summary>
        private const long MissingList = 1;

        private readonly ServerFixture server;

        public ErrorTests(ServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public void WrongPasswordIsRefused()
        {
            ServicesProxy proxy = ServicesProxy.GetProxy(ServerFixture.User, "wrong");
            try
            {
                // The SOAP client reports the rejected credentials as a header fault, and the test
                // checks that fault's code name.
                SoapHeaderException fault = Assert.Throws<SoapHeaderException>(() => proxy.User.getCurrentUserWithEncryptionkey());
                Assert.Equal("FailedAuthentication", fault.Code.Name);
            }
            finally
            {
                // Disposed in finally, so the proxy is released even when the assertion above
                // throws.
                proxy.Dispose();
            }
            // TalmeRiaProxy reports the same refusal as a LoginException instead of a SOAP fault.
            Assert.Throws<LoginException>(() => server.Proxy().SetLogOn(ServerFixture.User, "wrong", -1, -1, -1));
        }

        [Fact]
        public void MissingListIsReported()
        {
            ServicesProxy proxy = ServicesProxy.GetProxy(ServerFixture.User, ServerFixture.Password);
            Assert.Throws<ObjectNotFoundException>(() => proxy.List.findEntity(new ListRecord { listpk = MissingList }, "findByPrimaryKey"));
            Assert.Throws<ListNotFoundException>(() => proxy.ListDetail.getMaxModified(MissingList));
            // Epoch and GetStatistics report the missing list the same way as the ListDetail SOAP
            // call above.
            Assert.Throws<ListNotFoundException>(() => server.Proxy().Epoch(ServerFixture.User, ServerFixture.Password, ServerFixture.Customer, ServerFixture.Store, ServerFixture.Company, MissingList));
            Assert.Throws<ListNotFoundException>(() => server.Proxy().GetStatistics(ServerFixture.User, ServerFixture.Password, ServerFixture.Customer, ServerFixture.Store, ServerFixture.Company, MissingList));
        }

        [Fact]
        public void ServerErrorPageBecomesTalmeRiaException()
        {
            long listPk = server.UploadList();
            // "not a zip" goes where the presort data is expected, so the service fails with an
            // error page, and the proxy puts that page's text into the exception message.
            TalmeRiaException error = Assert.Throws<TalmeRiaException>(() => server.Proxy().Presort(ServerFixture.User, ServerFixture.Password,
                ServerFixture.Customer, ServerFixture.Store, ServerFixture.Company, listPk, "not a zip", 1, 1, 100));
            Assert.StartsWith("class java.lang.NumberFormatException", error.Message);
        }
    }
}
