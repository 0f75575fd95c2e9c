/*
 * Collects a cancel or refund reason from numbered reason buttons in a two-column grid and a note
 * box, with its own action row in place of the hidden dialog footer. The current choice lives in
 * _secili. Clicks and the 1–9 keys both go through SebepDokunuldu into Sec, which keeps the choice
 * in step with button styling and the note field's required marker. On accept, the Accepting
 * handler passes the chosen code and the note to IptalGerekceCozucu.Coz, then either stores the
 * result in Gerekce or cancels and shows the error in the message bar. The reason-less button sets
 * Gerekcesiz first, so that handler returns early without checking.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Media;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Localization;
using NorsaVio.AnaEkran;
using NorsaVio.Uygulama.Satis;

namespace NorsaVio.Satis;

/// <summary>
/// İptal/iade gerekçe diyaloğu. Sebepler numaralı düğmeler olarak listelenir, isteğe bağlı bir not alınır.
/// "Gerekçesiz İlerle" yalnız ne sebep ne not zorunluyken görünür; sonuç <see cref="Gerekcesiz"/> olarak döner.
/// </summary>
public sealed class IptalGerekceDialog : TbDialogWindow
{
    /// <summary>
    /// Reason list in display order; a button's index, a key's index and _secili all point into
    /// this list.
    /// </summary>
    readonly IReadOnlyList<IptalSebebi> _sebepler;
    readonly bool _sebepZorunlu, _notZorunlu;
    readonly TbFormField _notAlani;
    readonly List<Button> _sebepDugmeleri = new();
    readonly TextBox _not = new() { MaxLength = 200 };
    readonly TbMessageBar _band = new() { IsOpen = false, IsClosable = true };
    /// <summary>
    /// Index into _sebepler of the chosen reason; -1 means nothing is chosen, and Sec never stores
    /// any other out-of-range value.
    /// </summary>
    int _secili = -1;

    public IptalGerekceDialog(string baslik, string aciklama, IReadOnlyList<IptalSebebi> sebepler,
        bool sebepZorunlu, bool notZorunlu = false, bool hizli = false, string okAnahtari = "Gerekce.Sil")
    {
        _sebepler = sebepler ?? throw new ArgumentNullException(nameof(sebepler));
        _sebepZorunlu = sebepZorunlu;
        _notZorunlu = notZorunlu;

        Title = Loc.Get(baslik);
        Description = aciklama;
        Width = 640;
        SizeToContent = SizeToContent.Height;
        Buttons = DialogButtons.OKCancel;
        // The built-in footer is hidden and the action row below takes its place; OKText still
        // supplies the label for the custom confirm button.
        IsFooterVisible = false;
        OKText = Loc.Get(okAnahtari);

        // Numaralı sebep düğmeleri — 2 sütun.
        var sebepSecimi = new UniformGrid { Columns = 2 };
        for (int i = 0; i < _sebepler.Count; i++)
        {
            // Copying the loop variable gives each click handler its own index; capturing i would
            // leave every handler seeing _sebepler.Count once the loop ends.
            var sira = i;
            // Numbers start at 1 so the label shown matches the digit key that picks the same
            // reason in TusaBasildi.
            var dugme = SebepDugmesi(i + 1, _sebepler[i].Etiket);
            dugme.Click += (_, _) => SebepDokunuldu(sira, kutuyaGec: true);
            _sebepDugmeleri.Add(dugme);
            sebepSecimi.Children.Add(dugme);
        }
        var sebepAlani = new StackPanel
        {
            Spacing = 8,
            IsVisible = _sebepler.Count > 0,
            Children =
            {
                new TextBlock
                {
                    Text = Loc.Get("Gerekce.Sebep") + (sebepZorunlu ? " *" : ""),
                    FontSize = 14, FontWeight = FontWeight.SemiBold,
                },
                sebepSecimi,
            },
        };

        _not.Classes.Add("kasaAlan");
        _not.PlaceholderText = Loc.Get(_sebepler.Count > 0 ? "Gerekce.NotIpucu" : "Gerekce.SerbestIpucu");
        _notAlani = new TbFormField { Label = Loc.Get("Gerekce.Not"), Content = _not, IsRequired = notZorunlu, FieldName = "not" };

        // Gerekçesiz ilerleme yalnız ne sebep ne not zorunluyken açık.
        GerekcesizAcik = !sebepZorunlu && !notZorunlu;
        var gerekcesiz = KasaKaynak.EylemDugmesi(Loc.Get("Gerekce.Gerekcesiz"),
            "TrashCanOutline", false);
        // Hidden whenever a reason or a note is required, so a reason-less result can only happen
        // when neither is.
        gerekcesiz.IsVisible = GerekcesizAcik;
        gerekcesiz.Click += (_, _) =>
        {
            // Gerekcesiz is set before Accept, so the Accepting handler's early return lets it
            // through without a reason or a note.
            Gerekcesiz = true;
            Gerekce = IptalGerekcesi.Yok;
            Accept();
        };
        var vazgec = KasaKaynak.EylemDugmesi(Loc.Get("Musteri.Iptal"), "Close", false);
        vazgec.Click += (_, _) => Dismiss();
        var tamam = KasaKaynak.EylemDugmesi(OKText ?? "", "Check", false);
        // Dropping the outline class lets the red gradient background bound below show as a solid
        // confirm button.
        tamam.Classes.Remove("kenarli");
        KasaKaynak.Bagla(tamam, TemplatedControl.BackgroundProperty, "Kasa.DegradeKirmizi");
        KasaKaynak.Bagla(tamam, TemplatedControl.ForegroundProperty, "Kasa.Beyaz");
        tamam.Click += (_, _) => TryAccept();

        // The empty star column pushes cancel and confirm to the right edge, while the reason-less
        // button stays in column 0.
        var eylemler = new Grid
        {
            ColumnDefinitions = new ColumnDefinitions("Auto,*,Auto,Auto"),
            ColumnSpacing = 8,
            Margin = new Thickness(0, 8, 0, 0),
            Children = { gerekcesiz, vazgec, tamam },
        };
        Grid.SetColumn(vazgec, 2); // gerekçesiz başta, vazgeç ve onay sağda ayrı kolonlarda
        Grid.SetColumn(tamam, 3);

        var icerik = new StackPanel
        {
            Spacing = 16,
            Margin = new Thickness(0, 4, 0, 8),
            Children =
            {
                _band,
                sebepAlani,
                _notAlani,
                eylemler,
            },
        };
        // OnSecim can name a reason to choose in advance; when hizli is set and there is such a
        // code, a hint goes in at index 1, just under the error bar.
        string? onSecim = IptalGerekceCozucu.OnSecim(_sebepler, hizli);
        if (hizli && onSecim != null)
            icerik.Children.Insert(1, new TextBlock
            {
                Text = Loc.Get("Gerekce.HizliIpucu"),
                Opacity = 0.75,
                TextWrapping = Avalonia.Media.TextWrapping.Wrap,
            });
        Content = icerik;

        if (onSecim != null)
            Sec(_sebepler.ToList().FindIndex(s => s.Kod == onSecim));

        // A tunnel handler sees keys before the focused control, so Enter and Esc work even while
        // the note box has focus.
        AddHandler(KeyDownEvent, TusaBasildi, Avalonia.Interactivity.RoutingStrategies.Tunnel);
        Accepting += (_, e) =>
        {
            if (Gerekcesiz) return;
            var (gerekce, hata) = IptalGerekceCozucu.Coz(SeciliKod, _not.Text, _sebepler, _sebepZorunlu, _notZorunlu);
            if (gerekce == null)
            {
                e.Cancel = true;
                _band.Show(hata ?? "", MessageSeverity.Error);
                (_sebepler.Count > 0 && SeciliKod == null ? _sebepDugmeleri[0] : (Control)_not).Focus();
                return;
            }
            Gerekce = gerekce;
        };
        // With no choice made in advance, the first reason button gets focus; with a choice made
        // in advance, or with no reasons, the note box gets it.
        Opened += (_, _) => (onSecim == null && _sebepler.Count > 0 ? _sebepDugmeleri[0] : (Control)_not).Focus();
    }

    /// <summary>Seçili sebebin kodu; seçim yoksa <c>null</c>.</summary>
    public string? SeciliKod => _secili >= 0 && _secili < _sebepler.Count ? _sebepler[_secili].Kod : null;

    /// <summary>Sebebi tam koduyla seçer; eşleşme yoksa seçim kalkar.</summary>
    public void SebepSec(string? kod)
        => Sec(kod == null ? -1 : _sebepler.ToList().FindIndex(s => s.Kod == kod));

    /// <summary>Not metni (200 kr).</summary>
    public string Not { get => _not.Text ?? ""; set => _not.Text = value; }

    public IptalGerekcesi? Gerekce { get; private set; }
    public bool Gerekcesiz { get; private set; }

    /// <summary>"Gerekçesiz İlerle" yalnız iş senaryosu gerekçe istemediğinde anlamlı.</summary>
    public bool GerekcesizAcik { get; }

    /// <summary>
    /// Internal access to the note box and the reason buttons, for code in the same assembly.
    /// </summary>
    internal TextBox AciklamaKutusu => _not;
    internal IReadOnlyList<Button> SebepDugmeleri => _sebepDugmeleri;

    static Button SebepDugmesi(int no, string etiket)
    {
        var numara = new TextBlock
        {
            Text = no.ToString(CultureInfo.InvariantCulture),
            FontSize = 13, FontWeight = FontWeight.Bold, Opacity = .55,
            VerticalAlignment = VerticalAlignment.Center,
            Classes = { "kasa" },
        };
        var metin = new TextBlock
        {
            Text = etiket,
            FontSize = 15, FontWeight = FontWeight.SemiBold,
            TextWrapping = TextWrapping.Wrap,
            VerticalAlignment = VerticalAlignment.Center,
            Classes = { "kasa" },
        };
        var govde = new Grid
        {
            ColumnDefinitions = new ColumnDefinitions("Auto,*"),
            ColumnSpacing = 12,
            Children = { numara, metin },
        };
        Grid.SetColumn(metin, 1);
        var dugme = new Button
        {
            MinHeight = 56, Margin = new Thickness(0, 0, 8, 8), Padding = new Thickness(16, 6),
            HorizontalAlignment = HorizontalAlignment.Stretch,
            HorizontalContentAlignment = HorizontalAlignment.Left,
            VerticalContentAlignment = VerticalAlignment.Center,
            Content = govde,
            Classes = { "kasa", "eylem", "golgeSm" },
        };
        // Every button starts in the unselected, outlined look.
        Gorunum(dugme, false);
        return dugme;
    }

    void SebepDokunuldu(int sira, bool kutuyaGec)
    {
        // Example: with the second reason chosen (_secili = 1), touching it again calls Sec(-1)
        // and clears the choice.
        Sec(sira == _secili ? -1 : sira); // aynı sebebe yeniden dokunmak seçimi kaldırır
        // Any new choice hides an earlier error. A click always moves focus to the note box; a
        // digit key does so only when the chosen reason needs a note.
        _band.IsOpen = false;
        // Otomatik onay yok; not zorunlu sebepte not kutusuna geçilir.
        if (kutuyaGec || (_secili >= 0 && _sebepler[_secili].NotZorunlu))
            _not.Focus();
    }

    void Sec(int sira)
    {
        // Any index outside the list, FindIndex's -1 included, becomes "no choice".
        _secili = sira >= 0 && sira < _sebepler.Count ? sira : -1;
        // Every button is restyled, so the previously chosen one goes back to the outlined look.
        for (int i = 0; i < _sebepDugmeleri.Count; i++) Gorunum(_sebepDugmeleri[i], i == _secili);
        var secilen = _secili >= 0 ? _sebepler[_secili] : null;
        _notAlani.IsRequired = _notZorunlu || (secilen?.NotZorunlu ?? false); // seçime bağlı zorunluluk işaretçisi
    }

    /// <summary>↵ onaylar, Esc vazgeçer; not kutusu dışındayken 1–9 tuşları sebep seçer.</summary>
    void TusaBasildi(object? sender, KeyEventArgs e)
    {
        if (e.KeyModifiers != KeyModifiers.None) return; // değiştirici tuşlu birleşimler yok sayılır
        // Enter and Esc are handled before the focus check, so they accept or dismiss even from
        // inside the note box.
        if (e.Key == Key.Enter) { e.Handled = true; TryAccept(); return; }
        if (e.Key == Key.Escape) { e.Handled = true; Dismiss(); return; }
        // Digits typed into the note stay text and do not pick reasons.
        if (_not.IsKeyboardFocusWithin) return;
        // Top-row and numpad digits map the same way: D3 or NumPad3 gives index 2, the third
        // reason.
        int idx = e.Key switch
        {
            >= Key.D1 and <= Key.D9 => e.Key - Key.D1,
            >= Key.NumPad1 and <= Key.NumPad9 => e.Key - Key.NumPad1,
            _ => -1,
        };
        // With four reasons, key 7 gives index 6, so the key is left unhandled and has no effect
        // here.
        if (idx < 0 || idx >= _sebepler.Count) return;
        e.Handled = true;
        SebepDokunuldu(idx, kutuyaGec: false);
    }

    /// <summary>Seçili sebep koyu mavi degrade zemin ve beyaz yazıyla, seçili olmayan kenarlı görünür.</summary>
    static void Gorunum(Button b, bool secili)
    {
        if (secili)
        {
            b.Classes.Remove("kenarli");
            KasaKaynak.Bagla(b, TemplatedControl.BackgroundProperty, "Kasa.DegradeMaviKoyu");
            KasaKaynak.Bagla(b, TemplatedControl.ForegroundProperty, "Kasa.Beyaz");
        }
        else
        {
            // Clearing the local values lets the button fall back to its styled background and
            // foreground.
            b.ClearValue(TemplatedControl.BackgroundProperty);
            b.ClearValue(TemplatedControl.ForegroundProperty);
            // The check stops the outline class from being added twice when an unselected button
            // is restyled.
            if (!b.Classes.Contains("kenarli")) b.Classes.Add("kenarli");
        }
    }
}
