// Stands in for QuickBooks' QBFC 6 interop (Interop.QBFC6): carries out the requests against a company file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;

namespace Interop.QBFC6
{
    /// <summary>
    /// A company file is an XML file whose root element holds the records in qbXML form:
    /// CustomerRet, VendorRet, EmployeeRet, OtherNameRet (keyed by ListID) and transactions such as
    /// InvoiceRet or BillRet (keyed by TxnID). Each message set reads the file, carries out its
    /// requests in order, and writes the file back when one of them changed it.
    /// </summary>
    internal static class CompanyFile
    {
        private const string NameLists = "CustomerRet|VendorRet|EmployeeRet|OtherNameRet";
        private static readonly object FileLock = new object();

        internal static MsgSetResponse Run(string path, List<Node> requests, Dictionary<string, Queue<string>> iterators)
        {
            lock (FileLock)
            {
                XmlDocument data = new XmlDocument();
                data.Load(path);
                XmlDocument answer = new XmlDocument();
                answer.LoadXml("<?xml version=\"1.0\" ?><QBXML><QBXMLMsgsRs /></QBXML>");
                bool changed = false;
                foreach (Node request in requests)
                {
                    XmlElement rq = request.Element;
                    string kind = rq.Name.Substring(0, rq.Name.Length - 2);
                    XmlElement rs = (XmlElement)answer.DocumentElement.FirstChild.AppendChild(answer.CreateElement(kind + "Rs"));
                    rs.SetAttribute("requestID", request.RequestID.ToString());
                    if (kind == "HostQuery")
                    {
                        Host(rs);
                    }
                    else if (kind.EndsWith("Query"))
                    {
                        Query(data, rq, rs, kind.Substring(0, kind.Length - 5), iterators);
                    }
                    else
                    {
                        changed |= kind.EndsWith("Add") ? Add(data, rq, rs, kind.Substring(0, kind.Length - 3))
                            : kind.EndsWith("Mod") ? Mod(data, rq, rs, kind.Substring(0, kind.Length - 3))
                            : Delete(data, rq, rs);
                    }
                }
                if (changed)
                {
                    data.Save(path);
                }
                return new MsgSetResponse(answer);
            }
        }

        /// <summary>
        /// The host query always answers with these fixed product, version and country values in
        /// this stub, unlike QuickBooks, which reports the product and version that are actually
        /// running.
        /// </summary>
        private static void Host(XmlElement rs)
        {
            Status(rs, 0, "Status OK");
            XmlElement host = (XmlElement)rs.AppendChild(rs.OwnerDocument.CreateElement("HostRet"));
            Set(host, "ProductName", "QuickBooks Pro (stand-in)");
            Set(host, "MajorVersion", "17");
            Set(host, "MinorVersion", "0");
            Set(host, "Country", "US");
        }

