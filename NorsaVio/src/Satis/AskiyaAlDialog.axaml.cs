/*
 * Collects a hold note, an optional customer, a phone and a print flag, and exposes them as
 * trimmed properties for the caller to read after the dialog closes. A customer picked from the
 * list replaces the free-text row with a card. Removing the card brings the row back. Picking a
 * customer also fills an empty phone box.
 */
using System.Collections.Generic;
using NorsaVio.Uygulama.Fis;
using NorsaVio.Uygulama.Senkron;

namespace NorsaVio.Satis;

/// <summary>
/// Askıya almadan önce açıklama ve (varsa) müşteri soran pencere.
/// </summary>
public partial class AskiyaAlDialog : BilesenSeti.Controls.TbDialogWindow
{
    private readonly IReadOnlyList<MusteriOzeti> _musteriler;
    private MusteriOzeti? _secilen;

    public AskiyaAlDialog() : this("", false)
    {
    }

    public AskiyaAlDialog(string musteri, bool yazdirOnDeger,
        IReadOnlyList<MusteriOzeti>? musteriler = null, decimal sepetToplami = 0m,
        MusteriOzeti? bagliMusteri = null)
    {
        // A null list becomes empty, so the Count check below is safe and hides the pick button.
        _musteriler = musteriler ?? System.Array.Empty<MusteriOzeti>();
        // Named controls exist only after this call, so every control access must follow it.
        InitializeComponent();
        MusteriKutu.Text = musteri;
        YazdirKutu.IsChecked = yazdirOnDeger;
        ToplamText.Text = FisVerisi.Para(sepetToplami);

        MusteriSecDugmesi.IsVisible = _musteriler.Count > 0;
        MusteriSecDugmesi.Click += async (_, _) => await MusteriSecAsync();
        MusteriKaldir.Click += (_, _) => MusteriyiKur(null);

        // Runs after the typed name is set, so a bound customer wins; Musteri then returns empty
        // while the box keeps its text.
        if (bagliMusteri != null) MusteriyiKur(bagliMusteri);

        Opened += (_, _) => AciklamaKutu.Focus();
    }

    /// <summary>Açıklama; boş olabilir.</summary>
    public string Aciklama => (AciklamaKutu.Text ?? "").Trim();

    /// <summary>Seçili müşteri varsa boş; aksi hâlde serbest girilen ad.</summary>
    public string Musteri => _secilen != null ? "" : (MusteriKutu.Text ?? "").Trim();

    /// <summary>Listeden seçilen müşteri; seçilmediyse null.</summary>
    public MusteriOzeti? SecilenMusteri => _secilen;

    /// <summary>Telefon; boş olabilir.</summary>
    public string Telefon => (TelefonKutu.Text ?? "").Trim();

    public bool Yazdir => YazdirKutu.IsChecked == true;

    private async System.Threading.Tasks.Task MusteriSecAsync()
    {
        var dialog = new MusteriSecDialog(_musteriler, false);
        // A cancelled dialog or no selection leaves the current customer unchanged.
        if (!await dialog.ShowDialogAsync(this) || dialog.Secilen is not { } secilen) return;
        MusteriyiKur(secilen);
    }

    private void MusteriyiKur(MusteriOzeti? m)
    {
        // While set, Musteri returns empty and the caller must use SecilenMusteri.
        _secilen = m;
        MusteriKutuSatiri.IsVisible = m == null;
        MusteriKarti.IsVisible = m != null;
        MusteriUnvan.Text = m?.Ad ?? "";
        MusteriKod.Text = m?.Kod ?? "";

        // Only an empty phone box is filled, so a typed number is never overwritten; clearing the
        // customer leaves the phone as it is.
        if (m != null && Telefon.Length == 0 && m.Telefon.Length > 0)
            TelefonKutu.Text = m.Telefon;
    }
}
