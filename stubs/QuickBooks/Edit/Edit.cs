// Stands in for a user changing a record in QuickBooks (see ../edit.sh): it changes the record in
// the company file open in the QuickBooks stand-in, as QuickBooks does, and then, when a
// subscription for that kind of record is registered, calls the subscribed EventMonitor with the
// data event QuickBooks sends for the change.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security;
using System.Xml;
using Microsoft.Win32;

namespace QuickBooksEdit
{
    internal static class Edit
    {
        private static int Main(string[] args)
        {
            if (args.Length < 2 || args.Skip(1).Any(a => !a.Contains("=")))
            {
                Console.Error.WriteLine("usage: edit.sh <ListID or TxnID> <Element[/Element]>=<value>...");
                return 2;
            }
            string state = Path.Combine(Environment.GetEnvironmentVariable("QB_STATE_DIR") ?? "/tmp/quickbooks-standin", "open-company");
            string companyFile = File.Exists(state) ? File.ReadAllText(state).Trim() : "";
            if (companyFile == "")
            {
                Console.Error.WriteLine("QuickBooks has no company file open.");
                return 1;
            }
            XmlDocument data = new XmlDocument();
            data.Load(companyFile);
            XmlElement record = data.DocumentElement.ChildNodes.OfType<XmlElement>()
                .FirstOrDefault(r => r["ListID"]?.InnerText == args[0] || r["TxnID"]?.InnerText == args[0]);
            if (record == null)
            {
                Console.Error.WriteLine("No record " + args[0] + " in " + companyFile);
                return 1;
            }
            foreach (string change in args.Skip(1))
            {
                string[] path = change.Substring(0, change.IndexOf('=')).Split('/');
                string value = change.Substring(change.IndexOf('=') + 1);
                XmlElement field = record;
                foreach (string name in path)
                {
                    field = field[name] ?? (XmlElement)field.AppendChild(data.CreateElement(name));
                }
                if (value != "")
                {
                    field.InnerText = value;
                }
                else
                {
                    field.ParentNode.RemoveChild(field);
                }
            }
            long sequence;
            long.TryParse(record["EditSequence"]?.InnerText, out sequence);
            record["EditSequence"].InnerText = Math.Max(sequence + 1, DateTimeOffset.UtcNow.ToUnixTimeSeconds()).ToString();
            record["TimeModified"].InnerText = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz", CultureInfo.InvariantCulture);
            data.Save(companyFile);

            // CustomerRet is a Customer, InvoiceRet an Invoice, and so on.
            string kind = record.Name.Substring(0, record.Name.Length - 3);
            string events = null;
            using (RegistryKey subscriptions = Registry.CurrentUser.OpenSubKey("Software\\Intuit\\QuickBooks\\DataEventSubscriptions"))
            {
                events = subscriptions?.GetValue("EventMonitor.EventMonitor") as string;
            }
            if (events == null || !events.Split(' ').Contains(kind))
            {
                Console.WriteLine("Changed " + kind + " " + args[0] + "; no subscription for " + kind + " events.");
                return 0;
            }
            string side = record["ListID"] != null ? "List" : "Txn";
            string xml = "<?xml version=\"1.0\"?><?qbxml version=\"6.0\"?><QBXML><QBXMLEvents><DataEventList>"
                + "<" + side + "Event><" + side + "EventType>" + kind + "</" + side + "EventType><" + side + "EventOperation>Modify</" + side + "EventOperation>"
                + "<" + side + "ID>" + SecurityElement.Escape(args[0]) + "</" + side + "ID></" + side + "Event>"
                + "<CompanyFilePath>" + SecurityElement.Escape(companyFile) + "</CompanyFilePath></DataEventList></QBXMLEvents></QBXML>";
            // This stub calls EventMonitor.inform directly in this process, whereas QuickBooks
            // delivers a data event to the subscriber's registered callback through COM.
            new EventMonitor.EventMonitor().inform(xml);
            Console.WriteLine("Changed " + kind + " " + args[0] + "; sent the event to EventMonitor.");
            return 0;
        }
    }
}
