// Part of the stand-in for the TalmeRia service. The replacement service's data, held in memory: the user, the companies, stores and customers the
// user may use, address lists with their records, job-control records, documents and web sessions.
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;

namespace TalmeRiaServer;

public sealed record Company(long Pk, string Name);
public sealed record Store(long Pk, long CompanyPk, string Name);
public sealed record Customer(long Pk, long StorePk, string Name);

public sealed class User
{
    public string Name = "", Password = "";
    public long Pk;
    public sbyte[] Key = Array.Empty<sbyte>();
    public List<Company> Companies = new();
    public List<Store> Stores = new();
    public List<Customer> Customers = new();
}

public sealed class AddressList
{
    public long Pk, CustomerId;
    public long? JobDefId;
    public string Name = "";
    public DateTime Created;
    public List<Row> Rows = new();
}

public sealed class Job
{
    public long Pk, TypeId, StatusId, CustomerId, StoreId, Records;
    public string Reference = "", Name = "", Message = "";
    public int RunSequence, Percent;
    public bool Active = true;
    public DateTime Start, End;
    public byte[]? Export;
}

public sealed class Document
{
    public long Id, TypeId;
    public string FileName = "", Table = "", Notes = "", Callback = "";
    public byte[] Data = Array.Empty<byte>();
    public List<(string Table, string Record)> Masters = new();
}

public sealed class Session
{
    public User User = null!;
    public long Company = -1, Store = -1, Customer = -1, Map = -1;
    public long? ListPk;
    public string? FileName;
    public byte[]? File, Zip;
    public List<Row>? Merge;
    public string? DocTable, DocName, DocCallback;
    public byte[]? Doc;
}

/// Job type and status ids the program interprets (see Synchronizer and UpdateJob).
public static class Ids
{
    public const long Import = 4300, Export = 4301, Presort = 4305, Delete = 4310;
    public const long Running = 4400, Done = 4402, Error = 4403, Closed = 4406;
    public const long MapQuickBooks = 82207, MapMaster = 134973;
    public static string Desc(long id) => id switch {
        Import => "Import and Validation", Export => "Export", Presort => "Presort", Delete => "Delete List",
        Running => "Running", Done => "Finished", Error => "Error", Closed => "Closed", _ => id.ToString() };
}

public sealed class State
{
    public readonly Dictionary<string, User> Users = new();
    public readonly Dictionary<long, AddressList> Lists = new();
    public readonly List<Job> Jobs = new();
    public readonly Dictionary<long, Document> Documents = new();
    public readonly Dictionary<string, Session> Sessions = new();
    long next = 5000;

    public State(string user, string password)
    {
        // The user pk and file-encryption key are derived from the name, so they stay the same
        // across restarts.
        var hash = SHA256.HashData(Encoding.UTF8.GetBytes("talmeria-user:" + user));
        var u = new User { Name = user, Password = password, Pk = 1000 + BitConverter.ToUInt16(hash, 0) % 9000,
            Key = SHA256.HashData(Encoding.UTF8.GetBytes("talmeria-file-key:" + user)).Select(b => (sbyte)b).ToArray() };
        u.Companies.Add(new Company(1, "TalmeRia Test Company"));
        u.Stores.Add(new Store(2, 1, "Main Store"));
        u.Customers.Add(new Customer(3, 2, user + " Customer"));
        Users[user] = u;
    }

    public long NextPk() => ++next;

    public User? Authenticate(string? name, string? password) =>
        name != null && Users.TryGetValue(name, out var u) && u.Password == password ? u : null;

    /// The list when the user may use its customer, else null.
    public AddressList? List(User u, long? pk) =>
        pk != null && Lists.TryGetValue(pk.Value, out var l) && u.Customers.Any(c => c.Pk == l.CustomerId) ? l : null;

    public IEnumerable<Job> JobsOf(long listPk) => Jobs.Where(j => j.Reference == "Postal:" + listPk);

    public Job AddJob(AddressList l, long type, int runSequence, string name)
    {
        var store = Users.Values.SelectMany(u => u.Customers).First(c => c.Pk == l.CustomerId).StorePk;
        var j = new Job { Pk = NextPk(), Reference = "Postal:" + l.Pk, TypeId = type, RunSequence = runSequence, Name = name + ": " + l.Name,
            StatusId = Ids.Running, Start = DateTime.UtcNow, CustomerId = l.CustomerId, StoreId = store };
        Jobs.Add(j);
        return j;
    }

    public static void Finish(Job j, long records)
    {
        j.StatusId = Ids.Done; j.Percent = 100; j.Records = records; j.End = DateTime.UtcNow;
    }

    /// Reads the rows of a CSV file through an import map; each row gets a record pk.
    public List<Row> Import(byte[] csv)
    {
        var lines = Addresses.ReadCsv(new StreamReader(new MemoryStream(csv), Encoding.UTF8).ReadToEnd());
        var rows = new List<Row>();
        if (lines.Count == 0) return rows;
        var header = lines[0];
        foreach (var line in lines.Skip(1))
        {
            var r = new Row { Pk = NextPk() };
            for (int i = 0; i < header.Length && i < line.Length; i++)
                if (Addresses.QuickBooksMap.TryGetValue(header[i].Trim(), out var field)) r[field] = line[i];
            rows.Add(r);
        }
        return rows;
    }

    /// Adds the rows to the list, replacing rows with the same foreign id, and validates them. Rows
    /// whose answers change get a new Modified time.
    public void Merge(AddressList l, List<Row> rows, bool purge)
    {
        if (purge) l.Rows.RemoveAll(o => !rows.Any(r => r["Foreignid"] == o["Foreignid"]));
        foreach (var r in rows)
        {
            var old = l.Rows.FindIndex(o => o["Foreignid"] != "" && o["Foreignid"] == r["Foreignid"]);
            if (old >= 0) { r.Pk = l.Rows[old].Pk; r.Modified = l.Rows[old].Modified; foreach (var a in l.Rows[old].F.Where(f => f.Key.EndsWith("answer"))) r[a.Key] = a.Value; }
            r["Listpk"] = l.Pk.ToString();
            if (Addresses.Correct(r) || old < 0) r.Modified = DateTime.UtcNow;
            if (old >= 0) l.Rows[old] = r; else l.Rows.Add(r);
        }
    }

    /// Runs an export of the list: a finished export job holding the zip the program downloads.
    public Job Export(AddressList l)
    {
        var j = AddJob(l, Ids.Export, 900, "Export");
        var zip = new MemoryStream();
        using (var a = new ZipArchive(zip, ZipArchiveMode.Create, true))
        using (var w = new StreamWriter(a.CreateEntry("export-response.txt").Open(), new UTF8Encoding(false)))
            w.Write(Addresses.WriteCsv(l.Rows));
        j.Export = zip.ToArray();
        Finish(j, l.Rows.Count);
        return j;
    }
}
