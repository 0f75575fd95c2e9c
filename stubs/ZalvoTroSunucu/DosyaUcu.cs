/*
 * The file routes beside gRPC on the same address. POST /upload takes the multipart form the
 * program's DosyaYukleyici sends (file, kapsam, ref) with its bearer token and x-tenant-code, keeps
 * the file and answers {url, key}; GET /dosya/{key}/{name} serves the kept file at that url. Errors
 * answer {errors: [{message}]} with the HTTP status the program maps to a gRPC code.
 */
using Microsoft.AspNetCore.StaticFiles;

namespace ZalvoTroSunucu;

public static class DosyaUcu
{
    /// <summary>Programın yükleme tavanı (8 MB).</summary>
    public const int Tavan = 8 * 1024 * 1024;

    private static readonly FileExtensionContentTypeProvider Turler = new();

    public static void Esle(WebApplication app)
    {
        app.MapPost("/upload", async (HttpRequest istek, Depo depo) =>
        {
            if (Yetki.Bul(depo, istek.Headers["x-tenant-code"], istek.Headers.Authorization) is null)
                return Hata(StatusCodes.Status401Unauthorized, "Oturum yok ya da süresi doldu — yeniden giriş yapın.");
            if (!istek.HasFormContentType)
                return Hata(StatusCodes.Status415UnsupportedMediaType, "Çok parçalı form bekleniyor.");
            var form = await istek.ReadFormAsync();
            var dosya = form.Files["file"];
            if (dosya is null || dosya.Length == 0)
                return Hata(StatusCodes.Status400BadRequest, "Dosya (file) zorunlu.");
            if (dosya.Length > Tavan)
                return Hata(StatusCodes.Status413PayloadTooLarge, "Dosya 8 MB'tan büyük.");

            using var bellek = new MemoryStream();
            await dosya.CopyToAsync(bellek);
            var kayit = new DosyaKaydi
            {
                Anahtar = Guid.NewGuid().ToString("N"),
                Ad = Path.GetFileName(dosya.FileName),
                Kapsam = form["kapsam"].ToString(),
                Ref = form["ref"].ToString(),
                Icerik = bellek.ToArray(),
            };
            depo.Yaz(v => { v.Dosyalar.Add(kayit); return kayit; });
            var url = $"{istek.Scheme}://{istek.Host}/dosya/{kayit.Anahtar}/{Uri.EscapeDataString(kayit.Ad)}";
            return Results.Json(new { url, key = kayit.Anahtar });
        });

        app.MapGet("/dosya/{anahtar}/{ad}", (string anahtar, Depo depo) =>
        {
            var kayit = depo.Oku(v => v.Dosyalar.FirstOrDefault(d => d.Anahtar == anahtar));
            if (kayit is null) return Results.NotFound();
            return Results.File(kayit.Icerik, Turler.TryGetContentType(kayit.Ad, out var tur) ? tur : "application/octet-stream", kayit.Ad);
        });
    }

    private static IResult Hata(int durum, string mesaj) =>
        Results.Json(new { errors = new[] { new { message = mesaj } } }, statusCode: durum);
}
