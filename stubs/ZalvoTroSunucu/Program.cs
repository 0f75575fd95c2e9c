/*
 * Starts the stand-in for the central back-office server: reads its settings file, opens or seeds
 * its data and serves gRPC (h2c) and POST /upload on http://127.0.0.1:PORT until stopped.
 *   dotnet run --project stubs/ZalvoTroSunucu -- --port 5080 [--ayarlar ayarlar.json] [--veri veri.json]
 */
using System.Globalization;
using ZalvoTroSunucu;

string? Arg(string ad) => Array.IndexOf(args, ad) is var i and >= 0 && i + 1 < args.Length ? args[i + 1] : null;

var port = int.Parse(Arg("--port") ?? "5080", CultureInfo.InvariantCulture);
var ayarlar = SunucuAyarlari.Yukle(Arg("--ayarlar") ?? Path.Combine(AppContext.BaseDirectory, "ayarlar.json"));
var app = SunucuUygulamasi.Kur(new Depo(ayarlar, Arg("--veri")), port);
await app.RunAsync();
