// Part of the stand-in for the TalmeRia service. The web application under /ds, as the integration library (TalmeRiaProxy) drives it: form login
// with a cookie session, store and customer switches, list upload, merge, export, download,
// presort, list statistics and documents. Problems are reported the way the library reads them: a
// <td id="message"> cell, or an error page with errorClass and errorStackTrace.
using System.IO.Compression;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace TalmeRiaServer;

public static class Pages
{
    sealed class Message(string text) : Exception(text);
    sealed class ServerError(string cls, string trace) : Exception(trace) { public readonly string Class = cls; }

    const string ListTable = "com.ds.ejbr.ListRecord";

    public static async Task Login(HttpContext c, State s)
    {
        var form = await c.Request.ReadFormAsync();
        User? user;
        lock (s) user = s.Authenticate(form["j_username"], form["j_password"]);
        if (user == null)
        {
            await Send(c, Html("login.html", "<p>Login Error: the user name or password is not valid.</p>" + LoginForm));
            return;
        }
        var id = Convert.ToHexString(RandomNumberGenerator.GetBytes(16));
        lock (s) s.Sessions[id] = new Session { User = user };
        c.Response.Cookies.Append("JSESSIONID", id, new CookieOptions { Path = "/ds", HttpOnly = true, Secure = true });
        await Send(c, Html("Welcome", "<p><a href=\"/ds/App/Main?task=LoginUser\">Continue</a></p>"));
    }

    const string LoginForm = "<form method=\"post\" action=\"/ds/j_security_check\"><input name=\"j_username\"/><input type=\"password\" name=\"j_password\"/></form>";

    public static async Task App(HttpContext c, State s, string page)
    {
        var body = new MemoryStream();
        await c.Request.Body.CopyToAsync(body);
        Session? session = null;
        lock (s)
            if (c.Request.Cookies.TryGetValue("JSESSIONID", out var id)) s.Sessions.TryGetValue(id!, out session);
        if (session == null)
        {
            await Send(c, Html("login.html", LoginForm));
            return;
        }
        object result;
        try
        {
            lock (s) result = Run(s, session, page + "." + c.Request.Query["task"], c.Request.Query, body.ToArray(), c.Request.ContentType);
        }
        catch (Message m)
        {
            result = Html("TalmeRia", Cell("message", m.Message));
        }
        catch (ServerError e)
        {
            result = Html("error", $"<p><strong id=\"errorClass\">class {Enc(e.Class)}</strong></p><pre id=\"errorStackTrace\">{Enc(e.Class + ": " + e.Message)}\n\tat com.ds.web.{Enc(page)}</pre>");
        }
        if (result is byte[] zip)
        {
            c.Response.ContentType = "zip";
            c.Response.Headers.ContentDisposition = "attachment; filename=export.zip";
            await c.Response.Body.WriteAsync(zip);
        }
        else await Send(c, (string)result);
    }

