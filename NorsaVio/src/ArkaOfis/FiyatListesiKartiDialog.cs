/*
 * Edits one sales price list through a dialog. The header fields are read into a
 * FiyatListesiFormu, checked with Dogrula and sent through Islemler, and the quick-sale flag the
 * server returns is compared with the one that was sent. As a closing handler, Kapaniyor cancels
 * every close until KabulAsync has saved successfully and set _bitti. For a list that already
 * exists, payment-term rows are built from server data. Each row saves its own formula and adds a
 * writer delegate to _kosulYazicilari in row order, and _liste is shared by all saves.
 */
using System.ComponentModel;
using System.Globalization;
using Avalonia.Controls;
using BilesenSeti.Controls;
using NorsaVio.Uygulama.ArkaOfis;
using NorsaVio.Uygulama.Sunucu;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Media;
using ZalvoTro.Sozlesme.V1;
using static BilesenSeti.Controls.Localization.Loc;

namespace NorsaVio.ArkaOfis;

public sealed class FiyatListesiKartiDialog : ArkaOfisDialog
{
    private readonly TextBox _ad;
    private readonly TextBox _aciklama;
    private readonly CalendarDatePicker _baslangic;
    private readonly CalendarDatePicker _bitis;
    private readonly TextBox _formul;
    private readonly ToggleSwitch _durum;
    private readonly CheckBox _norsaVio;
    private readonly TextBlock _norsaVioSira;
    private readonly TextBlock _norsaVioHata;
    /// <summary>
    /// Starts as the list's opening quick-sale value (null for a new list). When a save returns a
    /// value that differs from the one sent, it then holds the server's value. It goes into Form as
    /// NorsaViotaGosterIlk.
    /// </summary>
    private bool? _norsaVioIlk;
    private readonly Avalonia.Controls.StackPanel _kosullar;
    private readonly TextBlock _kosulHata;
    /// <summary>
    /// Null for a new list. Its Uid chooses which list the header save and the condition saves
    /// target.
    /// </summary>
    private FiyatListesiTanimi? _liste;
    /// <summary>
    /// Holds one writer per condition row, in the same order as the rows. KosullariKur clears it
    /// together with the rows, so index sira in KosulYazAsync matches the sira-th Grid.
    /// </summary>
    private readonly List<Func<string, Task>> _kosulYazicilari;
    /// <summary>
    /// Set only after a successful save, just before Accept. From then on Kapaniyor lets a close
    /// through.
    /// </summary>
    private bool _bitti;

    /// <summary><paramref name="liste"/> null ise yeni liste açılır.</summary>
    public FiyatListesiKartiDialog(Kabuk kabuk, FiyatListesiTanimi? liste) : base(kabuk, "FiyatListesiKarti.Baslik", 600, 720)
    {
        _liste = liste;
        _kosulYazicilari = [];
        Buttons = DialogButtons.OKCancel;
        OKText = Get("Common.Save");
        // A new list starts from the form's defaults: active, open-ended, not shown at the till.
        var form = liste != null ? FiyatListesiFormu.Coz(liste) : new FiyatListesiFormu();
        _norsaVioIlk = form.NorsaViotaGosterIlk;

        _ad = new TextBox();
        _aciklama = new TextBox { AcceptsReturn = true, TextWrapping = TextWrapping.Wrap, MinHeight = 56 };
        _baslangic = new CalendarDatePicker { HorizontalAlignment = HorizontalAlignment.Stretch };
        _bitis = new CalendarDatePicker { HorizontalAlignment = HorizontalAlignment.Stretch };
        _formul = new TextBox { PlaceholderText = Get("FiyatSatiri.IfadeIpucu") };
        _durum = new ToggleSwitch { OnContent = "", OffContent = "" };
        _norsaVio = new CheckBox { Content = Get("FiyatListesiKarti.NorsaVio"), IsChecked = form.NorsaViotaGoster };
        _norsaVioSira = new TextBlock { FontSize = 11, Opacity = 0.7, VerticalAlignment = VerticalAlignment.Center,
            IsVisible = liste is { NorsaViotaGoster: true },
            Text = liste == null ? "" : Format("FiyatListeleri.NorsaVioSira", liste.NorsaVioSirasi.ToString(CultureInfo.InvariantCulture)) };
        _norsaVioHata = HataMetni();
        _kosullar = new Avalonia.Controls.StackPanel { Spacing = 6 };
        _kosulHata = HataMetni();
        Doldur(form.Ad, form.Baslangic, form.Bitis, form.VarsayilanFormul, form.Durum, form.Aciklama);

        var tarihler = new Grid { ColumnDefinitions = new ColumnDefinitions("*,12,*") };
        var bitis = Alan("FiyatSatiri.Bitis", _bitis);
        Grid.SetColumn(bitis, 2);
        tarihler.Children.Add(Alan("FiyatSatiri.Baslangic", _baslangic));
        tarihler.Children.Add(bitis);
        var govde = Sutun(Alan("FiyatListesiKarti.Ad", _ad, zorunlu: true), Alan("FiyatListesiKarti.Aciklama", _aciklama),
            tarihler, Alan("FiyatListesiKarti.Formul", _formul), Alan("FiyatListeleri.Sutun.Durum", _durum),
            Satir(_norsaVio, _norsaVioSira), _norsaVioHata);
        // Payment-term formulas belong to a saved list, so a new list shows no condition rows.
        if (liste != null)
            govde.Children.Add(Sutun(new TextBlock { Text = Get("FiyatListesiKarti.Kosullar"), FontWeight = FontWeight.Medium },
                _kosullar, _kosulHata));
        Govde.Content = new ScrollViewer { Content = govde };

        _norsaVio.Click += NorsaVioTiklandi;
        Accepting += Kapaniyor;
        Opened += Acildi;
    }

