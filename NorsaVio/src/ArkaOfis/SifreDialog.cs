/*
 * Asks for a new password in a masked box and keeps the dialog open until at least eight
 * characters are entered. The Accepting handler cancels a too-short accept and shows the error in
 * the closable bar above the field, not in a separate message box. Sifre then returns the accepted
 * text.
 */
using Avalonia.Controls;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Localization;
using Avalonia.Interactivity;
using Avalonia;
using Avalonia.Media;

namespace NorsaVio.ArkaOfis;

/// <summary>Şifre sıfırlama: seçili hesap için yeni şifreyi alır.</summary>
public sealed class SifreDialog : TbDialogWindow
{
    private readonly TextBox _kutu;
    // Doğrulama hatası üstteki şeritte gösterilir — modal değil.
    private readonly TbMessageBar _band;

    public SifreDialog(string kullanici)
    {
        _kutu = new TextBox { PasswordChar = '●' };
        _band = new TbMessageBar { IsOpen = false, IsClosable = true, Margin = new Thickness(0, 0, 0, 8) };
        Title = Loc.Get("Kullanicilar.SifreSifirla");
        Description = kullanici;
        Width = 380;
        SizeToContent = SizeToContent.Height;
        Buttons = DialogButtons.OK | DialogButtons.Cancel;
        Content = new StackPanel
        {
            Spacing = 6,
            Children =
            {
                _band,
                new TextBlock { Text = Loc.Format("Kullanici.YeniSifre", 8) },
                _kutu,
            },
        };
        // Kısa şifre: Accept iptal (dialog açık kalır), şerit gösterilir.
        Accepting += (_, e) =>
        {
            // Null text counts as empty; seven characters cancel the accept, and eight let it
            // pass.
            if ((_kutu.Text ?? "").Length >= 8) return;
            e.Cancel = true;
            _band.Show(Loc.Format("Kullanicilar.SifreKisa", 8), MessageSeverity.Error);
            // Focus returns to the field so the user can retype at once.
            _kutu.Focus();
        };
        Opened += (_, _) => _kutu.Focus();
    }

    /// <summary>
    /// Never null; an empty box gives an empty string.
    /// </summary>
    public string Sifre => _kutu.Text ?? "";

    /// <summary>Test: son hata şeridi.</summary>
    internal string BandMesaji => _band.IsOpen ? _band.Message ?? "" : "";

    /// <summary>Test: şifre alanını doldurur; ardından gerçek Accept yolu çalışır.</summary>
    internal void Doldur(string sifre) => _kutu.Text = sifre;
}
