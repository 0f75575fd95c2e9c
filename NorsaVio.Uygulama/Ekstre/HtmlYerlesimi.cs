/*
 * Computes the position and size of every box in a styled node tree. Yerlestir places one box at a
 * given content origin and width, then hands its content to block flow, row or column flex, or
 * table layout, and each of these calls Yerlestir again for its children with an available or
 * forced width. Inline content is first flattened by Topla into words, collapsible spaces, forced
 * breaks and inline-block atoms, then broken into line boxes by SatirlariKur. Olcu caches min/max
 * content widths and Duzen caches table column plans per node for the life of the instance, so a
 * style change after a measurement is not seen by later calls. Kaydir and IcerikKaydir move a
 * finished box together with everything inside it.
 */
using System.Globalization;
using System.Text;

namespace NorsaVio.Uygulama.Ekstre;

/// <summary>
/// Kutu modeli yerleşimi. Tüm kutuların konumu ve boyutu buradan çıkar.
///
/// Görünüm dizgelerine bakılmaz; gerçeklenen düzenler <see cref="Gorunum"/> üzerinden
/// anlaşılır. Flex ve tablo dışındaki her görünüm blok içeriği gibi yerleşir.
///
/// <c>pre</c> içinde sekmeler 8 boşluğa açılır. Mutlak konumlama yoktur.
/// </summary>
internal sealed class HtmlYerlesimi
{
    /// <summary>
    /// Tolerance in layout units for overflow tests, so rounding noise in measured widths does not
    /// force a wrap, a line break or a shrink pass.
    /// </summary>
    private const double Pay = 0.01;

    /// <summary>İç boşluk; yüzde değerler verilen tabana göre çözülür.</summary>
    private static double Ic(CssStil s, int i, double taban) => s.Ic[i].Coz(taban, 0);

    /// <summary>Yatay toplam kenarlık+iç boşluk.</summary>
    private static double YatayEk(CssStil s, double taban) =>
        Ic(s, 1, taban) + Ic(s, 3, taban) + s.Kenar(1) + s.Kenar(3);

    /// <summary>
    /// Vertical counterpart of YatayEk: top and bottom padding (indices 0 and 2) plus top and
    /// bottom border. Index order is top, right, bottom, left everywhere in this class.
    /// </summary>
    private static double DikeyEk(CssStil s, double taban) =>
        Ic(s, 0, taban) + Ic(s, 2, taban) + s.Kenar(0) + s.Kenar(2);

    /// <summary>
    /// Converts a width value into a border-box width, or returns null for auto. In content-box
    /// mode the padding and border total is added, so 100px with 10px padding each side and no
    /// border gives 120; in border-box mode it stays 100. Negative results are floored at 0.
    /// </summary>
    private static double? GenislikCoz(CssStil s, Uzunluk u, double taban, double ek)
    {
        if (u.OtoMu) return null;
        return Math.Max(0, u.Coz(taban, 0) + (s.KenarKutusu ? 0 : ek));
    }

    /// <summary>En çok/en az genişlik sınırlarını uygular; içerik kutusunda sonuç ek değerinin altına inmez.</summary>
    private static double Sinirla(CssStil s, double gen, double taban, double ek)
    {
        // Max width is applied before min width, so min width wins when the two conflict: width
        // 300, max 200 and min 250 give 250.
        double? en = GenislikCoz(s, s.EnFazlaGenislik, taban, ek);
        if (en is { } a) gen = Math.Min(gen, a);
        double? az = GenislikCoz(s, s.EnAzGenislik, taban, ek);
        if (az is { } b) gen = Math.Max(gen, b);
        // In content-box mode a box is never narrower than its own padding and border, which keeps
        // the content width derived from it non-negative.
        return Math.Max(gen, s.KenarKutusu ? 0 : ek);
    }

    /// <summary>
    /// Dikey dış boşlukları çökertir: ikisi pozitifse büyüğü, ikisi negatifse küçüğü, karışıksa toplamı.
    /// </summary>
    private static double Cokert(double a, double b) =>
        a >= 0 && b >= 0 ? Math.Max(a, b) : a < 0 && b < 0 ? Math.Min(a, b) : a + b;

    /// <summary>Yerleşimde akış hesabına katılan düğümler; gizli öğeler akışa katılmaz.</summary>
    private static bool Akista(HtmlDugum d) => d.MetinMi || d.Stil.Gorunum != Gorunum.Yok;

    // ------------------------------------------------------------------ yerleşim

    /// <summary>
    /// <paramref name="icX"/> ve <paramref name="icGen"/> içerik kutusudur; <paramref name="ustY"/>
    /// kutunun dış üst kenarıdır. <paramref name="zorla"/> kenar kutusu genişliğidir.
    /// </summary>
    public YerlesikKutu Yerlestir(HtmlDugum d, double icX, double ustY, double icGen, double? zorla = null)
    {
        CssStil s = d.Stil;
        YerlesikKutu k = new(s);
        // Percentage padding resolves against the containing content width icGen, not against the
        // box's own width.
        double ek = YatayEk(s, icGen);
        double sol = 0, gen;
        // A forced width comes from flex items, table cells and inline atoms. It is the final
        // border-box width, margins are ignored, and the box starts exactly at icX.
        if (zorla is { } g)
        {
            gen = g;
        }
        else
        {
            sol = s.Dis[3].Coz(icGen, 0);
            double sag = s.Dis[1].Coz(icGen, 0);

            // genişlik: auto'da blok tüm alanı alır; satır içi blok ve tablo içeriğe göre daralır.
            double? ow = GenislikCoz(s, s.Genislik, icGen, ek);
            if (ow is { } ogen) gen = ogen;
            else if (s.Gorunum is Gorunum.SatirBlok or Gorunum.Tablo)
            {
                (double min, double max) = Olcu(d);
                // Shrink-to-fit: the space between the margins, raised to the content min and then
                // capped at the content max. With min 50 and max 200, available 300 gives 200, 120
                // gives 120 and 30 gives 50.
                gen = Math.Min(Math.Max(min, icGen - sol - sag), max);
            }
            else gen = icGen - sol - sag;
            gen = Sinirla(s, gen, icGen, ek);

            // otomatik dış boşluk artan alanı paylaşır.
            double art = icGen - gen - sol - sag;
            // With both margins auto the box is centred: icGen 300 and width 200 give a left
            // offset of 50. With only the left margin auto the box is pushed against the right
            // margin. Negative leftover is floored at 0, so an overwide box starts at the left
            // edge.
            if (s.Dis[3].OtoMu && s.Dis[1].OtoMu) sol = Math.Max(0, art / 2);
            else if (s.Dis[3].OtoMu) sol = Math.Max(0, icGen - gen - sag);
        }

        // Callers add the top margin to ustY themselves, so k.Y is the top border edge of the box.
        k.X = icX + sol;
        k.Y = ustY;
        k.G = gen;

        // The content origin lies inside the left/top border and padding. cg is the content width
        // that children are laid out in.
        double cx = k.X + s.Kenar(3) + Ic(s, 3, icGen);
        double cy = k.Y + s.Kenar(0) + Ic(s, 0, icGen);
        double cg = Math.Max(0, gen - ek);
        double dek = DikeyEk(s, icGen);

        // Sabit yükseklik kenar kutusunda kenarlık ve iç boşluk düşülerek içerik yüksekliğine çevrilir.
        double? ludil = s.Yukseklik.Birim == UzunlukBirimi.Px
            ? Math.Max(0.0, s.Yukseklik.Deger - (s.KenarKutusu ? dek : 0.0)) : null;
        // Only a px height counts as fixed. Flex layouts receive it so they can stretch items or
        // spread space into it; block and table content ignore it and may overflow.
        double icyuk = s.Gorunum switch
        {
            Gorunum.Flex => s.FlexSutun
                ? FlexSutun(k, d, cx, cy, cg, ludil)
                : FlexSatir(k, d, cx, cy, cg, ludil),
            Gorunum.Tablo => Tablo(k, d, cx, cy, cg),
            _ => BlokIcerigi(k, d.Cocuklar, cx, cy, cg, s),
        };
        // A fixed height replaces the measured content height even when the content is taller.
        double norm = ludil ?? icyuk;
        k.Yuk = norm + dek;
        // Min-height is compared at border-box size, so content-box mode adds padding and border
        // first. Example: min-height 50, padding plus border 10, content 20 gives max(30, 60) =
        // 60.
        if (s.EnAzYukseklik.Birim == UzunlukBirimi.Px)
            k.Yuk = Math.Max(k.Yuk, s.EnAzYukseklik.Deger + (s.KenarKutusu ? 0 : dek));

        return k;
    }

