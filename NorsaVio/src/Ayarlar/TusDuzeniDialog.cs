/*
 * Shows a dialog where staff edit one category's button layout in a property grid and see a sample
 * button redrawn after every change. The constructor turns the incoming layout into a
 * TusDuzeniNesnesi for the grid, replaces the base body with a panel holding a description, the
 * grid and a preview, and wires grid changes to the redraw.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Layout;
using Avalonia.Media;
using BilesenSeti.Controls.Localization;
using BilesenSeti.Controls.Properties;
using NorsaVio.Satis;
using NorsaVio.Uygulama.Ayarlar;
using Loc = BilesenSeti.Controls.Localization.Loc;

namespace NorsaVio.Ayarlar;

/// <summary>
/// Kategori başına ürün tuşu düzenini düzenleyen diyalog. Altta özellik ızgarası
/// (<see cref="TusDuzeniNesnesi"/>), üstte satış yüzünün gerçek çizimiyle
/// (<see cref="TusYuzu.Kur"/>) canlı önizleme; ızgara değiştikçe önizleme o anki
/// <see cref="TusYerlesimi"/>'nden yenilenir. Diyalog kendisi kaydetmez; çağıran
/// sonucu <see cref="Secilen"/> ile alır.
/// </summary>
public sealed class TusDuzeniDialog : OzellikDialog<TusDuzeniNesnesi>
{
    private readonly Border _onizlemeKutu;

    public TusDuzeniDialog(Kabuk kabuk, string kategoriAdi, TusYerlesimi yerlesim)
        : base(kabuk, "TusDuzeni.Baslik", TusDuzeniNesnesi.Kur(yerlesim), Host(), 560, 660)
    {
        Title = Loc.Format("TusDuzeni.BaslikAd", kategoriAdi);

        // The preview has a fixed 150 by 150 size with clipping, so the sample button is cut to
        // the rounded corners instead of spilling past them.
        _onizlemeKutu = new Border { Width = 150, Height = 150, CornerRadius = new(12), ClipToBounds = true,
            Margin = new(0, 8, 0, 8), HorizontalAlignment = HorizontalAlignment.Center, Background = new SolidColorBrush(Color.FromRgb(0x3B, 0x82, 0xF6)), Padding = new(6) };
        var aciklama = new TextBlock { Text = Loc.Get("TusDuzeni.Aciklama"), TextWrapping = TextWrapping.Wrap, Opacity = 0.75, Margin = new(0, 0, 0, 8) };
        aciklama.Classes.Add("kasa");
        DockPanel.SetDock(aciklama, Avalonia.Controls.Dock.Top);
        DockPanel.SetDock(_onizlemeKutu, Avalonia.Controls.Dock.Bottom);
        // An Avalonia control can have only one parent, so the body's current content is released
        // before Izgara is placed in the new panel.
        Govde.Content = null;
        // Izgara is added last, so the DockPanel's fill-last rule gives it the space left between
        // the description at the top and the preview at the bottom.
        Govde.Content = new DockPanel { Children = { aciklama, _onizlemeKutu, Izgara } };
        Izgara.ValueChanged += (_, _) => OnizlemeyiCiz();
        // The first drawing runs here, so the preview shows the starting layout before any edit.
        OnizlemeyiCiz();
    }

    /// <summary>Düzenlenmiş düzen — çağıran kaydı kendisi yapar.</summary>
    public TusYerlesimi Secilen => Nesne.Yerlesim();

    /// <summary>
    /// This method is static because it is evaluated as a base-constructor argument, before the
    /// instance exists.
    /// </summary>
    private static DefaultPropertyGridHost Host() => new()
    {
        // ValueProviderKey adıyla aranır: "Konum" ad/detay/fiyat için, "KonumResim" resim için.
        ChoiceProviders =
        {
            ["Konum"] = _ => Secenekler(false),
            ["KonumResim"] = _ => Secenekler(true)
        }
    };

    /// <summary>Konum seçenekleri; resim için ek olarak yalnız resme özgü iki konum eklenir.</summary>
    private static IReadOnlyList<ValueChoice> Secenekler(bool resim)
    {
        // These nine positions are common to all parts; for the picture, Cerceveli and Esnek are
        // added, giving eleven.
        var konumlar = new List<TusKonumu>
        {
            TusKonumu.Ust, TusKonumu.Alt, TusKonumu.Sol, TusKonumu.Sag, TusKonumu.Orta,
            TusKonumu.SolUst, TusKonumu.SagUst, TusKonumu.SolAlt, TusKonumu.SagAlt
        };
        if (resim)
            konumlar.AddRange([TusKonumu.Cerceveli, TusKonumu.Esnek]);
        // Each choice stores the Kod text that the string properties hold, and shows a label
        // looked up as "TusDuzeni.Konum." plus that code.
        return konumlar
            .Select(k => new ValueChoice(TusYerlesimiJson.Kod(k), Loc.Get("TusDuzeni.Konum." + TusYerlesimiJson.Kod(k))))
            .ToList();
    }

    /// <summary>Önizlemeyi o anki düzenle örnek bir tuş olarak yeniden çizer.</summary>
    private void OnizlemeyiCiz()
    {
        // Because the current values go through Yerlesim, the preview shows the layout exactly as
        // Secilen would return it; each new button replaces the previous child.
        var gecerli = Nesne.Yerlesim();
        _onizlemeKutu.Child = TusYuzu.Kur(new TusYuzuGirdisi
        {
            Etiket = Loc.Get("TusDuzeni.OrnekAd"),
            Detay = Loc.Get("TusDuzeni.OrnekDetay"),
            Fiyat = "₺ 12,50"
        }, gecerli);
    }

    protected override Task<bool> KaydetIsiAsync() => Task.FromResult(true);
}

/// <summary>Resim girdileri tablosunun bir satırı.</summary>
public sealed record ResimSatiri(int Sira, string Dosya, string Kimlik, string Durum, string Mesaj);