    private TextBlock HataMetni()
    {
        var t = new TextBlock { FontSize = 11, TextWrapping = TextWrapping.Wrap, IsVisible = false };
        t[!TextBlock.ForegroundProperty] = new Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension("Tb.Brush.Danger");
        return t;
    }

    internal string BandMesaji => !Band.IsOpen ? "" : Band.Message ?? "";

    public FiyatListesiTanimi? Kaydedilen { get; private set; }

    /// <summary>
    /// Dates must be yyyy-MM-dd, and any other text leaves the picker empty. The quick-sale box and
    /// the condition rows are not touched.
    /// </summary>
    internal void Doldur(string ad, string baslangic = "", string bitis = "", string formul = "", bool aktif = true, string aciklama = "")
    {
        _ad.Text = ad;
        _aciklama.Text = aciklama;
        _baslangic.SelectedDate = TarihOku(baslangic);
        _bitis.SelectedDate = TarihOku(bitis);
        _formul.Text = formul;
        _durum.IsChecked = aktif;
    }

    /// <summary>
    /// Within each row Grid, the example TextBlock is the last direct TextBlock, because the label
    /// is a StackPanel and the input is a TextBox. Status notes are plain TextBlocks and are
    /// skipped.
    /// </summary>
    internal IReadOnlyList<string> KosulOrnekleri
    {
        get
        {
            var liste = new List<string>();
            liste.AddRange(_kosullar.Children.OfType<Grid>()
                .Select(g => g.Children.OfType<TextBlock>().LastOrDefault()?.Text ?? ""));
            return liste;
        }
    }

    internal Task KosulYazAsync(int sira, string formul) => _kosulYazicilari[sira](formul);

    /// <summary>
    /// Only status notes are direct TextBlock children, since rows are Grids. So this returns the
    /// loading, empty or failure note, or an empty string once rows are shown.
    /// </summary>
    internal string KosulMetni
        => string.Join(" | ", _kosullar.Children.OfType<TextBlock>().Select(t => t.Text));

    /// <summary>
    /// Builds a fresh snapshot on every read. An indeterminate checkbox counts as false, and an
    /// unset date becomes an empty string.
    /// </summary>
    internal FiyatListesiFormu Form => new()
    {
        Ad = _ad.Text ?? "",
        Aciklama = _aciklama.Text ?? "",
        Baslangic = TarihYaz(_baslangic.SelectedDate),
        Bitis = TarihYaz(_bitis.SelectedDate),
        VarsayilanFormul = _formul.Text ?? "",
        Durum = _durum.IsChecked.GetValueOrDefault(),
        NorsaViotaGoster = _norsaVio.IsChecked.GetValueOrDefault(),
        NorsaViotaGosterIlk = _norsaVioIlk,
    };

