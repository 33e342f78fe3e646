// Stands in for the TalmeRia address-quality engine (USPS address correction and DPV confirmation).
// It computes the answer columns from the inputs by plain rules: trim, upper-case, standard USPS
// abbreviations of street suffixes, directions and unit designators, city/state/ZIP split from the
// last line, ZIP+4 left as given. DPV is marked "Y" when a house number, city, state and ZIP exist.
using System.Text;
using System.Text.RegularExpressions;

namespace TalmeRiaServer;

public sealed class Row
{
    public long Pk;
    public DateTime Modified;
    public Dictionary<string, string> F = new(StringComparer.OrdinalIgnoreCase);
    public string this[string key] { get => F.TryGetValue(key, out var v) ? v : ""; set => F[key] = value ?? ""; }
}

public static class Addresses
{
    /// Columns of the export file, the ones the program's BatchReader requires.
    public static readonly string[] ExportColumns = {
        "Listpk", "Foreignid", "Userdata", "Userdata2", "Userdata3", "Userdata4", "Userdata5", "Userdata6", "Userdata7", "Userdata8",
        "Firmorrecipientinput", "Unparsednameinput", "Firstnameinput", "Middlenameinput", "Lastnameinput",
        "Deliveryaddressline1input", "Deliveryaddressline2input", "Lastlineinput", "Citynameinput", "Statecodeinput", "Zipcodeinput", "Zip4addoninput",
        "Firmnameanswer", "Deliveryaddressline1answer", "Deliveryaddressline2answer", "Citynameanswer", "Statecodeanswer", "Zipplus4answer",
        "Dpvconfirmationind", "Dpvfootnote1", "Dpvfootnote2", "Dpvfootnote3", "Zipclasstype", "Nameinputparsedyn", "Modified" };

    /// Import map 82207: the columns of the program's upload file onto the list's input fields.
    public static readonly Dictionary<string, string> QuickBooksMap = new(StringComparer.OrdinalIgnoreCase) {
        ["DeliveryLine1"] = "Deliveryaddressline1input", ["DeliveryLine2"] = "Deliveryaddressline2input", ["Lastline"] = "Lastlineinput",
        ["Building Or Firm"] = "Firmorrecipientinput", ["Unparsed Name"] = "Unparsednameinput", ["Foreign Id"] = "Foreignid",
        ["Userdata 1"] = "Userdata", ["Userdata 2"] = "Userdata2", ["Userdata 3"] = "Userdata3", ["Userdata 4"] = "Userdata4",
        ["Userdata 5"] = "Userdata5", ["Userdata 6"] = "Userdata6", ["Userdata 7"] = "Userdata7", ["Userdata 8"] = "Userdata8",
        ["First"] = "Firstnameinput", ["Middle"] = "Middlenameinput", ["Last"] = "Lastnameinput" };

    static readonly Dictionary<string, string> Suffixes = Pairs("ALLEY ALY AVENUE AVE BOULEVARD BLVD CIRCLE CIR COURT CT COVE CV CRESCENT CRES DRIVE DR EXPRESSWAY EXPY " +
        "FREEWAY FWY HIGHWAY HWY LANE LN LOOP LOOP PARKWAY PKWY PLACE PL PLAZA PLZ POINT PT ROAD RD SQUARE SQ STREET ST TERRACE TER TRAIL TRL WAY WAY");
    static readonly Dictionary<string, string> Directions = Pairs("NORTH N SOUTH S EAST E WEST W NORTHEAST NE NORTHWEST NW SOUTHEAST SE SOUTHWEST SW");
    static readonly Dictionary<string, string> Units = Pairs("APARTMENT APT BUILDING BLDG DEPARTMENT DEPT FLOOR FL ROOM RM SUITE STE UNIT UNIT");

    static Dictionary<string, string> Pairs(string s)
    {
        var w = s.Split(' ');
        var d = new Dictionary<string, string>();
        for (int i = 0; i < w.Length; i += 2) d[w[i]] = w[i + 1];
        return d;
    }