    /// <summary>
    /// Blok içinde yalnız düz metin ve satır içi çocuklar varsa hepsi satır kutularına akar;
    /// bloklar arası dış boşluklar çökertilir.
    /// </summary>
    private double BlokIcerigi(YerlesikKutu k, IReadOnlyList<HtmlDugum> cocuklar, double cx, double cy, double cg, CssStil s)
    {
        // Hidden children are dropped before deciding. If none of the remaining children is
        // block-level, the whole list flows as one inline context.
        var buyuk = cocuklar.Where(Akista).ToList();
        if (!buyuk.Any(c => !c.MetinMi && c.Stil.BlokDuzeyiMi))
            return SatirlariKur(k, Topla(buyuk), cx, cy, cg, s);

        // y is the running cursor. oncekiAlt holds the previous bottom margin until the next block
        // or inline group decides how to apply it. ilk keeps the first block's top margin from
        // being collapsed.
        double y = cy;
        double oncekiAlt = 0;
        var grup = new List<HtmlDugum>();
        bool ilk = true;

        // Bloklar arasındaki satır içi içerik, yalnız boşluktan ibaret değilse satırlara yerleşir.
        void GrupBosalt()
        {
            if (grup.Count == 0) return;
            var og = Topla(grup);
            grup.Clear();
            // A group made only of spaces, such as indentation between block tags, leaves the
            // pending margin in place for the next block to collapse with.
            if (og.All(o => o is Bosluk)) return;
            // Inline lines never collapse margins: the pending bottom margin is added in full
            // above them.
            y += oncekiAlt;
            oncekiAlt = 0;
            y += SatirlariKur(k, og, cx, y, cg, s);
            ilk = false;
        }

        int sira = 0;
        foreach (HtmlDugum c in buyuk)
        {
            if (c.MetinMi || !c.Stil.BlokDuzeyiMi)
            {
                grup.Add(c);
                continue;
            }
            GrupBosalt();
            double ue = c.Stil.Dis[0].Coz(cg, 0), ae = c.Stil.Dis[2].Coz(cg, 0);
            // Adjacent block margins collapse through Cokert: 10 and 20 give 20, -5 and -8 give
            // -8, 10 and -4 give 6. The first block keeps its top margin whole, so it never
            // collapses with the parent's margin.
            y += ilk ? ue : Cokert(oncekiAlt, ue);
            // The child gets the full content width; its own margins and width are resolved inside
            // Yerlestir.
            YerlesikKutu cocuk = Yerlestir(c, cx, y, cg);
            // List numbers count only the list items in this container, starting at 1. Other
            // blocks between them neither reset nor use up a number.
            if (c.Stil.Gorunum == Gorunum.ListeOgesi) IsaretKoy(cocuk, ++sira, cg);
            k.Cocuklar.Add(cocuk);
            // The cursor moves to the child's bottom border edge, and its bottom margin waits in
            // oncekiAlt.
            y = cocuk.Y + cocuk.Yuk;
            oncekiAlt = ae;
            ilk = false;
        }
        GrupBosalt();
        // The last bottom margin stays inside this box's content height instead of collapsing with
        // the parent's margin.
        y += oncekiAlt;
        return y - cy;
    }

    /// <summary>Liste işaretini ilk satırın soluna, içerik kutusunun dışına koyar.</summary>
    private static void IsaretKoy(YerlesikKutu k, int sira, double taban)
    {
        CssStil s = k.S;
        // Unknown list-style values fall back to a bullet. The decimal style writes the number and
        // a dot with invariant digits, so item 3 gets "3.".
        string m = s.ListeIsareti switch
        {
            "none" => null,
            "decimal" => sira.ToString(System.Globalization.CultureInfo.InvariantCulture) + ".",
            "square" => "▪",
            "circle" => "◦",
            _ => "•",
        };
        // With the none style the item has no marker.
        if (m == null) return;
        double cx = k.X + s.Kenar(3) + Ic(s, 3, taban);
        k.Isaret = m;
        // The marker ends one space width before the content's left edge, measured in the item's
        // own style.
        k.IsaretX = cx - HtmlYazi.Olc(m + " ", s);
        // If neither the item nor any descendant has a line box, the baseline falls back to the
        // box top plus the line ascent of the item's style.
        k.IsaretTaban = IlkTaban(k) ?? k.Y + HtmlYazi.SatirPayi(s).Item1;
    }

    /// <summary>Taban çizgisi ilk satır kutusudadır; yoksa çocuklarda aranır.</summary>
    private static double? IlkTaban(YerlesikKutu k)
    {
        // Depth-first search: the item's own lines come first, then the first child subtree that
        // holds any line.
        if (k.Satirlar.Count > 0) return k.Satirlar[0].Taban;
        foreach (YerlesikKutu c in k.Cocuklar)
            if (IlkTaban(c) is { } t) return t;
        return null;
    }

    // ================================ metin çalışmaları

    private abstract class Oge { }

