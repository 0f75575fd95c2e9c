/*
 * Holds the product button layout as immutable records and converts it to and from a JSON setting.
 * TusYerlesimi keeps one OgeYerlesimi per item plus the picture height, and every change returns a
 * new record. The indexer and Degistir are the only place that maps an item to its field.
 * Noktadakiler orders the shown items at one position, OgeTasi reorders them and renumbers Sira,
 * and DikeyOrtalanir checks whether everything falls in a single top or bottom band.
 * TusYerlesimiJson writes each item under a fixed key. When reading, it accepts either the current
 * "konum" form or an older "hiza" plus top-level "dikey" form, clamps numbers to a range and fills
 * anything missing from Varsayilan.
 */
using System.Text.Json;
using System.Text.Json.Nodes;

namespace NorsaVio.Uygulama.Ayarlar;

/// <summary>
/// Bir öğenin tuşta nereye oturacağı.
///
/// `Konum` öğenin oturduğu noktadır; aynı noktadaki öğelerin sırasını `Sira` belirler.
/// `Bosluk` öğenin boşluk değeridir. `Goster` öğenin çizilip çizilmeyeceğidir.
/// </summary>
public sealed record OgeYerlesimi(bool Goster, TusKonumu Konum, int Bosluk, int Sira);

/// <summary>
/// Tuşun dört öğesinin yeri; resim yüksekliği bunun parçası, ayrı bir kapı değil.
/// </summary>
public sealed record TusYerlesimi(
    OgeYerlesimi Resim,
    OgeYerlesimi Ad,
    OgeYerlesimi Detay,
    OgeYerlesimi Fiyat,
    int ResimBoyu)
{
    /// <summary>Varsayılan düzen.</summary>
    public static TusYerlesimi Varsayilan { get; } = new(
        Resim: new OgeYerlesimi(Goster: true, TusKonumu.Ust, Bosluk: 0, Sira: 1),
        Ad: new OgeYerlesimi(Goster: true, TusKonumu.Alt, Bosluk: 0, Sira: 1),
        Detay: new OgeYerlesimi(Goster: true, TusKonumu.Alt, Bosluk: 0, Sira: 2),
        Fiyat: new OgeYerlesimi(Goster: true, TusKonumu.Alt, Bosluk: 0, Sira: 3),
        ResimBoyu: 45);

    /// <summary>Dört öğenin sabit sırası.</summary>
    private static readonly TusOgesi[] OgeDizisi =
        [TusOgesi.Resim, TusOgesi.Ad, TusOgesi.Detay, TusOgesi.Fiyat];

    /// <summary>
    /// Any value other than Resim, Ad or Detay lands on Fiyat, including one outside the enum;
    /// Degistir uses the same fallback, so the two stay paired.
    /// </summary>
    public OgeYerlesimi this[TusOgesi oge] => oge switch
    {
        TusOgesi.Resim => Resim,
        TusOgesi.Ad => Ad,
        TusOgesi.Detay => Detay,
        _ => Fiyat,
    };

    /// <summary>
    /// Returns a copy with one item replaced and leaves the original untouched, which lets OgeTasi
    /// fold its changes through a chain of copies.
    /// </summary>
    public TusYerlesimi Degistir(TusOgesi oge, OgeYerlesimi yeni) => oge switch
    {
        TusOgesi.Resim => this with { Resim = yeni },
        TusOgesi.Ad => this with { Ad = yeni },
        TusOgesi.Detay => this with { Detay = yeni },
        _ => this with { Fiyat = yeni },
    };

    /// <summary>Öğelerin tüm listesi.</summary>
    public static IReadOnlyList<TusOgesi> Ogeler => OgeDizisi;

    /// <summary>
    /// Verilen noktada gösterilen öğeler, <c>Sira</c>'nın verdiği sırayla.
    ///
    /// Sıra değerleri çakışırsa (mesela iki öğe de 1) beraberlik OgeDizisi'ndeki sıraya
    /// göre gider.
    /// </summary>
    public IReadOnlyList<TusOgesi> Noktadakiler(TusKonumu konum) =>
        Ogeler
            .Where (o => this[o].Goster && this[o].Konum == konum)
            .OrderBy(o => this[o].Sira)
            .ThenBy (o => Array.IndexOf(OgeDizisi, o))
            .ToList ();

    /// <summary>
    /// Öğeyi kendi noktasındaki öğeler arasında bir basamak kaydırır. <c>yon</c> -1 öne
    /// (sıranın küçüğüne) alır, +1 arkaya atar; sonra o noktadaki sıraları 1'den yeniden verir.
    ///
    /// Konum değiştirmiyor; öğe ucun dışına çıkacaksa yerleşim olduğu gibi döner.
    /// </summary>
    public TusYerlesimi OgeTasi(TusOgesi oge, int yon)
    {
        // Only shown items at the item's own position take part; hidden items and items at other
        // positions keep their Sira.
        IReadOnlyList<TusOgesi> sira = Noktadakiler(this[oge].Konum);
        int yer = sira.ToList().IndexOf(oge);
        int hedef = yer + yon;
        // yer is -1 when the item is hidden, so a hidden item is never moved; an out-of-range
        // hedef means the item is already first or last.
        if (yer < 0 || hedef < 0 || hedef >= sira.Count)
        {
            return this;
        }

        List<TusOgesi> yeni = sira.ToList();
        (yeni[yer], yeni[hedef]) = (yeni[hedef], yeni[yer]);

        // Sira is rewritten as 1..n in the swapped order, which clears gaps and ties. Example: Ad
        // 1, Detay 2 and Fiyat 3 all sit at Alt, and Fiyat is moved with -1. The list is [Ad,
        // Detay, Fiyat], yer is 2 and hedef is 1, so the swap gives [Ad, Fiyat, Detay] and the new
        // values are Ad 1, Fiyat 2, Detay 3.
        TusYerlesimi sonuc = this;
        for (int i = 0; i < yeni.Count; i++)
        {
            // sonuc is read again on each pass, so earlier renumberings are carried forward.
            sonuc = sonuc.Degistir(yeni[i], sonuc[yeni[i]] with { Sira = i + 1 });
        }
        return sonuc;
    }

    /// <summary>Yerleşim varsayılan düzenle aynı mı.</summary>
    public bool VarsayilanMi => Yaz() == TusYerlesimiJson.Yaz(Varsayilan);

    /// <summary>Ayar anahtarına konulacak JSON metni.</summary>
    public string Yaz() => TusYerlesimiJson.Yaz(this);

    /// <summary>
    /// Gösterilen öğelerin hepsi tek bir dikey bantta (üst ya da alt) mı. Resim zemin ya da
    /// kapla konumundaysa <c>false</c>.
    /// </summary>
    public bool DikeyOrtalanir(bool resimVar, bool detayVar, bool fiyatVar)
    {
        // The picture counts only when it is both enabled in the layout and actually available; Ad
        // counts on Goster alone.
        bool resim = Resim.Goster && resimVar;
        if (resim && Resim.Konum is TusKonumu.Cerceveli or TusKonumu.Esnek)
        {
            return false;
        }
        // Positions are reduced to bands, so Ust and SolUst fall in the same band. Example: a
        // picture at Ust with text at Alt gives {"ust","alt"} and false; no picture with all text
        // at Alt gives {"alt"} and true.
        var bantlar = new HashSet<string>(StringComparer.Ordinal);
        if (resim) bantlar.Add(Bant(Resim.Konum));
        if (Ad.Goster) bantlar.Add(Bant(Ad.Konum));
        if (Detay.Goster && detayVar) bantlar.Add(Bant(Detay.Konum));
        if (Fiyat.Goster && fiyatVar) bantlar.Add(Bant(Fiyat.Konum));
        // An empty set, when nothing is shown, gives false; a single "orta" band, covering Sol,
        // Orta and Sag, also gives false.
        return bantlar.Count == 1 && !bantlar.Contains("orta");
    }

    /// <summary>Konumun dikey bandı.</summary>
    private static string Bant(TusKonumu k) => k switch
    {
        TusKonumu.Ust or TusKonumu.SolUst or TusKonumu.SagUst => "ust",
        TusKonumu.Alt or TusKonumu.SolAlt or TusKonumu.SagAlt => "alt",
        _ => "orta",
    };

    /// <summary>
    /// Kayıtlı metinden tuş yerleşimini çözer. Kayıt yok, boş ya da bozuksa
    /// <see cref="Varsayilan"/> döner.
    /// </summary>
    public static TusYerlesimi Coz(string? kategoriJson)
        => TusYerlesimiJson.Ayristir(kategoriJson) ?? Varsayilan;
}

