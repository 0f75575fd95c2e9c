/*
 * The stand-in server's whole state: one Veri object with a list per kind of record the program
 * saves (contract messages kept as they are), running id counters, and the open login sessions.
 * Every service reads and writes it through Oku and Yaz, which hold one lock; Yaz also writes the
 * state to the optional JSON data file, from which the next start reads it back. A new state is
 * seeded from the settings file alone: the firm, its store with the store's point-of-sale channel,
 * the manager and cashier, the payment terms and the numbering counters. Sessions live in memory
 * only, so a restart asks for a new login.
 */
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using Google.Protobuf;
using Google.Protobuf.WellKnownTypes;
using ZalvoTro.Sozlesme.V1;

namespace ZalvoTroSunucu;

/// <summary>Sunucunun bellekteki verisi; isteğe bağlı JSON dosyasına yazılır.</summary>
public sealed class Depo
{
    /// <summary>Giriş jetonunun ömrü; program da girişte 24 saat varsayar.</summary>
    public static readonly TimeSpan OturumOmru = TimeSpan.FromHours(24);

    private readonly object _kilit = new();
    private readonly string? _dosya;
    private readonly Veri _veri;
    private readonly Dictionary<string, OturumKaydi> _oturumlar = new(StringComparer.Ordinal);

    public SunucuAyarlari Ayarlar { get; }

    /// <param name="dosya">Verinin yazıldığı JSON dosyası; null ise veri yalnız bellekte tutulur.</param>
    public Depo(SunucuAyarlari ayarlar, string? dosya = null)
    {
        Ayarlar = ayarlar ?? throw new ArgumentNullException(nameof(ayarlar));
        _dosya = dosya;
        _veri = dosya is not null && File.Exists(dosya)
            ? JsonSerializer.Deserialize<Veri>(File.ReadAllText(dosya), Json) ?? throw new InvalidDataException(dosya)
            : Tohumla(ayarlar);
    }

    /// <summary>Veriyi kilit altında okur; dönen ileti verinin kendisi değil kopyası olmalı.</summary>
    public T Oku<T>(Func<Veri, T> okuyucu)
    {
        lock (_kilit) return okuyucu(_veri);
    }

    /// <summary>Veriyi kilit altında değiştirir ve dosyaya yazar; hata fırlatan değişiklik yazılmaz.</summary>
    public T Yaz<T>(Func<Veri, T> yazici)
    {
        lock (_kilit)
        {
            var sonuc = yazici(_veri);
            if (_dosya is not null)
                File.WriteAllText(_dosya, JsonSerializer.Serialize(_veri, Json));
            return sonuc;
        }
    }

    /// <summary>Kullanıcı için yeni bir jeton açar.</summary>
    public OturumKaydi OturumAc(long kullaniciId)
    {
        var oturum = new OturumKaydi(
            Base64Url(RandomNumberGenerator.GetBytes(32)), kullaniciId, DateTimeOffset.UtcNow + OturumOmru);
        lock (_kilit) _oturumlar[oturum.Jeton] = oturum;
        return oturum;
    }

    /// <summary>Geçerli jetonun oturumu; bilinmeyen ya da süresi dolmuş jetonda null.</summary>
    public OturumKaydi? OturumBul(string jeton)
    {
        lock (_kilit)
        {
            if (!_oturumlar.TryGetValue(jeton, out var oturum)) return null;
            if (oturum.Bitis > DateTimeOffset.UtcNow) return oturum;
            _oturumlar.Remove(jeton);
            return null;
        }
    }

    public void OturumKapat(string jeton)
    {
        lock (_kilit) _oturumlar.Remove(jeton);
    }

    /// <summary>Şifrenin tuzlu PBKDF2 özeti: "tuz:özet" (base64).</summary>
    public static string SifreOzeti(string sifre)
    {
        var tuz = RandomNumberGenerator.GetBytes(16);
        return Convert.ToBase64String(tuz) + ":" + Convert.ToBase64String(Ozet(sifre, tuz));
    }

    public static bool SifreDogru(string ozet, string sifre)
    {
        var parca = ozet.Split(':');
        return parca.Length == 2 && CryptographicOperations.FixedTimeEquals(
            Convert.FromBase64String(parca[1]), Ozet(sifre, Convert.FromBase64String(parca[0])));
    }

    private static byte[] Ozet(string sifre, byte[] tuz) =>
        Rfc2898DeriveBytes.Pbkdf2(sifre, tuz, 100_000, HashAlgorithmName.SHA256, 32);

    private static string Base64Url(byte[] b) => Convert.ToBase64String(b).TrimEnd('=').Replace('+', '-').Replace('/', '_');