    /// <summary>
    /// A run of non-space characters, carrying the style of the text node it came from.
    /// </summary>
    private sealed class Kelime(string metin, CssStil s) : Oge
    {
        public string Metin { get; } = metin;
        public CssStil S { get; } = s;
    }

    /// <summary>
    /// One collapsed space. Its style sets its measured width and whether a line may break at it.
    /// </summary>
    private sealed class Bosluk(CssStil s) : Oge
    {
        public CssStil S { get; } = s;
        /// <summary>Satır bu boşlukta kırılabilir (sarma kapalı değilse).</summary>
        public bool Kirilir => !S.Sarmaz;
    }

    /// <summary>
    /// A forced line break, made by a br element or by a newline inside pre text.
    /// </summary>
    private sealed class Kir : Oge { }

    /// <summary>
    /// An inline-block node kept whole; SatirlariKur lays it out as its own box sitting on the
    /// baseline.
    /// </summary>
    private sealed class Atom(HtmlDugum d) : Oge
    {
        public HtmlDugum D { get; } = d;
    }

    /// <summary>
    /// oncekiBosluk starts true, so whitespace at the start of the stream is dropped. The flag is
    /// shared across all nodes, so a space ending one node and a space starting the next collapse
    /// into one.
    /// </summary>
    private static List<Oge> Topla(IEnumerable<HtmlDugum> dugumler)
    {
        var hedef = new List<Oge>();
        bool oncekiBosluk = true;
        foreach (HtmlDugum d in dugumler) Topla(d, hedef, ref oncekiBosluk);
        return hedef;
    }

    /// <summary><c>pre</c> dışında art arda boşluklar tek oluşuma iner.</summary>
    private static void Topla(HtmlDugum d, List<Oge> hedef, ref bool oncekiBosluk)
    {
        CssStil s = d.Stil;
        if (d.MetinMi)
        {
            // The text transform is applied before splitting, so words are measured in their
            // transformed form.
            string m = HtmlYazi.Donustur(d.Metin, s.Donusum);
            if (s.Pre)
            {
                // <pre> içindeki satır sonu gerçek bölümdür; boşluklar sıkışmaz.
                string[] satirlar = m.Replace("\r\n", "\n").Replace('\r', '\n').Split('\n');
                // Every source newline becomes a Kir. An empty line adds no word but still adds
                // its break, so two newlines in a row give an empty line.
                for (int i = 0; i < satirlar.Length; i++)
                {
                    if (i > 0) hedef.Add(new Kir());
                    string k = satirlar[i].Replace("\t", "        ");
                    if (k.Length > 0) hedef.Add(new Kelime(k, s));
                }
                // Pre text counts as non-space, so a collapsible space that follows it is kept.
                oncekiBosluk = false;
                return;
            }
            var tampon = new StringBuilder();
            foreach (char c in m)
            {
                // Space, tab, newline, carriage return and form feed all separate words. "  a  b "
                // with the flag set gives a, space, b, space.
                if (c is ' ' or '\t' or '\n' or '\r' or '\f')
                {
                    if (tampon.Length > 0) { hedef.Add(new Kelime(tampon.ToString(), s)); tampon.Clear(); }
                    if (!oncekiBosluk) hedef.Add(new Bosluk(s));
                    oncekiBosluk = true;
                }
                else { tampon.Append(c); oncekiBosluk = false; }
            }
            if (tampon.Length > 0) hedef.Add(new Kelime(tampon.ToString(), s));
            return;
        }
        // Hidden elements contribute nothing, including their text.
        if (s.Gorunum == Gorunum.Yok) return;
        // After a br, whitespace at the start of the following text is swallowed.
        if (d.Etiket == "br")
        {
            hedef.Add(new Kir());
            oncekiBosluk = true;
            return;
        }
        // Satır içi blok: metin düzeyinde değil, kutu düzeyinde yerleşir.
        if (s.Gorunum == Gorunum.SatirBlok)
        {
            // An atom counts as non-space, so a space after it is kept.
            hedef.Add(new Atom(d));
            oncekiBosluk = false;
            return;
        }
        // Other inline elements are transparent: their text joins the stream with each child's own
        // style.
        foreach (HtmlDugum c in d.Cocuklar) Topla(c, hedef, ref oncekiBosluk);
    }

