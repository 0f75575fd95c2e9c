/*
 * Keeps a private copy of the customer list and rebuilds the grid's rows through Goster whenever
 * the search text changes, the list is entered or a customer is added. Goster filters with Suz,
 * restores the previous selection if it is still visible, and switches between the grid and the
 * empty-state panel. Keys are caught at window level before the search box or grid handle them.
 * Closing by accept is cancelled unless a row is selected or Perakende is set, and Secilen and
 * Perakende report the outcome to the caller.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Styling;
using Avalonia.VisualTree;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Localization;
using BilesenSeti.DataGrid.Columns;
using NorsaVio.Uygulama.Satis;
using NorsaVio.Uygulama.Senkron;
using System.Globalization;

namespace NorsaVio.Satis;

/// <summary>TÜM müşteriler listesinden müşteri seçilir.</summary>
public partial class MusteriSecDialog : TbDialogWindow
{
    private readonly List<MusteriOzeti> _musteriler;
    private readonly Func<Window, Task<MusteriOzeti?>>? _musteriEkle;

    public MusteriSecDialog() : this([]) { }

    public MusteriSecDialog(IReadOnlyList<MusteriOzeti> musteriler,
                            bool perakendeSecilebilir = true,
                            Func<Window, Task<MusteriOzeti?>>? musteriEkle = null)
    {
        // Copies the input into a mutable list so MusteriEkleAsync can insert into it without
        // changing the caller's list; a null argument gives an empty list.
        _musteriler = [.. musteriler ?? Array.Empty<MusteriOzeti>()];
        _musteriEkle = musteriEkle;
        InitializeComponent();
        // The balance cell is tinted Success for Alacak and Danger for Borc, and gets no format
        // for any other direction.
        Izgara.Columns =
        [
            GridColumnFactory.For<MusteriOzeti>("kod", Loc.Get("Musteri.Kod"), m => m.Kod, width: 120),
            GridColumnFactory.For<MusteriOzeti>("ad", Loc.Get("Musteri.Ad"), m => m.Ad, width: 320),
            GridColumnFactory.For<MusteriOzeti>("tel", Loc.Get("Musteri.Telefon"), m => m.Telefon, width: 140),
            GridColumnFactory.For<MusteriOzeti>(
                "bakiye", Loc.Get("Musteri.Bakiye"), m => Bakiye(m),
                kind: BilesenSeti.DataGrid.Columns.ColumnKind.Money, width: 140,
                conditional: m => CariBakiyesi.Yon(Bakiye(m)) switch
                {
                    BakiyeYonu.Alacakli => new() { Tone = BilesenSeti.DataGrid.Columns.CellTone.Success },
                    BakiyeYonu.Borclu => new() { Tone = BilesenSeti.DataGrid.Columns.CellTone.Danger },
                    _ => null
                })
        ];
        // Fills the grid once, before the TextChanged handler is attached, so the dialog opens
        // with every customer listed.
        Goster();
        Arama.TextChanged += (_, _) => Goster();
        ListeleDugme.Click += (_, _) => ListeyeGec();
        MusteriEkleDugme.IsVisible = musteriEkle != null;
        MusteriEkleDugme.Click += async (_, _) => await MusteriEkleAsync();
        SecDugme.Click += (_, _) => Accept();
        IptalDugme.Click += (_, _) => Dismiss();
        PerakendeDugme.IsVisible = perakendeSecilebilir;
        // Perakende is set before Accept so the Accepting guard lets the close through with no row
        // selected; Secilen then returns null.
        PerakendeDugme.Click += (_, _) => { Perakende = true; Accept(); };
        Izgara.RowActivated += (_, _) => Accept();
        // Tunnel routing lets the window see Escape, Down and Enter before the focused TextBox or
        // grid reacts to them.
        AddHandler(KeyDownEvent, TusaBasildi, RoutingStrategies.Tunnel, handledEventsToo: false);
        Accepting += (_, e) =>
        {
            if (!Perakende && Izgara.SelectedItem is not MusteriOzeti)
                e.Cancel = true;
        };
        Opened += (_, _) => Arama.Focus();
    }

    public Task<bool> ShowDialogAsync(Window? owner)
    {
        AnaPencereyeOturt(owner);
        return base.ShowDialogAsync(owner);
    }

    internal void AnaPencereyeOturt(Window? owner) => AnaPencereOlcusu.Oturt(this, owner);

    /// <summary>Perakende seçildiyse null döner.</summary>
    public MusteriOzeti? Secilen => Perakende ? null : Izgara.SelectedItem as MusteriOzeti;

    public bool Perakende { get; private set; }

    /// <summary>
    /// Reads back the list Goster last assigned, or an empty array if ItemsSource is not such a
    /// list.
    /// </summary>
    internal IReadOnlyList<MusteriOzeti> Gorunen => Izgara.ItemsSource
        as IReadOnlyList<MusteriOzeti> ?? Array.Empty<MusteriOzeti>();

    private static decimal Bakiye(MusteriOzeti m) => Uygulama.Sunucu.Para.Oku(m.Bakiye);

    public static List<MusteriOzeti> Suz(IReadOnlyList<MusteriOzeti> musteriler, string arama)
    {
        ArgumentNullException.ThrowIfNull(musteriler);
        // TR kültürü: tr-TR'de ToLower("I") = "ı" — ASCII "i" araması sessizce boş dönerdi.
        var tr = CultureInfo.GetCultureInfo("tr-TR");
        // Lowered with the same culture as each target, so a search of "  ışık 532 " becomes
        // ["ışık", "532"], and it matches only when both words occur in "Kod Ad Telefon".
        var kelimeler = (arama ?? "").Trim().ToLower(tr)
            .Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (kelimeler.Length == 0)
            return [.. musteriler];
        return [.. musteriler.Where(m =>
        {
            var hedef = $"{m.Kod} {m.Ad} {m.Telefon}".ToLower(tr);
            return kelimeler.All(k => hedef.Contains(k, StringComparison.Ordinal));
        })];
    }

    private void TusaBasildi(object? sender, KeyEventArgs e)
    {
        // Any modifier key, for example Shift+Enter, leaves the key to the focused control.
        if (e.KeyModifiers != KeyModifiers.None)
            return;
        switch (e.Key)
        {
            case Key.Escape:
                e.Handled = true;
                Dismiss();
                break;
            case Key.Down when OdakIcinde(Arama):
                // When no row is visible, ListeyeGec returns false, so Down stays unhandled and
                // reaches the TextBox.
                e.Handled = ListeyeGec();
                break;
            case Key.Enter:
                if (OdakIcinde(Arama))
                {
                    e.Handled = true;
                    AramadaEnter();
                }
                else if (OdakIcinde(Izgara))
                {
                    e.Handled = true;
                    // Enter in the grid with no selection is consumed but does nothing.
                    if (Izgara.SelectedItem is MusteriOzeti)
                        Accept();
                }
                break;
        }
    }

    internal async Task MusteriEkleAsync()
    {
        if (_musteriEkle == null)
            return;
        var yeni = await _musteriEkle(this);
        if (yeni == null)
            return;
        // Removing by Id first stops a customer that is already listed from appearing twice;
        // inserting at 0 puts it at the top.
        _musteriler.RemoveAll(m => m.Id == yeni.Id);
        _musteriler.Insert(0, yeni);
        // Clearing the search keeps the new customer from being filtered out before it is
        // selected.
        Arama.Text = "";
        Goster();
        Izgara.SelectedItem = yeni;
        // Posted at Background priority so focus moves after the grid has taken in its new rows.
        Avalonia.Threading.Dispatcher.UIThread.Post(() => Izgara.FocusRows(),
            Avalonia.Threading.DispatcherPriority.Background);
    }

    private void AramadaEnter()
    {
        // Exactly one visible row is selected and accepted; zero or several rows move focus to the
        // list instead.
        var g = Gorunen;
        // Kesin (tek) eşleşmede Enter listeye bile uğramadan seçer.
        if (g != null && g.Count == 1)
        {
            Izgara.SelectedItem = g[0];
            Accept();
            return;
        }
        ListeyeGec();
    }

    internal bool ListeyeGec()
    {
        Goster();
        if (Gorunen.Count == 0)
        {
            Arama.Focus();
            return false;
        }
        // Keeps the current selection if it is still visible, otherwise selects the first row, so
        // focus never lands on a grid without a selection.
        if (Izgara.SelectedItem is not MusteriOzeti o || !Gorunen.Contains(o))
            Izgara.SelectedItem = Gorunen[0];
        return Izgara.FocusRows();
    }

    /// <summary>Odak kap'ın KENDİSİNDEYSE de doğrudur (Arama bir TextBox — imleç
    /// metniyle dolu alandayken odak doğrudan oraya düşer).</summary>
    private bool OdakIcinde(Visual kap) =>
        FocusManager?.GetFocusedElement() is Visual odak
        && (odak == kap || kap.IsVisualAncestorOf(odak));

    private void Goster()
    {
        // Captured before ItemsSource is replaced, because the old selection may be lost when the
        // rows are swapped.
        var secili = Izgara.SelectedItem as MusteriOzeti;
        var gorunen = Suz(_musteriler, Arama.Text ?? "");
        Izgara.ItemsSource = gorunen;
        if (secili != null && gorunen.Contains(secili))
            Izgara.SelectedItem = secili;
        BosDurum.IsVisible = gorunen.Count == 0;
        Izgara.IsVisible = gorunen.Count > 0;
        // With 40 customers and 3 matches, the filtered text receives (3, 40); when nothing is
        // filtered, only the count is shown.
        SonucSayisi.Text = gorunen.Count == _musteriler.Count
            ? Loc.Format("Musteri.SonucSayisi", gorunen.Count)
            : Loc.Format("Musteri.SonucSayisiSuzulu", gorunen.Count, _musteriler.Count);
    }
}
