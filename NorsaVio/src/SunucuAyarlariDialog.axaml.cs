/*
 * Shows a server settings dialog that pre-fills the address and company code from the optional
 * shell, builds numbered step rows, and wires the test, save and cancel buttons. Both testing and
 * accepting first run the input through Denetle, which returns a localization key on error. A
 * failing check shows a warning in SonucBandi and, on accept, keeps the dialog open. Only input
 * that passes is sent to the shell to be tested or saved.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Layout;
using Avalonia.Media;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Localization;
using NorsaVio.Bilesenler;

namespace NorsaVio;

/// <summary>Sunucu adresi ve firma kodunu soran, bağlantıyı deneyip kaydeden pencere.</summary>
public partial class SunucuAyarlariDialog : TbDialogWindow
{
    /// <summary>
    /// May be null through the parameterless constructor; every use is guarded, so the dialog still
    /// opens and validates without a shell.
    /// </summary>
    private readonly Kabuk? _kabuk;

    public SunucuAyarlariDialog() : this(null) { }

    public SunucuAyarlariDialog(Kabuk? kabuk)
    {
        _kabuk = kabuk;
        InitializeComponent();
        MarkaPaneli.SloganYaz(SloganText, Loc.Get("Sunucu.Slogan"), Loc.Get("Sunucu.SloganVurgu"));
        AdimlariKur();

        AdresKutu.Text = kabuk?.Ayar.SunucuAdresi ?? "";
        FirmaKutu.Text = kabuk?.Ayar.FirmaKodu ?? "";

        DeneDugme.Click += async (_, _) => await DeneAsync();
        KaydetDugme.Click += (_, _) => Accept();
        IptalDugme.Click += (_, _) => Dismiss();
        Opened += (_, _) =>
        {
            // The company box gets focus only when an address exists and the company text is
            // empty; a null company text makes the comparison false, so focus stays on the address
            // box.
            TextBox odak = AdresKutu.Text?.Length > 0 && FirmaKutu.Text?.Length == 0 ? FirmaKutu : AdresKutu;
            odak.Focus();
        };
        Accepting += (_, e) =>
        {
            var hata = Denetle(Adres, FirmaKodu);
            if (hata is not null)
            {
                // Cancelling the accept keeps the dialog open, so invalid values never reach the
                // save call below.
                e.Cancel = true;
                SonucBandi.Show(Loc.Get(hata), MessageSeverity.Warning, null);
                return;
            }
            _kabuk?.SunucuAyarlariniKaydet(Adres, FirmaKodu);
        };
    }

    public TextBox AdresKutu => AdresAlani.Metin;
    public TextBox FirmaKutu => FirmaAlani.Metin;

    public string Adres => (AdresKutu.Text ?? "").Trim().TrimEnd('/');
    public string FirmaKodu => (FirmaKutu.Text ?? "").Trim();

    private void AdimlariKur()
    {
        // Clearing first keeps repeated calls from duplicating the step rows.
        AdimPaneli.Children.Clear();
        foreach (var (no, anahtar) in new[] { (1, "Sunucu.Adim1"), (2, "Sunucu.Adim2"), (3, "Sunucu.Adim3") })
        {
            var satir = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 12 };
            satir.Children.Add(new Border
            {
                Width = 28,
                Height = 28,
                CornerRadius = new CornerRadius(14),
                BorderThickness = new Thickness(1),
                BorderBrush = MarkaPaneli.CizgiRengi,
                Background = MarkaPaneli.RozetZemini,
                Child = new TextBlock
                {
                    Text = no.ToString(CultureInfo.InvariantCulture),
                    FontSize = 13,
                    FontWeight = FontWeight.Bold,
                    Foreground = MarkaPaneli.Vurgu,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center,
                },
            });
            satir.Children.Add(new TextBlock
            {
                Text = Loc.Get(anahtar),
                FontSize = 14,
                Foreground = Brushes.White,
                VerticalAlignment = VerticalAlignment.Center,
            });
            AdimPaneli.Children.Add(satir);
        }
    }

    /// <summary>Geçerliyse null, değilse hatanın yerelleştirme anahtarı.</summary>
    public static string? Denetle(string adres, string firma)
    {
        if (!Uri.TryCreate(adres, UriKind.Absolute, out var uri)
            || (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps))
            return "Sunucu.AdresGecersiz";
        if (string.IsNullOrWhiteSpace(firma))
            return "Sunucu.FirmaBos";
        return null;
    }

    public async Task DeneAsync()
    {
        var hata = Denetle(Adres, FirmaKodu);
        if (hata is not null)
        {
            SonucBandi.Show(Loc.Get(hata), MessageSeverity.Warning, null);
            return;
        }
        // Without a shell, valid input ends here with no message.
        if (_kabuk is null) return;

        // Disabling the button stops overlapping tests, and the finally block re-enables it even
        // if the call throws.
        DeneDugme.IsEnabled = false;
        SonucBandi.Show(Loc.Get("Sunucu.Deneniyor"), MessageSeverity.Info, null);
        try
        {
            var (basarili, mesaj) = await _kabuk.SunucuyuDeneAsync(Adres, FirmaKodu);
            SonucBandi.Show(Loc.Format(basarili ? "Sunucu.Basarili" : "Sunucu.Basarisiz", mesaj),
                basarili ? MessageSeverity.Success : MessageSeverity.Error, null);
        }
        finally { DeneDugme.IsEnabled = true; }
    }
}
