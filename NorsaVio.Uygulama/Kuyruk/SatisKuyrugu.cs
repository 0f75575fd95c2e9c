namespace NorsaVio.Uygulama.Kuyruk;

using System.Data;
using System.Text.Json;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

/// <summary>
/// Çevrimdışı satış kuyruğu (spec §4.8.2). SQLite tabanlı outbox.
///  - Çevrimdışı: satış ağa çıkmaz, kuyrukta bekler, FişNo yok.
///  - Senkron: bekleyenler sırayla gönderilir; aynı istemciUid kuyruğa ikinci kez
///    eklenmez.
/// Kayıtlar tenant anahtarına göre ayrılır: bir tenantın bekleyenleri karışmaz.
/// </summary>
public sealed class SatisKuyrugu : IDisposable
{
    private readonly SqliteConnection _db;
    private readonly Func<DateTimeOffset> _saat;
    private long _sonSira;

    public SatisKuyrugu(string baglantiMetni, Func<DateTimeOffset>? saat = null)
    {
        _saat = saat ?? (() => DateTimeOffset.UtcNow);
        _db = new SqliteConnection(baglantiMetni);
        _db.Open();
        // Veritabanı kilitliyse hemen hata vermek yerine kilidin açılmasını bekle.
        using (var pragma = _db.CreateCommand())
        {
            pragma.CommandText = "PRAGMA busy_timeout=5000;";
            pragma.ExecuteNonQuery();
        }
        SemaKur();
    }

    /// <summary>
    /// Eski kurulumdaki kuyruk <c>firma_kodu</c> kolonuyla yazıyordu; kolon varsa
    /// <c>tenant_uid</c> adına taşınır.
    /// </summary>
    private void EskiKolonuTasi()
    {
        using (var sema = _db.CreateCommand())
        {
            sema.CommandText =
                "SELECT COUNT(*) FROM pragma_table_info('satis_outbox') WHERE name = 'firma_kodu'";
            if (Convert.ToInt64(sema.ExecuteScalar()) == 0) return;
        }
        using var komut = _db.CreateCommand();
        komut.CommandText = "ALTER TABLE satis_outbox RENAME COLUMN firma_kodu TO tenant_uid";
        komut.ExecuteNonQuery();
    }

