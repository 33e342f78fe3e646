// Stands in for the TalmeRia address-quality service, which cannot be reached here: the SOAP
// services under /dsWS/services and the web application under /ds that the program and the
// integration library call, answering from state held in memory.
// Usage: TalmeRiaServer <port> <user> <password> [certificate.crt [certificate.key]]
// The certificate defaults to the one certs.sh makes for localhost.
using System.Net;
using System.Security.Cryptography.X509Certificates;
using TalmeRiaServer;

if (args.Length < 3)
{
    Console.Error.WriteLine("usage: TalmeRiaServer <port> <user> <password> [certificate.crt [certificate.key]]");
    return 2;
}
var state = new State(args[1], args[2]);
var crt = args.Length > 3 ? args[3] : "/var/lib/talmeria-test/localhost.crt";
var key = args.Length > 4 ? args[4] : Path.ChangeExtension(crt, ".key");
var builder = WebApplication.CreateBuilder();
builder.Logging.SetMinimumLevel(LogLevel.Warning);
builder.WebHost.ConfigureKestrel(k => k.Listen(IPAddress.Loopback, int.Parse(args[0]),
    l => l.UseHttps(X509Certificate2.CreateFromPemFile(crt, key))));
var app = builder.Build();
app.MapPost("/dsWS/services/{service}", (HttpContext c, string service) => Soap.Handle(c, state, service));
app.MapPost("/ds/j_security_check", (HttpContext c) => Pages.Login(c, state));
app.Map("/ds/App/{page}", (HttpContext c, string page) => Pages.App(c, state, page));
app.Start();
Console.WriteLine("TalmeRia replacement service on https://localhost:" + args[0]);
app.WaitForShutdown();
return 0;