    static object Run(State s, Session se, string task, IQueryCollection q, byte[] body, string? contentType)
    {
        var u = se.User;
        long? Pk(string name) => long.TryParse(q[name], out var v) ? v : null;
        AddressList List(long? pk) => s.List(u, pk) ?? throw new Message("List Not Found: " + q["listPK"]);
        AddressList Selected() => s.List(u, se.ListPk) ?? throw new Message("No list has been selected.");
        switch (task)
        {
            case "Main.LoginUser":
                return Html("Main Menu", $"<p>{Enc(u.Name)}: <a href=\"/ds/App/User?task=ViewUser&amp;userPK={u.Pk}\">My Profile</a></p>");
            case "Main.LoginUserResults":
                var m = Regex.Match(q["login"].ToString(), @"^([SC]):(-?\d+)-(-?\d*)$");
                if (m.Success && m.Groups[1].Value == "S" && u.Stores.FirstOrDefault(x => x.Pk == long.Parse(m.Groups[3].Value) && x.CompanyPk == long.Parse(m.Groups[2].Value)) is { } st)
                    (se.Company, se.Store, se.Customer) = (st.CompanyPk, st.Pk, -1);
                else if (m.Success && m.Groups[1].Value == "C" && u.Customers.FirstOrDefault(x => x.Pk == long.Parse(m.Groups[2].Value) && (se.Store == -1 || x.StorePk == se.Store)) is { } cu)
                    (se.Store, se.Customer) = (cu.StorePk, cu.Pk);
                else throw new Message("You do not have access to " + q["login"] + ".");
                return Html("Main Menu", "<p>Store " + se.Store + ", customer " + se.Customer + "</p>");

            case "PostalJob.ImportUploadFile":
                (se.File, se.FileName, se.Zip, se.Map) = (null, null, null, -1);
                return Html("Upload File", "<form method=\"post\" enctype=\"multipart/form-data\"><input type=\"file\" name=\"file\"/></form>");
            case "PostalJob.ImportUploadFileResults":
                var zip = FilePart(body, contentType, "file");
                var entries = Unzip(zip);
                if (entries.Count == 0) throw new Message("Please select a file.");
                if (entries.Count > 1)
                {
                    se.Zip = zip;
                    return Html("Choose File To Import", string.Concat(entries.Select(e => "<p>" + Enc(e.Key) + "</p>")));
                }
                (se.FileName, se.File) = (entries.Keys.Single(), entries.Values.Single());
                return Html("Import Mapping", "<p>" + Enc(se.FileName) + "</p>");
            case "PostalJob.ImportZipFileChooserResults":
                var chosen = se.Zip == null ? null : Unzip(se.Zip).GetValueOrDefault(q["fileName"].ToString());
                if (chosen == null) throw new Message("Please select a file.");
                (se.FileName, se.File, se.Zip) = (q["fileName"].ToString(), chosen, null);
                return Html("Import Mapping", "<p>" + Enc(se.FileName) + "</p>");
            case "PostalJob.ImportMappingInfoResults":
                if (Pk("selection") != Ids.MapQuickBooks) throw new Message("Mapping " + q["selection"] + " was not found.");
                se.Map = Ids.MapQuickBooks;
                return Html("Review Mapping Summary", string.Concat(Addresses.QuickBooksMap.Select(kv => $"<p>{Enc(kv.Key)} = {kv.Value}</p>")));
            case "PostalJob.CreateJobsResults":
                if (se.File == null || se.Map == -1) throw new Message("Please select a file.");
                if (se.Customer == -1) throw new Message("User is not currently logged into a customer.");
                var list = new AddressList { Pk = s.NextPk(), CustomerId = se.Customer, Name = Path.GetFileNameWithoutExtension(se.FileName!), JobDefId = Ids.MapMaster, Created = DateTime.UtcNow };
                s.Lists[list.Pk] = list;
                s.Merge(list, s.Import(se.File), false);
                State.Finish(s.AddJob(list, Ids.Import, 10, "Import and Validation"), list.Rows.Count);
                (se.File, se.FileName, se.Map) = (null, null, -1);
                return Html("View List", Cell("message", "Import and Validation Job Has Been Created.") + $"<p><a href=\"/ds/App/List?task=ViewList&amp;listPK={list.Pk}\">{Enc(list.Name)}</a></p>");

            case "PostalJob.StartEpoch":
                // A new processing round: the jobs of the earlier rounds are closed.
                list = List(Pk("listPK"));
                foreach (var j in s.JobsOf(list.Pk)) (j.StatusId, j.Active) = (Ids.Closed, false);
                return ViewList(s, list);
            case "PostalJob.ImportMergeUpload":
                se.ListPk = List(Pk("listPK")).Pk;
                se.Merge = null;
                return Html("Upload File", "<form method=\"post\" enctype=\"multipart/form-data\"><input type=\"file\" name=\"file\"/></form>");
            case "PostalJob.ImportMergeUploadResults":
                Selected();
                se.Merge = s.Import(Unzip(FilePart(body, contentType, "file")).Values.First());
                return Html("Example of Import", "<table>" + string.Concat(se.Merge.Take(5).Select(r =>
                    $"<tr><td>{Enc(r["Foreignid"])}</td><td>{Enc(r["Deliveryaddressline1input"])}</td><td>{Enc(r["Lastlineinput"])}</td></tr>")) + "</table>");
            case "PostalJob.ImportMergeExampleResults":
                list = Selected();
                if (se.Merge == null) throw new Message("Please select a file.");
                s.Merge(list, se.Merge, q["purge"] == "purge");
                State.Finish(s.AddJob(list, Ids.Import, 10, q["runValidateJob"] == "False" ? "Merge" : "Merge and Validation"), se.Merge.Count);
                se.Merge = null;
                return Html("View List", Cell("message", "Merge and Validation Jobs have been created."));

            case "PostalJob.export":
                se.ListPk = List(Pk("listPK")).Pk;
                return Html("Export Options", "<p>Export " + se.ListPk + "</p>");
            case "PostalJob.exportResults":
                s.Export(Selected());
                return Html("Jobs Created", Cell("message", "Recalculate Postal Stats and Export Jobs have been created."));
            case "PostalJob.DownloadJob":
                list = List(Pk("listPK"));
                return s.JobsOf(list.Pk).LastOrDefault(j => j.Export != null && j.StatusId == Ids.Done)?.Export
                    ?? throw new Message("No finished export for list " + list.Pk + ".");

            case "PostalJob.SequenceResults":
                list = List(Pk("listPK"));
                list.Rows.Sort((a, b) => string.CompareOrdinal(a["Zipplus4answer"] + a["Deliveryaddressline1answer"], b["Zipplus4answer"] + b["Deliveryaddressline1answer"]));
                return Html("Sequence Results", "<p>" + list.Rows.Count + " records sequenced</p>");
            case "PostalJob.Presort":
                se.ListPk = List(Pk("listPK")).Pk;
                return Html("Presort", "<p>Presort " + se.ListPk + "</p>");
            case "PostalJob.PresortResults":
                list = Selected();
                if (!Regex.IsMatch(q["originZipCode"].ToString(), @"^\d{5}$")) throw new ServerError("java.lang.NumberFormatException", "For input string: \"" + q["originZipCode"] + "\"");
                if (!(Pk("maxPerContainer") > 0)) throw new ServerError("java.lang.IllegalArgumentException", "maxPerContainer must be positive");
                var pieces = list.Rows.Where(r => q["goodAddressesOnly"] != "True" || r["Dpvconfirmationind"] == "Y").ToList();
                var containers = pieces.GroupBy(r => r["Zipplus4answer"].PadRight(3)[..3]).Sum(g => (g.Count() + Pk("maxPerContainer")!.Value - 1) / Pk("maxPerContainer")!.Value);
                State.Finish(s.AddJob(list, Ids.Presort, 50, "Presort"), pieces.Count);
                return Html("Presort Results", Cell("message", $"Presort Job Has Been Created: {pieces.Count} pieces in {containers} containers."));

            case "List.ViewList":
                return ViewList(s, s.List(u, Pk("listPK")) ?? throw new ServerError("javax.ejb.ObjectNotFoundException", "No ListRecord found for listpk " + q["listPK"]));

            case "Document.CreateCombinedDocument":
                Related(s, u, q["relatedTableName"], q["relatedRecordID"]);
                (se.DocTable, se.Doc, se.DocCallback) = (q["relatedTableName"], null, q["callBackURL"]);
                return Html("Create Document", "<form method=\"post\" enctype=\"multipart/form-data\"><input type=\"file\" name=\"document\"/></form>");
            case "Document.CreateResultsCombinedDocument":
                if (se.DocTable == null) throw new Message("No related record has been selected.");
                se.Doc = FilePart(body, contentType, "document");
                se.DocName = Regex.Match(Encoding.UTF8.GetString(body, 0, Math.Min(body.Length, 1024)), "filename=\"([^\"]*)\"").Groups[1].Value;
                return Html("Create Document Master", "<p>" + Enc(se.DocName) + "</p>");
            case "DocumentMaster.CreateResultsCombinedDocumentMaster":
                if (se.Doc == null) throw new Message("Please select a file.");
                Related(s, u, q["relatedTableName"], q["relatedRecordID"]);
                var doc = new Document { Id = s.NextPk(), TypeId = Pk("documentTypeID") ?? 0, FileName = q["fileName"].ToString(), Table = q["tableName"].ToString(), Data = se.Doc, Notes = WebUtility.UrlDecode(Encoding.ASCII.GetString(body)), Callback = se.DocCallback ?? "" };
                doc.Masters.Add((q["relatedTableName"].ToString(), q["relatedRecordID"].ToString()));
                s.Documents[doc.Id] = doc;
                (se.Doc, se.DocTable) = (null, null);
                return DocumentPage(doc);
            case "DocumentMaster.CreateResultsDocumentMaster":
                doc = s.Documents.GetValueOrDefault(Pk("documentID") ?? 0) ?? throw new ServerError("javax.ejb.ObjectNotFoundException", "No Document found for documentID " + q["documentID"]);
                Related(s, u, q["relatedTableName"], q["relatedRecordID"]);
                doc.Masters.Add((q["relatedTableName"].ToString(), q["relatedRecordID"].ToString()));
                return DocumentPage(doc);
        }
        throw new ServerError("java.lang.IllegalArgumentException", "Unknown task " + task);
    }

