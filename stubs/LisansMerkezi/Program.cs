/*
 * Stand-in for the licence centre that the program's licence check asks (LisansIstemcisi, POST
 * /api/device/v1/activate). No key is known here, so every activation is refused with the error
 * body the program reads, {error, code}, code "invalid_key": nothing passes the licence check.
 *   dotnet run --project stubs/LisansMerkezi -- --port 5090
 */
using System.Globalization;
using System.Net;

var i = Array.IndexOf(args, "--port");
var port = i >= 0 && i + 1 < args.Length ? int.Parse(args[i + 1], CultureInfo.InvariantCulture) : 5090;

var builder = WebApplication.CreateSlimBuilder();
builder.WebHost.ConfigureKestrel(k => k.Listen(IPAddress.Loopback, port));
var app = builder.Build();
app.MapPost("/api/device/v1/activate", () => Results.Json(
    new { error = "Anahtar tanınmadı — bu merkezde kayıtlı lisans yok.", code = "invalid_key" },
    statusCode: StatusCodes.Status403Forbidden));
app.Run();
