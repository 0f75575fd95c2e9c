using System.Globalization;

using Microsoft.Data.Sqlite;

namespace NorsaVio.Uygulama.Depo;

/// <summary>
/// Masaüstünün yerel veri deposu. cevrimdisi.md §3.1.
///
/// Tek bir SQLite dosyası; WAL modunda. <c>%AppData%\NorsaVio\norsavio.db</c>.
/// </summary>
public sealed class YerelDepo : IDisposable
{
    /// <summary>
    /// 2: açık sepet <c>firma_kodu</c> anahtarıyla değil, tenant uid'iyle tutulur.
    /// </summary>
    public const int SemaSurumu = 2;

    /// <summary>
    /// Built once in the constructor. Every connection from Ac, and the pool clear in Dispose, use
    /// this same text, which is what lets pooling reuse connections.
    /// </summary>
    private readonly string _cs;

    /// <summary>Veri yeri, her zaman kullanıcının profilinin <b>altında</b>.</summary>
    public static string VarsayilanYol =>
        Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create),
            "NorsaVio", "norsavio.db");

    /// <summary>
    /// A null, empty or whitespace path throws before anything touches the disk. When the
    /// constructor returns, the schema is already created or upgraded, so a failing migration
    /// surfaces here and not on first use.
    /// </summary>
    public YerelDepo(string dosyaYolu)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(dosyaYolu);
        DosyaYolu = dosyaYolu;

        // GetFullPath resolves a bare file name against the current directory, so it still has a
        // folder to create. CreateDirectory does nothing when the folder already exists.
        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(dosyaYolu))!);

        // ReadWriteCreate makes the file on first run. Pooling keeps closed connections for reuse,
        // which is why Dispose has to clear the pool to let go of the file.
        _cs = new SqliteConnectionStringBuilder
        {
            DataSource = dosyaYolu,
            Mode = SqliteOpenMode.ReadWriteCreate,
            // Aynı süreç içindeki çok iş parçacığı; WAL’da eşzamanlı okuyabilir.
            Pooling = true,
        }.ToString();

        // Must come after _cs is set, because Kur opens its connection through Ac.
        Kur();
    }

    /// <summary>
    /// The path exactly as given; it is not made absolute.
    /// </summary>
    public string DosyaYolu { get; }

    /// <summary>
    /// Exposes the exact string used internally, so other code can open connections to the same
    /// file with the same settings.
    /// </summary>
    public string BaglantiMetni => _cs;

    /// <summary>
    /// The caller owns the returned open connection and disposes it; every method here does so
    /// through a using declaration.
    /// </summary>
    private SqliteConnection Ac()
    {
        var c = new SqliteConnection(_cs);
        try
        {
            c.Open();
            // Her bağlantıya yazılır; SQLite bunları bağlantı başına ayarlar.
            using var p = c.CreateCommand();
            // busy_timeout makes a connection wait up to 5000 ms for another connection's lock instead
            // of failing at once. Under WAL, synchronous=NORMAL syncs at checkpoints rather than on
            // every commit.
            p.CommandText = "PRAGMA journal_mode=WAL; PRAGMA busy_timeout=5000; PRAGMA synchronous=NORMAL;";
            p.ExecuteNonQuery();
        }
        catch
        {
            c.Dispose();
            throw;
        }
        return c;
    }

    /// <summary>
    /// Running this again on an up-to-date file changes nothing. Every CREATE uses IF NOT EXISTS,
    /// the rename runs only when the old column is present, and the version row is written only
    /// when it is missing or below 2.
    /// </summary>
    private void Kur()
    {
        using var c = Ac();
        using var k = c.CreateCommand();
        // All statements go in one command text, and Microsoft.Data.Sqlite runs them in turn. No
        // table has a foreign key, so the methods below must keep deletions across related tables
        // in step themselves.
        k.CommandText = @"
CREATE TABLE IF NOT EXISTS sema (surum INTEGER NOT NULL);
CREATE TABLE IF NOT EXISTS ayar (
    anahtar TEXT PRIMARY KEY,
    deger   TEXT NOT NULL
);
CREATE TABLE IF NOT EXISTS gunluk (
    id    INTEGER PRIMARY KEY AUTOINCREMENT,
    zaman TEXT NOT NULL,
    mesaj TEXT NOT NULL
);
CREATE INDEX IF NOT EXISTS ix_gunluk_zaman ON gunluk (zaman);
CREATE TABLE IF NOT EXISTS oturum_onbellek (
    firma_kodu    TEXT NOT NULL,
    kullanici_adi TEXT NOT NULL,
    ozet          TEXT NOT NULL,
    giris_yaniti  TEXT NOT NULL,
    son_giris     TEXT NOT NULL,
    PRIMARY KEY (firma_kodu, kullanici_adi)
);
CREATE TABLE IF NOT EXISTS anlik_goruntu (
    tablo   TEXT NOT NULL,
    anahtar TEXT NOT NULL,
    veri    TEXT NOT NULL,
    PRIMARY KEY (tablo, anahtar)
);
CREATE TABLE IF NOT EXISTS anlik_goruntu_surum (
    tablo      TEXT PRIMARY KEY,
    surum      TEXT NOT NULL,
    guncelleme TEXT NOT NULL
);
CREATE TABLE IF NOT EXISTS urun_barkod (
    barkod        TEXT PRIMARY KEY,
    urun_anahtar  TEXT NOT NULL
);
CREATE TABLE IF NOT EXISTS acik_sepet (
    tenant_uid TEXT NOT NULL,
    kullanici  TEXT NOT NULL,
    sira       INTEGER NOT NULL,
    guncelleme TEXT NOT NULL,
    sepet      TEXT NOT NULL,
    PRIMARY KEY (tenant_uid, kullanici, sira)
);
CREATE TABLE IF NOT EXISTS evrak_sayac (
    seri    TEXT PRIMARY KEY,
    sonraki INTEGER NOT NULL
);
CREATE TABLE IF NOT EXISTS fiyat_demeti (
    kapsam     TEXT NOT NULL,
    liste_uid  TEXT NOT NULL,
    liste_adi  TEXT NOT NULL,
    surum      TEXT NOT NULL,
    uretim     TEXT NOT NULL,
    gecerlilik TEXT NOT NULL,
    indirme    TEXT NOT NULL,
    PRIMARY KEY (kapsam, liste_uid)
);
CREATE TABLE IF NOT EXISTS fiyat_demeti_segment (
    kapsam      TEXT NOT NULL,
    liste_uid   TEXT NOT NULL,
    urun_id     INTEGER NOT NULL,
    min_miktar  TEXT NOT NULL,
    fiyat       TEXT NOT NULL,
    fiyat_haric TEXT NOT NULL,
    kdv_orani   TEXT NOT NULL,
    kaynak      TEXT NOT NULL
);
CREATE INDEX IF NOT EXISTS ix_fiyat_demeti_segment ON fiyat_demeti_segment (kapsam, liste_uid);
CREATE TABLE IF NOT EXISTS fiyat_demeti_eksik (
    kapsam    TEXT NOT NULL,
    liste_uid TEXT NOT NULL,
    urun_id   INTEGER NOT NULL,
    neden     TEXT NOT NULL,
    mesaj     TEXT NOT NULL
);
CREATE INDEX IF NOT EXISTS ix_fiyat_demeti_eksik ON fiyat_demeti_eksik (kapsam, liste_uid);";
        k.ExecuteNonQuery();

        // 1 sürümünde açık sepet firma_kodu ile damgalanırdı. 2'de tenant uid.
        using (var sema = c.CreateCommand())
        {
            sema.CommandText = "SELECT COUNT(*) FROM pragma_table_info('acik_sepet') WHERE name = 'firma_kodu'";
            if (Convert.ToInt64(sema.ExecuteScalar(), CultureInfo.InvariantCulture) > 0)
            {
                using var rename = c.CreateCommand();
                // RENAME COLUMN keeps the rows and the primary key, but it does not convert the
                // stored values. Rows saved under a company code stay keyed by it until
                // AcikSepetAnahtariniTasi moves them.
                rename.CommandText = "ALTER TABLE acik_sepet RENAME COLUMN firma_kodu TO tenant_uid";
                rename.ExecuteNonQuery();
            }
        }

        using var sorgu = c.CreateCommand();
        sorgu.CommandText = "SELECT surum FROM sema LIMIT 1";
        // Null means the sema table has no row, which is a new file. Otherwise the value is the
        // stored version.
        var mevcut = sorgu.ExecuteScalar();

        using var yaz = c.CreateCommand();
        // There are three cases. With no row, version 2 is inserted. With a stored 1, the leftover
        // table is dropped and the row is updated to 2. With 2 or higher, the method returns
        // without writing.
        if (mevcut is null)
            yaz.CommandText = "INSERT INTO sema (surum) VALUES ($s)";
        else if (Convert.ToInt32(mevcut, CultureInfo.InvariantCulture) < 2)
        {
            // Eski sürümden kalan tablo atılır.
            using (var temizle = c.CreateCommand())
            {
                temizle.CommandText = "DROP TABLE IF EXISTS aski";
                temizle.ExecuteNonQuery();
            }
            yaz.CommandText = "UPDATE sema SET surum = $s";
        }
        else return;

        // The same $s parameter serves both the INSERT text and the UPDATE text.
        yaz.Parameters.AddWithValue("$s", SemaSurumu);
        yaz.ExecuteNonQuery();
    }

    /// <summary>Diskteki şemanın sürümü — bir uyuşmazlıkta bağlam olsun.</summary>
    public int MevcutSemaSurumu()
    {
        using var c = Ac();
        using var k = c.CreateCommand();
        k.CommandText = "SELECT surum FROM sema LIMIT 1";
        // Kur always leaves one row, so this reads the version written at startup. Convert.ToInt32
        // would give 0 if the row were ever missing.
        return Convert.ToInt32(k.ExecuteScalar(), CultureInfo.InvariantCulture);
    }

    public Dictionary<string, string> AyarlariOku()
    {
        using var c = Ac();
        using var k = c.CreateCommand();
        k.CommandText = "SELECT anahtar, deger FROM ayar";
        using var r = k.ExecuteReader();
        // Keys are matched without case only in this dictionary, while the table's primary key is
        // case-sensitive. If both 'Tema' and 'tema' are stored, whichever the reader returns last
        // is kept.
        var d = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        while (r.Read())
            d[r.GetString(0)] = r.GetString(1);
        return d;
    }

    /// <summary>Verilen ayarları tek işlemde yazar; var olanların değeri güncellenir.</summary>
    public void AyarlariYaz(IReadOnlyDictionary<string, string> ayarlar)
    {
        using var c = Ac();
        // All keys are written in one transaction. If one insert throws, disposing the uncommitted
        // transaction rolls back every pair.
        using var t = c.BeginTransaction();
        using var k = c.CreateCommand();
        k.Transaction = t;
        // A second write of the same key becomes an update, so writing a=1 and then a=2 leaves one
        // row holding 2.
        k.CommandText = @"INSERT INTO ayar (anahtar, deger) VALUES ($a, $d)
ON CONFLICT (anahtar) DO UPDATE SET deger = excluded.deger";
        // The parameters are created once and only their values change, so one command is reused
        // for every pair.
        var a = k.Parameters.Add("$a", SqliteType.Text);
        var d = k.Parameters.Add("$d", SqliteType.Text);
        foreach (var (anahtar, deger) in ayarlar)
        {
            a.Value = anahtar;
            d.Value = deger;
            k.ExecuteNonQuery();
        }
        t.Commit();
    }

    /// <summary>Tek bir ayarı okur; yoksa <c>null</c>.</summary>
    public string? AyarOku(string anahtar)
    {
        using var c = Ac();
        using var k = c.CreateCommand();
        k.CommandText = "SELECT deger FROM ayar WHERE anahtar = $a";
        k.Parameters.AddWithValue("$a", anahtar);
        // ExecuteScalar gives null when no row matches, and the cast keeps that null. Because
        // deger is NOT NULL, a key that is found always yields text.
        return k.ExecuteScalar() as string;
    }

    /// <summary>
    /// Goes through AyarlariYaz, so a single key gets the same upsert inside a transaction.
    /// </summary>
    public void AyarYaz(string anahtar, string deger) =>
        AyarlariYaz(new Dictionary<string, string> { [anahtar] = deger });

    public void GunlukYaz(DateTime zaman, string mesaj)
    {
        using var c = Ac();
        using var k = c.CreateCommand();
        k.CommandText = "INSERT INTO gunluk (zaman, mesaj) VALUES ($z, $m)";
        // The 'O' format keeps the DateTime kind and full precision, so SonGunluk can parse the
        // value back with RoundtripKind.
        k.Parameters.AddWithValue("$z", zaman.ToString("O", CultureInfo.InvariantCulture));
        k.Parameters.AddWithValue("$m", mesaj);
        k.ExecuteNonQuery();
    }

    /// <summary>Son <paramref name="limit"/> satır, eski→yeni. Durum Sayfası'ndaki günlük penceresi.</summary>
    public List<(DateTime Zaman, string Mesaj)> SonGunluk(int limit = 200)
    {
        using var c = Ac();
        using var k = c.CreateCommand();
        // Taking the newest rows by id and then reversing them gives the last limit rows, oldest
        // first. With limit 3 and ids 1 to 5, the query returns 5, 4, 3 and the list becomes 3, 4,
        // 5. In SQLite a negative LIMIT means no limit.
        k.CommandText = "SELECT zaman, mesaj FROM gunluk ORDER BY id DESC LIMIT $n";
        k.Parameters.AddWithValue("$n", limit);
        using var r = k.ExecuteReader();
        var liste = new List<(DateTime, string)>();
        while (r.Read())
            liste.Add((DateTime.Parse(r.GetString(0), CultureInfo.InvariantCulture,
                                      DateTimeStyles.RoundtripKind), r.GetString(1)));
        liste.Reverse();
        return liste;
    }

    /// <summary>Eski kayıtları boş yere büyümesinler diye budar.</summary>
    public int GunlukBuda(int gun = 30)
    {
        using var c = Ac();
        using var k = c.CreateCommand();
        // zaman is compared as text, and 'O' strings of the same kind sort in time order. The
        // cutoff is the local time now minus gun days, so gun 0 removes every entry written before
        // this moment. Returns the number of rows deleted.
        k.CommandText = "DELETE FROM gunluk WHERE zaman < $sinir";
        k.Parameters.AddWithValue("$sinir", DateTime.Now.AddDays(-gun).ToString("O", CultureInfo.InvariantCulture));
        return k.ExecuteNonQuery();
    }

    /// <summary>
    /// Şifrenin özeti. <b>Şifrenin kendisi hiçbir zaman saklanmaz.</b>
    /// </summary>
    public void OturumOnbellegiYaz(string firmaKodu, string kullaniciAdi, string sifre,
                                   string girisYaniti, DateTimeOffset? an = null)
    {
        using var c = Ac();
        using var k = c.CreateCommand();
        // Upserts on the company plus the normalized user name. A later login overwrites the hash,
        // the saved response and the time, so each user has at most one cached entry per company.
        k.CommandText = @"INSERT INTO oturum_onbellek (firma_kodu, kullanici_adi, ozet, giris_yaniti, son_giris)
VALUES ($f, $k, $o, $g, $s)
ON CONFLICT (firma_kodu, kullanici_adi) DO UPDATE
    SET ozet = excluded.ozet, giris_yaniti = excluded.giris_yaniti, son_giris = excluded.son_giris";
        k.Parameters.AddWithValue("$f", firmaKodu);
        // Normalle is applied here and in every lookup, so ' ali ' and 'ALI' hit the same row.
        k.Parameters.AddWithValue("$k", Normalle(kullaniciAdi));
        // Only the result of SifreOzeti.Uret is written to the ozet column.
        k.Parameters.AddWithValue("$o", SifreOzeti.Uret(sifre));
        k.Parameters.AddWithValue("$g", girisYaniti);
        // an lets the caller fix the stamped time. Otherwise the current UTC time is used.
        k.Parameters.AddWithValue("$s", (an ?? DateTimeOffset.UtcNow).ToString("O", CultureInfo.InvariantCulture));
        k.ExecuteNonQuery();
    }

    /// <summary>
    /// Şifre bu kullanıcının önbelleğindekiyle tutuyorsa <b>kaydedilmiş yanıtı döner</b>;
    /// tutmuyorsa ya da kayıt yoksa <c>null</c>.
    ///
    /// <para>
    /// Eşleşmeyince <b>kayıt silinmez.</b> Çevrimdışıyken bir kez yanlış yazmak oturumu
    /// uçurmasın; doğrusunu bilen biri hâlâ girebilsin.
    /// </para>
    /// </summary>
    /// <param name="azamiYas">
    /// Bundan eski kayıt sayılmaz. Verilmezse <b>sınırsız</b>.
    /// </param>
    public string? OturumOnbellegiCoz(string firmaKodu, string kullaniciAdi, string sifre,
                                      TimeSpan? azamiYas = null, DateTimeOffset? simdi = null)
    {
        using var c = Ac();
        using var k = c.CreateCommand();
        k.CommandText = @"SELECT ozet, giris_yaniti, son_giris FROM oturum_onbellek
WHERE firma_kodu = $f AND kullanici_adi = $k";
        k.Parameters.AddWithValue("$f", firmaKodu);
        k.Parameters.AddWithValue("$k", Normalle(kullaniciAdi));
        using var r = k.ExecuteReader();
        // A missing row returns null, the same result as a wrong password, so the caller cannot
        // tell the two apart.
        if (!r.Read()) return null;

        // The age check runs only when azamiYas is given, and it comes before the password check.
        // With a 7-day limit and son_giris 8 days before simdi, the difference is over the limit
        // and null is returned.
        if (azamiYas is { } yas)
        {
            // Tarih okunmuyorsa geçerlilik yok.
            if (!DateTimeOffset.TryParse(r.GetString(2), CultureInfo.InvariantCulture,
                                         DateTimeStyles.RoundtripKind, out var son)) return null;
            // simdi lets the caller fix the clock. Subtracting DateTimeOffset values compares
            // instants, so the offset written in the stored text does not change the result.
            if ((simdi ?? DateTimeOffset.UtcNow) - son > yas) return null;
        }
        // Dogrula checks the given password against the stored hash, and only on a match is the
        // saved response in column 1 returned.
        return SifreOzeti.Dogrula(sifre, r.GetString(0)) ? r.GetString(1) : null;
    }

    /// <summary>
    /// Bu firmanın önbelleğindeki kullanıcılar, en son girenden geriye.
    /// </summary>
    public IReadOnlyList<OnbellekKullanicisi> OnbellekKullanicilari(string firmaKodu)
    {
        using var c = Ac();
        using var k = c.CreateCommand();
        // son_giris is sorted as text. It is written as UTC 'O' strings unless an is given, and
        // for those strings text order matches time order.
        k.CommandText = @"SELECT kullanici_adi, son_giris FROM oturum_onbellek
WHERE firma_kodu = $f ORDER BY son_giris DESC";
        k.Parameters.AddWithValue("$f", firmaKodu);
        using var r = k.ExecuteReader();
        var sonuc = new List<OnbellekKullanicisi>();
        while (r.Read())
            sonuc.Add(new OnbellekKullanicisi(r.GetString(0),
                DateTimeOffset.Parse(r.GetString(1), CultureInfo.InvariantCulture,
                                     DateTimeStyles.RoundtripKind)));
        return sonuc;
    }

    /// <summary>
    /// Normalizes the name the same way, so deleting ' ali ' removes the entry saved as 'ALI'.
    /// </summary>
    public void OturumOnbellegiSil(string firmaKodu, string kullaniciAdi)
    {
        using var c = Ac();
        using var k = c.CreateCommand();
        k.CommandText = "DELETE FROM oturum_onbellek WHERE firma_kodu = $f AND kullanici_adi = $k";
        k.Parameters.AddWithValue("$f", firmaKodu);
        k.Parameters.AddWithValue("$k", Normalle(kullaniciAdi));
        k.ExecuteNonQuery();
    }

    /// <summary>
    /// Removes cached logins for every company at once.
    /// </summary>
    public void OturumOnbellegiTemizle()
    {
        using var c = Ac();
        using var k = c.CreateCommand();
        k.CommandText = "DELETE FROM oturum_onbellek";
        k.ExecuteNonQuery();
    }

    /// <summary>Kullanıcı adı karşılaştırılırken büyük/küçük harf ve boşluk sorun olmasın diye.</summary>
    private static string Normalle(string kullaniciAdi) => kullaniciAdi.Trim().ToUpperInvariant();

    /// <summary>
    /// Bir tabloyu verilen anlık görüntüyle <b>tamamen</b> değiştirir.
    /// </summary>
    public void AnlikGoruntuYaz(string tablo, string surum,
                                IEnumerable<KeyValuePair<string, string>> satirlar,
                                DateTimeOffset? an = null)
    {
        using var c = Ac();
        // The delete, the inserts and the version update share one transaction. A reader on
        // another connection sees the whole old snapshot or the whole new one, and the version row
        // never describes a half-written set.
        using var t = c.BeginTransaction();
        using (var sil = c.CreateCommand())
        {
            sil.Transaction = t;
            // Only this table's rows are removed; snapshots of other tables and the barcode index
            // are not touched. An empty satirlar leaves the table empty but still records the
            // version.
            sil.CommandText = "DELETE FROM anlik_goruntu WHERE tablo = $t";
            sil.Parameters.AddWithValue("$t", tablo);
            sil.ExecuteNonQuery();
        }
        using (var ekle = c.CreateCommand())
        {
            ekle.Transaction = t;
            ekle.CommandText = "INSERT INTO anlik_goruntu (tablo, anahtar, veri) VALUES ($t, $a, $v)";
            ekle.Parameters.AddWithValue("$t", tablo);
            // The parameters are reused for every row, and only their values change.
            var a = ekle.Parameters.Add("$a", SqliteType.Text);
            var v = ekle.Parameters.Add("$v", SqliteType.Text);
            foreach (var (anahtar, veri) in satirlar)
            {
                a.Value = anahtar;
                v.Value = veri;
                ekle.ExecuteNonQuery();
            }
        }
        using (var kay = c.CreateCommand())
        {
            kay.Transaction = t;
            // The upsert keeps exactly one version row per table.
            kay.CommandText = @"INSERT INTO anlik_goruntu_surum (tablo, surum, guncelleme)
VALUES ($t, $s, $g)
ON CONFLICT (tablo) DO UPDATE SET surum = excluded.surum, guncelleme = excluded.guncelleme";
            kay.Parameters.AddWithValue("$t", tablo);
            kay.Parameters.AddWithValue("$s", surum);
            kay.Parameters.AddWithValue("$g", (an ?? DateTimeOffset.UtcNow).ToString("O", CultureInfo.InvariantCulture));
            kay.ExecuteNonQuery();
        }
        t.Commit();
    }

    /// <summary>Tablonun tüm satırları, anahtara göre sıralı.</summary>
    public IReadOnlyList<KeyValuePair<string, string>> AnlikGoruntuOku(string tablo)
    {
        using var c = Ac();
        using var k = c.CreateCommand();
        // Rows are ordered by anahtar as text, so '10' comes before '9'.
        k.CommandText = "SELECT anahtar, veri FROM anlik_goruntu WHERE tablo = $t ORDER BY anahtar";
        k.Parameters.AddWithValue("$t", tablo);
        using var r = k.ExecuteReader();
        var liste = new List<KeyValuePair<string, string>>();
        while (r.Read())
            liste.Add(new KeyValuePair<string, string>(r.GetString(0), r.GetString(1)));
        return liste;
    }

    public string? AnlikGoruntuBul(string tablo, string anahtar)
    {
        using var c = Ac();
        using var k = c.CreateCommand();
        k.CommandText = "SELECT veri FROM anlik_goruntu WHERE tablo = $t AND anahtar = $a";
        k.Parameters.AddWithValue("$t", tablo);
        k.Parameters.AddWithValue("$a", anahtar);
        return k.ExecuteScalar() as string;
    }

    public int AnlikGoruntuSayisi(string tablo)
    {
        using var c = Ac();
        using var k = c.CreateCommand();
        k.CommandText = "SELECT COUNT(*) FROM anlik_goruntu WHERE tablo = $t";
        k.Parameters.AddWithValue("$t", tablo);
        // COUNT(*) is never null, so a table with no snapshot gives 0.
        return Convert.ToInt32(k.ExecuteScalar(), CultureInfo.InvariantCulture);
    }

    /// <summary>Tablonun sürümü ve en son ne zaman yazıldığı.</summary>
    public (string GuncellemeAnahtari, DateTimeOffset An)? AnlikGoruntuSurumu(string tablo)
    {
        using var c = Ac();
        using var k = c.CreateCommand();
        k.CommandText = "SELECT surum, guncelleme FROM anlik_goruntu_surum WHERE tablo = $t";
        k.Parameters.AddWithValue("$t", tablo);
        using var r = k.ExecuteReader();
        // Null means AnlikGoruntuYaz never wrote this table, or the snapshots have been cleared
        // since.
        if (!r.Read()) return null;
        return (r.GetString(0), DateTimeOffset.Parse(r.GetString(1), CultureInfo.InvariantCulture,
                                                     DateTimeStyles.RoundtripKind));
    }

    /// <summary>Kapsam fark etmez; tamamı. Oturum açan biri başkasının görüntüsünü göremesin.</summary>
    public void AnlikGoruntuyuTemizle()
    {
        // Barkod indeksi kataloğun yanı sıra gider; kataloğu olmayan bir barkod çözülmemeli.
        using var c = Ac();
        // The three deletes share one transaction, so a reader never sees the barcode index
        // without the catalogue, or the catalogue without the index.
        using var t = c.BeginTransaction();
        using var k = c.CreateCommand();
        k.Transaction = t;
        // Clears the snapshot rows and version rows of every table. Afterwards AnlikGoruntuSurumu
        // returns null for all tables.
        k.CommandText = "DELETE FROM anlik_goruntu; DELETE FROM anlik_goruntu_surum; DELETE FROM urun_barkod;";
        k.ExecuteNonQuery();
        t.Commit();
    }

    /// <summary>
    /// Barkod indeksini verilen satırlarla <b>değiştirir</b>. Boş barkodlar atlanır.
    /// </summary>
    public void BarkodIndeksiYaz(IEnumerable<(string Barkod, string UrunAnahtari)> satirlar)
    {
        using var c = Ac();
        // The whole index is replaced in one transaction, so an empty sequence leaves no barcodes
        // at all.
        using var t = c.BeginTransaction();
        using (var sil = c.CreateCommand())
        {
            sil.Transaction = t;
            sil.CommandText = "DELETE FROM urun_barkod";
            sil.ExecuteNonQuery();
        }
        using (var ekle = c.CreateCommand())
        {
            ekle.Transaction = t;
            // The upsert handles a barcode that repeats within satirlar: the last row given wins.
            // For example, (B1, P1) followed by (B1, P2) stores B1 mapped to P2.
            ekle.CommandText = @"INSERT INTO urun_barkod (barkod, urun_anahtar) VALUES ($b, $u)
ON CONFLICT (barkod) DO UPDATE SET urun_anahtar = excluded.urun_anahtar";
            var barkod = ekle.Parameters.Add("$b", SqliteType.Text);
            var urun = ekle.Parameters.Add("$u", SqliteType.Text);
            foreach (var (b, u) in satirlar)
            {
                // Null, empty and whitespace barcodes are skipped. The rest are trimmed, and
                // BarkodCoz trims its input too, so ' 123 ' matches '123'.
                if (string.IsNullOrWhiteSpace(b)) continue;
                barkod.Value = b.Trim();
                urun.Value = u;
                ekle.ExecuteNonQuery();
            }
        }
        t.Commit();
    }

    /// <summary>Barkodu ürünün anlık görüntü anahtarına çevirir; öğrenilmediyse <c>null</c>.</summary>
    public string? BarkodCoz(string barkod)
    {
        using var c = Ac();
        using var k = c.CreateCommand();
        k.CommandText = "SELECT urun_anahtar FROM urun_barkod WHERE barkod = $b";
        // Trimming mirrors the write side. The match is exact and case-sensitive on the trimmed
        // text.
        k.Parameters.AddWithValue("$b", barkod.Trim());
        return k.ExecuteScalar() as string;
    }

    /// <summary>Geçici anahtarla kaydedilmiş sepetleri yeni anahtara taşır.</summary>
    public int AcikSepetAnahtariniTasi(string eski, string yeni)
    {
        // Returns 0 without opening the database when either key is blank or the two are equal.
        // Otherwise it returns the number of rows moved.
        if (string.IsNullOrWhiteSpace(eski) || string.IsNullOrWhiteSpace(yeni) || eski == yeni) return 0;
        using var c = Ac();
        using var k = c.CreateCommand();
        // Moves the rows of every user under the old key. If the new key already holds a row with
        // the same user and sira, the primary key makes the statement fail and no row moves.
        k.CommandText = "UPDATE acik_sepet SET tenant_uid = $yeni WHERE tenant_uid = $eski";
        k.Parameters.AddWithValue("$yeni", yeni);
        k.Parameters.AddWithValue("$eski", eski);
        return k.ExecuteNonQuery();
    }

    /// <summary>
    /// Bir kullanıcının yarım kalmış taslaklarını verilen sıra ile <b>tamamen</b> değiştirir.
    /// Liste boşsa hepsi silinir.
    /// </summary>
    public void AcikSepetleriYaz(string tenantUid, string kullanici,
        IReadOnlyList<string> sepetler, DateTimeOffset? an = null)
    {
        // A null list throws before any row is touched.
        ArgumentNullException.ThrowIfNull(sepetler);
        using var c = Ac();
        // The delete and the inserts share one transaction, so a failure part way through leaves
        // the previous set of carts as it was.
        using var t = c.BeginTransaction();
        using (var sil = c.CreateCommand())
        {
            sil.Transaction = t;
            sil.CommandText = "DELETE FROM acik_sepet WHERE tenant_uid = $f AND kullanici = $k";
            sil.Parameters.AddWithValue("$f", tenantUid);
            sil.Parameters.AddWithValue("$k", kullanici);
            sil.ExecuteNonQuery();
        }
        // One timestamp is used for the whole batch, so every row of one save carries the same
        // guncelleme.
        var simdi = (an ?? DateTimeOffset.UtcNow).ToString("O", CultureInfo.InvariantCulture);
        // sira is the list index, so AcikSepetler returns the carts in the order given. Three
        // carts get sira 0, 1 and 2, and a later save of two carts leaves only 0 and 1.
        for (var i = 0; i < sepetler.Count; i++)
        {
            using var ekle = c.CreateCommand();
            ekle.Transaction = t;
            ekle.CommandText = @"INSERT INTO acik_sepet (tenant_uid, kullanici, sira, guncelleme, sepet)
VALUES ($f, $k, $s, $g, $j)";
            ekle.Parameters.AddWithValue("$f", tenantUid);
            ekle.Parameters.AddWithValue("$k", kullanici);
            ekle.Parameters.AddWithValue("$s", i);
            ekle.Parameters.AddWithValue("$g", simdi);
            ekle.Parameters.AddWithValue("$j", sepetler[i]);
            ekle.ExecuteNonQuery();
        }
        t.Commit();
    }

    public IReadOnlyList<AcikSepetKaydi> AcikSepetler(string tenantUid, string kullanici)
    {
        using var c = Ac();
        using var k = c.CreateCommand();
        k.CommandText = @"SELECT sira, guncelleme, sepet FROM acik_sepet
WHERE tenant_uid = $f AND kullanici = $k ORDER BY sira";
        k.Parameters.AddWithValue("$f", tenantUid);
        k.Parameters.AddWithValue("$k", kullanici);
        using var r = k.ExecuteReader();
        var liste = new List<AcikSepetKaydi>();
        while (r.Read())
            liste.Add(new AcikSepetKaydi(r.GetInt32(0),
                DateTimeOffset.Parse(r.GetString(1), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind),
                r.GetString(2)));
        return liste;
    }

    /// <summary>
    /// Same effect as AcikSepetleriYaz with an empty list, but as a single statement.
    /// </summary>
    public void AcikSepetleriSil(string tenantUid, string kullanici)
    {
        using var c = Ac();
        using var k = c.CreateCommand();
        k.CommandText = "DELETE FROM acik_sepet WHERE tenant_uid = $f AND kullanici = $k";
        k.Parameters.AddWithValue("$f", tenantUid);
        k.Parameters.AddWithValue("$k", kullanici);
        k.ExecuteNonQuery();
    }

    /// <summary>
    /// Bu seri için bir sonraki evrak sayısı (1'den başlar). Yazma kilidi baştan alınır;
    /// iki çağrı aynı sayıyı almaz.
    /// </summary>
    public long SayacAl(string seri)
    {
        using var c = Ac();
        // deferred: false asks for an immediate transaction, so the write lock is held from the
        // start of the read-modify-write.
        using var t = c.BeginTransaction(deferred: false);
        using var k = c.CreateCommand();
        k.Transaction = t;
        // The first call for a series inserts 2 and returns 2 - 1 = 1. Each later call adds one,
        // so it returns 2, then 3. sonraki always holds the number the following call will hand
        // out.
        k.CommandText = @"INSERT INTO evrak_sayac (seri, sonraki) VALUES ($s, 2)
ON CONFLICT (seri) DO UPDATE SET sonraki = sonraki + 1
RETURNING sonraki - 1";
        k.Parameters.AddWithValue("$s", seri);
        var n = Convert.ToInt64(k.ExecuteScalar(), CultureInfo.InvariantCulture);
        t.Commit();
        return n;
    }

    /// <summary>Her segment yazılmadan önce sırasıyla çağrılır.</summary>
    /// <remarks>Yalnızca test: fiyat demetinin yarım yazılmasını prova etmek için.</remarks>
    internal Action<int>? DemetYazimKancasi { get; set; }

    /// <summary>
    /// Times and decimals are stored as invariant text, so they parse back the same under any
    /// machine culture. A decimal like 12.50 keeps its trailing zero, because decimal formatting
    /// keeps the scale.
    /// </summary>
    private static string Z(DateTimeOffset t) => t.ToString("O", CultureInfo.InvariantCulture);
    private static DateTimeOffset Z(string s) => DateTimeOffset.Parse(s, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
    private static string D(decimal d) => d.ToString(CultureInfo.InvariantCulture);
    /// <summary>
    /// NumberStyles.Number accepts a sign, a decimal point and thousands separators but no
    /// exponent, and the writer above never produces one.
    /// </summary>
    private static decimal D(string s) => decimal.Parse(s, NumberStyles.Number, CultureInfo.InvariantCulture);

    /// <summary>Demet <b>tek işlemde</b> yazılır: hepsi yazılır ya da hiçbiri.</summary>
    public void FiyatDemetiYaz(string kapsam, Satis.FiyatDemeti demet)
    {
        ArgumentNullException.ThrowIfNull(demet);
        using var c = Ac();
        // Every delete and insert below shares this transaction. If anything throws before Commit,
        // disposal rolls it all back and the previous bundle for this kapsam and list stays as it
        // was.
        using var t = c.BeginTransaction();

        // Runs one statement on the shared connection and transaction with the given named
        // parameters.
        void Çal(string sql, params (string Ad, object? Değer)[] p)
        {
            using var k = c.CreateCommand();
            k.Transaction = t;
            k.CommandText = sql;
            foreach (var (ad, d) in p) k.Parameters.AddWithValue(ad, d);
            k.ExecuteNonQuery();
        }

        // Eskisi siliniyor. UPSERT değil: listeden düşen bir segmentin bayat satırı kalmasın.
        foreach (var ad in new[] { "fiyat_demeti", "fiyat_demeti_segment", "fiyat_demeti_eksik" })
            Çal($"DELETE FROM {ad} WHERE kapsam = $k AND liste_uid = $l", ("$k", kapsam), ("$l", demet.ListeUid));

        Çal(@"INSERT INTO fiyat_demeti (kapsam, liste_uid, liste_adi, surum, uretim, gecerlilik, indirme)
VALUES ($k, $l, $a, $s, $u, $g, $i)",
            ("$k", kapsam), ("$l", demet.ListeUid), ("$a", demet.ListeAdi),
            ("$s", demet.Surum), ("$u", Z(demet.UretimAni)),
            ("$g", Z(demet.GecerlilikSonu)), ("$i", Z(demet.IndirmeAni)));

        for (var i = 0; i < demet.Segmentler.Count; i++)
        {
            // The hook gets the segment index before each insert. If it throws at index 2,
            // segments 0 and 1 are inserted but uncommitted, so the rollback discards them
            // together with the deletes.
            DemetYazimKancasi?.Invoke(i);
            var s = demet.Segmentler[i];
            Çal(@"INSERT INTO fiyat_demeti_segment (kapsam, liste_uid, urun_id, min_miktar, fiyat, fiyat_haric, kdv_orani, kaynak)
VALUES ($k, $l, $u, $m, $f, $h, $v, $y)",
                ("$k", kapsam), ("$l", demet.ListeUid), ("$u", s.UrunId), ("$m", D(s.MinMiktar)),
                ("$f", D(s.Fiyat)), ("$h", D(s.FiyatHaric)), ("$v", s.KdvOrani), ("$y", s.Kaynak));
        }

        foreach (var e in demet.Eksikler)
            Çal(@"INSERT INTO fiyat_demeti_eksik (kapsam, liste_uid, urun_id, neden, mesaj) VALUES ($k, $l, $u, $n, $m)",
                ("$k", kapsam), ("$l", demet.ListeUid), ("$u", e.UrunId), ("$n", e.Neden), ("$m", e.Mesaj));

        t.Commit();
    }

    /// <summary>Yalnızca geçerlilik penceresi: liste aynı, bilet daha yeni.</summary>
    public void FiyatDemetiDamgala(string kapsam, Satis.FiyatDemeti demet)
    {
        ArgumentNullException.ThrowIfNull(demet);
        using var c = Ac();
        using var k = c.CreateCommand();
        // Only the three time columns change; name, version and segments stay. If no header exists
        // for this kapsam and list, no row is updated and no error is raised.
        k.CommandText = "UPDATE fiyat_demeti SET uretim = $u, gecerlilik = $g, indirme = $i WHERE kapsam = $k AND liste_uid = $l";
        k.Parameters.AddWithValue("$u", Z(demet.UretimAni));
        k.Parameters.AddWithValue("$g", Z(demet.GecerlilikSonu));
        k.Parameters.AddWithValue("$i", Z(demet.IndirmeAni));
        k.Parameters.AddWithValue("$k", kapsam);
        k.Parameters.AddWithValue("$l", demet.ListeUid);
        k.ExecuteNonQuery();
    }

    /// <summary>Yoksa <c>null</c> — bu kapsamda o liste hiç çekilmedi.</summary>
    public Satis.FiyatDemeti? FiyatDemetiOku(string kapsam, string listeUid)
    {
        using var c = Ac();
        // The three reads share one transaction, so they see a single committed state. A
        // FiyatDemetiYaz that commits in between cannot mix an old header with new segments.
        using var t = c.BeginTransaction();

        string ad; string surum; DateTimeOffset uretim, gecerlilik, indirme;
        using (var k = c.CreateCommand())
        {
            k.Transaction = t;
            k.CommandText = "SELECT liste_adi, surum, uretim, gecerlilik, indirme FROM fiyat_demeti WHERE kapsam = $k AND liste_uid = $l";
            k.Parameters.AddWithValue("$k", kapsam);
            k.Parameters.AddWithValue("$l", listeUid);
            using var r = k.ExecuteReader();
            // With no header, the method returns null at once, and disposing the uncommitted
            // transaction changes nothing.
            if (!r.Read()) return null;
            ad = r.GetString(0); surum = r.GetString(1);
            uretim = Z(r.GetString(2)); gecerlilik = Z(r.GetString(3)); indirme = Z(r.GetString(4));
        }

        var seg = new List<Satis.DemetSegmenti>();
        using (var k = c.CreateCommand())
        {
            k.Transaction = t;
            k.CommandText = "SELECT urun_id, min_miktar, fiyat, fiyat_haric, kdv_orani, kaynak FROM fiyat_demeti_segment WHERE kapsam = $k AND liste_uid = $l";
            k.Parameters.AddWithValue("$k", kapsam);
            k.Parameters.AddWithValue("$l", listeUid);
            using var r = k.ExecuteReader();
            while (r.Read())
                seg.Add(new Satis.DemetSegmenti(r.GetInt64(0), D(r.GetString(1)), D(r.GetString(2)),
                    D(r.GetString(3)), r.GetString(4), r.GetString(5)));
        }

        var eksik = new List<Satis.DemetEksigi>();
        using (var k = c.CreateCommand())
        {
            k.Transaction = t;
            k.CommandText = "SELECT urun_id, neden, mesaj FROM fiyat_demeti_eksik WHERE kapsam = $k AND liste_uid = $l";
            k.Parameters.AddWithValue("$k", kapsam);
            k.Parameters.AddWithValue("$l", listeUid);
            using var r = k.ExecuteReader();
            while (r.Read()) eksik.Add(new Satis.DemetEksigi(r.GetInt64(0), r.GetString(1), r.GetString(2)));
        }

        // The bundle is rebuilt from its stored parts; kapsam is not part of the returned object.
        return new Satis.FiyatDemeti(listeUid, ad, uretim, gecerlilik, surum, indirme, seg, eksik);
    }

    public string? FiyatDemetiSurumu(string kapsam, string listeUid)
    {
        using var c = Ac();
        using var k = c.CreateCommand();
        k.CommandText = "SELECT surum FROM fiyat_demeti WHERE kapsam = $k AND liste_uid = $l";
        k.Parameters.AddWithValue("$k", kapsam);
        k.Parameters.AddWithValue("$l", listeUid);
        // Reads only the version, so a caller can compare it without loading the segments. Null
        // means the list was never stored in this kapsam.
        return k.ExecuteScalar() as string;
    }

    /// <summary>Tutulacaklar dışındaki listeleri bu kapsamdan siler.</summary>
    public void FiyatDemetleriniBirak(string kapsam, IReadOnlyCollection<string> tutulacak)
    {
        ArgumentNullException.ThrowIfNull(tutulacak);
        using var c = Ac();
        // Listing and deleting share one transaction, so the set of lists read is the set that
        // gets pruned.
        using var t = c.BeginTransaction();
        var mevcut = new List<string>();
        using (var k = c.CreateCommand())
        {
            k.Transaction = t;
            k.CommandText = "SELECT liste_uid FROM fiyat_demeti WHERE kapsam = $k";
            k.Parameters.AddWithValue("$k", kapsam);
            using var r = k.ExecuteReader();
            while (r.Read()) mevcut.Add(r.GetString(0));
        }
        // A list not in tutulacak loses its header, its segments and its missing-price rows. An
        // empty tutulacak removes every list in this kapsam, and names in tutulacak that are not
        // stored are ignored. Contains uses the collection's own comparison.
        foreach (var uid in mevcut.Where(u => !tutulacak.Contains(u)))
            foreach (var ad in new[] { "fiyat_demeti", "fiyat_demeti_segment", "fiyat_demeti_eksik" })
            {
                using var k = c.CreateCommand();
                k.Transaction = t;
                k.CommandText = $"DELETE FROM {ad} WHERE kapsam = $k AND liste_uid = $l";
                k.Parameters.AddWithValue("$k", kapsam);
                k.Parameters.AddWithValue("$l", uid);
                k.ExecuteNonQuery();
            }
        t.Commit();
    }

    /// <summary>
    /// ClearPool works per connection string, so a fresh, unopened connection built from _cs is
    /// enough to name the pool. YerelDepo itself keeps no connection open to close.
    /// </summary>
    public void Dispose()
    {
        // Havuzdaki bağlantılar bırakılır ki dosya serbest kalsın.
        SqliteConnection.ClearPool(new SqliteConnection(_cs));
    }
}