    /// <summary>
    /// Değişim satışının notundaki bağ kimliği; satırın iade olup olmadığı işlem türünden okunur.
    /// </summary>
    private static readonly Regex DegisimNotu =
        new(@"De(?:ğ|\\u011f)i(?:ş|\\u015f)im No: ([0-9A-Fa-f-]{36})", RegexOptions.CultureInvariant);
    private static readonly Regex IadeTuru = new(@"""transType""\s*:\s*1117\b", RegexOptions.CultureInvariant);

    /// <summary>
    /// Kuyruktaki satırların tenant anahtarını eskisinden yenisine taşır.
    /// </summary>
    /// <returns>Taşınan satır sayısı.</returns>
    public int AnahtariTasi(string? eski, string? yeni)
    {
        if (string.IsNullOrWhiteSpace(eski) || string.IsNullOrWhiteSpace(yeni) || eski == yeni) return 0;
        using var komut = _db.CreateCommand();
        komut.CommandText = "UPDATE satis_outbox SET tenant_uid = $yeni WHERE tenant_uid = $eski";
        komut.Parameters.AddWithValue("$yeni", yeni);
        komut.Parameters.AddWithValue("$eski", eski);
        return komut.ExecuteNonQuery();
    }

    /// <summary>
    /// Eski kuyruk tablosunda kullanıcı kolonu yoktur; boş varsayılanla eklenir. Kullanıcısı boş
    /// olan eski satırlar her kullanıcının bekleyenleri arasında listelenir.
    /// </summary>
    private void KullaniciKolonunuEkle()
    {
        using var sema = _db.CreateCommand();
        sema.CommandText =
            "SELECT COUNT(*) FROM pragma_table_info('satis_outbox') WHERE name = 'kullanici'";
        if (Convert.ToInt64(sema.ExecuteScalar()) > 0) return;
        using var komut = _db.CreateCommand();
        komut.CommandText =
            "ALTER TABLE satis_outbox ADD COLUMN kullanici TEXT NOT NULL DEFAULT ''";
        komut.ExecuteNonQuery();
    }

    /// <summary>
    /// Kullanıcı adı baştaki/sondaki boşluk ve büyük-küçük harften bağımsız karşılaştırılsın diye
    /// normalleştirilir.
    /// </summary>
    private static string Normal(string? kullanici) => (kullanici ?? "").Trim().ToLowerInvariant();

    private void SemaKur()
    {
        using (var komut = _db.CreateCommand())
        {
            komut.CommandText = """
                CREATE TABLE IF NOT EXISTS satis_outbox (
                    istemci_uid   TEXT PRIMARY KEY,
                    tenant_uid    TEXT NOT NULL,
                    sepet         TEXT NOT NULL,
                    odemeler      TEXT NOT NULL,
                    secenekler    TEXT NOT NULL,
                    durum         TEXT NOT NULL,
                    olusturma_ani INTEGER NOT NULL,
                    sira          INTEGER NOT NULL,
                    fis_no        TEXT,
                    hata          TEXT
                );
                CREATE INDEX IF NOT EXISTS ix_outbox_akis
                    ON satis_outbox (tenant_uid, durum, olusturma_ani, sira);
                """;
            komut.ExecuteNonQuery();
            EskiKolonuTasi();
            KullaniciKolonunuEkle();
        }
        // En yüksek sıra — kuyruk kapanıp açılsa da sırayı bozmaz.
        using var sema = _db.CreateCommand();
        sema.CommandText = "SELECT COALESCE(MAX(sira), 0) FROM satis_outbox";
        _sonSira = Convert.ToInt64(sema.ExecuteScalar());
    }

    /// <summary>
    /// Satış yolu. Mod tipi:
    ///  - Online: sunucuya yaz, kuyrukla ilgisi yok.
    ///  - Çevrimdışı: hiç istek atma, direkt kuyruğa.
    ///  - Hibrit: önce dene → ağ hatasıysa kuyruğa düş (sessiz otomatik).
    /// Kuyruğa düşen satışta sonuç Kuyrukta=true olur.
    /// </summary>
    public async Task<GonderimSonucu> GonderAsync(
        KuyrukKaydi kayit,
        CalismaModu mod,
        SatisYazici yazici,
        Func<Exception, bool> agHatasiMi,   // hata bağlantı kaynaklıysa true; hibritte kayıt kuyruğa atılır
        CancellationToken iptal = default)
    {
        if (mod == CalismaModu.Cevrimdisi)
        {
            Yaz(kayit);
            return new GonderimSonucu { Basarili = true, Kuyrukta = true };
        }

        try
        {
            var sonuc = await yazici(kayit, iptal);
            if (sonuc.Basarili) return sonuc;
            // Sunucu iş olarak reddetti — kuyruğa HİÇ yazma, "gitti" diye gözükmesin;
            // çağıran mesajı kullanıcıya gösteriyor.
            return sonuc;
        }
        catch (Exception e) when (mod == CalismaModu.Hibrit && agHatasiMi(e))
        {
            // Bağlantı düştü — sessizce kuyruğa düş (spec §4.8.2 hibrit).
            Yaz(kayit);
            return new GonderimSonucu { Basarili = true, Kuyrukta = true };
        }
    }

    /// <summary>Kaydı bekliyor durumunda kuyruğa yazar; aynı istemciUid ikinci kez eklenmez.</summary>
    public void Yaz(KuyrukKaydi kayit)
    {
        using var komut = _db.CreateCommand();
        komut.CommandText = """
            INSERT INTO satis_outbox
                (istemci_uid, tenant_uid, kullanici, sepet, odemeler, secenekler, durum, olusturma_ani, sira)
            VALUES ($uid, $anahtar, $kullanici, $sepet, $odeme, $secenek, $durum, $an, $sira)
            ON CONFLICT(istemci_uid) DO NOTHING
            """;
        komut.Parameters.AddWithValue("$uid", kayit.IstemciUid);
        komut.Parameters.AddWithValue("$anahtar", kayit.TenantUid);
        komut.Parameters.AddWithValue("$kullanici", Normal(kayit.Kullanici));
        komut.Parameters.AddWithValue("$sepet", kayit.Sepet);
        komut.Parameters.AddWithValue("$odeme", kayit.Odemeler);
        komut.Parameters.AddWithValue("$secenek", kayit.Secenekler);
        komut.Parameters.AddWithValue("$durum", KuyrukDurumu.Bekliyor.ToString());
        komut.Parameters.AddWithValue("$an", kayit.OlusturmaAni > 0
            ? kayit.OlusturmaAni : _saat().ToUnixTimeMilliseconds());
        komut.Parameters.AddWithValue("$sira", ++_sonSira);
        komut.ExecuteNonQuery();
    }

    public int BekleyenSayisi(string tenantUid)
    {
        using var komut = _db.CreateCommand();
        komut.CommandText = """
            SELECT COUNT(*) FROM satis_outbox
            WHERE tenant_uid = $anahtar AND durum IN ($bekliyor, $basarisiz)
            """;
        komut.Parameters.AddWithValue("$anahtar", tenantUid);
        komut.Parameters.AddWithValue("$bekliyor", KuyrukDurumu.Bekliyor.ToString());
        komut.Parameters.AddWithValue("$basarisiz", KuyrukDurumu.Basarisiz.ToString());
        return Convert.ToInt32(komut.ExecuteScalar());
    }

    public IReadOnlyList<KuyrukKaydi> Bekleyenler(string tenantUid, string? kullanici = null)
    {
        using var komut = _db.CreateCommand();
        komut.CommandText = """
            SELECT istemci_uid, tenant_uid, sepet, odemeler, secenekler, durum,
                   olusturma_ani, sira, fis_no, hata, kullanici
            FROM satis_outbox
            WHERE tenant_uid = $anahtar AND durum IN ($bekliyor, $basarisiz)
              AND ($kullanici IS NULL OR kullanici = '' OR kullanici = $kullanici)
            ORDER BY olusturma_ani, sira
            """;
        komut.Parameters.AddWithValue("$anahtar", tenantUid);
        // Kayıtlı kullanıcı normalleştirilmiş yazıldığından sorgu değeri de normalleştirilir.
        komut.Parameters.AddWithValue("$kullanici", kullanici is null ? DBNull.Value : Normal(kullanici));
        komut.Parameters.AddWithValue("$bekliyor", KuyrukDurumu.Bekliyor.ToString());
        komut.Parameters.AddWithValue("$basarisiz", KuyrukDurumu.Basarisiz.ToString());
        var liste = new List<KuyrukKaydi>();
        using var oku = komut.ExecuteReader();
        while (oku.Read())
        {
            liste.Add(new KuyrukKaydi
            {
                IstemciUid = oku.GetString(0),
                TenantUid = oku.GetString(1),
                Sepet = oku.GetString(2),
                Odemeler = oku.GetString(3),
                Secenekler = oku.GetString(4),
                Durum = Enum.Parse<KuyrukDurumu>(oku.GetString(5)),
                OlusturmaAni = oku.GetInt64(6),
                Sira = oku.GetInt64(7),
                FisNo = oku.IsDBNull(8) ? null : oku.GetString(8),
                Hata = oku.IsDBNull(9) ? null : oku.GetString(9),
                Kullanici = oku.GetString(10),
            });
        }
        return liste;
    }

    /// <summary>
    /// Senkron: bekleyenleri sırayla gönder.
    /// Ağ hatası olursa gönderim durur, kalanlar kuyrukta bir sonraki senkronu bekler.
    /// </summary>
    public async Task<SenkronOzeti> SenkronEtAsync(
        string tenantUid,
        SatisYazici yazici,
        Func<Exception, bool> agHatasiMi,
        CancellationToken iptal = default,
        string? kullanici = null)
    {
        var gonderilen = 0; var hata = 0;
        // Bir değişimin iade parçası gönderilemediyse aynı bağa ait diğer parçalar bu turda
        // gönderilmez; iade gitmeden karşılığı tek başına gitmesin.
        var yazilamayanIadeler = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        foreach (var kayit in Bekleyenler(tenantUid, kullanici))
        {
            iptal.ThrowIfCancellationRequested();
            var bag = DegisimBagi(kayit.Sepet);
            if (bag is not null && !bag.Value.Iade && yazilamayanIadeler.Contains(bag.Value.Kayit)) continue;
            try
            {
                var sonuc = await yazici(kayit, iptal);
                if (sonuc.Basarili)
                {
                    DurumYaz(kayit.IstemciUid, KuyrukDurumu.Gonderildi, sonuc.FisNo, null);
                    gonderilen++;
                }
                else
                {
                    DurumYaz(kayit.IstemciUid, KuyrukDurumu.Basarisiz, null, sonuc.Hata);
                    if (bag is { Iade: true }) yazilamayanIadeler.Add(bag.Value.Kayit);
                    hata++;
                }
            }
            catch (Exception ex) when (agHatasiMi(ex))
            {
                break; // bağlantı gitti — kalanı sonra
            }
            catch (Exception ex)
            {
                HataKaydi.Yakala(ex);
                DurumYaz(kayit.IstemciUid, KuyrukDurumu.Basarisiz, null, ex.Message);
                if (bag is { Iade: true }) yazilamayanIadeler.Add(bag.Value.Kayit);
                hata++;
            }
        }
        return new SenkronOzeti { Gonderilen = gonderilen, Kalan = BekleyenSayisi(tenantUid), Hata = hata };
    }

    /// <summary>
    /// Sepet metnindeki değişim notundan bağ kimliğini ve satırın iade olup olmadığını çıkarır;
    /// not yoksa null döner.
    /// </summary>
    internal static (string Kayit, bool Iade)? DegisimBagi(string girdiJson)
    {
        var eslesme = DegisimNotu.Match(girdiJson ?? "");
        if (!eslesme.Success) return null;
        return (eslesme.Groups[1].Value, IadeTuru.IsMatch(girdiJson ?? ""));
    }

    private void DurumYaz(string uid, KuyrukDurumu durum, string? fisNo, string? hata)
    {
        using var komut = _db.CreateCommand();
        komut.CommandText = """
            UPDATE satis_outbox SET durum = $durum, fis_no = $fis, hata = $hata
            WHERE istemci_uid = $uid
            """;
        komut.Parameters.AddWithValue("$durum", durum.ToString());
        komut.Parameters.AddWithValue("$fis", (object?)fisNo ?? DBNull.Value);
        komut.Parameters.AddWithValue("$hata", (object?)hata ?? DBNull.Value);
        komut.Parameters.AddWithValue("$uid", uid);
        komut.ExecuteNonQuery();
    }

    public void Dispose() => _db.Dispose();
}