    /// <summary>Kelime satıra sığmazsa, önündeki boşluk kırılabiliyorsa yeni satıra geçer.</summary>
    private double SatirlariKur(YerlesikKutu k, List<Oge> ogeler, double cx, double cy, double cg, CssStil blok)
    {
        double y = cy;
        // Items on the current line with their measured widths. The third member is the laid-out
        // box for atoms and null for text.
        var satir = new List<(Oge o, double g, YerlesikKutu ic)>();
        // x is the width already used on the current line, including trailing spaces that Bitir
        // later trims.
        double x = 0;

        // Satır sonundaki boşluklar atılır.
        void Bitir(bool bosDahi)
        {
            while (satir.Count > 0 && satir[^1].o is Bosluk) satir.RemoveAt(satir.Count - 1);
            // bosDahi is true for forced breaks, so consecutive breaks still produce empty line
            // boxes. A natural end of content with nothing left adds no line.
            if (satir.Count == 0 && !bosDahi) return;
            // Line ascent and descent start from the block's own line metrics and grow with every
            // text style used on the line.
            var (as_, desk) = HtmlYazi.SatirPayi(blok);
            foreach (var (o, _, ic) in satir)
            {
                // An atom rests on the baseline by its bottom margin edge, so its whole height
                // plus its vertical margins counts as ascent.
                if (ic != null) as_ = Math.Max(as_, ic.Yuk + ic.S.Dis[0].Coz(cg, 0) + ic.S.Dis[2].Coz(cg, 0));
                else
                {
                    var (a, dz) = HtmlYazi.SatirPayi(o is Kelime kel ? kel.S : ((Bosluk)o).S);
                    as_ = Math.Max(as_, a);
                    desk = Math.Max(desk, dz);
                }
            }
            var sk = new SatirKutusu { Ust = y, Taban = y + as_, Alt = y + as_ + desk };
            double topg = satir.Sum(ms => ms.g);
            // Alignment uses the trimmed line width and is floored at 0, so an overflowing line
            // starts at the left edge. With cg 200 and a 140-wide line, centre gives an offset of
            // 30 and right gives 60.
            double hk = blok.Hiza switch
            {
                MetinHizasi.Orta => Math.Max(0, (cg - topg) / 2),
                MetinHizasi.Sag => Math.Max(0, cg - topg),
                _ => 0,
            };
            double px = cx + hk;
            var tampon = new StringBuilder();
            CssStil son = null;
            double pxBas = 0, pg = 0;
            // Consecutive words and spaces that share the same style object (by reference, not by
            // value) merge into one MetinParcasi with its start X and total width.
            void ParcaBosalt()
            {
                if (son == null || tampon.Length == 0) return;
                sk.Parcalar.Add(new MetinParcasi(tampon.ToString(), pxBas, pg, son));
                tampon.Clear();
                son = null;
            }
            foreach ((Oge o, double g, YerlesikKutu ic) in satir)
            {
                if (ic != null)
                {
                    ParcaBosalt();
                    // The atom was laid out at (0,0). This moves it right to the pen position plus
                    // its left margin, and down so its bottom margin edge sits on the baseline.
                    Kaydir(ic, px + ic.S.Dis[3].Coz(cg, 0) - ic.X,
                        sk.Taban - ic.S.Dis[2].Coz(cg, 0) - ic.Yuk - ic.Y);
                    px += g;
                    continue;
                }
                var (metin, styl) = o is Kelime ke ? (ke.Metin, ke.S) : (" ", ((Bosluk)o).S);
                if (!ReferenceEquals(styl, son))
                {
                    ParcaBosalt();
                    son = styl;
                    pxBas = px;
                    pg = 0;
                }
                tampon.Append(metin);
                pg += g;
                px += g;
            }
            ParcaBosalt();
            k.Satirlar.Add(sk);
            // The next line starts at this line's bottom, and x resets for it.
            y = sk.Alt;
            satir.Clear();
            x = 0;
        }

        foreach (Oge o in ogeler)
        {
            if (o is Kir) { Bitir(true); continue; }
            if (o is Bosluk b)
            {
                if (satir.Count == 0) continue; // satır başı boşluğu yutulur
                // Each space is measured in its own style, so spaces in larger text are wider.
                double g = HtmlYazi.Olc(" ", b.S);
                satir.Add((b, g, null));
                x += g;
                continue;
            }
            if (o is Kelime kelime)
            {
                double g = HtmlYazi.Olc(kelime.Metin, kelime.S);
                // A line breaks only before a word that follows a breakable space. Words joined to
                // each other or to an atom stay together, and a single word wider than cg stays on
                // its line and overflows.
                if (x + g > cg + Pay && satir.Count > 0
                    && satir[^1].o is Bosluk { Kirilir: true }) Bitir(false);
                satir.Add((kelime, g, null));
                x += g;
                continue;
            }

            // satır içi atom: kendi içinde yerleşir, taban çizgisinde oturur
            var atom = (Atom)o;
            // Atom width is the explicit width if set. Otherwise it shrinks to fit what is left on
            // this line after its margins, within its content min and max.
            var (amin, amax) = Olcu(atom.D);
            CssStil s = atom.D.Stil;
            double acx = s.Dis[3].Coz(cg, 0), acs = s.Dis[1].Coz(cg, 0);
            double sarls = GenislikCoz(s, s.Genislik, cg, YatayEk(s, cg)) ?? Math.Min(Math.Max(amin, cg - x - acx - acs), amax);
            // The atom is laid out at (0,0) with a forced width. Bitir moves it into place once
            // the line's baseline is known.
            YerlesikKutu ak = Yerlestir(atom.D, 0, 0, cg, sarls);
            double at = sarls + acx + acs;
            // Unlike a word, an atom may start a new line without a space before it.
            if (x + at > cg + Pay && satir.Count > 0) Bitir(false);
            // The atom joins this box's children right away; only its position changes later.
            k.Cocuklar.Add(ak);
            satir.Add((atom, at, ak));
            x += at;
        }
        Bitir(false);
        return y - cy;
    }

    // ================================ ölçü

    private readonly Dictionary<HtmlDugum, (double Min, double Max)> _olcu = [];

    /// <summary>Düğümün en az ve en çok kenar kutusu genişliği; sonuç önbelleğe alınır.</summary>
    public (double Min, double Max) Olcu(HtmlDugum d)
    {
        // Results are cached per node for this instance's lifetime. Hidden elements return (0,0)
        // and are not cached.
        if (_olcu.TryGetValue(d, out var v)) return v;
        CssStil s = d.Stil;
        if (!d.MetinMi && s.Gorunum == Gorunum.Yok) return (0, 0);

        // Kenarlık ve iç boşluk ölçüye katılır; sabit genişlik ölçüyü zorlar,
        // en çok/en az genişlik sınır koyar.
        double ek = YatayEk(s, 0);
        (double Min, double Max) r;
        // Padding and border are resolved against a base of 0, since no containing width is known
        // while measuring. A fixed px width sets both bounds: 100px with 20 of padding and border
        // in content-box gives (120, 120).
        if (s.Genislik.Birim == UzunlukBirimi.Px)
        {
            double gen = s.Genislik.Deger + (s.KenarKutusu ? 0 : ek);
            r = (gen, gen);
        }
        else
        {
            (double min, double max) = s.Gorunum switch
            {
                Gorunum.Flex => FlexOlcu(d),
                Gorunum.Tablo => TabloOlcu(d),
                _ => BlokOlcu(d.Cocuklar),
            };
            // Content bounds are widened by padding and border to border-box widths.
            r = (min + ek, max + ek);
        }
        // Only px limits apply here; percentage max/min widths are ignored while measuring.
        // Content (50, 300) with max-width 200px in border-box gives (50, 200).
        if (s.EnFazlaGenislik.Birim == UzunlukBirimi.Px)
        {
            double g = s.EnFazlaGenislik.Deger + (s.KenarKutusu ? 0 : ek);
            r = (Math.Min(r.Min, g), Math.Min(r.Max, g));
        }
        // Min width is applied after max width, so it wins on conflict, as in Sinirla.
        if (s.EnAzGenislik.Birim == UzunlukBirimi.Px)
        {
            double g = s.EnAzGenislik.Deger + (s.KenarKutusu ? 0 : ek);
            r = (Math.Max(r.Min, g), Math.Max(r.Max, g));
        }
        _olcu[d] = r;
        return r;
    }

    /// <summary>Ölçüye yatay dış boşlukları ekler.</summary>
    private (double Min, double Max) Katki(HtmlDugum d)
    {
        var (min, max) = Olcu(d);
        // Margins are resolved against 0. Parents use this value, so they always see margin-box
        // widths of their children.
        double ek = d.Stil.Dis[1].Coz(0, 0) + d.Stil.Dis[3].Coz(0, 0);
        return (min + ek, max + ek);
    }

    private (double Min, double Max) BlokOlcu(IReadOnlyList<HtmlDugum> cocuklar)
    {
        var buyuk = cocuklar.Where(Akista).ToList();
        if (!buyuk.Any(c => !c.MetinMi && c.Stil.BlokDuzeyiMi))
            return SatirIciOlcu(Topla(buyuk));
        // Blocks and inline runs stack vertically, so both bounds are the largest value among
        // them, not a sum.
        double mn = 0, mx = 0;
        var grup = new List<HtmlDugum>();
        void GrupBosalt()
        {
            if (grup.Count == 0) return;
            var (gmn, gmx) = SatirIciOlcu(Topla(grup));
            grup.Clear();
            mn = Math.Max(mn, gmn);
            mx = Math.Max(mx, gmx);
        }
        foreach (HtmlDugum c in buyuk)
        {
            if (c.MetinMi || !c.Stil.BlokDuzeyiMi)
            {
                grup.Add(c);
                continue;
            }
            GrupBosalt();
            var (a, b) = Katki(c);
            mn = Math.Max(mn, a);
            mx = Math.Max(mx, b);
        }
        GrupBosalt();
        return (mn, mx);
    }

