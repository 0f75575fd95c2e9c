/*
 * Turns a statement record into HTML by replacing the placeholders of an editable template with
 * escaped customer fields, Turkish-formatted amounts, dates and a generated movement table. Govde
 * does the filling and calls HareketTablosu for the table, so both share the same balance rule:
 * every shown balance is Devir plus a movement's YuruyenBakiye. Sayfa wraps Govde's output in a
 * printable page with a print bar, and Belge hands the same output to HtmlCizici.Yerlestir for the
 * preview. Para, Tarih, BakiyeEtiketi and Kacis are shared by every output, so a change to them
 * changes all of them at once.
 */
using System.Globalization;
using System.Text;

namespace NorsaVio.Uygulama.Ekstre;

/// <summary>
/// Cari hesap ekstresini bir sablondan HTML sayfasina ve onizleme belgesine cevirir.
/// Sayilar Turkce bicimde, tarihler InvariantCulture ile "dd.MM.yyyy" olarak yazilir.
/// </summary>
public static class EkstreRender
{
    /// <summary>Ekstrenin rapor tipi.</summary>
    public const string RaporTipi = "partner-statement";

    /// <summary>Yer tutucularla (<see cref="YerTutucular"/>) doldurulan varsayilan ekstre sablonu.</summary>
    public const string VarsayilanSablon = """
<div style="font-family: sans-serif; padding: 24px; color: #1e293b; max-width: 860px; margin: auto;">
  <!-- BAŞLIK -->
  <div style="display: flex; justify-content: space-between; align-items: flex-start; border-bottom: 3px solid #16a34a; padding-bottom: 16px; margin-bottom: 20px;">
    <div>
      <h1 style="margin: 0; color: #16a34a; font-size: 22px; font-weight: 800;">CARİ HESAP EKSTRESİ</h1>
      <p style="margin: 6px 0 0 0; font-size: 12px; color: #64748b;">Dönem: <strong style="color:#0f172a;">{BaslangicTarih} – {BitisTarih}</strong></p>
      <p style="margin: 2px 0 0 0; font-size: 11px; color: #94a3b8;">Basım: {Tarih}</p>
    </div>
    <div style="text-align: right;">
      <h3 style="margin: 0; font-size: 15px; color: #0f172a; font-weight: 700;">{FirmaAdi}</h3>
    </div>
  </div>

  <!-- CARİ BİLGİLERİ -->
  <div style="background: #f8fafc; border: 1px solid #e2e8f0; border-radius: 8px; padding: 14px 16px; margin-bottom: 20px; display: flex; justify-content: space-between; gap: 16px;">
    <div>
      <div style="font-size: 10px; font-weight: 700; color: #94a3b8; text-transform: uppercase;">Cari</div>
      <div style="margin-top: 4px; font-size: 14px; font-weight: 700; color: #0f172a;">{CariAd} <span style="font-weight:400;color:#64748b;">({CariKod})</span></div>
      <div style="margin-top: 2px; font-size: 11px; color: #475569;">Vergi No: {CariVergiNo}</div>
      <div style="margin-top: 2px; font-size: 11px; color: #475569;">{CariAdres}</div>
    </div>
    <div style="text-align: right;">
      <div style="font-size: 10px; font-weight: 700; color: #94a3b8; text-transform: uppercase;">Dönem Sonu Bakiye</div>
      <div style="margin-top: 4px; font-size: 20px; font-weight: 800; color: #0f172a;">{Bakiye}</div>
      <div style="margin-top: 2px; font-size: 10px; color: #94a3b8;">Devir: {DevirBakiye}</div>
    </div>
  </div>

  <!-- HAREKETLER -->
  <h2 style="font-size: 14px; font-weight: 700; color: #0f172a; margin: 0 0 8px 0;">Hesap Hareketleri</h2>
  {HareketTablosu}

  <!-- ÖZET -->
  <div style="display:flex; justify-content: flex-end; gap: 24px; margin-top: 12px; font-size: 12px;">
    <div>Toplam Borç: <b>{ToplamBorc}</b></div>
    <div>Toplam Alacak: <b>{ToplamAlacak}</b></div>
    <div>Bakiye: <b>{Bakiye}</b></div>
  </div>

  <!-- ALT NOT -->
  <div style="border-top: 1px solid #e2e8f0; padding-top: 12px; margin-top: 28px; font-size: 10px; color: #94a3b8; text-align: center;">
    Bu ekstre bilgilendirme amaçlıdır. Uyuşmazlık hâlinde lütfen firmamızla irtibata geçiniz. — {FirmaAdi}
  </div>
</div>
""";

