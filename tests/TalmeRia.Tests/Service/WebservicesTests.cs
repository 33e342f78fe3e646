/*
 * Checks the generated web-service proxies from ServicesProxy against the shared test service. The
 * user must see exactly one store and one customer access, and get a 32-character encryption key
 * that is the same on every call. An uploaded list is then followed through its job records and
 * its export job. Last, its corrected address row is found by foreign id.
 */
using System;
using System.Linq;
using TalmeRia.Webservices;
using Xunit;

namespace TalmeRia.Tests.Service
{
    [Collection("Server")]
    public class WebservicesTests
    {
        private readonly ServerFixture server;

        public WebservicesTests(ServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public void UserSeesStoresCustomersAndStableKey()
        {
            ServicesProxy proxy = ServicesProxy.GetProxy(ServerFixture.User, ServerFixture.Password);
            WsUserRecord user = proxy.User.getWsCurrentUser();
            WsUseraccessRecord store = proxy.UserAccess.getWsLoginPVs(user).Single();
            // The store just found is set on the user before the customer access is asked for, so
            // that lookup runs for this store.
            user.storeid = store.storeid;
            WsCustaccessRecord customer = proxy.CustomerAccess.getWsCustAccessLoginPVs(user).Single();

            Assert.Equal(new long?[] { ServerFixture.Company, ServerFixture.Store, ServerFixture.Customer }, new[] { store.companyid, store.storeid, customer.customerid });
            // The key is fetched again and compared, so it must not change between calls.
            Assert.Equal(32, proxy.User.getCurrentUserWithEncryptionkey().encryptionkey.Length);
            Assert.Equal(proxy.User.getCurrentUserWithEncryptionkey().encryptionkey, proxy.User.getCurrentUserWithEncryptionkey().encryptionkey);
        }

        [Fact]
        public void UploadedListIsValidatedAndExported()
        {
            long listPk = server.UploadList();
            ServicesProxy proxy = ServicesProxy.GetProxy(ServerFixture.User, ServerFixture.Password);
            // Job records are found by the reference "Postal:" plus the list pk, and the same
            // probe record is reused after the export.
            JobcontrolRecord status = new JobcontrolRecord { reference = "Postal:" + listPk };

            Assert.Equal(134973, proxy.List.findEntity(new ListRecord { listpk = listPk }, "findByPrimaryKey").jobdefid);
            Assert.Equal(4402, proxy.Jobcontrol.findEntities(status, "findByReference").Single().statusid);
            Assert.NotNull(proxy.ListDetail.getMaxModified(listPk));
            Assert.False(proxy.Jobcontrol.isPrereq(new JobcontrolRecord { reference = status.reference, runsequence = 900 }));

            JobcontrolRecord export = proxy.Jobcontrol.runExportJob(listPk);
            Assert.NotNull(export.start);
            // The latest job is taken as the one with the highest runsequence, and after the
            // export it must carry job type 4301 and status 4402.
            JobcontrolRecord last = proxy.Jobcontrol.findEntities(status, "findByReference").OrderBy(j => j.runsequence).Last();
            Assert.Equal(new long?[] { 4301, 4402 }, new[] { last.jobtypeid, last.statusid });

            // customerid is a string in this record, hence Customer.ToString(). QB-1 is the
            // foreign id of the first row that UploadList sends.
            WsListdetailRecord detail = proxy.ListDetail.findEntityByForeignIdWs(new WsListdetailRecord { customerid = ServerFixture.Customer.ToString(), listpk = listPk, foreignid = "QB-1" });
            Assert.Equal("123 N MAIN ST", detail.deliveryaddressline1Answer);
            Assert.Equal("Y", detail.dpvconfirmationind);
        }
    }
}