    /// <summary>
    /// En az: kırılmadan kalan en uzun parça; en çok: içeriğin tek satıra yayılmış hali.
    /// Boşluk genişliği yalnız ardından kelime gelirse tek satır genişliğine eklenir.
    /// </summary>
    private (double Min, double Max) SatirIciOlcu(List<Oge> ogeler)
    {
        // The first returned value (min) is the widest run between break chances, tracked by akan
        // and enUzunSatir. The second (max) is the widest line between forced breaks, tracked by
        // oncekiGen and maksMin. dolgu holds a pending space width that counts only if a word or
        // atom follows. Words 20 and 30 wide with a breakable 5-wide space between them give min
        // 30 and max 20+5+30 = 55.
        double maksMin = 0, oncekiGen = 0, dolgu = 0;
        double akan = 0, enUzunSatir = 0;
        foreach (Oge o in ogeler)
        {
            if (o is Kir)
            {
                maksMin = Math.Max(maksMin, oncekiGen);
                oncekiGen = dolgu = 0;
                enUzunSatir = Math.Max(enUzunSatir, akan);
                akan = 0;
                continue;
            }
            if (o is Bosluk w)
            {
                double g = HtmlYazi.Olc(" ", w.S);
                // Spaces before the first word of a line are not counted, matching how line starts
                // swallow spaces.
                if (oncekiGen > 0) dolgu += g;
                // A breakable space ends the current unbreakable run. A nowrap space joins its
                // neighbours into one run.
                if (w.Kirilir)
                {
                    enUzunSatir = Math.Max(enUzunSatir, akan);
                    akan = 0;
                    continue;
                }
                akan += g;
                continue;
            }
            if (o is Kelime k)
            {
                double gen = HtmlYazi.Olc(k.Metin, k.S);
                oncekiGen += dolgu + gen;
                dolgu = 0;
                akan += gen;
                continue;
            }
            // An atom adds its max to the line width but is an unbreakable run of its own. Its min
            // is compared alone, and the text run around it starts over.
            var (amin, amax) = Katki(((Atom)o).D);
            oncekiGen += dolgu + amax;
            dolgu = 0;
            enUzunSatir = Math.Max(enUzunSatir, Math.Max(akan, amin));
            akan = 0;
        }
        return (Math.Max(enUzunSatir, akan), Math.Max(maksMin, oncekiGen));
    }

    // ================================ flex

    private static List<HtmlDugum> FlexOgeleri(HtmlDugum d)
    {
        // Gizli öğe kutu üretmez; metin ve satır içi öğeler anonim bir blokta toplanır.
        var sonuc = new List<HtmlDugum>();
        // The anonymous block collects consecutive text and inline children. It inherits from the
        // container through Cocuk() and is forced to block display.
        HtmlDugum anonim = null;
        void Anonim()
        {
            if (anonim == null) return;
            // A run made only of whitespace text produces no flex item.
            if (!anonim.Cocuklar.All(x => x.MetinMi && string.IsNullOrWhiteSpace(x.Metin)))
                sonuc.Add(anonim);
            anonim = null;
        }
        // Every other child, inline-blocks included, becomes its own flex item and closes any open
        // anonymous run.
        foreach (HtmlDugum c in d.Cocuklar.Where(Akista))
            if (c.MetinMi || c.Stil.Gorunum == Gorunum.Satir)
            {
                if (anonim == null)
                {
                    CssStil stil = d.Stil.Cocuk();
                    stil.Gorunum = Gorunum.Blok;
                    anonim = new HtmlDugum("#anonim") { Stil = stil };
                }
                anonim.Cocuklar.Add(c);
            }
            else { Anonim(); sonuc.Add(c); }
        Anonim();
        return sonuc;
    }

    private (double Min, double Max) FlexOlcu(HtmlDugum d)
    {
        CssStil s = d.Stil;
        var ogeler = FlexOgeleri(d);
        if (ogeler.Count == 0) return (0, 0);
        var olc = ogeler.Select(Katki).ToList();
        // In a column, items stack, so both bounds are the widest item's.
        if (s.FlexSutun) return (olc.Max(k => k.Min), olc.Max(k => k.Max));
        // In a row, max is always the sum plus gaps. Mins 10, 20 and 30 with gap 5 give a min of
        // 70 without wrapping and 30 with wrapping.
        double bosluk = s.SutunBoslugu * (ogeler.Count - 1);
        return (s.FlexSarar ? olc.Max(k => k.Min) : olc.Sum(k => k.Min) + bosluk,
                olc.Sum(k => k.Max) + bosluk);
    }

