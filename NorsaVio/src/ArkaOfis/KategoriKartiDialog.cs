/*
 * Edits one category through a KategoriKarti held in _kart: FormuOku copies the control values
 * into that card, and KaydetDeneAsync turns it into a ProductCategoryInput with Girdi and sends it
 * through Islemler.KategoriKaydetAsync, keeping the answer in Kaydedilen. Field definitions are
 * edited live: AlanlariKur rebuilds one bordered row per KategoriAlani, and each row's handlers
 * write straight into that object, so _kart.Alanlar is always the current state. Plain Enter runs
 * KabulAsync, which saves and accepts at most once. The layout helpers bind theme brushes as
 * dynamic resources so colours follow theme changes.
 */
using Avalonia;
using Avalonia.Automation;
using Avalonia.Collections;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Threading;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Localization;
using BilesenSeti.Theme;
using NorsaVio.Uygulama.ArkaOfis;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.ArkaOfis;

/// <summary>
/// Yeni/Düzenle Kategoriler — tek pencere: kimlik, ağaç yeri, flag'ler ve alan
/// tanımları aynı yerde.
/// </summary>
public sealed class KategoriKartiDialog : ArkaOfisDialog
{
  /// <summary>
  /// Fixed label column width, in pixels, applied by Yan to side-labelled form fields.
  /// </summary>
  private const double EtiketGenisligi = 96;

  private readonly TextBox _kod;
  private readonly TextBox _sira;
  private readonly TextBox _ad;
  private readonly ComboBox _ust;
  private readonly ToggleSwitch _eksiMuaf;
  private readonly ToggleSwitch _durum;
  private readonly StackPanel _alanlar;
  /// <summary>
  /// FormuOku mutates and returns this same instance, so the Kart hook, the save and the field rows
  /// all share one object.
  /// </summary>
  private readonly KategoriKarti _kart;
  /// <summary>
  /// Null means a new category; its missing Id becomes 0 in the save call.
  /// </summary>
  private readonly ProductCategory? _kategori;
  /// <summary>
  /// Set once a save has succeeded and Accept has run, so later Enter presses do nothing.
  /// </summary>
  private bool _bitti;

  /// <summary>
  /// <paramref name="kategori"/> null ise yeni kategori; <paramref name="liste"/> üst kategori
  /// seçeneklerini verir.
  /// </summary>
  public KategoriKartiDialog(Kabuk kabuk, ProductCategory? kategori, IReadOnlyList<ProductCategory> liste)
      : base(kabuk, "KategoriKarti.Baslik", 620, 720)
  {
    _kategori = kategori;
    _kart = kategori is null ? KategoriKarti.Yeni() : KategoriKarti.Coz(kategori);
    if (kategori is not null) Title = kategori.Name;
    Buttons = DialogButtons.OKCancel;
    OKText = Loc.Get("Common.Save");

    _kod = new TextBox { Text = _kart.Kod };
    _sira = new TextBox { Text = _kart.Sira.ToString(System.Globalization.CultureInfo.InvariantCulture), TextAlignment = TextAlignment.Right };
    _ad = new TextBox { Text = _kart.Ad };
    // Id 0 is the root; the category and its subtree are left out, so no loop can be made.
    var ustler = new List<UstSecenegi> { new(0, Loc.Get("KategoriKarti.Kok")) };
    ustler.AddRange(KategoriAgaci.UstSecenekleri(liste ?? [], kategori).Select(k => new UstSecenegi(k.Id, KategoriAgaci.TamAd(k))));
    _ust = new ComboBox { ItemsSource = ustler, HorizontalAlignment = HorizontalAlignment.Stretch,
        SelectedItem = ustler.FirstOrDefault(s => s.Id == _kart.UstId) };
    _eksiMuaf = new ToggleSwitch { IsChecked = _kart.EksiStokMuaf, OnContent = "", OffContent = "" };
    _durum = new ToggleSwitch { IsChecked = _kart.Durum, OnContent = "", OffContent = "" };
    _alanlar = new StackPanel { Spacing = 8 };
    AlanlariKur();

    var alanEkle = new Button { Content = Loc.Get("KategoriKarti.AlanEkle"), HorizontalAlignment = HorizontalAlignment.Right };
    alanEkle.Click += (_, _) => AlanEkle(new KategoriAlani());
    var alanBasligi = new DockPanel { LastChildFill = true };
    DockPanel.SetDock(alanEkle, Dock.Right);
    alanBasligi.Children.Add(alanEkle);
    alanBasligi.Children.Add(new TextBlock { Text = Loc.Get("KategoriKarti.Alanlar"), FontWeight = FontWeight.Medium, VerticalAlignment = VerticalAlignment.Center });

    var govde = new StackPanel { Spacing = 12, Margin = new Thickness(0, 0, 4, 0), Children =
    {
      Kutu(Ikili(Yan("KategoriKarti.Kod", _kod, true), Yan("KategoriKarti.Sira", _sira), "*,10,*"),
          Yan("KategoriKarti.Ad", _ad, true), Yan("KategoriKarti.Ust", _ust)),
      Anahtarli("KategoriKarti.EksiStokMuaf", Loc.Get("KategoriKarti.EksiStokMuafAciklama"), _eksiMuaf),
    } };
    // A new category always starts active, so the switch is offered only when editing.
    if (kategori is not null) govde.Children.Add(Anahtarli("KategoriKarti.Durum", null, _durum));
    govde.Children.Add(alanBasligi);
    govde.Children.Add(_alanlar);
    Govde.Content = new ScrollViewer { Content = govde };

    KeyDown += EnterIleKaydet;
    Accepting += (_, e) =>
    {
      // The footer's Save goes through the same single save as Enter.
      if (_bitti) return;
      e.Cancel = true;
      _ = KabulAsync();
    };
    Opened += (_, _) => (kategori is null ? _kod : _ad).Focus();
  }

