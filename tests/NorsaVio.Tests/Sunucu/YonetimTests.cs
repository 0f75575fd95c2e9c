/*
 * Administration against the central server stand-in, started in-process, through the program's
 * own back-office calls: a user the manager creates from a user card logs in with the role and
 * permissions given; a cashier is refused the manager's user call; and a change the approval
 * setting protects goes through once the approval hook has verified the code, as the program's
 * approval dialog does; the audit log files cash and bank accounts under the record types the
 * program's audit screen knows.
 */
using NorsaVio.Uygulama.ArkaOfis;
using NorsaVio.Uygulama.Sunucu;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Tests.Sunucu;

/// <summary>
/// The cashier is given only invoice.write, which is not enough to create users.
/// </summary>
public sealed class YonetimTests : IAsyncLifetime
{
    private readonly TestSunucusu _sunucu = new(["invoice.write"]);

    public async ValueTask InitializeAsync() => await _sunucu.BaslatAsync();

    public ValueTask DisposeAsync() => _sunucu.DisposeAsync();

    private Task<(TicariKanal Kanal, LoginResponse Giris)> GirAsync(string kullanici, string sifre) => _sunucu.GirAsync(kullanici, sifre);

    /// <summary>
    /// The card is static so both tests send the same request. pos.void is granted and also needs a
    /// reason.
    /// </summary>
    private static UserCreateRequest Kart(string ad) => new KullaniciKarti
    {
        KullaniciAdi = ad, AdSoyad = "Ayşe Kaya", Email = "ayse@firma.test", Sifre = "Ayse.2024", Rol = 3,
        Yetkiler = ["pos.void", "invoice.write"], GerekceYetkileri = ["pos.void"],
    }.OlusturmaGirdisi();

    [Fact]
    public async Task A_user_the_manager_creates_logs_in_with_the_permissions_given()
    {
        var (yonetici, _) = await GirAsync("yonetici", "Yonetici.1");
        await new SunucuIslemleri(yonetici).KullaniciOlusturAsync(Kart("ayse"));

        var (_, giris) = await GirAsync("ayse", "Ayse.2024");

        Assert.Equal("Ayşe Kaya", giris.User.FullName);
        // These checks read the user from the login reply, so the permissions come from the server
        // and not from the card.
        Assert.True(KullaniciYetkisi.Yetkili(giris.User, KullaniciYetkisi.PosFisIptal));
        // PosSatirSil was not given to this user.
        Assert.False(KullaniciYetkisi.Yetkili(giris.User, KullaniciYetkisi.PosSatirSil));
        Assert.True(KullaniciYetkisi.GerekceGerekli(giris.User, KullaniciYetkisi.PosFisIptal));
    }

    [Fact]
    public async Task A_cashier_is_refused_the_managers_user_call()
    {
        var (kasiyer, _) = await GirAsync("kasiyer", "Kasiyer.1");

        var hata = await Assert.ThrowsAsync<TicariHatasi>(() => new SunucuIslemleri(kasiyer).KullaniciOlusturAsync(Kart("ayse")));

        Assert.True(hata.YetkiYok);
        // The create call was refused, so the user does not exist and the login fails.
        await Assert.ThrowsAsync<TicariHatasi>(() => GirAsync("ayse", "Ayse.2024"));
    }

    [Fact]
    public async Task A_protected_VAT_rate_change_goes_through_once_the_approval_code_is_verified()
    {
        var (kanal, _) = await GirAsync("yonetici", "Yonetici.1");
        var islemler = new SunucuIslemleri(kanal);
        // The department is created before the approval setting is written, so only the later
        // change is protected.
        var kdv = await islemler.KdvDepartmanKaydetAsync(new VatDepartmentSaveRequest { VatName = "KDV 10", VatRate = 10 });
        // The approval code is "4321", and it protects only VAT rate changes.
        await islemler.OnayAyariYazAsync(new ApprovalSettingInput { Source = 0, Code = "4321", Ops = new ApprovalOps { VatRateChange = true } });
        // The same Uid with rate 20 turns the save into a rate change from 10.
        var degisiklik = new VatDepartmentSaveRequest { Uid = kdv.Uid, VatName = "KDV 10", VatRate = 20 };

        var reddedildi = await Assert.ThrowsAsync<TicariHatasi>(() => islemler.KdvDepartmanKaydetAsync(degisiklik));
        // With no approval hook set, the server rejects the save with FailedPrecondition.
        Assert.Equal(Grpc.Core.StatusCode.FailedPrecondition, reddedildi.Kod);

        var sorulan = new List<ApprovalRequiredDetail>();
        // The hook verifies the code under the purpose the server sent and returns true. After
        // that, the same save call completes with the new rate.
        islemler.OnayKancasi = async detay =>
        {
            sorulan.Add(detay);
            await islemler.OnayKoduDogrulaAsync(detay.Purpose, "4321", "fiyat listesi güncellendi");
            return true;
        };
        var kaydedilen = await islemler.KdvDepartmanKaydetAsync(degisiklik);

        Assert.Equal(20, kaydedilen.VatRate);
        // The hook was asked exactly once, under the purpose "vatRateChange".
        Assert.Equal("vatRateChange", Assert.Single(sorulan).Purpose);
    }

    [Fact]
    public async Task The_audit_log_files_accounts_under_the_programs_record_types()
    {
        var (kanal, _) = await GirAsync("yonetici", "Yonetici.1");
        var islemler = new SunucuIslemleri(kanal);
        // Type 1 is filed under CashAccount and type 2 under BankAccount.
        await islemler.HesapKaydetAsync(1, "", new HesapKarti { Kod = "K1", Ad = "Merkez Kasa" }.Girdi());
        await islemler.HesapKaydetAsync(2, "", new HesapKarti { Kod = "B1", Ad = "Ziraat" }.Girdi());
        var bugun = DateOnly.FromDateTime(DateTime.Today);

        var banka = Assert.Single(await islemler.DenetimKayitlariAsync(DenetimKaydi.Tumu, "BankAccount", bugun, bugun));
        // Exactly one bank record exists for today. Its summary is the name and the code joined by
        // " · ".
        Assert.Equal(("Banka", "Ziraat · B1"), (banka.VarlikAdi, banka.Ozet));
        Assert.Equal("Kasa", Assert.Single(await islemler.DenetimKayitlariAsync(DenetimKaydi.Tumu, "CashAccount", bugun, bugun)).VarlikAdi);
    }
}