        /// <summary>
        /// By ID: every record asked for, 500 when one is missing. Otherwise the active records
        /// that pass FromModifiedDate and FromName (both inclusive), sorted by Name, at most
        /// MaxReturned of them. itStart keeps the IDs of all of them for itContinue, which ignores
        /// the filters. No record gives 1, metaData only gives just retCount.
        /// </summary>
        private static void Query(XmlDocument data, XmlElement rq, XmlElement rs, string type, Dictionary<string, Queue<string>> iterators)
        {
            string key = NameLists.Split('|').Contains(type + "Ret") ? "ListID" : "TxnID";
            List<string> ids = rq.SelectNodes(key).Cast<XmlElement>().Select(id => id.InnerText).ToList();
            int max = rq["MaxReturned"] == null ? int.MaxValue : int.Parse(Text(rq, "MaxReturned"));
            string iterator = Text(rq, "iterator");
            string missing = ids.FirstOrDefault(id => Find(data, type, key, id) == null);
            // This stub ignores ToModifiedDate, ActiveStatus and OwnerID in a query request.
            // QuickBooks uses ToModifiedDate as an upper bound on TimeModified.
            IEnumerable<XmlElement> found = ids.Count > 0 ? ids.Select(id => Find(data, type, key, id)).Where(ret => ret != null)
                : Records(data, type + "Ret").Where(ret => Text(ret, "IsActive") != "false"
                    && (rq["FromModifiedDate"] == null || Time(Text(ret, "TimeModified")) >= Time(Text(rq, "FromModifiedDate")))
                    && (rq["FromName"] == null || string.Compare(Text(ret, "Name"), Text(rq, "FromName"), StringComparison.OrdinalIgnoreCase) >= 0))
                    .OrderBy(ret => Text(ret, "Name"), StringComparer.OrdinalIgnoreCase);
            if (iterator == "itStart" || iterator == "itContinue")
            {
                string iteratorID = iterator == "itStart" ? "{" + Guid.NewGuid().ToString().ToUpper() + "}" : Text(rq, "iteratorID");
                if (iterator == "itStart")
                {
                    iterators[iteratorID] = new Queue<string>(found.Select(ret => Text(ret, key)));
                }
                Queue<string> rest;
                iterators.TryGetValue(iteratorID, out rest);
                List<XmlElement> page = new List<XmlElement>();
                while (rest != null && rest.Count > 0 && page.Count < max)
                {
                    page.Add(Find(data, type, key, rest.Dequeue()));
                }
                found = page.Where(ret => ret != null);
                rs.SetAttribute("iteratorRemainingCount", rest == null ? "0" : rest.Count.ToString());
                rs.SetAttribute("iteratorID", iteratorID);
            }
            List<XmlElement> rets = found.Take(max).ToList();
            if (missing != null)
            {
                Status(rs, 500, "The query request has not been fully completed. There was a required element (\"" + missing
                    + "\") that could not be found in QuickBooks.");
            }
            else if (rets.Count == 0)
            {
                Status(rs, 1, "A query request did not find a matching object in QuickBooks");
            }
            else
            {
                Status(rs, 0, "Status OK");
            }
            rs.SetAttribute("retCount", rets.Count.ToString());
            if (Text(rq, "metaData") == "mdMetaDataOnly")
            {
                return;
            }
            HashSet<string> include = new HashSet<string>(rq.SelectNodes("IncludeRetElement").Cast<XmlElement>().Select(e => e.InnerText));
            foreach (XmlElement ret in rets)
            {
                XmlElement copy = (XmlElement)rs.AppendChild(rs.OwnerDocument.ImportNode(ret, true));
                foreach (XmlElement field in copy.ChildNodes.OfType<XmlElement>().Where(f => include.Count > 0 && !include.Contains(f.Name)).ToList())
                {
                    copy.RemoveChild(field);
                }
            }
        }

        /// <summary>
        /// Names are unique over the four name lists, ignoring case. An employee's name is made of
        /// the first, middle and last names. As in QuickBooks Pro, the four lists hold at most
        /// 14,500 names together (3180 beyond).
        /// </summary>
        private static bool Add(XmlDocument data, XmlElement rq, XmlElement rs, string type)
        {
            string name = Text(rq, "Name") ?? string.Join(" ", new[] { "FirstName", "MiddleName", "LastName" }
                .Select(part => Text(rq, part)).Where(part => !string.IsNullOrEmpty(part)));
            if (Records(data, NameLists).Any(ret => string.Compare(Text(ret, "Name"), name, true) == 0))
            {
                Status(rs, 3100, "The name \"" + name + "\" of the list element is already in use.");
                return false;
            }
            if (Records(data, NameLists).Count() >= 14500)
            {
                Status(rs, 3180, "There was an error when saving a " + type + " list, element \"" + name + "\". QuickBooks error message: The list has reached its limit of 14,500 names.");
                return false;
            }
            long last = Records(data, NameLists).Select(ret => Convert.ToInt64(Text(ret, "ListID").Split('-')[0], 16)).DefaultIfEmpty(0x80000000).Max();
            XmlElement added = (XmlElement)data.DocumentElement.AppendChild(data.CreateElement(type + "Ret"));
            Set(added, "ListID", (last + 1).ToString("X8") + "-" + DateTimeOffset.UtcNow.ToUnixTimeSeconds());
            Set(added, "TimeCreated", Now());
            Touch(added);
            Set(added, "Name", name);
            Set(added, "FullName", name);
            Set(added, "IsActive", "true");
            Merge(added, rq);
            Status(rs, 0, "Status OK");
            rs.AppendChild(rs.OwnerDocument.ImportNode(added, true));
            return true;
        }

