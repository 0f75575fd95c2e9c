/*
 * Loads the device settings from the shared config into the window's controls and writes them
 * back, with range checks, through the store. It also drives licence activation and checks and the
 * fiscal register actions, and runs the scale, display and drawer tests. Every outcome goes to the
 * monitor log as a message, and log lines are turned into entries with a severity and an optional
 * tag. The licence and register refresh methods rebuild their badges and detail texts, then
 * invalidate all registered commands. Closing the window stops the clock, disposes the shortcuts
 * and detaches the licence, register and monitor handlers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Media;
using Avalonia.Platform.Storage;
using Avalonia.Threading;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Commands;
using BilesenSeti.Controls.Localization;
using NorsaVio.Cihaz.Abstractions;
using NorsaVio.Cihaz.Donanim;
using NorsaVio.Kopru;
using NorsaVio.Lisans;

namespace NorsaVio.Cihaz;

/// <summary>
/// Cihaz ayarları penceresi: yerel ayarlar, lisans, yazarkasa (OKC) işlemleri ve
/// terazi/ekran/çekmece testleri; sonuçlar etkinlik günlüğüne düşer.
/// </summary>
public partial class CihazAyarlariPenceresi : Window
{
    // ------- günlük sekmesi: bridge günlük satırı → LogEntry -------
    private static LogEntry GunlukSatiri(DateTime zaman, string ham)
    {
        // Baştaki zaman bloğu atılır; [etiket] varsa ayrılır.
        var govde = ZamanDeseni.Match(ham) is { Success: true } z ? z.Groups[2].Value : ham;
        // The time prefix has already been dropped, so a "[tag]" block is only split off the
        // remaining body. The tag never takes part in the severity check.
        string? etiket = null;
        var eslesme = EtiketDeseni.Match(govde);
        if (eslesme.Success)
        {
            etiket = eslesme.Groups[1].Value;
            govde = eslesme.Groups[2].Value;
        }
        // The severity is judged on the untrimmed body. The entry's time comes from the caller,
        // not from the parsed text.
        return new LogEntry(zaman, Onem(govde), govde.Trim(), etiket);
    }

    // Dar kelime listesi: ok=true olan çağrıların metni de "Hata:"/"red" içerebilir (Ping "ulaşılamadı" gibi).
    private static DiagnosticSeverity Onem(string mesaj) =>
        IcerirMi(mesaj, new[] { "BAŞARISIZ", "İSTİSNA", "KAYDEDİLEMEDİ", "yazılamadı", "HATA", "reddedildi" })
            ? DiagnosticSeverity.Error
            : IcerirMi(mesaj, new[] { "RED (", "Kağıt yok", "desteklemiyor", "desteklenmiyor",
                                               "bağlı değil", "ulaşılamadı", "vadesi", "uyarı" })
            ? DiagnosticSeverity.Warning
            : DiagnosticSeverity.Info;

    /// <summary>NumericUpDown değerini tam sayıya çevirir; değer boşsa varsayılan.</summary>
    private static int Sayi(NumericUpDown kutu, int varsayilan) =>
        (kutu.Value) is { } d ? (int)d : varsayilan;

    // ==================== ayarlar / test / günlük ====================

    private void AyarlariYukle()
    {
        // Copies each stored value into its control. An unknown protocol name maps to index 0. The
        // reverse mapping in AyarKaydet reads the selected item's text, so a round trip only works
        // while the combo items stay in the order Genel, Baxtran, Digi, Aval.
        var cfg = _svc.Config;
        PortBox.Value = cfg.Port;
        IzinliAlanBox.Text = cfg.IzinliAlanAdlari;
        SocketKeyBox.Text = cfg.SocketKey;
        // OKC
        OkcIpBox.Text = cfg.YazarkasaIp;
        OkcPortBox.Value = cfg.YazarkasaPort;
        OkcAppNoBox.Value = cfg.YazarkasaAppNo;
        OkcKasiyerBox.Text = cfg.YazarkasaKasiyer;
        // Terazi
        TeraziProtoBox.SelectedIndex = cfg.TeraziProtokol switch { "Baxtran" => 1, "Digi" => 2, "Aval" => 3, _ => 0 };
        TeraziComBox.Text = cfg.TeraziComPort;
        TeraziBaudBox.Value = cfg.TeraziBaud;
        // Ekran
        EkranComBox.Text = cfg.EkranComPort;
        EkranBaudBox.Value = cfg.EkranBaud;
        // Çekmece
        CekmeceComBox.Text = cfg.CekmeceComPort;
        CekmeceKickBox.Text = cfg.CekmeceKickHex;
    }

    /// <summary>İzinli alan adları metnini DeviceConfig'in ayrıştırıcısıyla listeye çevirir; yinelenenler atılır.</summary>
    private static IEnumerable<string> DeviceConfigAlanlar(string? metin) =>
        new DeviceConfig { IzinliAlanAdlari = metin ?? "" }.IzinliAlanAdlariListesi().Distinct(StringComparer.Ordinal);

    /// <summary>
    /// Reads every control back into the shared config object. A blank or non-positive numeric box
    /// keeps the stored value rather than writing zero.
    /// </summary>
    private void AyarKaydet()
    {
        var cfg = _svc.Config;
        // A blank box falls back to the current port, so it always passes. A value such as 70000
        // fails the 1–65535 check and the old port stays. Sayi casts the decimal, so 8080.9
        // becomes 8080.
        if (Sayi(PortBox, cfg.Port) is > 0 and < 65536) { cfg.Port = Sayi(PortBox, cfg.Port); }
        // İzinli alan adları virgülle birleştirilip yazılır.
        cfg.IzinliAlanAdlari = string.Join(", ", DeviceConfigAlanlar(IzinliAlanBox.Text));
        // Normalised before storing, so " ab12 " is saved as "AB12".
        cfg.SocketKey = SocketKeyBox.Text?.Trim().ToUpperInvariant() ?? "";
        cfg.YazarkasaIp = OkcIpBox.Text?.Trim() ?? "";
        // Sayi with default 0 turns an empty box into 0, which fails the > 0 test and leaves the
        // stored port as it was. AppNo and the baud rates below follow the same rule.
        if (Sayi(OkcPortBox, 0) > 0) { cfg.YazarkasaPort = Sayi(OkcPortBox, 0); }
        if (Sayi(OkcAppNoBox, 0) > 0) { cfg.YazarkasaAppNo = Sayi(OkcAppNoBox, 0); }
        cfg.YazarkasaKasiyer = OkcKasiyerBox.Text?.Trim() ?? "";
        // Stores the visible item text as the protocol name. With nothing selected, "Genel" is
        // written.
        cfg.TeraziProtokol = (TeraziProtoBox.SelectedItem as ComboBoxItem)?.Content?.ToString() ?? "Genel";
        cfg.TeraziComPort = TeraziComBox.Text ?? "";
        if (Sayi(TeraziBaudBox, 0) > 0) { cfg.TeraziBaud = Sayi(TeraziBaudBox, 0); }
        cfg.EkranComPort = EkranComBox.Text ?? "";
        if (Sayi(EkranBaudBox, 0) > 0) { cfg.EkranBaud = Sayi(EkranBaudBox, 0); }
        cfg.CekmeceComPort = CekmeceComBox.Text ?? "";
        cfg.CekmeceKickHex = CekmeceKickBox.Text ?? "";
        try
        {
            // The config fields are already changed in memory before this call, so they keep the
            // new values even when saving throws. Only the banner and the log entry differ between
            // the two outcomes.
            cfg.Kaydet(_svc.Store);
        }
        catch (Exception ex)
        {
            HataKaydi.Yakala(ex, "AyarKaydet");
            AyarBandi.Show(Loc.Format("Ayar.Kaydedilemedi", ex.Message), MessageSeverity.Error);
            _svc.Monitor.Log($"Cihaz ayarları KAYDEDİLEMEDİ ({DeviceConfig.DosyaYolu}): {ex}");
            return;
        }
        AyarBandi.Show(Loc.Get("Ayar.Kaydedildi"), MessageSeverity.Success, DeviceConfig.DosyaYolu);
        _svc.Monitor.Log($"Cihaz ayarları kaydedildi → {DeviceConfig.DosyaYolu}");
    }

    #region OKC — yazarkasa testleri

    private void OkcDurumGuncelle()
    {
        var o = _svc.Okc;
        var rozet = Loc.Get("Okc.Durum." + o.Durum);
        // Raw ECR and sale states are appended only when the register is connected and its
        // resolved slot exposes IOkcHamDurum.
        if (o.Bagli && OkcYuvasi.Coz(o) is IOkcHamDurum ham) // tanılama için ECR/Satış ham durumu
        {
            rozet += $" · ECR={ham.HamEcrState} · Satış={ham.HamSaleState}";
        }
        OkcRozet.Text = rozet;
        // States that are not listed, including any future ones, fall to the default badge.
        OkcRozet.Kind = o.Durum switch
        {
            OkcDurum.Hazir => BadgeKind.Success,
            OkcDurum.Satista or OkcDurum.Mesgul => BadgeKind.Info,
            OkcDurum.KasiyerGirisiGerekli or OkcDurum.ZRaporuGerekli => BadgeKind.Warning,
            OkcDurum.KagitYok or OkcDurum.Hata => BadgeKind.Danger,
            _ => BadgeKind.Default,
        };
        // Every status refresh ends here, so the registered commands are re-evaluated against the
        // new register state.
        _komutlar.InvalidateAll();
    }

    /// <summary>Seçilen OKC yetenek alt arayüzünü uygular; desteklemiyorsa merkezi sonuç üretir.</summary>
    private OkcResult Yetenek<T>(string ne, Func<T, OkcResult> f) where T : class
        => OkcYuvasi.Coz(_svc.Okc) is T arac ? f(arac) : OkcResult.Desteklenmiyor(ne, _svc.Okc.Marka);

    #region OKC — lisans

    // Lisans olayı arka plan iş parçacığından gelebilir; UI'a taşı.
    private void OnLisansDegisti() => Dispatcher.UIThread.Post(LisansGuncelle);

    /// <summary>Kutudaki anahtarla lisansı merkezde etkinleştirir; kaydedilen anahtar kutuya geri yazılır.</summary>
    private async Task LisansEtkinlestir()
    {
        try
        {
            // Failures are caught and logged here, so the awaiting caller never sees an exception.
            await _svc.Lisans.EtkinlestirAsync(SocketKeyBox.Text ?? "");
            // Shows the key as the config holds it after activation, which may differ from what
            // was typed.
            SocketKeyBox.Text = _svc.Config.SocketKey; // kaydedilen hali geri yazılsın
        }
        catch (Exception ex)
        {
            HataKaydi.Yakala(ex, "LisansEtkinlestir");
            _svc.Monitor.Log("[Lisans] Etkinleştirme istisnası: " + ex.Message);
        }
    }

    /// <summary>Manuel — anında yetkili/yetkisiz kontrolü.</summary>
    private async Task LisansKontrol()
    {
        // Both this and activation only log on exception; the badge changes arrive through the
        // licence change event.
        try { await _svc.Lisans.KontrolEtAsync(); }
        catch (Exception ex) { HataKaydi.Yakala(ex, "LisansKontrol"); _svc.Monitor.Log("[Lisans] Kontrol istisnası: " + ex.Message); }
    }

    /// <summary>Onay bandındaki "Tamam": kayıtlı "lisans.onayla" komutunu çalıştırır.</summary>
    private void LisansOnayla(object? s, RoutedEventArgs e) => _komutlar["lisans.onayla"]!.Execute(null);

    private void LisansGuncelle()
    {
        var l = _svc.Lisans;
        var cfg = l.Yapilandirma;
        // A running check overrides every other status text.
        LisansRozet.Text = l.KontrolSuruyor
            ? Loc.Get("Lisans.KontrolEdiliyor")
            : LisansMetin.Aciklama(l.Durum);
        // Checked in order: checking gives Info, valid gives Success, no licence or unreachable
        // centre gives Warning, and anything else gives Danger.
        LisansRozet.Kind = l.KontrolSuruyor ? BadgeKind.Info :
                           l.Gecerli ? BadgeKind.Success :
                           l.Durum is LisansDurum.AnahtarYok or LisansDurum.Erisilemiyor ? BadgeKind.Warning : BadgeKind.Danger;
        LisansMesgul.IsBusy = l.KontrolSuruyor;
        var satirlar = new List<string>();
        // Without a licence configuration the device, register and due-date parts are simply left
        // out.
        if (cfg is not null)
        {
            satirlar.Add("cihaz “" + cfg.DeviceName + "” · firma " + cfg.TenantCode);
            satirlar.Add(cfg.YazarkasaVar
                ? "yazarkasa " + cfg.OkcName + " " + cfg.OkcSerial
                : "yazarkasa tanımsız (panelden girin)");
            if (cfg.Vade is { } v) satirlar.Add($"vade {v:dd.MM.yyyy}");
        }
        // The licence message is shown only while the licence is not valid.
        if (l.Mesaj.Length > 0 && !l.Gecerli) satirlar.Add(l.Mesaj);
        if (l.SonKontrol is { } son) satirlar.Add($"son kontrol {son:dd.MM HH:mm}");
        LisansDetayText.Text = string.Join("  ·  ", satirlar);
        // The confirmation band stays closed while a check is running, even if approval is
        // pending.
        OnayBandi.IsOpen = l.OnayBekliyor && !l.KontrolSuruyor;
        // Donanım özeti — destek için
        var d = l.Donanim;
        // Without a disk serial only the fallback line is shown, and the pc_key is omitted too.
        DonanimText.Text = d.DiskVar
            ? $"Donanım: disk {d.DiskSerial} ({d.DiskModel}) · anakart {d.BaseboardManufacturer} {d.BaseboardSerial} · {d.Hostname}" +
              (cfg is not null ? " · pc_key " + cfg.PcKey : "")
            : "Donanım: disk seri numarası okunamadı (WMI) — merkez kimlik üretemez";
        MerkezText.Text = "Merkez: " + _svc.Config.EtkinMerkezUrl;
        // Yazarkasa kartı: marka ve seri lisanstan gelir
        var goruntulenenMarka = cfg?.YazarkasaVar == true ? cfg.OkcName : Loc.Get("Okc.Marka");
        MarkaText.Text = goruntulenenMarka;
        // The serial always comes from the licence, not from the settings boxes.
        OkcSeriText.Text = l.OkcSerial; // lisanstan
        MarkaNot.Text = cfg?.YazarkasaVar == true ? "" : Loc.Get("Okc.MarkaNot");
        _komutlar.InvalidateAll();
    }

    #endregion

    /// <summary>
    /// Converts lira to kuruş with half-away-from-zero rounding. For example, 12.345 becomes
    /// 1234.5, which rounds to 1235, and 2.50 becomes 250.
    /// </summary>
    private static long Kurus(decimal tl) => (long)decimal.Round(tl * 100M, MidpointRounding.AwayFromZero);

    /// <summary>Bağlantı parametresi: seri lisanstan, diğerleri kutulardan.</summary>
    private OkcBaglantiParam OkuParam() => new(
        _svc.Lisans.OkcSerial,
        OkcIpBox.Text?.Trim() ?? "",
        Sayi(OkcPortBox, 9100),
        Sayi(OkcAppNoBox, 1),
        OkcKasiyerBox.Text?.Trim() ?? "");

    /// <summary>Her OKC eylemi: işi yap → sonucu günlüğe düşür.
    /// "Başarılı/Başarısız — nedeni" her zaman görünür.</summary>
    private void Calistir(string ad, Func<OkcResult> op)
    {
        // The status badge is refreshed after the operation whether it succeeded, failed or threw.
        try
        {
            var r = op();
            _svc.Monitor.Log(r.Ok ? $"[{ad}] BAŞARILI" : $"[{ad}] BAŞARISIZ — {r.Message}");
        }
        catch (Exception ex)
        {
            HataKaydi.Yakala(ex, "Calistir");
            _svc.Monitor.Log($"[{ad}] İSTİSNA: {ex.Message}");
        }
        OkcDurumGuncelle();
    }

    /// <summary>Bağlantı kurar; başarılı ise IP+port+appNo+kasiyer cihaz ayarlarına kaydolur ve bayrak
    /// açılır — sonraki açılışlarda kendiliğinden bağlanır.</summary>
    private void OkcBagla()
    {
        var p = OkuParam();
        // The attempt is logged before connecting, so the parameters are visible even if Baglan
        // throws.
        _svc.Monitor.Log($"[Bağla] {_svc.Okc.Marka}: SN={p.Seri} {p.Ip}:{p.Port} AppNo={p.AppNo}");
        OkcResult r;
        try
        {
            r = _svc.Okc.Baglan(p);
            _svc.Monitor.Log(r.Ok ? "[Bağla] BAŞARILI" : $"[Bağla] BAŞARISIZ — {r.Message}");
        }
        catch (Exception ex)
        {
            HataKaydi.Yakala(ex, "OkcBagla");
            _svc.Monitor.Log("[Bağla] İSTİSNA: " + ex.Message);
            // On exception the badge is still refreshed, but nothing is saved.
            OkcDurumGuncelle();
            return;
        }
        OkcDurumGuncelle();
        // Connection details are persisted only after a successful connect.
        if (!r.Ok) return;
        try
        {
            var cfg = _svc.Config;
            cfg.YazarkasaIp = p.Ip;
            cfg.YazarkasaPort = p.Port;
            cfg.YazarkasaAppNo = p.AppNo;
            cfg.YazarkasaKasiyer = p.Kasiyer;
            // Setting this flag is what makes later launches connect on their own.
            cfg.YazarkasaOtomatikBaglan = true;
            cfg.Kaydet(_svc.Store);
            _svc.Monitor.Log("[Bağla] Bağlantı bilgileri kaydedildi; kasa bundan sonra açılışta kendiliğinden bağlanır.");
        }
        catch (Exception ex)
        {
            // A save failure leaves the live connection as it is and is only logged.
            HataKaydi.Yakala(ex, "OkcBagla");
            _svc.Monitor.Log("[Bağla] Bağlantı bilgileri KAYDEDİLEMEDİ: " + ex.Message);
        }
    }

    private void OkcKes()
    {
        // Closes unconditionally and logs no result, because Kapat returns nothing here.
        _svc.Okc.Kapat();
        _svc.Monitor.Log("[Bağlantıyı Kes] Kapat çağrıldı.");
        OkcDurumGuncelle();
    }

    /// <summary>Kasiyer adı varsa cihaza yazılır, sonra kasiyer girişi yapılır; yalnız bu yeteneği olan marka uygular.</summary>
    private void OkcLogin()
    {
        var ad = OkcKasiyerBox.Text?.Trim();
        // The name is sent only when it is non-blank. Each step runs through its own Calistir, so
        // login is attempted and logged even if setting the name fails.
        if (!string.IsNullOrWhiteSpace(ad))
        {
            Calistir("Kasiyer Adı", () => Yetenek<IOkcKasiyerOturumu>("Kasiyer adı", d => d.KasiyerAdiAyarla(ad!)));
        }
        Calistir("Login", () => Yetenek<IOkcKasiyerOturumu>("Login", d => d.Login()));
    }

    /// <summary>Kutudaki fiş notunu ekleyip fiş açar.</summary>
    private void OkcSatisBaslat()
    {
        // The note's result is not logged, and the sale starts whatever it returns.
        Yetenek<IOkcFisNotu>("Fiş notu", d => d.FisNotuEkle(OkcNotBox.Text?.Trim() ?? ""));
        Calistir("Satış Başlat", () => _svc.Okc.SatisBaslat(BelgeTipi.Fis));
    }

    /// <summary>Satışa ürün ekler: ad, miktar, birim fiyat ve KDV grubu (1–4); birim adet.</summary>
    private void OkcUrunEkle()
    {
        var ad = (OkcUrunBox.Text ?? "").Trim();
        // Rejected inputs are only logged, and no register call is made.
        if (ad.Length == 0) { _svc.Monitor.Log("[Ürün Ekle] Ürün adı boş olamaz."); return; }
        // An empty quantity counts as 1. An empty price becomes 0, which the price check below
        // rejects.
        var miktar = OkcMiktarBox.Value ?? 1;
        var fiyat = OkcFiyatBox.Value ?? 0;
        // Clamps the VAT group to 1–4, so 7 becomes 4 and 0 becomes 1.
        var kdv = Math.Max(1, Math.Min(4, Sayi(OkcKdvBox, 1)));
        if (fiyat <= 0) { _svc.Monitor.Log("[Ürün Ekle] Birim fiyat sıfırdan büyük olmalı."); return; }
        // The price is sent in kuruş, so 12.50 becomes 1250. The unit is always Adet and the two
        // trailing values are always zero.
        Calistir($"Ürün Ekle ({ad} {miktar}×{fiyat:0.00} KDV{kdv})", () =>
            _svc.Okc.KalemEkle(new SatisKalemi(ad, miktar, Kurus(fiyat), kdv, Birim.Adet, 0, 0L)));
    }

    /// <summary>Satışı seçilen ödeme tipiyle kapatır; başarıda fiş/Z no da günlüğe düşer.</summary>
    private void Sonlandir(string ad, OdemeTipi tip)
    {
        Calistir($"{ad} Sonlandır", () => _svc.Okc.SatisSonlandir(new SatisSonu(tip, null)));
        // The last receipt is queried even after a failed close, and it is logged only when one is
        // returned.
        var fis = _svc.Okc.SonFisBilgisi();
        if (fis is not null) _svc.Monitor.Log($"   → Fiş No {fis.FisNo}, Z No {fis.ZNo}");
    }

    #endregion

    #region Test sekmesi — anlık okuma/yazma (terazi/ekran/çekmece)

    /// <summary>Terazi TEST: tek okuma yapar, sonucu günlüğe yazar.</summary>
    private void TestTerazi()
    {
        // A single read with no retry; an unstable reading is logged as it is.
        var o = _svc.Scale.ReadWeight();
        _svc.Monitor.Log($"Terazi — {o.WeightKg:0.000} kg ({(o.Stable ? "kararlı" : "kararsız")})");
    }

    private void TestEkran()
    {
        // The custom format copies the non-specifier characters literally, so the second line
        // shows the current time followed by a fixed sample price, such as "14:05  12,50 TL".
        _svc.Display.ShowText("NorsaVio", DateTime.Now.ToString("HH:mm  12,50 TL"));
        _svc.Monitor.Log("Müşteri ekranına yazıldı");
    }

    private void TestCekmece()
    {
        // Logs the message right after Open returns, with no check of the drawer's response.
        _svc.Drawer.Open();
        _svc.Monitor.Log("Para çekmecesi açıldı (kick)");
    }

    #endregion

    protected override void OnClosed(EventArgs e)
    {
        // Detaches exactly the handlers this window relies on, so the shared service stops calling
        // into a closed window.
        _clock.Stop();
        _kisayollar?.Dispose();
        _svc.Lisans.Degisti -= OnLisansDegisti;
        _svc.Okc.DurumDegisti -= OnOkcDurumDegisti;
        _svc.Monitor.Activity -= OnActivity;
        _svc.Monitor.Changed -= OnMonitorChanged;
        base.OnClosed(e);
    }
}