    /// <summary>
    /// Yatay flex: öğeler satırlara bölünür, her satırda büyüme/küçülme ve hizalama uygulanır.
    /// </summary>
    private double FlexSatir(YerlesikKutu k, HtmlDugum d, double cx, double cy, double cg, double? acikYuk)
    {
        CssStil s = d.Stil;
        var ogeler = FlexOgeleri(d);
        if (ogeler.Count == 0) return 0;
        int n = ogeler.Count;
        // Arrays indexed like ogeler: base size, left margin, right margin and shrink floor.
        var taban = new double[n];
        var ml = new double[n];
        var mr = new double[n];
        var enAz = new double[n];

        for (int i = 0; i < n; i++)
        {
            CssStil cs = ogeler[i].Stil;
            double ek = YatayEk(cs, cg);
            ml[i] = cs.Dis[3].Coz(cg, 0);
            mr[i] = cs.Dis[1].Coz(cg, 0);
            var (min, max) = Olcu(ogeler[i]);
            // Base size is flex-basis, else width, else the content max, then clamped by min/max
            // width. All of these are border-box widths.
            taban[i] = Sinirla(cs, GenislikCoz(cs, cs.Taban, cg, ek) ?? GenislikCoz(cs, cs.Genislik, cg, ek) ?? max,
                cg, ek);
            // Otomatik genişlikte öğe en az içerik ölçüsüne kadar küçülebilir.
            enAz[i] = GenislikCoz(cs, cs.EnAzGenislik, cg, ek)
                ?? (cs.Genislik.OtoMu ? Math.Min(min, taban[i]) : taban[i]);
        }

        // Items are split into lines greedily; without wrap, all items stay on one line.
        var satirlar = new List<List<int>> { new() };
        double kat = 0;
        for (int i = 0; i < n; i++)
        {
            double katki = taban[i] + ml[i] + mr[i];
            double bosluk = satirlar[^1].Count > 0 ? s.SutunBoslugu : 0;
            // With cg 100, bases of 40 and gap 10, the line holds 40, then 90, and the third item
            // (140 > 100) starts a new line. The first item of a line never wraps, so an oversized
            // item gets a line of its own.
            if (s.FlexSarar && satirlar[^1].Count > 0 && kat + bosluk + katki > cg + Pay)
            {
                satirlar.Add([]);
                kat = 0;
                bosluk = 0;
            }
            satirlar[^1].Add(i);
            kat += bosluk + katki;
        }

        double y = cy;
        foreach (List<int> satir in satirlar)
        {
            // boy holds each item's current main size, starting from its base size.
            var boy = satir.ToDictionary(i => i, i => taban[i]);
            double bosluk = s.SutunBoslugu * (satir.Count - 1);

            // Satırda kalan boş alan.
            double Bosluk() => cg - satir.Sum(i => boy[i] + ml[i] + mr[i]) - bosluk;
            double boslukArtak = Bosluk();

            var buyuyenler = satir;
            // Positive free space is shared by grow factor: 60 free with grow 1 and 2 adds 20 and
            // 40.
            if (boslukArtak > 0 && buyuyenler.Sum(i => ogeler[i].Stil.Buyume) > 0)
            {
                double toplam = buyuyenler.Sum(i => ogeler[i].Stil.Buyume);
                foreach (int i in buyuyenler) boy[i] += boslukArtak * ogeler[i].Stil.Buyume / toplam;
            }
            else if (boslukArtak < 0)
                for (int tur = 0; tur < 2 && boslukArtak < -0.01; tur++)
                {
                    // Up to two shrink passes, weighting each item by shrink × base size. Only
                    // items still above their floor take part, so an item clamped at its floor
                    // drops out and the next pass spreads what remains. -30 over bases 100 and 50
                    // with shrink 1 removes 20 and 10.
                    double toplam = satir.Where(i => boy[i] > enAz[i] + Pay).Sum(i => ogeler[i].Stil.Kucukme * taban[i]);
                    // If nothing can shrink any further, the line is left overflowing.
                    if (toplam <= 0) break;
                    foreach (int i in satir.Where(i => boy[i] > enAz[i] + Pay).ToList())
                        boy[i] = Math.Max(enAz[i], boy[i] + boslukArtak * ogeler[i].Stil.Kucukme * taban[i] / toplam);
                    boslukArtak = Bosluk();
                }
            // Recomputed because growing or shrinking changed the sizes.
            boslukArtak = Bosluk();

            var yatayKenar = satir.ToDictionary(i => i, i => ml[i]);
            var kenarCiftsn = satir.ToDictionary(i => i, i => mr[i]);
            // Remaining positive space goes to auto margins first, in equal shares per auto side.
            // This uses it up, so justification has nothing left to spread.
            int otoSayisi = satir.Sum(i => (ogeler[i].Stil.Dis[3].OtoMu ? 1 : 0) + (ogeler[i].Stil.Dis[1].OtoMu ? 1 : 0));
            if (boslukArtak > 0 && otoSayisi > 0)
            {
                double p = boslukArtak / otoSayisi;
                foreach (int i in satir)
                {
                    if (ogeler[i].Stil.Dis[3].OtoMu) yatayKenar[i] = p;
                    if (ogeler[i].Stil.Dis[1].OtoMu) kenarCiftsn[i] = p;
                }
                boslukArtak = 0;
            }

            int ogeSayisi = satir.Count;
            // Justification gives a start offset and an extra gap. With 60 free and 3 items:
            // space-between (0, 30), space-around (10, 20), space-evenly (15, 15). With negative
            // free space, flex-end and center still shift items, possibly left of the start, while
            // the space-* values fall back to start.
            var (cbas, carasi) = s.Yasla switch
            {
                "flex-end" => (boslukArtak, 0.0),
                "center" => (boslukArtak / 2, 0.0),
                "space-between" when boslukArtak > 0 && ogeSayisi > 1 => (0.0, boslukArtak / (ogeSayisi - 1)),
                "space-around" when boslukArtak > 0 => (boslukArtak / ogeSayisi / 2, boslukArtak / ogeSayisi),
                "space-evenly" when boslukArtak > 0 => (boslukArtak / (ogeSayisi + 1), boslukArtak / (ogeSayisi + 1)),
                _ => (0.0, 0.0),
            };

            double px = cx + cbas;
            var parcalar = new List<(int i, YerlesikKutu ic, double ue, double ae)>();
            foreach (int i in satir)
            {
                HtmlDugum c = ogeler[i];
                double ue = c.Stil.Dis[0].Coz(cg, 0), ae = c.Stil.Dis[2].Coz(cg, 0);
                px += yatayKenar[i];
                // Each item is laid out below its top margin, with its final main size forced as
                // its width.
                YerlesikKutu ic = Yerlestir(c, px, y + ue, cg, boy[i]);
                parcalar.Add((i, ic, ue, ae));
                px += boy[i] + kenarCiftsn[i] + carasi + s.SutunBoslugu;
            }

            // Satır yüksekliği en yüksek öğeye göre belirlenir.
            double cizgi = parcalar.Max(t => t.ic.Yuk + t.ue + t.ae);
            // A fixed container height raises the cross size only when there is a single line.
            if (acikYuk is { } yk && satirlar.Count == 1) cizgi = Math.Max(cizgi, yk);
            foreach (var (i, ic, ue, ae) in parcalar)
            {
                // align-self overrides align-items. Values other than center, flex-end and stretch
                // leave the item at the top of the line.
                string kendi = ogeler[i].Stil.KendiHizasi ?? s.Hizala;
                double yukseklik = ic.Yuk + ue + ae;
                switch (kendi)
                {
                    case "center": Kaydir(ic, 0, (cizgi - yukseklik) / 2); break;
                    case "flex-end": Kaydir(ic, 0, cizgi - yukseklik); break;
                    case "stretch":
                        // Stretch only raises the recorded height of auto-height items; their
                        // content is not laid out again.
                        if (ogeler[i].Stil.Yukseklik.OtoMu) ic.Yuk = Math.Max(ic.Yuk, cizgi - ue - ae);
                        break;
                }
                k.Cocuklar.Add(ic);
            }
            // The row gap is added only between lines, never after the last one.
            y += cizgi + (satirlar.IndexOf(satir) < satirlar.Count - 1 ? s.SatirBoslugu : 0);
        }
        return y - cy;
    }