/// <summary>
/// Tuş yerleşiminin JSON biçimine yazılması ve geri okunması.
/// </summary>
public static class TusYerlesimiJson
{
    /// <summary>Konum listesi — tarifin adı koddaki harfçe.</summary>
    private static readonly IReadOnlyDictionary<TusKonumu, string> Adlar = new Dictionary<TusKonumu, string>
    {
        [TusKonumu.SolUst] = "sol-ust",
        [TusKonumu.Ust] = "ust",
        [TusKonumu.SagUst] = "sag-ust",
        [TusKonumu.Sol] = "sol",
        [TusKonumu.Orta] = "orta",
        [TusKonumu.Sag] = "sag",
        [TusKonumu.SolAlt] = "sol-alt",
        [TusKonumu.Alt] = "alt",
        [TusKonumu.SagAlt] = "sag-alt",
        [TusKonumu.Esnek] = "kapla",
        [TusKonumu.Cerceveli] = "zemin",
    };

    /// <summary>Addan konuma ters tablo.</summary>
    private static readonly IReadOnlyDictionary<string, TusKonumu> Kodlar =
        Adlar.ToDictionary(x => x.Value, x => x.Key, StringComparer.Ordinal);

    /// <summary>Öğelerin adı — tarifteki böyle.</summary>
    private static readonly IReadOnlyDictionary<TusOgesi, string> OgeAdlari = new Dictionary<TusOgesi, string>
    {
        [TusOgesi.Resim] = "resim",
        [TusOgesi.Ad] = "ad",
        [TusOgesi.Detay] = "detay",
        [TusOgesi.Fiyat] = "fiyat",
    };