    /// <summary>Turkce sayi bicimi: binlik ayirici nokta, ondalik ayirici virgul.</summary>
    private static readonly NumberFormatInfo TrSayi = new NumberFormatInfo { NumberDecimalSeparator = ",", NumberGroupSeparator = ".", NumberGroupSizes = new[] { 3 }, NegativeSign = "-", NumberNegativePattern = 1 };

    /// <summary>
    /// Formats with two decimals through TrSayi, so 1234.5m becomes "1.234,50". Because of
    /// NumberNegativePattern 1, -200m becomes "-200,00".
    /// </summary>
    public static string Para(decimal v) => v.ToString("N2", TrSayi);

    /// <summary>
    /// A null date yields an empty string rather than a dash. Formatting with InvariantCulture
    /// keeps the current culture's calendar and separators out of the result.
    /// </summary>
    public static string Tarih(DateOnly? t) =>
        t is { } d ? d.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture) : "";

    /// <summary>Tutari pozitif mutlak deger ile gosterip sonuna B/A isareti koyar (evrakta net bakiye: B borclu, A alacakli).</summary>
    public static string BakiyeEtiketi(decimal v) => Para(Math.Abs(v)) + " " + (v < 0 ? "(A)" : "(B)");

    /// <summary>Metni HTML icine guvenle yazilabilecek sekilde kacislar.</summary>
    public static string Kacis(string s)
    {
        // A null input throws, so callers must pass an empty string for missing text, never null.
        ArgumentNullException.ThrowIfNull(s);
        // The ampersand is replaced first so that the "&" in the entities added by the later
        // replacements is not escaped again. For example, "<" becomes "&lt;" and not "&amp;lt;".
        return s.Replace("&", "&amp;", StringComparison.Ordinal).Replace("<", "&lt;", StringComparison.Ordinal).Replace(">", "&gt;", StringComparison.Ordinal);
    }

    /// <summary>
    /// Puts the label into the markup unescaped, so only fixed header texts are passed here. sag
    /// selects right alignment and otherwise left alignment is written explicitly.
    /// </summary>
    private static string Th(string t, bool sag = false) => $"<th style=\"padding:8px;border-bottom:2px solid #cbd5e1;{(sag ? "text-align:right;" : "text-align:left;")}\">{t}</th>";

    /// <summary>
    /// The cell text is inserted as-is, so callers run user text through Kacis first. ek is
    /// appended inside the same style attribute and must therefore be CSS declarations ending in a
    /// semicolon.
    /// </summary>
    private static string Td(string t, bool sag = false, string ek = "") => $"<td style=\"padding:7px 8px;border-bottom:1px solid #e2e8f0;{(sag ? "text-align:right;" : "")}{ek}\">{t}</td>";

    /// <summary>
    /// Sablondaki <c>{HareketTablosu}</c> yer tutucusu icin devir satiri ve hareketlerden olusan tablo.
    /// </summary>
    public static string HareketTablosu(EkstreVerisi veri)
    {
        ArgumentNullException.ThrowIfNull(veri);
        var sb = new StringBuilder();
        // Starts at the opening balance, so the first row shows Devir before any movement is
        // applied.
        decimal dv = veri.Devir;
        // Devir satiri: onceki donem sonundaki net bakiye (bunun uzerine binen hareketlerin YuruyenBakiye'si bu degerle baslar).
        sb.Append("<tr style=\"background:#f8fafc;font-style:italic;\">")
          .Append(Td(Tarih(veri.Baslangic)))
          .Append(Td("—"))
          .Append(Td("Devir (önceki dönem)"))
          .Append(Td("—", true)).Append(Td("—", true)).Append(Td(BakiyeEtiketi(dv), true, "font-weight:600;"))
          .Append("</tr>");
        // Rows are written in list order with no sorting here, so the caller decides the
        // chronological order.
        foreach (var h in veri.Hareketler)
        {
            // YuruyenBakiye is treated as relative to the period start, not cumulative with Devir.
            // With the sample data, Devir 1250 and a first running value of 1800 give 3050 "(B)".
            // The second value of -200 gives 1050 "(B)".
            dv = veri.Devir + h.YuruyenBakiye;
            // An empty EvrakNo falls back to YevmiyeNo. If both are empty, the cell is left blank.
            var evrak = h.EvrakNo.Length > 0 ? h.EvrakNo : h.YevmiyeNo;
            // Description falls back from Aciklama to CariAdi and then to a dash.
            var aciklama = h.Aciklama.Length > 0 ? h.Aciklama : (h.CariAdi.Length > 0 ? h.CariAdi : "—");
            // Each row has six cells to match the six headers. A zero Borc or Alacak is shown as a
            // dash instead of "0,00".
            sb.Append("<tr>")
              .Append(Td(Tarih(h.Tarih)))
              .Append(Td(Kacis(evrak)))
              .Append(Td(Kacis(aciklama)))
              .Append(Td(h.Borc == 0 ? "—" : Para(h.Borc), true))
              .Append(Td(h.Alacak == 0 ? "—" : Para(h.Alacak), true))
              .Append(Td(BakiyeEtiketi(dv), true, "font-weight:600;"))
              .Append("</tr>");
        }
        // Builds the fixed header, then places the carry-forward row and the movement rows inside
        // tbody.
        return
$@"<table style=""width:100%;border-collapse:collapse;font-size:11px;border:1px solid #e2e8f0;"">
  <thead>
    <tr style=""background:#f1f5f9;color:#475569;"">
      {Th("Tarih")}{Th("Evrak No")}{Th("Açıklama")}{Th("Borç", true)}{Th("Alacak", true)}{Th("Bakiye", true)}
    </tr>
  </thead>
  <tbody>{sb}</tbody>
</table>";
    }

    /// <summary>
    /// Substitutes a dash for empty optional customer fields so the template line does not render
    /// blank.
    /// </summary>
    private static string YoksaTire(string s) => s.Length > 0 ? s : "—";

    /// <summary>
    /// Sablondaki yer tutuculari (<see cref="YerTutucular"/>) ekstre verisiyle doldurur.
    /// </summary>
    public static string Govde(string sablon, EkstreVerisi veri, DateOnly bugun)
    {
        ArgumentNullException.ThrowIfNull(sablon);
        ArgumentNullException.ThrowIfNull(veri);
        // Both totals cover every movement in the list and are zero when the list is empty.
        decimal toplamBorc = veri.Hareketler.Sum(h => h.Borc);
        decimal toplamAlacak = veri.Hareketler.Sum(h => h.Alacak);
        // The closing balance comes from the last movement's running value, not from the totals,
        // so it depends on the list being ordered. With the sample data, 1250 + (-200) = 1050,
        // which also matches 1250 + 1800 - 2000. With no movements, the closing balance equals
        // Devir.
        decimal kapanis = veri.Devir + (veri.Hareketler.Count > 0 ? veri.Hareketler[^1].YuruyenBakiye : 0m);
        // Each Replace fills every occurrence, so {Bakiye}, used twice in the default template,
        // gets the same value both times. Placeholders absent from a template, such as {CariTel}
        // in the default one, simply have no effect.
        var c = veri.Cari;
        return sablon
            .Replace("{FirmaAdi}", Kacis(veri.FirmaAdi), StringComparison.Ordinal)
            .Replace("{CariAd}", Kacis(c.Unvan), StringComparison.Ordinal)
            .Replace("{CariKod}", Kacis(c.Kod), StringComparison.Ordinal)
            .Replace("{CariVergiNo}", Kacis(YoksaTire(c.VergiNo)), StringComparison.Ordinal)
            .Replace("{CariAdres}", Kacis(YoksaTire(c.Adres)), StringComparison.Ordinal)
            .Replace("{CariTel}", Kacis(YoksaTire(c.Telefon)), StringComparison.Ordinal)
            .Replace("{CariEposta}", Kacis(YoksaTire(c.Eposta)), StringComparison.Ordinal)
            .Replace("{BaslangicTarih}", Tarih(veri.Baslangic), StringComparison.Ordinal)
            .Replace("{BitisTarih}", Tarih(veri.Bitis), StringComparison.Ordinal)
            .Replace("{Tarih}", Tarih(bugun), StringComparison.Ordinal)
            .Replace("{DevirBakiye}", BakiyeEtiketi(veri.Devir), StringComparison.Ordinal)
            .Replace("{ToplamBorc}", Para(toplamBorc), StringComparison.Ordinal)
            .Replace("{ToplamAlacak}", Para(toplamAlacak), StringComparison.Ordinal)
            .Replace("{Bakiye}", BakiyeEtiketi(kapanis), StringComparison.Ordinal)
            .Replace("{HareketTablosu}", HareketTablosu(veri), StringComparison.Ordinal);
    }

    /// <summary>Onizleme modelinde gosterilecek baslik.</summary>
    public static string Baslik(EkstreVerisi veri)
    {
        // Returns plain text, not HTML, so the customer name is not escaped here.
        ArgumentNullException.ThrowIfNull(veri);
        return $"Ekstre — {veri.Cari.Unvan} ({Tarih(veri.Baslangic)} - {Tarih(veri.Bitis)})";
    }

    /// <summary>Yazdirma cubugu iceren tam ekstre HTML sayfasi (bkz. <see cref="Govde"/>).</summary>
    public static string Sayfa(string sablon, EkstreVerisi veri, DateOnly bugun)
    {
        // Only veri is checked here because Govde checks sablon itself. The braces in the CSS are
        // doubled because of the interpolated string. The no-print class hides the print bar in
        // print output.
        ArgumentNullException.ThrowIfNull(veri); return
$@"<!doctype html>
<html lang=""tr"">
<head>
<meta charset=""utf-8"">
<title>Ekstre — {Kacis(veri.Cari.Unvan)} ({Tarih(veri.Baslangic)} - {Tarih(veri.Bitis)})</title>
<style>
  @page {{ size: A4; margin: 12mm; }}
  body {{ margin: 0; -webkit-print-color-adjust: exact; print-color-adjust: exact; }}
  @media print {{ .no-print {{ display: none !important; }} }}
</style>
</head>
<body>
<div class=""no-print"" style=""position:sticky;top:0;background:#0f172a;color:#fff;padding:10px 16px;font-family:sans-serif;font-size:13px;display:flex;gap:12px;align-items:center;"">
  <b>Ekstre önizleme</b>
  <button onclick=""window.print()"" style=""background:#22c55e;color:#fff;border:0;border-radius:6px;padding:6px 14px;font-weight:600;cursor:pointer;"">Yazdır / PDF Kaydet</button>
  <span style=""opacity:.7"">Yazdırma penceresinde hedef olarak ""PDF olarak kaydet""i seçin.</span>
</div>
{Govde(sablon, veri, bugun)}
</body>
</html>";
    }

    /// <summary>
    /// Ekstre govdesini onizleme icin <see cref="HtmlCizici"/> ile yerlestirilmis bir belgeye cevirir.
    /// </summary>
    public static HtmlBelgesi Belge(string sablon, EkstreVerisi veri, DateOnly bugun) =>
        HtmlCizici.Yerlestir(Govde(sablon, veri, bugun), null);

    /// <summary>Onizleme icin ornek veri seti.</summary>
    public static EkstreVerisi OrnekVeri() =>
        new("Turbo Hesap Demo Ltd.",
            new EkstreCari(0, "MUS-001", "Yıldız Market Ltd.", "1234567890", "Atatürk Cad. No:45 Kadıköy/İstanbul", "", ""),
            new DateOnly(2026, 7, 1), new DateOnly(2026, 7, 24), 1250m,
            [
                new EkstreHareketi(new DateOnly(2026, 7, 5), "FT-2026-0004", "2026-000012", "Satış Faturası", "", 1800m, 0, 1800m),
                new EkstreHareketi(new DateOnly(2026, 7, 12), "THS-2026-0002", "2026-000015", "Nakit Tahsilat", "", 0, 2000m, -200m),
            ]);

    /// <summary>Sablonlarda desteklenen yer tutucular.</summary>
    public static IReadOnlyList<string> YerTutucular { get; } =
        ["{FirmaAdi}", "{CariAd}", "{CariKod}", "{CariVergiNo}", "{CariAdres}", "{CariTel}", "{CariEposta}",
         "{BaslangicTarih}", "{BitisTarih}", "{Tarih}", "{DevirBakiye}", "{ToplamBorc}", "{ToplamAlacak}", "{Bakiye}", "{HareketTablosu}"];
}