    internal bool? NorsaViotaGoster
    {
        get => _norsaVio.IsChecked;
        set => _norsaVio.IsChecked = value;
    }

    internal string NorsaVioHatasi => !_norsaVioHata.IsVisible ? "" : _norsaVioHata.Text ?? "";

    /// <summary>
    /// Returns false when offline, when validation fails (the warning goes on the band), or when
    /// the saved quick-sale flag differs from the one requested.
    /// </summary>
    internal async Task<bool> KaydetDeneAsync()
    {
        if (!CevrimiciMi()) return false;
        var form = Form;
        var dogrulamaHatasi = form.Dogrula();
        if (dogrulamaHatasi != null)
        {
            Band.Show(dogrulamaHatasi, MessageSeverity.Warning, null);
            return false;
        }
        // Hides the previous quick-sale error before the new attempt.
        _norsaVioHata.IsVisible = false;
        var girdi = form.Girdi();
        var basarili = await CalistirAsync(async () =>
        {
            try
            {
                Kaydedilen = await Islemler.FiyatListesiKaydetAsync(_liste?.Uid, girdi);
            }
            catch (TicariHatasi sunucuHatasi) when (sunucuHatasi.AlanIhlali("QUICK_SALE_PRICE_LIST_LIMIT") is { } ihlal)
            {
                _norsaVioHata.Text = ihlal.Message.Length > 0 ? ihlal.Message : Get("FiyatListesiKarti.NorsaVioSiniri");
                _norsaVioHata.IsVisible = true;
                throw;
            }
        }, null);
        // A save that succeeds but comes back with a different flag counts as failed. For example,
        // sending true and receiving false records false, shows the warning and keeps the dialog
        // open.
        if (basarili && girdi.HasShowInQuickSale)
        {
            var kaydedilen = Kaydedilen;
            if (kaydedilen != null && kaydedilen.NorsaViotaGoster != girdi.ShowInQuickSale)
            {
                _norsaVioIlk = kaydedilen.NorsaViotaGoster;
                // Keeps the created list so the next attempt updates that list by its Uid and does
                // not create a second one.
                _liste ??= kaydedilen;
                _norsaVioHata.Text = Get("FiyatListesiKarti.NorsaVioKaydedilmedi");
                _norsaVioHata.IsVisible = true;
                Band.Show(Get("FiyatListesiKarti.NorsaVioKaydedilmedi"), MessageSeverity.Warning, null);
                return false;
            }
        }
        return basarili;
    }

    private async Task KabulAsync()
    {
        // Stays open if the dialog is already finished, busy, or the save failed.
        if (_bitti || Mesgul.IsBusy || !await KaydetDeneAsync()) return;
        _bitti = true;
        base.Accept();
    }

    internal async Task KosullariYukleAsync()
    {
        // Needs a saved list and a service. The rows are replaced by a loading note first.
        if (_liste == null || Islemler == null) return;
        _kosullar.Children.Clear();
        _kosullar.Children.Add(Not("FiyatListesiKarti.KosulYukleniyor"));
        IReadOnlyList<ListeOdemeKosulu> kosullar;
        try
        {
            kosullar = await Islemler.ListeOdemeKosullariAsync(_liste.Uid);
        }
        catch (Exception hata) when (hata is not OutOfMemoryException)
        {
            HataKaydi.Yakala(hata);
            _kosullar.Children.Clear();
            _kosullar.Children.Add(Not("FiyatListesiKarti.KosulYuklenemedi"));
            return;
        }
        KosullariKur(kosullar);
    }

    /// <summary>
    /// Clears the rows and the writers together so their indexes stay aligned. An empty result
    /// shows a note and registers no writers.
    /// </summary>
    private void KosullariKur(IReadOnlyList<ListeOdemeKosulu> kosullar)
    {
        _kosullar.Children.Clear();
        _kosulYazicilari.Clear();
        if (kosullar.Count == 0) { _kosullar.Children.Add(Not("FiyatListesiKarti.KosulYok")); return; }
        foreach (var k in kosullar)
            _kosullar.Children.Add(KosulSatiri(k));
    }