    /// <summary>
    /// Throws KeyNotFoundException for a konum missing from Adlar; Yaz follows the same rule.
    /// </summary>
    public static string Kod(TusKonumu konum) => Adlar[konum];

    public static string Yaz(TusYerlesimi y)
    {
        ArgumentNullException.ThrowIfNull(y);
        // Writes only the current form, with a "konum" key per item and never "hiza" or "dikey",
        // so Ayristir reads this output through the direct lookup in KonumCoz.
        var tarif = new JsonObject();
        foreach (TusOgesi oge in TusYerlesimi.Ogeler)
        {
            OgeYerlesimi o = y[oge];
            tarif[OgeAdlari[oge]] = new JsonObject
            {
                ["goster"] = o.Goster,
                ["konum"] = Adlar[o.Konum],
                ["bosluk"] = o.Bosluk,
                ["sira"] = o.Sira,
            };
        }
        // Key order is fixed by Ogeler, so equal layouts give equal text, and VarsayilanMi depends
        // on that.
        tarif["resimBoyu"] = y.ResimBoyu;
        return tarif.ToJsonString();
    }

    /// <summary>Metin boş ya da bozuksa null.</summary>
    public static TusYerlesimi? Ayristir(string? ham)
    {
        // Null and whitespace-only input both become empty here and give null, which Coz turns
        // into Varsayilan.
        string metin = (ham ?? "").Trim();
        if (metin.Length == 0) return null;
        JsonNode? kok;
        try
        {
            kok = JsonNode.Parse(metin);
        }
        catch (JsonException) { return null; }
        // Valid JSON that is not an object, such as an array or a number, is treated as broken.
        if (kok is not JsonObject tarif) return null;

        // The top-level "dikey" belongs to the older form and is shared by every item whose "hiza"
        // is read.
        string? dikeyAdi = tarif["dikey"]?.GetValue<string?>();
        // Each item and the picture height fall back separately, so a text without "fiyat" still
        // keeps the items it does have; the picture height is clamped to 10..100.
        return new TusYerlesimi(
            Resim: OgeCoz(tarif["resim"], TusYerlesimi.Varsayilan.Resim, resimMi: true, dikeyAdi),
            Ad: OgeCoz(tarif["ad"], TusYerlesimi.Varsayilan.Ad, resimMi: false, dikeyAdi),
            Detay: OgeCoz(tarif["detay"], TusYerlesimi.Varsayilan.Detay, resimMi: false, dikeyAdi),
            Fiyat: OgeCoz(tarif["fiyat"], TusYerlesimi.Varsayilan.Fiyat, resimMi: false, dikeyAdi),
            ResimBoyu: Sayi(tarif["resimBoyu"], TusYerlesimi.Varsayilan.ResimBoyu, 10, 100));
    }