    /// Fills the input parts and the answer columns of a row from its inputs; returns true when an
    /// answer differs from the one the row had.
    public static bool Correct(Row r)
    {
        var before = string.Join("|", ExportColumns.Where(c => c.EndsWith("answer")).Select(c => r[c]));
        var m = Regex.Match(Clean(r["Lastlineinput"]), @"^(.*?)[ ,]*\b([A-Z]{2})\s+(\d{5})(?:-?(\d{4}))?$");
        if (m.Success)
        {
            r["Citynameinput"] = m.Groups[1].Value; r["Statecodeinput"] = m.Groups[2].Value;
            r["Zipcodeinput"] = m.Groups[3].Value; r["Zip4addoninput"] = m.Groups[4].Value;
        }
        else r["Citynameinput"] = Clean(r["Lastlineinput"]);
        r["Deliveryaddressline1answer"] = Street(r["Deliveryaddressline1input"]);
        r["Deliveryaddressline2answer"] = Street(r["Deliveryaddressline2input"]);
        r["Citynameanswer"] = r["Citynameinput"];
        r["Statecodeanswer"] = r["Statecodeinput"];
        r["Zipplus4answer"] = r["Zip4addoninput"] == "" ? r["Zipcodeinput"] : r["Zipcodeinput"] + "-" + r["Zip4addoninput"];
        r["Firmnameanswer"] = Clean(r["Firmorrecipientinput"]);
        bool confirmed = Regex.IsMatch(r["Deliveryaddressline1answer"], @"^(\d+\w* \w|PO BOX \d)") && m.Success;
        r["Dpvconfirmationind"] = confirmed ? "Y" : "N";
        // AA and A1 are the USPS footnotes for matched and not matched to the ZIP+4 file. This
        // stub picks between them only from its own confirmed flag and never fills Dpvfootnote2 or
        // Dpvfootnote3.
        r["Dpvfootnote1"] = confirmed ? "AA" : "A1";
        r["Zipclasstype"] = r["Deliveryaddressline1answer"].StartsWith("PO BOX") ? "P" : "";
        r["Nameinputparsedyn"] = r["Firstnameinput"] + r["Lastnameinput"] != "" ? "Y" : "";
        return before != string.Join("|", ExportColumns.Where(c => c.EndsWith("answer")).Select(c => r[c]));
    }

    static string Clean(string s) => Regex.Replace(s.Trim().ToUpperInvariant().Replace(".", ""), @"\s+", " ");

    static string Street(string line)
    {
        var w = Regex.Replace(Clean(line), @"^P ?O ?BOX\b", "PO BOX").Replace(",", " ").Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length > 0 && w[0] == "PO") return string.Join(" ", w);
        int unit = Array.FindIndex(w, x => Units.ContainsKey(x) || Units.ContainsValue(x) || x == "#");
        int end = unit < 0 ? w.Length : unit;
        bool post = end > 3 && Directions.ContainsKey(w[end - 1]);
        int suffix = post ? end - 2 : end - 1;
        for (int i = 0; i < w.Length; i++)
        {
            if (Units.TryGetValue(w[i], out var u)) w[i] = u;
            else if (i == suffix && i > 1 && Suffixes.TryGetValue(w[i], out var s)) w[i] = s;
            else if (((i == 1 && end > 3) || (post && i == end - 1)) && Directions.TryGetValue(w[i], out var d)) w[i] = d;
        }
        return string.Join(" ", w);
    }

    public static List<string[]> ReadCsv(string text)
    {
        var rows = new List<string[]>();
        var row = new List<string>();
        var cell = new StringBuilder();
        bool quoted = false;
        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            if (quoted)
            {
                if (c != '"') cell.Append(c);
                else if (i + 1 < text.Length && text[i + 1] == '"') { cell.Append('"'); i++; }
                else quoted = false;
            }
            else if (c == '"') quoted = true;
            else if (c == ',') { row.Add(cell.ToString()); cell.Clear(); }
            else if (c == '\n' || c == '\r')
            {
                if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
                row.Add(cell.ToString()); cell.Clear();
                if (row.Count > 1 || row[0] != "") rows.Add(row.ToArray());
                row.Clear();
            }
            else cell.Append(c);
        }
        if (cell.Length > 0 || row.Count > 0) { row.Add(cell.ToString()); rows.Add(row.ToArray()); }
        return rows;
    }

    public static string WriteCsv(IEnumerable<Row> rows)
    {
        var sb = new StringBuilder();
        void Line(IEnumerable<string> cells) => sb.Append(string.Join(",", cells.Select(c => "\"" + c.Replace("\"", "\"\"") + "\""))).Append("\r\n");
        Line(ExportColumns);
        foreach (var r in rows)
            Line(ExportColumns.Select(c => c == "Modified" ? r.Modified.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss") : r[c]));
        return sb.ToString();
    }
}
