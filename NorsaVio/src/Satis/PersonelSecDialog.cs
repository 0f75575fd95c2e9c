/*
 * Shows a searchable staff list in which the cashier confirms a person, or confirms a request to
 * clear the staff mark. Every change to the search text runs Suz over the dialog's own copy of the
 * list and replaces the grid's items. OK, row activation and the clear button all go through
 * Accept. The Accepting handler blocks any confirmation that has neither a selected row nor the
 * clear flag. After the dialog closes, the caller reads Temizlendi and Secilen.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using BilesenSeti.Controls;
using BilesenSeti.DataGrid;
using BilesenSeti.DataGrid.Columns;
using Avalonia.Interactivity;
using Avalonia.Layout;
using System.Globalization;
using Loc = BilesenSeti.Controls.Localization.Loc;

namespace NorsaVio.Satis;

/// <summary>Personel seçme listesindeki bir satır.</summary>
public sealed record PersonelSatiri(long Id, string Uid, string Kod, string Ad);

/// <summary>
/// Personel seçme penceresi: SearchBox üstte (kod + ad, kelimeler AND — <c>Suz</c>), grid altta,
/// çift tıkla/Enter onay. "Temizle" düğmesi işaretin kaldırılmasını ister.
/// </summary>
public sealed class PersonelSecDialog : TbDialogWindow
{
    private readonly TbSearchBox _arama = new() { PlaceholderText = Loc.Get("Personel.AraIpucu") };
    private readonly TbDataGrid _izgara;
    private readonly List<PersonelSatiri> _liste;

    public PersonelSecDialog() : this(Array.Empty<PersonelSatiri>()) { }

    public PersonelSecDialog(IReadOnlyList<PersonelSatiri> personeller)
    {
        _izgara = new TbDataGrid
        {
            ShowFooter = false,
            IsReadOnly = true,
            Density = GridDensity.Compact,
        };
        // A null list is treated as empty, and ToList gives the dialog its own list, so every
        // search filters this same set of rows.
        _liste = (personeller ?? Array.Empty<PersonelSatiri>()).ToList();

        Title = Loc.Get("Personel.SecBaslik");
        Width = 620;
        Height = 460;
        Buttons = DialogButtons.OKCancel;
        OKText = Loc.Get("Personel.Sec");

        _izgara.Columns = new[]
        {
            GridColumnFactory.For<PersonelSatiri>("kod", Loc.Get("Musteri.Kod"), p => p.Kod, width: 120),
            GridColumnFactory.For<PersonelSatiri>("ad", Loc.Get("Musteri.Ad"), p => p.Ad, width: 320),
        };
        // The first fill uses an empty search, so the grid opens with the whole list.
        Goster();

        _arama.PropertyChanged += (_, e) =>
        {
            if (e.Property == TbSearchBox.TextProperty)
            {
                Goster();
            }
        };

        // Temizle: seçim olmasa da onayla kapat; işareti kaldırmak çağırana kalır.
        var temizle = new Button { Content = Loc.Get("Personel.Temizle") };
        temizle.Click += (_, _) =>
        {
            // The flag must be set before Accept so the Accepting guard lets the close through
            // without a selected row; it also makes Secilen return null.
            Temizlendi = true;
            Accept();
        };
        FooterContent = temizle;
        _izgara.RowActivated += (_, _) => Accept(); // çift tıkla/Enter onay
        Accepting += (_, e) =>
        {
            // For example, if a search matches nobody and OK is pressed, nothing is selected and
            // the flag is false, so the close is cancelled and the dialog stays open.
            if (!Temizlendi && _izgara.SelectedItem is not PersonelSatiri)
            {
                e.Cancel = true;
            }
        };

        var panel = new DockPanel();
        panel.Children.Add(Ust(_arama));
        panel.Children.Add(_izgara);
        Content = panel;
        // Focus goes to the search box, so the cashier can type straight away.
        Opened += (_, _) => _arama.Focus();
    }

    /// <summary>Seçili personel (iptalde ya da temizlemede null).</summary>
    public PersonelSatiri? Secilen => Temizlendi ? null : _izgara.SelectedItem as PersonelSatiri;

    /// <summary>Personel işareti kaldırılmak isteniyor mu? Çağıran, işareti onay sonucuna göre uygular.</summary>
    public bool Temizlendi { get; private set; }

    internal TbDataGrid Izgara => _izgara;

    private static Control Ust(Control c)
    {
        DockPanel.SetDock(c, Dock.Top);
        c.Margin = new Thickness(0, 0, 0, 8);
        return c;
    }

    /// <summary>
    /// Kod/ad araması: arama metni boşluklarla kelimelere bölünür ve her kelime
    /// "Kod Ad" metninde (tr-TR küçük harfle) geçmelidir. Boş aramada tüm liste döner.
    /// </summary>
    public static List<PersonelSatiri> Suz(IReadOnlyList<PersonelSatiri> personeller, string arama)
    {
        ArgumentNullException.ThrowIfNull(personeller);
        var kultur = CultureInfo.GetCultureInfo("tr-TR");
        // For example, "  Ali  Y " becomes "ali y" and then the words "ali" and "y". Only spaces
        // split words, and the empty entries from repeated spaces are dropped.
        string[] kelimeler = (arama ?? "").Trim().ToLower(kultur)
            .Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (kelimeler.Length == 0)
        {
            // Even with no words, a new list is returned rather than the input.
            return [.. personeller];
        }

        return personeller.Where(p =>
        {
            var hedef = (p.Kod + " " + p.Ad).ToLower(kultur);
            // Both sides are lowercased with tr-TR before the ordinal compare. For example, the
            // words "p01" and "ay" match Kod "P01" with Ad "Ayşe" through the text "p01 ayşe".
            return kelimeler.All(k => hedef.Contains(k, StringComparison.Ordinal));
        }).ToList();
    }

    private void Goster() => _izgara.ItemsSource = Suz(_liste, _arama.Text ?? "");
}