    static string ViewList(State s, AddressList l)
    {
        int dpv = l.Rows.Count(r => r["Dpvconfirmationind"] == "Y");
        int corrected = l.Rows.Count(r => r["Deliveryaddressline1answer"] != r["Deliveryaddressline1input"].Trim() || r["Zipplus4answer"] != r["Zipcodeinput"] + (r["Zip4addoninput"] == "" ? "" : "-" + r["Zip4addoninput"]));
        var job = s.JobsOf(l.Pk).LastOrDefault(j => j.StatusId != Ids.Closed);
        var status = job == null ? "Imported" : Ids.Desc(job.TypeId) + " " + Ids.Desc(job.StatusId);
        string Stat(string label, string value) => $"<tr><td>{label}</td><td><strong>{value}</strong></td></tr>";
        return Html("View List", $"<h1>{Enc(l.Name)}</h1><img id=\"status\" alt=\"{Enc(status)}\" title=\"{Enc(status)}\" src=\"/ds/images/status.gif\"/><table>"
            + Stat("Total Records Submitted", l.Rows.Count.ToString()) + Stat("Total Records Processed", l.Rows.Count.ToString()) + Stat("Total DPV", dpv.ToString())
            + Stat("Accuracy", (l.Rows.Count == 0 ? 0 : 100.0 * dpv / l.Rows.Count).ToString("0.0", System.Globalization.CultureInfo.InvariantCulture) + "%")
            + Stat("Corrected", corrected.ToString()) + "</table>");
    }