    /// <summary>Yeni verinin tek kaynağı ayar dosyasıdır: firma, mağaza ve kanalı, yönetici ve kasiyer.</summary>
    private static Veri Tohumla(SunucuAyarlari a)
    {
        var veri = new Veri
        {
            FirmaKodu = a.FirmaKodu.Trim(),
            // The tenant uid is derived from the firm code, so it stays the same across starts
            // even without a data file, and the program's local keys keep their place.
            TenantUid = new Guid(SHA256.HashData(Encoding.UTF8.GetBytes("tenant:" + a.FirmaKodu.Trim()))[..16]).ToString(),
        };
        var magaza = new Store
        {
            Id = veri.YeniId("magaza"),
            Uid = Guid.NewGuid().ToString(),
            StoreCode = a.Magaza.Kod,
            StoreName = a.Magaza.Ad,
            CurrencyUnit = 1,
        };
        veri.Magazalar.Add(magaza);
        // A store sells through its own point-of-sale channel (type 1), which is what the program
        // looks up for the store it signs in to.
        veri.Kanallar.Add(new SalesChannel
        {
            Id = veri.YeniId("kanal"),
            Uid = Guid.NewGuid().ToString(),
            Code = a.Magaza.Kod,
            Name = a.Magaza.Ad,
            ChannelType = 1,
            Status = true,
            StoreId = magaza.Id,
            DocPrefix = a.Magaza.Kod,
            CurCode = 1,
            VatIncluded = true,
        });
        veri.Kullanicilar.Add(Kullanici(veri, a.Yonetici, 1, magaza.Id));
        veri.Kullanicilar.Add(Kullanici(veri, a.Kasiyer, 3, magaza.Id));
        veri.OdemeKosullari.AddRange(a.OdemeKosullari.Select((k, i) => new PaymentTerm
        {
            Id = veri.YeniId("odeme_kosulu"), Uid = Guid.NewGuid().ToString(), Code = k.Kod, Name = k.Ad,
            DueDays = k.VadeGun, SortOrder = i + 1, IsDefault = i == 0, Status = true,
        }));
        veri.SayacTanimlari.AddRange(a.Sayaclar.Select(s => new Counter
        {
            Id = veri.YeniId("sayac"), Uid = Guid.NewGuid().ToString(), CounterType = s.Tur, Name = s.Ad,
            Prefix = s.Onek, Value = 1, Padding = s.Dolgu, PostIncrement = true, Active = true,
        }));
        veri.IptalSebepleri.AddRange(a.IptalSebepleri.Select(s => new PosVoidReason
        {
            Code = s.Kod, Label = s.Ad, NoteRequired = s.NotZorunlu,
        }));
        return veri;
    }

    private static KullaniciKaydi Kullanici(Veri veri, KullaniciAyari a, int rol, long magazaId)
    {
        var kart = new ManagedUser
        {
            Id = veri.YeniId("kullanici"),
            Uid = Guid.NewGuid().ToString(),
            TenantId = 1,
            StoreId = magazaId,
            Username = a.KullaniciAdi.Trim(),
            FullName = a.AdSoyad,
            RoleType = rol,
            // Only role 3 carries a permission list; managers may do everything.
            Permissions = JsonSerializer.Serialize(rol == 3 ? a.Yetkiler : []),
            ReasonPermissions = "[]",
            Status = true,
            CreatedAt = Timestamp.FromDateTimeOffset(DateTimeOffset.UtcNow),
        };
        if (a.Eposta.Length > 0) kart.Email = a.Eposta;
        return new KullaniciKaydi { Kart = kart, SifreOzeti = SifreOzeti(a.Sifre) };
    }

    internal static readonly JsonSerializerOptions Json = new()
    {
        WriteIndented = true,
        Converters = { new ProtobufJson() },
    };

    /// <summary>Sözleşme iletilerini veri dosyasında protobuf'un kendi JSON biçimiyle yazar ve okur.</summary>
    private sealed class ProtobufJson : JsonConverterFactory
    {
        public override bool CanConvert(System.Type tur) => typeof(IMessage).IsAssignableFrom(tur);

        public override JsonConverter CreateConverter(System.Type tur, JsonSerializerOptions o) =>
            (JsonConverter)Activator.CreateInstance(typeof(Donusturucu<>).MakeGenericType(tur))!;

        private sealed class Donusturucu<T> : JsonConverter<T> where T : IMessage, new()
        {
            private static readonly JsonParser Okuyucu = new(JsonParser.Settings.Default.WithIgnoreUnknownFields(true));

            public override T Read(ref Utf8JsonReader r, System.Type tur, JsonSerializerOptions o)
            {
                using var belge = JsonDocument.ParseValue(ref r);
                return (T)Okuyucu.Parse(belge.RootElement.GetRawText(), new T().Descriptor);
            }