    private double FlexSutun(YerlesikKutu k, HtmlDugum d, double cx, double cy, double cg, double? acikYuk)
    {
        CssStil s = d.Stil;
        var ogeler = FlexOgeleri(d);
        double y = cy;
        var alti = new List<(YerlesikKutu ic, double buyume)>();
        for (int n = 0; n < ogeler.Count; n++)
        {
            HtmlDugum o = ogeler[n];
            CssStil cs = o.Stil;
            double ek = YatayEk(cs, cg);
            double cmax = cs.Dis[3].Coz(cg, 0), can = cs.Dis[1].Coz(cg, 0);
            double ue = cs.Dis[0].Coz(cg, 0), ae = cs.Dis[2].Coz(cg, 0);
            string yas = cs.KendiHizasi ?? s.Hizala;
            // art is the width available between the item's horizontal margins.
            double art = cg - cmax - can;

            // stretch'te öğe tüm genişliği alır; diğerlerinde ölçüsüne göre daralır.
            var (min, max) = Olcu(o);
            // An explicit width wins. Stretch takes all of art; otherwise the content max is
            // capped by art but never goes below the content min.
            double gen = GenislikCoz(cs, cs.Genislik, cg, ek)
                ?? (yas == "stretch" ? art : Math.Max(min, Math.Min(max, art)));
            gen = Sinirla(cs, gen, cg, ek);
            // center splits the leftover between the margins, flex-end aligns to the right margin,
            // and anything else starts at the left margin.
            double sol = yas switch
            {
                "center" => cx + cmax + (art - gen) / 2,
                "flex-end" => cx + cg - can - gen,
                _ => cx + cmax,
            };
            // Items stack with the row gap between them. Vertical margins are added in full and
            // never collapse.
            if (n > 0) y += s.SatirBoslugu;
            y += ue;
            YerlesikKutu ic = Yerlestir(o, sol, y, cg, gen);
            k.Cocuklar.Add(ic);
            alti.Add((ic, cs.Buyume));
            y = ic.Y + ic.Yuk + ae;
        }
        double icyuk = y - cy;

        // Space is spread only when a fixed height exceeds the content by more than Pay and there
        // is at least one item. Otherwise the content height is returned and any overflow stays.
        if (acikYuk is not { } yk || yk <= icyuk + Pay || alti.Count == 0) return icyuk;

        // Sabit yükseklikte artan alan büyüme paylarına ya da yaslamaya göre dağıtılır.
        double artak = yk - icyuk;
        double buyume = alti.Sum(t => t.buyume);
        // With 30 extra and grow 1 and 2, the first item grows by 10, and the second moves down 10
        // and grows by 20.
        if (buyume > 0)
        {
            // Her öğe, öncekilerin aldığı pay kadar aşağı kayar.
            double p = 0;
            foreach ((YerlesikKutu ic, double b) in alti)
            {
                Kaydir(ic, 0, p);
                double paylsm = artak * b / buyume;
                ic.Yuk += paylsm;
                p += paylsm;
            }
            return yk;
        }
        int n2 = alti.Count;
        // Without grow, items keep their sizes and item i moves down by bas + i × ara. artak is
        // positive here, so the space-* values always apply, and space-between with one item falls
        // back to start.
        var (bas, ara) = s.Yasla switch
        {
            "flex-end" => (artak, 0.0),
            "center" => (artak / 2, 0.0),
            "space-between" when n2 > 1 => (0.0, artak / (n2 - 1)),
            "space-around" => (artak / n2 / 2, artak / n2),
            "space-evenly" => (artak / (n2 + 1), artak / (n2 + 1)),
            _ => (0.0, 0.0),
        };
        for (int i = 0; i < n2; i++) Kaydir(alti[i].ic, 0, bas + i * ara);
        return yk;
    }

    // ================================ tablo

    private readonly Dictionary<HtmlDugum, TabloDuzeni> _tablolar = [];

    /// <summary>
    /// Cached table plan: rows in paint order with their group (null for rows placed directly in
    /// the table), column count, per-column content bounds and cell spacing.
    /// </summary>
    private sealed record TabloDuzeni(List<(HtmlDugum Satir, HtmlDugum Grup)> Satirlar, int Sutun,
        double[] Min, double[] Max, double Aralik);

    /// <summary>
    /// Only children with table-cell display count as cells; other children of a row are skipped.
    /// </summary>
    private static List<HtmlDugum> Hucreler(HtmlDugum tr) =>
        [.. tr.Cocuklar.Where(c => !c.MetinMi && c.Stil.Gorunum == Gorunum.TabloHucresi)];

    private TabloDuzeni Duzen(HtmlDugum tablo)
    {
        // Plans are cached per table node for this instance's lifetime.
        if (_tablolar.TryGetValue(tablo, out TabloDuzeni d)) return d;

        var baslik = new List<(HtmlDugum Satir, HtmlDugum Grup)>();
        var govde = new List<(HtmlDugum Satir, HtmlDugum Grup)>();
        var alt = new List<(HtmlDugum Satir, HtmlDugum Grup)>();
        // Header-group rows come first and footer-group rows last, whatever the source order.
        // Direct rows and other groups form the body in source order.
        foreach (HtmlDugum c in tablo.Cocuklar.Where(c => !c.MetinMi && c.Stil.Gorunum != Gorunum.Yok))
            if (c.Stil.Gorunum == Gorunum.TabloSatiri) govde.Add((c, null));
            else if (c.Stil.Gorunum == Gorunum.TabloGrubu)
                (c.Etiket == "thead" ? baslik : c.Etiket == "tfoot" ? alt : govde)
                    .AddRange(c.Cocuklar.Where(r => !r.MetinMi && r.Stil.Gorunum == Gorunum.TabloSatiri)
                        .Select(r => (r, c)));
        var satirlar = baslik.Concat(govde).Concat(alt).ToList();

        // The column count is the largest sum of colspans in any row, and at least 1 even when the
        // table has no rows.
        int sutun = Math.Max(1, satirlar.Select(r => Hucreler(r.Satir).Sum(h => h.Stil.SutunBirlesimi))
            .DefaultIfEmpty(0).Max());
        var min = new double[sutun];
        var max = new double[sutun];

        // Collapsed borders remove cell spacing entirely.
        double aralik = tablo.Stil.Birlesik ? 0 : tablo.Stil.HucreAraligi;

        // birleşimli hücrelerin eksik kalan ölçüsü sütunlarına eşit dağıtılır.
        var birlesimli = new List<(int n, int birlesim, double min, double max)>();
        foreach ((HtmlDugum, HtmlDugum) r in satirlar)
        {
            int n = 0;
            foreach (HtmlDugum h in Hucreler(r.Item1))
            {
                if (n >= sutun) break;
                // A span is cut at the column count, so a cell never reaches past the last column.
                int b = Math.Min(h.Stil.SutunBirlesimi, sutun - n);
                var (hmin, hmax) = Olcu(h);
                // Single-column cells set the column bounds first. Spanning cells are handled
                // afterwards, so they add only what their columns cannot already cover.
                if (b == 1)
                {
                    min[n] = Math.Max(min[n], hmin);
                    max[n] = Math.Max(max[n], hmax);
                }
                else birlesimli.Add((n, b, hmin, hmax));
                n += b;
            }
        }
        foreach ((int n, int b, double hmin, double hmax) in birlesimli)
        {
            double aralar = aralik * (b - 1);
            // Example: span 2, cell min 110, spacing 10, column mins 30 and 40. The shortfall is
            // 110 − 10 − 70 = 30, so each column gets 15, giving 45 and 55. Spans are handled in
            // row order, and each one sees the earlier adjustments.
            double ek = hmin - aralar - Enumerable.Range(n, b).Sum(i => min[i]);
            double ekMax = hmax - aralar - Enumerable.Range(n, b).Sum(i => max[i]);
            for (int i = n; i < n + b; i++)
            {
                if (ek > 0) min[i] += ek / b;
                if (ekMax > 0) max[i] += ekMax / b;
                // Keeps each column's max at least equal to its min after the spread.
                max[i] = Math.Max(max[i], min[i]);
            }
        }
        return _tablolar[tablo] = new TabloDuzeni(satirlar, sutun, min, max, aralik);
    }