  /// <summary>
  /// <i>Test kancası:</i> bant açıksa gösterdiği mesaj, değilse boş metin.
  /// </summary>
  internal string BandMesaji => Band.IsOpen ? Band.Message ?? "" : "";

  /// <summary>Sunucuda kaydedilen kategori — kabulden sonra çağıran okur.</summary>
  public ProductCategory? Kaydedilen { get; private set; }

  /// <summary>
  /// <i>Test kancası:</i> formdan taze okunan kart — kaydedilecek halin kendisidir.
  /// </summary>
  internal KategoriKarti Kart => FormuOku();

  /// <summary>
  /// <i>Test kancası:</i> form alanlarını kontrollerin üzerinden doldurur.
  /// </summary>
  internal void Doldur(string kod, string ad, long ustId = 0, string sira = "0")
  {
    _kod.Text = kod;
    _ad.Text = ad;
    _sira.Text = sira;
    // If no option has this id, the selection becomes null, which FormuOku reads back as UstId 0.
    _ust.SelectedItem = (_ust.ItemsSource as IEnumerable<UstSecenegi>)
        ?.FirstOrDefault(s => s.Id == ustId);
  }

  /// <summary>
  /// <i>Test kancası:</i> «Alan ekle» düğmesinin yaptığını dışarıdan yapar.
  /// </summary>
  internal void AlanEkle(KategoriAlani a)
  {
    _kart.Alanlar.Add(a);
    // Rows are not bound to the list, so the section must be rebuilt after every change to it.
    AlanlariKur();
  }

  /// <summary>
  /// <i>Test kancası:</i> üst kategori kombosundaki seçeneklerin kimlikleri.
  /// </summary>
  internal IReadOnlyList<long> UstSecenekKimlikleri =>
      new List<long>((_ust.ItemsSource as IEnumerable<UstSecenegi>
          ?? Array.Empty<UstSecenegi>()).Select(s => s.Id)).AsReadOnly();

