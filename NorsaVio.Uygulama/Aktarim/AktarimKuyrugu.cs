/*
 * Keeps the import wizard's queue in the local SQLite store (YerelDepo.BaglantiMetni), so a run
 * that stops halfway can be resumed after the window or the program closes. Rows are kept per
 * tenant key and import type (KartAktarimi.TipAdi) in the table aktarim_kuyrugu, one per
 * spreadsheet row, with the serialized request and the row's state. Yaz replaces the stored
 * queue, Guncelle writes back the state of a sent packet, and Yukle reads the whole queue in row
 * order, settled rows included, so a resumed run's report covers every row.
 */
using Microsoft.Data.Sqlite;

namespace NorsaVio.Uygulama.Aktarim;

/// <summary>Yarıda kalan aktarımın sürdürülebilmesi için yerel kuyruk.</summary>
public sealed class AktarimKuyrugu : IDisposable
{
    private readonly SqliteConnection _db;

    public AktarimKuyrugu(string baglantiMetni)
    {
        _db = new SqliteConnection(baglantiMetni);
        _db.Open();
        using var komut = _db.CreateCommand();
        komut.CommandText = """
            PRAGMA busy_timeout=5000;
            CREATE TABLE IF NOT EXISTS aktarim_kuyrugu (
                kiraci        TEXT NOT NULL,
                tip           TEXT NOT NULL,
                satir_no      INTEGER NOT NULL,
                ad            TEXT NOT NULL,
                karsilastirma TEXT NOT NULL,
                girdi         BLOB NOT NULL,
                devir         TEXT NOT NULL,
                durum         TEXT NOT NULL,
                mesaj         TEXT NOT NULL,
                uyari         TEXT NOT NULL,
                PRIMARY KEY (kiraci, tip, satir_no)
            );
            """;
        komut.ExecuteNonQuery();
    }

    /// <summary>Kiracı ve türün kuyruğunu verilen satırlarla değiştirir.</summary>
    public void Yaz(string kiraci, string tip, IReadOnlyList<KuyrukSatiri> satirlar)
    {
        ArgumentNullException.ThrowIfNull(satirlar);
        using var islem = _db.BeginTransaction();
        Temizle(kiraci, tip);
        using var komut = _db.CreateCommand();
        komut.CommandText = """
            INSERT OR REPLACE INTO aktarim_kuyrugu
                (kiraci, tip, satir_no, ad, karsilastirma, girdi, devir, durum, mesaj, uyari)
            VALUES ($kiraci, $tip, $no, $ad, $karsilastirma, $girdi, $devir, $durum, $mesaj, $uyari)
            """;
        foreach (var s in satirlar)
        {
            komut.Parameters.Clear();
            komut.Parameters.AddWithValue("$kiraci", kiraci);
            komut.Parameters.AddWithValue("$tip", tip);
            komut.Parameters.AddWithValue("$no", s.SatirNo);
            komut.Parameters.AddWithValue("$ad", s.Ad);
            komut.Parameters.AddWithValue("$karsilastirma", s.Karsilastirma);
            komut.Parameters.AddWithValue("$girdi", s.Girdi);
            komut.Parameters.AddWithValue("$devir", s.Devir);
            komut.Parameters.AddWithValue("$durum", s.Durum);
            komut.Parameters.AddWithValue("$mesaj", s.Mesaj);
            komut.Parameters.AddWithValue("$uyari", s.Uyari);
            komut.ExecuteNonQuery();
        }
        islem.Commit();
    }

    /// <summary>Gönderilen paketin satırlarının durumunu ve iletisini yazar.</summary>
    public void Guncelle(string kiraci, IReadOnlyList<KuyrukSatiri> paket)
    {
        ArgumentNullException.ThrowIfNull(paket);
        using var islem = _db.BeginTransaction();
        using var komut = _db.CreateCommand();
        komut.CommandText = """
            UPDATE aktarim_kuyrugu SET durum = $durum, mesaj = $mesaj
            WHERE kiraci = $kiraci AND tip = $tip AND satir_no = $no
            """;
        foreach (var s in paket)
        {
            komut.Parameters.Clear();
            komut.Parameters.AddWithValue("$durum", s.Durum);
            komut.Parameters.AddWithValue("$mesaj", s.Mesaj);
            komut.Parameters.AddWithValue("$kiraci", kiraci);
            komut.Parameters.AddWithValue("$tip", s.Tip);
            komut.Parameters.AddWithValue("$no", s.SatirNo);
            komut.ExecuteNonQuery();
        }
        islem.Commit();
    }

    /// <summary>Kiracı ve türün kayıtlı kuyruğu, satır sırasıyla; yoksa boş liste.</summary>
    public IReadOnlyList<KuyrukSatiri> Yukle(string kiraci, string tip)
    {
        using var komut = _db.CreateCommand();
        komut.CommandText = """
            SELECT satir_no, ad, karsilastirma, girdi, devir, durum, mesaj, uyari
            FROM aktarim_kuyrugu WHERE kiraci = $kiraci AND tip = $tip ORDER BY satir_no
            """;
        komut.Parameters.AddWithValue("$kiraci", kiraci);
        komut.Parameters.AddWithValue("$tip", tip);
        var liste = new List<KuyrukSatiri>();
        using var oku = komut.ExecuteReader();
        while (oku.Read())
        {
            liste.Add(new KuyrukSatiri
            {
                Tip = tip,
                SatirNo = oku.GetInt32(0),
                Ad = oku.GetString(1),
                Karsilastirma = oku.GetString(2),
                Girdi = (byte[])oku.GetValue(3),
                Devir = oku.GetString(4),
                Durum = oku.GetString(5),
                Mesaj = oku.GetString(6),
                Uyari = oku.GetString(7),
            });
        }
        return liste;
    }

    /// <summary>Kayıtlı kuyruğun satır sayısı ve bunlardan gönderilmeyi bekleyenler.</summary>
    public (int Toplam, int Bekleyen) Ozet(string kiraci, string tip)
    {
        using var komut = _db.CreateCommand();
        komut.CommandText = """
            SELECT COUNT(*), COALESCE(SUM(durum = $bekliyor), 0)
            FROM aktarim_kuyrugu WHERE kiraci = $kiraci AND tip = $tip
            """;
        komut.Parameters.AddWithValue("$bekliyor", KuyrukSatiri.Bekliyor);
        komut.Parameters.AddWithValue("$kiraci", kiraci);
        komut.Parameters.AddWithValue("$tip", tip);
        using var oku = komut.ExecuteReader();
        oku.Read();
        return (oku.GetInt32(0), oku.GetInt32(1));
    }

    /// <summary>Kiracı ve türün kayıtlı kuyruğunu siler.</summary>
    public void Temizle(string kiraci, string tip)
    {
        using var komut = _db.CreateCommand();
        komut.CommandText = "DELETE FROM aktarim_kuyrugu WHERE kiraci = $kiraci AND tip = $tip";
        komut.Parameters.AddWithValue("$kiraci", kiraci);
        komut.Parameters.AddWithValue("$tip", tip);
        komut.ExecuteNonQuery();
    }

    public void Dispose() => _db.Dispose();
}