    private (double Min, double Max) TabloOlcu(HtmlDugum d)
    {
        TabloDuzeni duzen = Duzen(d);
        // Spacing appears before, between and after the columns: 3 columns with spacing 2 add 8.
        double aralar = duzen.Aralik * (duzen.Sutun + 1);
        return (duzen.Min.Sum() + aralar, duzen.Max.Sum() + aralar);
    }

    /// <summary>Sütun genişliklerini dağıtır; satır grupları kendi kutusunu alır, hücreler satırlarına oturur.</summary>
    private double Tablo(YerlesikKutu k, HtmlDugum d, double cx, double cy, double cg)
    {
        TabloDuzeni duzen = Duzen(d);
        double aralik = duzen.Aralik;
        // Width left for the columns after all spacing is taken out.
        double kullanilabilir = cg - aralik * (duzen.Sutun + 1);
        double min = duzen.Min.Sum(), max = duzen.Max.Sum();
        // If the table is too narrow, its own box is widened to fit the column minimums, so it
        // overflows its container instead of squeezing the columns.
        if (kullanilabilir < min)
        {
            k.G += min - kullanilabilir;
            kullanilabilir = min;
        }
        var gen = new double[duzen.Sutun];
        for (int i = 0; i < duzen.Sutun; i++)
        {
            // At or above the max sum, each column gets its max plus a share of the excess in
            // proportion to that max, or equal shares when all maxes are 0. Below it, columns move
            // from min toward max by one common fraction: mins 50/50, maxes 100/300 and 250
            // available give 0.5, so 75 and 175.
            gen[i] = kullanilabilir >= max ? (max > 0 ? duzen.Max[i] + (kullanilabilir - max) * duzen.Max[i] / max : kullanilabilir / duzen.Sutun)
                : duzen.Min[i] + (max - min > 0 ? (duzen.Max[i] - duzen.Min[i]) * (kullanilabilir - min) / (max - min) : 0);
        }

        // Spacing goes above the first row; y then advances by each row's height plus spacing.
        double y = cy + aralik;
        HtmlDugum grup = null;
        YerlesikKutu govde = null;
        // Row and group boxes span the content width, including any widening applied above.
        double ic = kullanilabilir + aralik * (duzen.Sutun + 1);
        foreach ((HtmlDugum satir, HtmlDugum g) in duzen.Satirlar)
        {
            // When the group changes, the previous group box is closed at the bottom of its last
            // row and a new one is opened. Rows without a group attach directly to the table box.
            if (!ReferenceEquals(g, grup))
            {
                if (govde != null) govde.Yuk = y - aralik - govde.Y;
                grup = g;
                govde = g != null ? new YerlesikKutu(g.Stil) { X = cx, Y = y, G = ic } : null;
                if (govde != null) k.Cocuklar.Add(govde);
            }
            var r = new YerlesikKutu(satir.Stil) { X = cx, Y = y, G = ic, Atomik = true };
            double h0 = cx + aralik;
            int n = 0;
            foreach (HtmlDugum h in Hucreler(satir))
            {
                if (n >= duzen.Sutun) break;
                int b = Math.Min(h.Stil.SutunBirlesimi, duzen.Sutun - n);
                // A spanning cell covers its columns plus the spacing between them, and gets that
                // value as both its forced width and its containing width.
                double e = Enumerable.Range(n, b).Sum(i => gen[i]) + aralik * (b - 1);
                r.Cocuklar.Add(Yerlestir(h, h0, y, e, e));
                h0 += e + aralik;
                n += b;
            }
            // Row height is the tallest cell, raised to a px row height if one is set; an empty
            // row without one is 0 tall.
            double sat = r.Cocuklar.Select(c => c.Yuk).DefaultIfEmpty(0).Max();
            if (satir.Stil.Yukseklik.Birim == UzunlukBirimi.Px) sat = Math.Max(sat, satir.Stil.Yukseklik.Deger);
            foreach (YerlesikKutu c in r.Cocuklar)
            {
                double artak = sat - c.Yuk;

                // Cells are stretched to the row height. Middle or bottom alignment moves only
                // their content, down by half or all of the slack.
                double paylsm = c.S.DikeyHiza switch { DikeyHiza.Orta => artak / 2, DikeyHiza.Alt => artak, _ => 0 };
                if (paylsm > 0) IcerikKaydir(c, paylsm);
                c.Yuk = sat;
            }
            r.Yuk = sat;
            (govde ?? k).Cocuklar.Add(r);
            // The returned height includes the spacing after the last row.
            y += sat + aralik;
        }
        if (govde != null) govde.Yuk = y - aralik - govde.Y;
        return y - cy;
    }

    // ================================ kaydırma

    /// <summary>Kutuyu içeriğiyle birlikte taşır; yükseklik değişmez.</summary>
    internal static void Kaydir(YerlesikKutu k, double dx, double dy)
    {
        // A zero move returns early; otherwise the box and everything inside it move together.
        if (dx == 0 && dy == 0) return;
        k.X += dx;
        k.Y += dy;
        IcerikKaydir(k, dy, dx);
    }

    /// <summary>Yalnız içerik (satırlar, liste işareti, çocuklar); kutu kendi yerindedir.</summary>
    private static void IcerikKaydir(YerlesikKutu k, double dy, double dx = 0)
    {
        // Line boxes store only vertical positions, so dy moves them and dx moves their text
        // pieces. Children are moved whole through Kaydir.
        k.IsaretX += dx;
        k.IsaretTaban += dy;
        foreach (SatirKutusu s in k.Satirlar)
        {
            s.Ust += dy;
            s.Alt += dy;
            s.Taban += dy;
            foreach (MetinParcasi p in s.Parcalar) p.X += dx;
        }
        foreach (YerlesikKutu c in k.Cocuklar) Kaydir(c, dx, dy);
    }
}