        /// <summary>
        /// Changes only the fields the request sets; "" clears a field. The EditSequence sent must
        /// be the record's current one (3200 otherwise); the record then gets a new one.
        /// </summary>
        private static bool Mod(XmlDocument data, XmlElement rq, XmlElement rs, string type)
        {
            string key = rq["ListID"] != null ? "ListID" : "TxnID";
            XmlElement ret = Find(data, type, key, Text(rq, key));
            if (ret == null)
            {
                Status(rs, 3000, "The given object ID \"" + Text(rq, key) + "\" in the field \"" + key + "\" is invalid.");
                return false;
            }
            if (Text(ret, "EditSequence") != Text(rq, "EditSequence"))
            {
                Status(rs, 3200, "The provided edit sequence \"" + Text(rq, "EditSequence") + "\" is out-of-date.");
                return false;
            }
            Merge(ret, rq, key, "EditSequence");
            Touch(ret);
            Status(rs, 0, "Status OK");
            rs.AppendChild(rs.OwnerDocument.ImportNode(ret, true));
            return true;
        }

        private static bool Delete(XmlDocument data, XmlElement rq, XmlElement rs)
        {
            // ldtCustomer names the CustomerRet records, and so on.
            XmlElement ret = Find(data, Text(rq, "ListDelType").Substring(3), "ListID", Text(rq, "ListID"));
            if (ret == null)
            {
                Status(rs, 3000, "The given object ID \"" + Text(rq, "ListID") + "\" in the field \"ListID\" is invalid.");
                return false;
            }
            // This stub removes the record even when transactions refer to it, and the response
            // carries no details of the deleted element. QuickBooks refuses to delete a name that
            // is in use, and it reports the deleted element in a successful response.
            data.DocumentElement.RemoveChild(ret);
            Status(rs, 0, "Status OK");
            return true;
        }

        /// <summary>
        /// Copies the values of a request into a record, an address field by field. A value of ""
        /// removes the field, and an address left empty goes too.
        /// </summary>
        private static void Merge(XmlElement record, XmlElement values, params string[] skip)
        {
            foreach (XmlElement value in values.ChildNodes.Cast<XmlElement>().Where(v => !skip.Contains(v.Name)))
            {
                XmlElement old = record[value.Name];
                if (value.FirstChild is XmlElement)
                {
                    XmlElement part = old ?? (XmlElement)record.AppendChild(record.OwnerDocument.CreateElement(value.Name));
                    Merge(part, value);
                    if (!part.HasChildNodes)
                    {
                        record.RemoveChild(part);
                    }
                }
                else if (value.InnerText != "")
                {
                    Set(record, value.Name, value.InnerText);
                }
                else if (old != null)
                {
                    record.RemoveChild(old);
                }
            }
        }

        private static void Touch(XmlElement record)
        {
            long sequence;
            long.TryParse(Text(record, "EditSequence"), out sequence);
            Set(record, "EditSequence", Math.Max(sequence + 1, DateTimeOffset.UtcNow.ToUnixTimeSeconds()).ToString());
            Set(record, "TimeModified", Now());
        }

        private static void Status(XmlElement rs, int code, string message)
        {
            rs.SetAttribute("statusCode", code.ToString());
            rs.SetAttribute("statusSeverity", code == 0 || code == 1 ? "Info" : code == 500 ? "Warn" : "Error");
            rs.SetAttribute("statusMessage", message);
        }

        internal static void Set(XmlElement parent, string name, string value) =>
            (parent[name] ?? (XmlElement)parent.AppendChild(parent.OwnerDocument.CreateElement(name))).InnerText = value;

        private static string Text(XmlElement parent, string name) => parent[name]?.InnerText;

        private static IEnumerable<XmlElement> Records(XmlDocument data, string names) => data.DocumentElement.SelectNodes(names).Cast<XmlElement>();

        private static XmlElement Find(XmlDocument data, string type, string key, string id) =>
            Records(data, type + "Ret").FirstOrDefault(ret => Text(ret, key) == id);

        private static DateTime Time(string text) => DateTime.Parse(text, CultureInfo.InvariantCulture);

        private static string Now() => DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz", CultureInfo.InvariantCulture);
    }
}