    static string DocumentPage(Document d) =>
        Html("View Document Master", $"<p><a href=\"/ds/App/Document?task=ViewDocument&amp;documentID={d.Id}\">{Enc(d.FileName)}</a> ({d.Data.Length} bytes, {d.Masters.Count} records)</p><p>{Enc(d.Notes)}</p><p>{Enc(d.Callback)}</p>");

    static void Related(State s, User u, string? table, string? id)
    {
        if (table == ListTable && s.List(u, long.TryParse(id, out var pk) ? pk : null) == null)
            throw new ServerError("javax.ejb.ObjectNotFoundException", "No ListRecord found for listpk " + id);
    }

    /// The content of the named part of a multipart body. The library ends its body with the
    /// boundary line but without the closing "--", so the part ends at the next boundary line.
    static byte[] FilePart(byte[] body, string? contentType, string name)
    {
        var boundary = Encoding.ASCII.GetBytes("--" + Regex.Match(contentType ?? "", "boundary=\"?([^\";]+)").Groups[1].Value);
        var span = body.AsSpan();
        for (int at = span.IndexOf(boundary); at >= 0 && boundary.Length > 2;)
        {
            int headEnd = span[at..].IndexOf("\r\n\r\n"u8);
            if (headEnd < 0) break;
            int start = at + headEnd + 4, end = span[start..].IndexOf([.. "\r\n"u8, .. boundary]);
            if (end < 0) break;
            if (Encoding.UTF8.GetString(span[at..(at + headEnd)]).Contains("name=\"" + name + "\"")) return span[start..(start + end)].ToArray();
            at = start + end + 2;
        }
        throw new Message("Please select a file.");
    }

    static Dictionary<string, byte[]> Unzip(byte[] zip)
    {
        try
        {
            using var a = new ZipArchive(new MemoryStream(zip));
            return a.Entries.Where(e => !e.FullName.EndsWith('/')).ToDictionary(e => e.FullName, e => { var m = new MemoryStream(); using (var z = e.Open()) z.CopyTo(m); return m.ToArray(); });
        }
        catch (InvalidDataException e)
        {
            throw new Message("The file is not a zip archive: " + e.Message);
        }
    }

    static string Cell(string id, string text) => $"<table><tr><td id=\"{id}\">{Enc(text)}&nbsp;</td></tr></table>";

    static string Enc(string? s) => WebUtility.HtmlEncode(s ?? "");

    static string Html(string title, string body) => $"<html><head><title>{title}</title></head><body>{body}</body></html>";

    static Task Send(HttpContext c, string html)
    {
        c.Response.ContentType = "text/html; charset=utf-8";
        return c.Response.WriteAsync(html);
    }
}
