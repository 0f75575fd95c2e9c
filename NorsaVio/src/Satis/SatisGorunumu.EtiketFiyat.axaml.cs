/*
 * Keeps the quick-sale buttons' list prices in step with the basket, and maps pricing failures to
 * localized warnings. EtiketFiyatlariniGuncelle computes a price key and starts at most one fetch
 * per new key. The fetch caches the key and its prices in _etiket only if the basket key is still
 * the same when it finishes. The same lookup supplies product search. Two factories turn plain
 * delegates into toolbar commands.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Avalonia.Controls;
using Avalonia.Input;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Commands;
using BilesenSeti.Controls.Localization;
using BilesenSeti.Controls.Surface;
using NorsaVio.Uygulama.Satis;
using NorsaVio.Uygulama.Senkron;

namespace NorsaVio.Satis;

public partial class SatisGorunumu : UserControl, ISurfaceDescriptor
{
    private static readonly TimeSpan SecenekTazelik = TimeSpan.FromMinutes(2);

    /// <summary>Hızlı tuşların liste fiyatlarını sepetin güncel fiyat anahtarına göre tazeler.</summary>
    private void EtiketFiyatlariniGuncelle()
    {
        // When the instant price is enough, list prices are not needed. The cache is dropped and
        // the buttons are rebuilt only if a cache existed, so repeated calls do nothing.
        if (Sepet.AnlikFiyatYeterli)
        {
            if (_etiket is null) return;
            _etiket = null;
            HizliTuslariKur();
            return;
        }

        var anahtar = EtiketAnahtari();
        // Returns when the key is already cached or a fetch for it is pending, so repeated calls
        // never start parallel fetches for the same key.
        if (_etiket?.Item1 == anahtar || _bekleyenEtiket == anahtar) return;
        _bekleyenEtiket = anahtar;
        SonEtiketTazelemesi = EtiketFiyatlariniTazeleAsync(anahtar);
    }

    private async Task EtiketFiyatlariniTazeleAsync(string anahtar)
    {
        // The basket is captured before the await, so the lookup uses the basket as it was when
        // the refresh started.
        var sepet = Sepet;
        var urunler = _gozler.Where(g => g.Urun is not null).Select(g => g.Urun.Id).ToList();
        FiyatlayiciyiHazirla();
        IReadOnlyDictionary<long, decimal?> fiyatlar;
        try
        {
            fiyatlar = await ListeFiyatlariAsync(sepet, urunler);
        }
        finally
        {
            // Clears the pending marker only if it still names this key, so a newer request's marker
            // stays in place.
            if (_bekleyenEtiket == anahtar) _bekleyenEtiket = null;
        }
        // If the basket key changed during the await, this result is stale and is discarded. The
        // newer request fills the cache instead.
        if (anahtar != EtiketAnahtari()) return;
        _etiket = (anahtar, fiyatlar);
        HizliTuslariKur();
    }

    private Task<IReadOnlyDictionary<long, decimal?>> ListeFiyatlariAsync(SatisSepeti sepet, IReadOnlyCollection<long> urunler)
    {
        FiyatlayiciyiHazirla();
        var listeUid = sepet.FiyatListesiUid;
        // When there is no price list, an empty id and a null bundle are passed, and GecerliDemet
        // is never called.
        return KasaEtiketFiyati.CozAsync(
            urunler,
            listeUid ?? "",
            KasaSepetFiyati.CariId(sepet.Musteri),
            _fiyatlayici.Sorgu,
            listeUid == null ? null : _fiyatlayici.GecerliDemet(listeUid),
            _fiyatlayici.Saat());
    }

    /// <summary>Ürün aramasında liste fiyatlarını getiren sağlayıcı; anlık fiyat yeterliyse yoktur.</summary>
    private Func<IReadOnlyList<UrunOzeti>, Task<IReadOnlyDictionary<long, decimal?>>>? AramaFiyatSaglayici()
    {
        // A null provider means the search shows its results without list prices.
        if (Sepet.AnlikFiyatYeterli) return null;
        var sepet = Sepet;
        return urunler => ListeFiyatlariAsync(sepet, [.. urunler.Select(u => u.Id)]);
    }

    private void FiyatHatasiniGoster(FiyatUygulamaSonucu s, string? urunAdi = null)
    {
        // The name falls back in order: the line's name, then the given product name, then an
        // empty string.
        var ad = s.SatirAdi ?? urunAdi ?? "";
        var mesaj = s.Tur switch
        {
            FiyatHataTuru.Cevrimdisi => Loc.Get("FiyatListesi.Cevrimdisi"),
            FiyatHataTuru.DemetYok => Loc.Get("FiyatListesi.DemetYok"),
            FiyatHataTuru.DemetteYok => Loc.Format("FiyatListesi.DemetteYok", ad,
                s.Neden.Length > 0 ? SatirNedeni(s) : Loc.Get("FiyatListesi.Neden.DEMETTE_YOK")),
            FiyatHataTuru.YetkiYok => Loc.Get("FiyatListesi.YetkiYok"),
            FiyatHataTuru.ListeGecersiz => ListeNedeni(s),
            FiyatHataTuru.SatirCozulemedi => Loc.Format("FiyatListesi.SatirCozulemedi", ad, SatirNedeni(s)),
            FiyatHataTuru.Bayat => Loc.Get("FiyatListesi.Bayat"),
            FiyatHataTuru.Kilitli => Loc.Get("FiyatListesi.Kilitli"),
            FiyatHataTuru.IndirimAsimi => Loc.Format("FiyatListesi.IndirimAsimi", ad),
            FiyatHataTuru.IadeKapali => Loc.Get("FiyatListesi.IadeKapali"),
            FiyatHataTuru.SatirEksik => Loc.Format("FiyatListesi.SatirEksik", ad),
            _ => Loc.Format("FiyatListesi.Sunucu", s.Mesaj),
        };
        // Only the stale-price case is shown as information; every other failure is shown as an
        // error.
        Uyar(mesaj, s.Tur == FiyatHataTuru.Bayat ? MessageSeverity.Info : MessageSeverity.Error);
    }

    /// <summary>
    /// Unknown reason codes fall back to the server's message.
    /// </summary>
    private static string ListeNedeni(FiyatUygulamaSonucu s) => s.Neden switch
    {
        "LIST_NOT_FOUND" => Loc.Get("FiyatListesi.Neden.LIST_NOT_FOUND"),
        "LIST_INACTIVE" => Loc.Get("FiyatListesi.Neden.LIST_INACTIVE"),
        "LIST_OUT_OF_PERIOD" => Loc.Get("FiyatListesi.Neden.LIST_OUT_OF_PERIOD"),
        "LIST_NOT_OFFERED" => Loc.Get("FiyatListesi.Neden.LIST_NOT_OFFERED"),
        _ => Loc.Format("FiyatListesi.Sunucu", s.Mesaj),
    };

    /// <summary>
    /// Unknown row codes show the raw server message unchanged.
    /// </summary>
    private static string SatirNedeni(FiyatUygulamaSonucu s) => s.Neden switch
    {
        "PRICE_UNRESOLVED" => Loc.Get("FiyatListesi.Neden.PRICE_UNRESOLVED"),
        "FORMULA_ERROR" => Loc.Get("FiyatListesi.Neden.FORMULA_ERROR"),
        "ZERO_PRICE" => Loc.Get("FiyatListesi.Neden.ZERO_PRICE"),
        _ => s.Mesaj,
    };

    /// <summary>
    /// Wraps a parameterless action in the object-taking form. The label key gets the "Cmd."
    /// prefix. The command has no can-execute check when yapilabilir is null. KeyGesture.Parse
    /// throws on a malformed shortcut string.
    /// </summary>
    internal static TbCommand Komut(string id, string anahtar, Action calistir, Func<bool>? yapilabilir = null, string? simge = null, string? kisayol = null)
        => new(id, "Cmd." + anahtar,
            new Action<object>(_ => calistir()),
            yapilabilir == null ? null : new Func<object, bool>(_ => yapilabilir()))
        {
            IconKey = simge,
            Gesture = kisayol == null ? null : KeyGesture.Parse(kisayol),
        };

    /// <summary>
    /// Same shape as Komut, but for an awaitable action.
    /// </summary>
    internal static TbCommand KomutAsync(string id, string anahtar, Func<Task> calistir, Func<bool>? yapilabilir = null, string? simge = null, string? kisayol = null)
        => new(id, "Cmd." + anahtar,
            new Func<object, Task>(_ => calistir()),
            yapilabilir == null ? null : new Func<object, bool>(_ => yapilabilir()))
        {
            IconKey = simge,
            Gesture = kisayol == null ? null : KeyGesture.Parse(kisayol),
        };
}
