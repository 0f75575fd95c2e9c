/*
 * Collects a reason and an approval code from a manager, checks the code with the server, and lets
 * the dialog's OK result through only after that check succeeds. The constructor builds the form
 * and wires the events. An OK or Enter attempt is held back and handed to DogrulaAsync for
 * verification. On the one-time-code channel, GonderAsync can first request a code for the same
 * purpose and reason. The _onaylandi flag is the state that tells a pending acceptance from a
 * verified one.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Media;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Localization;
using NorsaVio.Uygulama.Sunucu;
using NorsaVio.Uygulama.ArkaOfis;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.ArkaOfis;

/// <summary>
/// Yönetici onay kodu penceresi. Onay amacına göre kod ve gerekçe alır, kodu sunucuda doğrular;
/// doğrulama başarılı olmadan pencere onaylanmaz.
/// </summary>
public sealed class OnayKoduIstemi : TbDialogWindow
{
    private readonly SunucuIslemleri _islemler;
    private readonly ApprovalRequiredDetail _detay;
    private readonly TextBox _gerekce, _kod;
    private readonly Button _gonder;
    private readonly TbMessageBar _band;
    private readonly TbBusyOverlay _mesgul;
    /// <summary>
    /// Set only after a successful server check. While it is false, every acceptance attempt is
    /// cancelled and turned into a verification.
    /// </summary>
    private bool _onaylandi;

    /// <param name="islemler">Kullanılan sunucu bağlantısı.</param>
    /// <param name="detay">Onay satırı — amaç ve kanal; kanal OTP ise "Gönder" butonu gösterilir.</param>
    public OnayKoduIstemi(SunucuIslemleri islemler, ApprovalRequiredDetail detay)
    {
        _gerekce = new TextBox { MaxLength = 200, PlaceholderText = "yanlış kesildi — müşteri vazgeçti" };
        _kod = new TextBox { PasswordChar = '●' };
        _gonder = new Button { Content = Loc.Get("Onay.KoduGonder") };
        _band = new TbMessageBar { IsOpen = false, IsClosable = true };
        _mesgul = new TbBusyOverlay();

        _islemler = islemler ?? throw new ArgumentNullException(nameof(islemler));
        _detay = detay ?? throw new ArgumentNullException(nameof(detay));

        Title = Loc.Get("Onay.Baslik");
        Width = 440;
        SizeToContent = SizeToContent.Height;
        Buttons = DialogButtons.OKCancel;
        OKText = Loc.Get("Onay.Onayla");
        Description = Loc.Format(Otp ? "Onay.AciklamaOtp" : "Onay.AciklamaSabit",
            OnayGereksinimi.Etiket(detay.Purpose));

        var kodAlani = new TbFormField { Label = Loc.Get("Onay.Kod"), Content = _kod, IsRequired = true };
        var icerik = new StackPanel { Spacing = 8 };
        icerik.Children.Add(_band);
        icerik.Children.Add(new TbFormField { Label = Loc.Get("PosEvraki.Gerekce"), Content = _gerekce });
        icerik.Children.Add(kodAlani);
        // Index 2 places the send button after the message bar and the reason field but before the
        // code field, so the order is reason, send, code.
        if (Otp)
            icerik.Children.Insert(2, _gonder);
        Content = new Panel { Children = { icerik, _mesgul } };

        _gonder.Click += async (_, _) => await GonderAsync();
        // Tunnel routing sees Enter before the text box does, and marking it handled keeps the key
        // from the box and routes it to TryAccept.
        _kod.AddHandler(InputElement.KeyDownEvent,
            (_, e) =>
            {
                if (e.Key != Key.Enter) return;
                e.Handled = true;
                TryAccept();
            }, RoutingStrategies.Tunnel);
        Accepting += (_, a) =>
        {
            // Once verification has succeeded, the flag lets acceptance pass instead of starting
            // another check and cancelling again.
            if (_onaylandi) return;
            a.Cancel = true;
            // The event handler cannot await, so verification runs detached. Its own catch and
            // finally show errors and clear the busy overlay.
            _ = DogrulaAsync();
        };
        Opened += (_, _) => _gerekce.Focus();
    }

    /// <summary>True ise kanal OTP kodudur; açıklama metni ve "Gönder" butonu buna göre belirlenir.</summary>
    public bool Otp => _detay.Channel == "otp";

    private async Task GonderAsync()
    {
        _mesgul.IsBusy = true;
        try
        {
            // The reason goes with the request and is empty when left blank. SentHint from the
            // reply is put into the informational message.
            var s = await _islemler.OnayKoduGonderAsync(_detay.Purpose, _gerekce.Text ?? "");
            _band.Show(Loc.Format("Onay.Gonderildi", s.SentHint), MessageSeverity.Info);
            _kod.Focus();
        }
        catch (TicariHatasi e) { _band.Show(e.Message, MessageSeverity.Error); }
        finally { _mesgul.IsBusy = false; }
    }

    /// <summary>Kodu sunucuda doğrular; başarılıysa pencereyi onaylar.</summary>
    private async Task DogrulaAsync()
    {
        // Empty or whitespace-only codes are rejected locally, with no server call.
        if (string.IsNullOrWhiteSpace(_kod.Text))
        {
            _band.Show(Loc.Get("Onay.KodYok"), MessageSeverity.Warning);
            _kod.Focus();
            return;
        }
        _mesgul.IsBusy = true;
        try
        {
            await _islemler.OnayKoduDogrulaAsync(_detay.Purpose, _kod.Text ?? "", _gerekce.Text ?? "");
            _onaylandi = true;
            Accept();
        }
        catch (TicariHatasi e)
        {
            _band.Show(e.Message, MessageSeverity.Error);
            // A rejected code is cleared so the next attempt starts from an empty box.
            _kod.Text = "";
            _kod.Focus();
        }
        finally { _mesgul.IsBusy = false; }
    }
}
