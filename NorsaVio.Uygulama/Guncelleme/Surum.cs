namespace NorsaVio.Uygulama.Guncelleme;

using System.Net.Http;
using System.Security.Cryptography;
using System.Text.Json;

/// <summary>
/// Yayındaki kurulum paketinin bilgisi: sürüm, dosya, SHA-256 özeti, boyut ve notlar.
/// </summary>
public sealed record GuncellemeBilgisi(Version Surum, string Dosya, string Sha256, long Boyut, string Notlar);

public sealed record GuncellemeDenetimi(
    GuncellemeDurumu Durum,
    Version? Kurulu,
    GuncellemeBilgisi? Yayindaki,
    string? Hata);

public sealed class GuncellemeHatasi(string mesaj) : Exception(mesaj);