  /// <summary>Formdaki değerleri karta yazar.</summary>
  private KategoriKarti FormuOku()
  {
    _kart.Kod = _kod.Text ?? "";
    _kart.Ad = _ad.Text ?? "";
    // Trimmed, invariant-culture parse: " 12 " gives 12, while "abc", an empty box or a value
    // beyond int range gives 0.
    _kart.Sira = int.TryParse((_sira.Text ?? "").Trim(),
        System.Globalization.NumberStyles.Integer,
        System.Globalization.CultureInfo.InvariantCulture, out var sira) ? sira : 0;
    // No selection, or a non-UstSecenegi item, yields 0.
    _kart.UstId = (_ust.SelectedItem as UstSecenegi)?.Id ?? 0;
    _kart.EksiStokMuaf = _eksiMuaf.IsChecked ?? false;
    // Yeni kategoriler açık başlar.
    _kart.Durum = _kategori is null || (_durum.IsChecked ?? false);
    return _kart;
  }

  private void EnterIleKaydet(object? sender, KeyEventArgs e)
  {
    // Only unmodified Enter saves; Shift+Enter and similar combinations pass through untouched.
    if (e.Key != Key.Enter || e.KeyModifiers != KeyModifiers.None) return;
    e.Handled = true;
    // The task is not awaited; KabulAsync itself decides whether the dialog closes.
    _ = KabulAsync();
  }

  /// <summary>
  /// Formu doğrular ve sunucuya kaydeder; başarıda true döner.
  /// </summary>
  internal async Task<bool> KaydetDeneAsync()
  {
    // Çevrimdışıyken kayıt denenmez.
    if (!CevrimiciMi()) return false;
    ProductCategoryInput girdi;
    // Girdi may reject the card with an ArgumentException; its message is logged and shown in the
    // band, and other exception types are not caught here.
    try { girdi = FormuOku().Girdi(); }
    catch (ArgumentException ex)
    {
      HataKaydi.Yakala(ex); Band.Show(ex.Message, MessageSeverity.Error);
      return false;
    }
    // The result of CalistirAsync becomes the method's result; Kaydedilen is assigned only when
    // the server call completes.
    return await CalistirAsync(async () =>
    {
      Kaydedilen = await Islemler.KategoriKaydetAsync(_kategori?.Id ?? 0, girdi);
    });
  }

  private async Task KabulAsync()
  {
    // The guards run before the save starts, so a second Enter while a save is pending starts no
    // second request.
    if (_bitti || Mesgul.IsBusy || !await KaydetDeneAsync()) return;
    _bitti = true;
    Accept();
  }

  // ---- Alanlar: aynı sayfadaki tanım bölümü -------------------------

  private void AlanlariKur()
  {
    // Old rows and the handlers attached to their controls are discarded on every rebuild.
    _alanlar.Children.Clear();

    // Boşken bölüm bir bilgi kutusuyla görünür kalır.
    if (_kart.Alanlar.Count == 0)
    {
      _alanlar.Children.Add(new Border
      {
        CornerRadius = new CornerRadius(8), BorderThickness = new Thickness(1),
        Padding = new Thickness(14, 16),
        [!Border.BorderBrushProperty] = Kaynak("Tb.Brush.Border"),
        Child = new TextBlock { Text = Loc.Get("KategoriKarti.AlanYok"), FontSize = 12,
            Opacity = 0.7, TextWrapping = TextWrapping.Wrap, TextAlignment = TextAlignment.Center }
      });
      return;
    }

    // One row per field, in list order.
    foreach (var a in _kart.Alanlar)
      _alanlar.Children.Add(AlanSatiri(a));
  }

