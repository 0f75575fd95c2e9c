/*
 * Holds every layout and drawing property of one box, already resolved, with defaults for anything
 * unset. Cocuk starts a child box by copying only the inherited text properties. All box-model
 * properties in the child start again from their defaults.
 */
using SkiaSharp;

namespace NorsaVio.Uygulama.Ekstre;

/// <summary>
/// Bir kutunun çizim ve yerleştirme için gereken tüm özellikleri; değeri verilmeyenler
/// öntanımlı: yazı 16px/ince, öteleme yok, arka plan yok, satır yüksekliği normal.
/// </summary>
internal sealed class CssStil
{
    public Uzunluk[] Dis { get; } = new Uzunluk[]
    {
        Uzunluk.Px(0), Uzunluk.Px(0), Uzunluk.Px(0), Uzunluk.Px(0),
    };
    public Uzunluk[] Ic { get; } = new Uzunluk[]
    {
        Uzunluk.Px(0), Uzunluk.Px(0), Uzunluk.Px(0), Uzunluk.Px(0),
    };
    /// <summary>
    /// Three is only the stored width. Kenar reports 0 until a border style is set on that side.
    /// </summary>
    public double[] KenarKalinlik { get; } = new double[] { 3, 3, 3, 3 };
    public SKColor?[] KenarRenk { get; } = new SKColor?[4];
    public KenarStili[] KenarStil { get; } = new KenarStili[4];
    public SKColor Zemin { get; set; } = SKColors.Transparent;
    public double YaziPx { get; set; } = 16;

    /// <summary>100..900 (normal 400).</summary>
    public int Kalinlik { get; set; } = 400;
    public bool Italik { get; set; }

    public YaziAilesi Aile { get; set; } = YaziAilesi.Serif;
    public SKColor Renk { get; set; } = SKColors.Black;
    public MetinHizasi Hiza { get; set; }
    public HarfDonusumu Donusum { get; set; }
    public double? SatirPx { get; set; }
    public double? SatirCarpani { get; set; }
    public bool Sarmaz { get; set; }
    public bool Pre { get; set; }
    public bool AltCizgi { get; set; }
    public bool UstuCizili { get; set; }
    public double Kose { get; set; }
    public bool KenarKutusu { get; set; }

    public Uzunluk Genislik { get; set; } = Uzunluk.Oto;
    public Uzunluk EnFazlaGenislik { get; set; } = Uzunluk.Oto;
    public Uzunluk EnAzGenislik { get; set; } = Uzunluk.Oto;
    public Uzunluk Yukseklik { get; set; } = Uzunluk.Oto;
    public Uzunluk EnAzYukseklik { get; set; } = Uzunluk.Oto;

    public Gorunum Gorunum { get; set; } = Gorunum.Satir;

    public bool OnceSayfaKes { get; set; }
    public bool SonraSayfaKes { get; set; }

    public (double, double)? DikeyEm { get; set; }
    public bool Birlesik { get; set; }
    public double HucreAraligi { get; set; } = 2;
    public string ListeIsareti { get; set; } = "disc";
    public string Yasla { get; set; } = "flex-start";
    public string Hizala { get; set; } = "stretch";
    public string? KendiHizasi { get; set; }
    public double Kucukme { get; set; } = 1;
    public double SatirBoslugu { get; set; }
    public double SutunBoslugu { get; set; }
    public Uzunluk Taban { get; set; } = Uzunluk.Oto;
    public double Buyume { get; set; }
    public bool FlexSutun { get; set; }
    public bool FlexSarar { get; set; }
    public DikeyHiza DikeyHiza { get; set; } = DikeyHiza.Orta;

    public int SutunBirlesimi { get; set; } = 1;
    public bool Gizli { get; set; }

    /// <summary>
    /// Gives the width a border on side `i` actually takes up. It is 0 when KenarStil[i] is the
    /// enum default.
    /// </summary>
    public double Kenar(int i)
    {
        return KenarStil[i] != default(KenarStili) ? KenarKalinlik[i] : 0;
    }

    /// <summary>
    /// A pixel value wins. Otherwise the multiplier times the font size is used, for example 1.5 ×
    /// 16 = 24, and the result is null when neither is set.
    /// </summary>
    public double? SatirYuksekligi => SatirPx ?? SatirCarpani * YaziPx;

    /// <summary>
    /// Only these display kinds count as block-level. Satir, the default, does not.
    /// </summary>
    public bool BlokDuzeyiMi => Gorunum is Gorunum.Blok or Gorunum.Izgara or Gorunum.Flex or Gorunum.ListeOgesi or Gorunum.Tablo;

    /// <summary>
    /// Margins, padding, borders, background, sizes, display and flex values are not copied, so
    /// each child begins with the defaults shown above.
    /// </summary>
    public CssStil Cocuk()
    {
        return new CssStil
        {
            YaziPx = YaziPx,
            Kalinlik = Kalinlik,
            Italik = Italik,
            Aile = Aile,
            Renk = Renk,
            Hiza = Hiza,
            Donusum = Donusum,
            SatirPx = SatirCarpani.HasValue ? null : SatirPx,
            SatirCarpani = SatirCarpani,
            Sarmaz = Sarmaz,
            Pre = Pre,
            AltCizgi = AltCizgi,
            UstuCizili = UstuCizili,
            Birlesik = Birlesik,
            HucreAraligi = HucreAraligi,
            ListeIsareti = ListeIsareti,
            Gizli = Gizli,
        };
    }
}