            public override void Write(Utf8JsonWriter w, T deger, JsonSerializerOptions o) =>
                w.WriteRawValue(JsonFormatter.Default.Format(deger));
        }
    }
}

/// <summary>Açık bir giriş: jeton, kullanıcı ve bitiş anı.</summary>
public sealed record OturumKaydi(string Jeton, long KullaniciId, DateTimeOffset Bitis);

/// <summary>
/// Sunucunun kayıtları; her liste bir kayıt türü. Bir servisin yalnız kendi kullandığı kayıtlar
/// kendi dosyasındaki bir <c>partial</c> parçada da durabilir.
/// </summary>
public sealed partial class Veri
{
    public string FirmaKodu { get; set; } = "";
    public string TenantUid { get; set; } = "";

    /// <summary>Tablo başına son verilen kimlik.</summary>
    public Dictionary<string, long> Sayaclar { get; set; } = [];

    public List<Store> Magazalar { get; set; } = [];
    public List<SalesChannel> Kanallar { get; set; } = [];
    public List<KullaniciKaydi> Kullanicilar { get; set; } = [];

    public List<Product> Urunler { get; set; } = [];
    public List<Partner> Musteriler { get; set; } = [];
    public List<ProductCategory> Kategoriler { get; set; } = [];

    /// <summary>Kasa (kart tipi 1) ve banka (kart tipi 2) hesapları.</summary>
    public List<PayAccount> Hesaplar { get; set; } = [];
    public List<VatDepartment> KdvDepartmanlari { get; set; } = [];
    public List<VatDepartmentOkc> KdvOkcEslemeleri { get; set; } = [];

    /// <summary>Kayıtlı döviz seçimleri: para kodu → seçili mi.</summary>
    public Dictionary<int, bool> DovizSecimleri { get; set; } = [];
    public List<ExchRate> Kurlar { get; set; } = [];

    /// <summary>Anahtar-değer listeleri: anahtar (ör. 4 ölçü birimleri) → değerler.</summary>
    public Dictionary<int, List<string>> AnahtarDegerler { get; set; } = [];

    public string FirmaAyarJson { get; set; } = "";

    /// <summary>Mağaza kimliği → mağaza ayar demeti.</summary>
    public Dictionary<long, string> MagazaAyarJson { get; set; } = [];

    public List<QuickKeyCategory> HizliTusKategorileri { get; set; } = [];
    public List<QuickKeyProduct> HizliTuslar { get; set; } = [];
    public List<QuickKeyPalette> HizliTusPaletleri { get; set; } = [];
    public long VarsayilanPaletId { get; set; }

    public List<PosSession> PosOturumlari { get; set; } = [];
    public List<PriceList> FiyatListeleri { get; set; } = [];
    public List<PosVoidReason> IptalSebepleri { get; set; } = [];
    public List<SatirIptalKaydi> SatirIptalleri { get; set; } = [];

    public List<Basket> Taslaklar { get; set; } = [];
    public List<FaturaKaydi> Faturalar { get; set; } = [];

    public List<DosyaKaydi> Dosyalar { get; set; } = [];

    public long YeniId(string tablo) => Sayaclar[tablo] = Sayaclar.GetValueOrDefault(tablo) + 1;
}

/// <summary>Kullanıcı kartı, şifre özeti ve ilk girişte şifrenin değişmesi gerekip gerekmediği.</summary>
public sealed class KullaniciKaydi
{
    public ManagedUser Kart { get; set; } = new();
    public string SifreOzeti { get; set; } = "";
    public bool SifreDegismeli { get; set; }
}

/// <summary>Kaydedilen satış belgesi, programın gönderdiği girdi ve kaydeden kullanıcı.</summary>
public sealed class FaturaKaydi
{
    public Invoice Fatura { get; set; } = new();
    public InvoiceInput Girdi { get; set; } = new();
    public long KullaniciId { get; set; }
}

/// <summary>Kasada sepetten düşülen satırın izi.</summary>
public sealed class SatirIptalKaydi
{
    public string Uid { get; set; } = "";
    public PosLineVoidInput Girdi { get; set; } = new();
    public long KullaniciId { get; set; }
    public DateTimeOffset Kayit { get; set; }
}

/// <summary>POST /upload ile yüklenen dosya.</summary>
public sealed class DosyaKaydi
{
    public string Anahtar { get; set; } = "";
    public string Ad { get; set; } = "";
    public string Kapsam { get; set; } = "";
    public string Ref { get; set; } = "";
    public byte[] Icerik { get; set; } = [];
}
