/*
 * Wraps the product detail panel in an 1100×720 back-office dialog, titled with the product's code
 * and name. The panel gets the product's category label and does the loading, listing and adding
 * itself. Loading starts when the window opens, the panel's back request closes the dialog, and on
 * close a sync starts only if the panel reports changes. The remaining members just forward to the
 * panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Controls;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Localization;
using NorsaVio.Uygulama;
using NorsaVio.Uygulama.ArkaOfis;
using NorsaVio.Uygulama.Senkron;

namespace NorsaVio.ArkaOfis;

/// <summary>
/// Ürün detay diyaloğu — <see cref="UrunDetayPaneli"/> üzerinde
/// sarmalayıcı. 1100×720 boyutlu; açılışta panelin tüm verisini yükler.
/// </summary>
public sealed class UrunDetayDialog : ArkaOfisDialog
{
    private readonly UrunDetayPaneli _panel;

    public UrunDetayDialog(Kabuk kabuk, UrunOzeti urun) : base(kabuk, "UrunDetay.Baslik", 1100, 720)
    {
        ArgumentNullException.ThrowIfNull(urun);
        Title = Loc.Format("UrunDetay.BaslikUrun", urun.Kod, urun.Ad);
        // When kabuk is null or no category has the product's KategoriId, kat stays null and the
        // panel gets an empty category label.
        var kat = kabuk?.Katalog.Kategoriler().FirstOrDefault(k => k.Id == urun.KategoriId);
        // The full category name is preferred; the short Ad is used only when TamAd is empty.
        _panel = new UrunDetayPaneli(this, urun, kat is null ? "" : (kat.TamAd.Length > 0 ? kat.TamAd : kat.Ad), false);
        _panel.GeriIstendi += Close;
        Govde.Content = _panel;
        // Loading is tied to the Opened event, so each opening reloads all panel data.
        Opened += async (_, _) => await HepsiniYukleAsync();
        // Akıllı yenileme: her kapanışta, değişiklik varsa senkron tetiklenir.
        Closed += (_, _) => { if (Degisti) _ = Kabuk?.Senkron?.SimdiAsync(); };
    }

    /// <summary>Panele erişim.</summary>
    public UrunDetayPaneli Panel => _panel;

    // ── delege yüzeyi ─────────────────
    public bool Degisti => _panel.Degisti;
    internal IReadOnlyList<UrunBirimi> Birimler => _panel.BirimSatirlari;
    internal IReadOnlyList<BarkodSatiri> Barkodlar => _panel.BarkodSatirlari;
    internal IReadOnlyList<UrunHareketi> Hareketler => _panel.HareketSatirlari;
    internal IReadOnlyList<FiyatKatmani> Fiyatlar => _panel.FiyatKayitlari;

    internal void BirimDoldur(string birim, string carpan) => _panel.BirimDoldur(birim, carpan);
    internal void BarkodDoldur(string barkod, string? birim = null, string carpan = "") => _panel.BarkodDoldur(barkod, birim, carpan);
    /// <summary>
    /// Yields the band text only while the band is open, and an empty string otherwise or when its
    /// message is null.
    /// </summary>
    internal string BandMesaji => Band.IsOpen ? Band.Message ?? "" : "";
    internal void SekmeSec(int i) => _panel.SekmeSec(i);
    internal Task HepsiniYukleAsync() => _panel.HepsiniYukleAsync();
    internal Task HareketleriYukleAsync() => _panel.HareketleriYukleAsync();
    internal Task BirimEkleAsync() => _panel.BirimEkleAsync();
    internal Task BarkodEkleAsync() => _panel.BarkodEkleAsync();
}