  private Control AlanSatiri(KategoriAlani a)
  {
    var etiket = new TextBox { Text = a.Etiket, PlaceholderText = Loc.Get("KategoriKarti.AlanAdiIpucu") };
    // Anahtar eşaralıklı yazıyla gösterilir.
    var anahtar = new TextBox { Text = a.Anahtar, PlaceholderText = Loc.Get("KategoriKarti.AnahtarIpucu"),
        FontFamily = new FontFamily("Consolas, Menlo, monospace"), FontSize = 12 };
    // SelectedIndex is set before the SelectionChanged handler is attached, so building the row
    // never rewrites a.Tip; an unknown Tip (index -1) is shown as the first type.
    var tip = new ComboBox { HorizontalAlignment = HorizontalAlignment.Stretch,
        ItemsSource = KategoriSablonu.Tipler.Select(t => t.Etiket).ToList(),
        SelectedIndex = Math.Max(0, KategoriSablonu.Tipler.ToList().FindIndex(t => t.Anahtar == a.Tip)) };
    var zorunlu = new CheckBox { Content = Loc.Get("KategoriKarti.Zorunlu"),
        IsChecked = a.Zorunlu, VerticalAlignment = VerticalAlignment.Bottom };
    var secenekler = new TextBox { Text = string.Join(", ", a.Secenekler),
        PlaceholderText = Loc.Get("KategoriKarti.SeceneklerIpucu") };
    var secenekAlani = Ust("KategoriKarti.Secenekler", secenekler);
    // Options matter only for the "select" type; the box is hidden otherwise but its text is kept.
    secenekAlani.IsVisible = a.Tip == "select";

    // Guards against re-entry when code, not the user, writes anahtar.Text.
    var anahtarYaziliyor = false;
    etiket.TextChanged += (_, _) =>
    {
      // Checked against the old label before it is overwritten: the key follows the label only
      // while it is empty or still equals the key generated from the previous label, so a key the
      // user typed by hand survives later label edits.
      var ilkYaziliyor = a.Anahtar.Length == 0
          || a.Anahtar == KategoriSablonu.AnahtarUret(a.Etiket);
      a.Etiket = etiket.Text ?? "";
      if (!ilkYaziliyor) return;
      a.Anahtar = KategoriSablonu.AnahtarUret(a.Etiket);
      anahtarYaziliyor = true;
      anahtar.Text = a.Anahtar;
      anahtarYaziliyor = false;
    };
    anahtar.TextChanged += (_, _) =>
    {
      if (anahtarYaziliyor) return;
      // Typed keys are normalised by AnahtarUret; when the result differs from the text, the box
      // is rewritten and the caret moved to the end.
      a.Anahtar = KategoriSablonu.AnahtarUret(anahtar.Text);
      if (anahtar.Text == a.Anahtar) return;
      anahtarYaziliyor = true;
      anahtar.Text = a.Anahtar;
      anahtar.CaretIndex = a.Anahtar.Length;
      anahtarYaziliyor = false;
    };
    tip.SelectionChanged += (_, _) =>
    {
      // An index of -1, meaning no selection, is clamped to the first type.
      a.Tip = KategoriSablonu.Tipler[Math.Max(0, tip.SelectedIndex)].Anahtar;
      secenekAlani.IsVisible = a.Tip == "select";
    };
    zorunlu.IsCheckedChanged += (_, _) => a.Zorunlu = zorunlu.IsChecked ?? false;
    // Stored as a split list and shown again joined with ", ".
    secenekler.TextChanged += (_, _) => a.Secenekler = KategoriSablonu.SecenekleriAyir(secenekler.Text);

    var sil = new Button { Content = new TbIcon { IconKey = "TrashCanOutline", Size = 16 },
        Width = 34, VerticalAlignment = VerticalAlignment.Top };
    ToolTip.SetTip(sil, Loc.Get("KategoriKarti.AlanSil"));
    AutomationProperties.SetName(sil, Loc.Get("KategoriKarti.AlanSil"));
    // Removes this exact object by reference, then rebuilds; an empty list brings back the info
    // box.
    sil.Click += (_, _) => { _kart.Alanlar.Remove(a); AlanlariKur(); };

    var gövde = new StackPanel { Spacing = 8 };
    // "*,10,*" makes two equal columns with a 10-pixel gap column between them.
    gövde.Children.Add(Ikili(Ust("KategoriKarti.AlanAdi", etiket), Ust("KategoriKarti.Anahtar", anahtar), "*,10,*"));
    gövde.Children.Add(Ikili(Ust("KategoriKarti.Tip", tip), zorunlu, "*,10,*"));
    gövde.Children.Add(secenekAlani);

    var satir = new DockPanel { LastChildFill = true };
    sil.Margin = new Thickness(8, 0, 0, 0);
    DockPanel.SetDock(sil, Dock.Right);
    satir.Children.Add(sil);
    satir.Children.Add(gövde);
    return new Border
    {
      CornerRadius = new CornerRadius(8), BorderThickness = new Thickness(1),
      Padding = new Thickness(12, 10), Child = satir,
      [!Border.BorderBrushProperty] = Kaynak("Tb.Brush.Border"),
      [!Border.BackgroundProperty] = Kaynak("Tb.Brush.Surface"),
    };
  }

