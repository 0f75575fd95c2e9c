/*
 * Holds one e-invoice provider account in a form a property grid can edit, and converts it to and
 * from the stored EntegratorKarti. Kur fills a record from a card and Kart builds a new card from
 * the record. The GridProperty attributes group the fields by Category and set their order in the
 * grid. Only Tur changes type between the two sides, and Sifre and ApiAnahtari are the only fields
 * that are copied in one direction only.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using BilesenSeti.Controls.Properties;
using NorsaVio.Uygulama.Ayarlar;

namespace NorsaVio.Ayarlar;

public sealed class EntegratorNesnesi
{
    /// <summary>
    /// Uid, GonderimParametreleri and MustahsilKullan are hidden from the grid by Browsable(false),
    /// but Kur and Kart both copy them, so these values survive an edit the user cannot see.
    /// </summary>
    [Browsable( false )]
    public string Uid { get; set; } = "";

    [Browsable( false )]
    public string GonderimParametreleri { get; set; } = "";

    /// <summary>
    /// The grid edits Tur as text, with choices from the value provider keyed by
    /// EntegratorSaglayicilari.Saglayici, while the card stores it as an int; Kur and Kart convert
    /// between the two.
    /// </summary>
    [GridProperty( DisplayNameKey = "EBelge.Entegrator", Category = "Hesap", Order = 1, ValueProviderKey = nameof( EntegratorSaglayicilari.Saglayici ) )]
    public string Tur { get; set; } = "";

    [GridProperty( DisplayNameKey = "EBelge.Baslik", Category = "Hesap", Order = 2 )]
    public string Baslik { get; set; } = "";

    [GridProperty( DisplayNameKey = "EBelge.KullaniciAdi", Category = "Giris", Order = 3 )]
    public string KullaniciAdi { get; set; } = "";

    /// <summary>
    /// Kur never fills this or ApiAnahtari, so both start empty, and Kart writes whatever the user
    /// typed here into the card, an empty string included.
    /// </summary>
    [GridProperty( DisplayNameKey = "EBelge.Sifre", Category = "Giris", Order = 4, DescriptionKey = "EBelge.Sir.Aciklama" )]
    public string Sifre { get; set; } = "";

    [GridProperty( DisplayNameKey = "EBelge.ApiAnahtari", Category = "Giris", Order = 5, DescriptionKey = "EBelge.Sir.Aciklama" )]
    public string ApiAnahtari { get; set; } = "";

    [GridProperty( DisplayNameKey = "EBelge.KaynakUygulama", Category = "Giris", Order = 6 )]
    public string KaynakUygulama { get; set; } = "";

    [GridProperty( DisplayNameKey = "Ayar.FirmaAdi", Category = "Firma", Order = 7 )]
    public string Unvan { get; set; } = "";

    [GridProperty( DisplayNameKey = "EBelge.VknTckn", Category = "Firma", Order = 8 )]
    public string VergiNo { get; set; } = "";

    [GridProperty( DisplayNameKey = "Ayar.VergiDairesi", Category = "Firma", Order = 9 )]
    public string VergiDairesi { get; set; } = "";

    [GridProperty( DisplayNameKey = "Ayar.Telefon", Category = "Firma", Order = 10 )]
    public string Telefon { get; set; } = "";

    [GridProperty( DisplayNameKey = "Ayar.Email", Category = "Firma", Order = 11 )]
    public string Email { get; set; } = "";

    [GridProperty( DisplayNameKey = "Ayar.Adres", Category = "Firma", Order = 12, EditorKey = "MultilineText" )]
    public string Adres { get; set; } = "";

    [GridProperty( DisplayNameKey = "Ayar.Ilce", Category = "Firma", Order = 13 )]
    public string Ilce { get; set; } = "";

    [GridProperty( DisplayNameKey = "Ayar.Il", Category = "Firma", Order = 14 )]
    public string Il { get; set; } = "";

    [GridProperty( DisplayNameKey = "EBelge.EArsivEtiketi", Category = "Gonderim", Order = 15 )]
    public string EArsivEtiketi { get; set; } = "";

    [GridProperty( DisplayNameKey = "EBelge.EIrsaliyeEtiketi", Category = "Gonderim", Order = 16 )]
    public string EIrsaliyeEtiketi { get; set; } = "";

    [GridProperty( DisplayNameKey = "EBelge.IrsaliyeKullan", Category = "Gonderim", Order = 17 )]
    public bool IrsaliyeKullan { get; set; }

    [Browsable( false )]
    public bool MustahsilKullan { get; set; }

    [GridProperty( DisplayNameKey = "EBelge.Varsayilan", Category = "Gonderim", Order = 18 )]
    public bool Varsayilan { get; set; }

    /// <summary>
    /// A new record is active unless the user clears this box; the other flags start false.
    /// </summary>
    [GridProperty( DisplayNameKey = "Urun.Aktif", Category = "Gonderim", Order = 19 )]
    public bool Aktif { get; set; } = true;

    [GridProperty( DisplayNameKey = "EBelge.TestOrtami", Category = "Gonderim", Order = 20, DescriptionKey = "EBelge.TestOrtami.Aciklama" )]
    public bool Test { get; set; }

    public static EntegratorNesnesi Kur( EntegratorKarti k )
    {
        // A null card throws at once rather than producing an empty record.
        ArgumentNullException.ThrowIfNull( k );
        // A card Tur of 0 or below becomes "", so the grid shows no provider. For example, Tur 3
        // becomes "3", while Tur 0 or -2 become "". The invariant culture keeps the digits free of
        // the user's locale.
        return new EntegratorNesnesi
        {
            Uid = k.Uid,
            GonderimParametreleri = k.GonderimParametreleri,
            Tur = k.Tur > 0 ? k.Tur.ToString( CultureInfo.InvariantCulture ) : "",
            Baslik = k.Baslik,
            KullaniciAdi = k.KullaniciAdi,
            KaynakUygulama = k.KaynakUygulama,
            Unvan = k.Unvan,
            VergiNo = k.VergiNo,
            VergiDairesi = k.VergiDairesi,
            Telefon = k.Telefon,
            Email = k.Email,
            Adres = k.Adres,
            Ilce = k.Ilce,
            Il = k.Il,
            EArsivEtiketi = k.EArsivEtiketi,
            EIrsaliyeEtiketi = k.EIrsaliyeEtiketi,
            IrsaliyeKullan = k.IrsaliyeKullan,
            MustahsilKullan = k.MustahsilKullan,
            Varsayilan = k.Varsayilan,
            Aktif = k.Aktif,
            Test = k.Test,
        };
    }

    /// <summary>
    /// Builds a fresh card from every field, the secrets included, and leaves the record unchanged.
    /// </summary>
    public EntegratorKarti Kart()
    {
        // A Tur that does not parse as an integer becomes 0. For example, "" or "abc" give 0 and
        // "3" gives 3, so a card that had -2 comes back as 0 after a round trip.
        return new EntegratorKarti
        {
            Uid = Uid,
            GonderimParametreleri = GonderimParametreleri,
            Tur = int.TryParse( Tur, NumberStyles.Integer, CultureInfo.InvariantCulture, out int saglayici ) ? saglayici : 0,
            Baslik = Baslik,
            KullaniciAdi = KullaniciAdi,
            Sifre = Sifre,
            ApiAnahtari = ApiAnahtari,
            KaynakUygulama = KaynakUygulama,
            Unvan = Unvan,
            VergiNo = VergiNo,
            VergiDairesi = VergiDairesi,
            Telefon = Telefon,
            Email = Email,
            Adres = Adres,
            Ilce = Ilce,
            Il = Il,
            EArsivEtiketi = EArsivEtiketi,
            EIrsaliyeEtiketi = EIrsaliyeEtiketi,
            IrsaliyeKullan = IrsaliyeKullan,
            MustahsilKullan = MustahsilKullan,
            Varsayilan = Varsayilan,
            Aktif = Aktif,
            Test = Test,
        };
    }
}