    /// <summary>Resim dışındaki öğelerde zemin ve kapla geçersiz; bunlar ortaya alınır.</summary>
    private static OgeYerlesimi OgeCoz(JsonNode? ham, OgeYerlesimi varsayilan, bool resimMi, string? dikeyAdi)
    {
        // A missing key or a non-object value keeps the whole default for that item.
        if (ham is not JsonObject o) return varsayilan;
        TusKonumu konum = KonumCoz(o, varsayilan.Konum, resimMi, dikeyAdi);
        // Example: a text item saved with "kapla" becomes Orta, while the picture keeps Esnek.
        if (!resimMi && konum is TusKonumu.Cerceveli or TusKonumu.Esnek) konum = TusKonumu.Orta;
        // Goster needs a real JSON boolean, and any other value keeps the default; Bosluk is
        // clamped to 0..24 and Sira to 1..9.
        return new OgeYerlesimi(
            Goster: o["goster"] is JsonValue b && b.TryGetValue(out bool dolu) ? dolu : varsayilan.Goster,
            Konum: konum,
            Bosluk: Sayi(o["bosluk"], varsayilan.Bosluk, 0, 24),
            Sira: Sayi(o["sira"], varsayilan.Sira, 1, 9));
    }

    /// <summary>Konum adı yoksa eski hiza/dikey çiftinden çözülür.</summary>
    private static TusKonumu KonumCoz(JsonObject o, TusKonumu varsayilan, bool resimMi, string? dikeyAdi)
    {
        string? kod = o["konum"]?.GetValue<string?>();
        // An unknown name falls through to the older form instead of failing.
        if (kod is not null && Kodlar.TryGetValue(kod, out TusKonumu bulundu))
        {
            return bulundu;
        }
        // If neither form gives a position, the item keeps its default position.
        return EskiHizadanKonum(o["hiza"]?.GetValue<string?>(), dikeyAdi, resimMi) ?? varsayilan;
    }

    /// <summary>Eski hiza/dikey çiftini tek konuma çevirir.</summary>
    private static TusKonumu? EskiHizadanKonum(string? hiza, string? dikeyAdi, bool resimMi)
    {
        if (hiza is null) return null;
        if (hiza == "zemin")
        {
            // For a text item the older "zemin" gives null, so KonumCoz keeps the default position
            // instead of centring the item.
            return resimMi ? TusKonumu.Cerceveli : null;
        }
        if (hiza == "kapla" && resimMi)
        {
            return TusKonumu.Esnek;
        }
        // An older "kapla" on a text item is taken as centre here, as is any unknown hiza.
        string yatay = hiza is "sol" or "sag" ? hiza : "orta";
        string dikey = dikeyAdi is "ust" or "alt" ? dikeyAdi : "orta";
        // Example: hiza "sol" with dikey "ust" gives "sol-ust", "sol" with no dikey gives "sol",
        // and "orta" with "alt" gives "alt". Every name built here exists in Kodlar, so the lookup
        // below always finds it.
        string ad = (yatay, dikey) switch
        {
            ("orta", "orta") => "orta",
            (_, "orta") => yatay,
            ("orta", _) => dikey,
            _ => yatay + "-" + dikey,
        };
        return Kodlar[ad];
    }

    /// <summary>Sayı değil / sayılamıyor / NaN → varsayılan; değer aralığa oturtulur.</summary>
    private static int Sayi(JsonNode? ham, int varsayilan, int en, int boy)
    {
        // Any JSON number passes, including fractions; strings and booleans take the default.
        if (ham is not JsonValue d || !d.TryGetValue(out double sayi) || double.IsNaN(sayi))
        {
            return varsayilan;
        }
        // Math.Round rounds halves to even by default, so 2.5 becomes 2 and 3.5 becomes 4. The
        // result is then clamped, so a Sira of 12 becomes 9 and a Bosluk of -3 becomes 0.
        return Math.Clamp((int)Math.Round(sayi), en, boy);
    }
}