    private Grid KosulSatiri(ListeOdemeKosulu k)
    {
        var etiketUst = new Avalonia.Controls.StackPanel { Orientation = Orientation.Horizontal, Spacing = 8, VerticalAlignment = VerticalAlignment.Center };
        etiketUst.Children.Add(new TextBlock { Text = k.Ad, VerticalAlignment = VerticalAlignment.Center });
        // The day label appears only when VadeGun is positive.
        if (k.VadeGun > 0)
            etiketUst.Children.Add(new TextBlock
                { Text = BilesenSeti.Controls.Localization.Loc.Format("FiyatListesiKarti.KosulGun",
                    k.VadeGun.ToString(CultureInfo.InvariantCulture)), FontSize = 11, Opacity = 0.7,
                  VerticalAlignment = VerticalAlignment.Center });
        var kutu = new TextBox { Text = k.Formul, Width = 150, PlaceholderText = Get("FiyatListesiKarti.KosulIpucu") };
        var ornek = new TextBlock { Text = OrnekMetni(k), Width = 120, FontSize = 11, Opacity = 0.7,
            TextAlignment = TextAlignment.Right, VerticalAlignment = VerticalAlignment.Center };
        // Holds the last saved condition. Comparing against it skips the call when the text is
        // unchanged, for example when the box loses focus without an edit.
        var kayitli = k;
        async Task Yaz()
        {
            var metin = (kutu.Text ?? "").Trim();
            if (metin == kayitli.Formul || Islemler == null || _liste == null) return;
            _kosulHata.IsVisible = false;
            // Placeholder shown while the save runs.
            ornek.Text = "…";
            try
            {
                kayitli = await Islemler.ListeOdemeKosuluKaydetAsync(_liste.Uid, kayitli.KosulUid, metin);
                kutu.Text = kayitli.Formul;
            }
            catch (Exception hata) when (hata is not OutOfMemoryException)
            {
                HataKaydi.Yakala(hata);
                _kosulHata.Text = hata.Message;
                _kosulHata.IsVisible = true;
            }
            ornek.Text = OrnekMetni(kayitli);
        }
        // Sets the text first and then saves, the same way a user edit does.
        _kosulYazicilari.Add(async m => { kutu.Text = m; await Yaz(); });
        kutu.LostFocus += async (_, _) => await Yaz();
        // Only Enter saves, and it is marked handled so the key is not processed further.
        kutu.KeyDown += async (_, e) => { if (e.Key != Avalonia.Input.Key.Enter) return; e.Handled = true; await Yaz(); };
        // The columns are label (star), input, an 8-pixel gap, and example.
        var satir = new Grid { ColumnDefinitions = new ColumnDefinitions("*,Auto,8,Auto") };
        Grid.SetColumn(kutu, 1);
        Grid.SetColumn(ornek, 3);
        satir.Children.Add(etiketUst);
        satir.Children.Add(kutu);
        satir.Children.Add(ornek);
        return satir;
    }

    private static string OrnekMetni(ListeOdemeKosulu k)
        => k.Ornek.Length <= 0 ? "—" : Format("FiyatListesiKarti.KosulOrnek", k.Ornek);

    private static TextBlock Not(string anahtar) => new()
    {
        Text = Get(anahtar), FontSize = 11, Opacity = 0.7,
        TextWrapping = Avalonia.Media.TextWrapping.Wrap,
    };

    internal static DateTime? TarihOku(string iso)
        => DateTime.TryParseExact(iso, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var tarih)
            ? tarih
            : null;

    internal static string TarihYaz(DateTime? t)
        => t is { } tarih ? tarih.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) : "";

    private void NorsaVioTiklandi(object? sender, RoutedEventArgs e)
    {
        // Clicking the box clears any earlier quick-sale error.
        _norsaVioHata.IsVisible = false;
    }

    private void Kapaniyor(object? sender, CancelEventArgs e)
    {
        // Before _bitti is set, every close is cancelled and turned into a save attempt that is
        // not awaited, and the dialog closes only if that save succeeds.
        if (_bitti) return;
        e.Cancel = true;
        _ = KabulAsync();
    }

    private void Acildi(object? sender, EventArgs e)
    {
        _ad.Focus();
        // Conditions load only for an existing list, and the task is not awaited.
        if (_liste != null) KosullariYukleAsync();
    }

}