  // ---- Görünüm yardımcıları -------------------------------------------

  private static Border Kutu(params Control[] satirlar)
  {
    var içerik = new StackPanel { Spacing = 8 };
    foreach (var s in satirlar) içerik.Children.Add(s);
    return new Border
    {
      CornerRadius = new CornerRadius(10), BorderThickness = new Thickness(1),
      Padding = new Thickness(14, 12), Child = içerik,
      [!Border.BorderBrushProperty] = Kaynak("Tb.Brush.Border"),
      [!Border.BackgroundProperty] = Kaynak("Tb.Brush.SurfaceRaised"),
    };
  }

  /// <summary>
  /// Title and optional description on the left, switch docked right, wrapped in a Kutu card.
  /// </summary>
  private static Border Anahtarli(string baslik, string? aciklama, ToggleSwitch anahtar)
  {
    var sol = new StackPanel { Spacing = 2, VerticalAlignment = VerticalAlignment.Center };
    sol.Children.Add(new TextBlock { Text = Loc.Get(baslik), FontWeight = FontWeight.Medium });
    // Without a description only the title line is shown.
    if (aciklama is { } d)
      sol.Children.Add(new TextBlock { Text = d, FontSize = 12, Opacity = 0.7, TextWrapping = TextWrapping.Wrap });
    anahtar.VerticalAlignment = VerticalAlignment.Center;
    anahtar.Margin = new Thickness(12, 0, 0, 0);
    var satir = new DockPanel { LastChildFill = true };
    DockPanel.SetDock(anahtar, Dock.Right);
    satir.Children.Add(anahtar);
    satir.Children.Add(sol);
    return Kutu(satir);
  }

  private static TbFormField Yan(string anahtar, Control icerik, bool zorunlu = false)
  {
    // The base Alan field with the label width fixed at EtiketGenisligi.
    var alan = ArkaOfisDialog.Alan(anahtar, icerik, zorunlu);
    alan.LabelWidth = EtiketGenisligi;
    return alan;
  }

  /// <summary>
  /// Small dimmed caption stacked above the control.
  /// </summary>
  private static StackPanel Ust(string anahtar, Control icerik)
  {
    var s = new StackPanel { Spacing = 3 };
    s.Children.Add(new TextBlock { Text = Loc.Get(anahtar), FontSize = 11, Opacity = 0.7 });
    s.Children.Add(icerik);
    return s;
  }

  private static Grid Ikili(Control sol, Control sag, string sütunlar)
  {
    // The left control stays in column 0 by default; the right one goes to column 2, after the gap
    // column.
    var g = new Grid { ColumnDefinitions = new ColumnDefinitions(sütunlar) };
    Grid.SetColumn(sag, 2);
    g.Children.Add(sol);
    g.Children.Add(sag);
    return g;
  }

  /// <summary>
  /// Used with the [!Property] indexer, so the brush is looked up by key and updates when the theme
  /// resource changes.
  /// </summary>
  private static Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension Kaynak(string anahtar)
      => new(anahtar);

  /// <summary>Üst kategori seçeneği — ağaçtaki tam adıyla (aynı ada sahip
  /// kardeşler ayırt edilsin).</summary>
  public sealed record UstSecenegi(long Id, string Ad)
  {
    /// <summary>
    /// The combo displays this text, the full tree name that tells same-named siblings apart.
    /// </summary>
    public override string ToString() => Ad;
  }
}
