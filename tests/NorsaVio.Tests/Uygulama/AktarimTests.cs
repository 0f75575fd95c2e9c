/*
 * The spreadsheet import: headers suggest their fields, and each row becomes the message the card
 * or product service takes, or a row error; a CSV file is read with its delimiter and quotes.
 */
using System.Net.Http;
using System.Text;
using NorsaVio.Uygulama.Aktarim;
using NorsaVio.Uygulama.Senkron;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Tests.Uygulama;

public class AktarimTests
{
    /// <summary>
    /// Maps each header to the field KartAktarimi.Oneri suggests for it and keeps the column index;
    /// headers with an empty suggestion are dropped, and ToDictionary would throw if two headers
    /// suggested the same field.
    /// </summary>
    private static Dictionary<string, int> Esle(IReadOnlyList<string> basliklar, AktarimTuru tur) =>
        basliklar.Select((b, i) => (Alan: KartAktarimi.Oneri(b, tur), i))
            .Where(x => x.Alan.Length > 0).ToDictionary(x => x.Alan, x => x.i);

    [Fact]
    public void A_customer_sheet_row_becomes_a_card_import_row()
    {
        // Semicolon-separated sheet with a quoted name that contains the delimiter, an all-empty
        // row, and a second customer whose balance "abc" is not a number; "1.250,50" uses a
        // thousands dot and a decimal comma.
        var csv = "Cari Kodu;Ünvan;Vergi No;Cep Tel;Devir Bakiye\r\nm-001;\"Yıldız Market; Şube\";1234567890;0532 111 22 33;1.250,50\r\n;;;;\r\nm-002;Ay Ltd;;;abc\r\n";
        // The UTF-8 preamble is put in front of the bytes, so the automatic encoding mode is
        // exercised on a byte-order-marked file.
        var metin = CsvOkuyucu.Coz(Encoding.UTF8.GetPreamble().Concat(Encoding.UTF8.GetBytes(csv)).ToArray(), MetinKodlamasi.Otomatik);
        // The semicolon inside the quoted name must not tip the guess; the expected delimiter is
        // ';'.
        var ayrac = CsvOkuyucu.AyracTahmin(metin);
        Assert.Equal(';', ayrac);
        // Three rows remain: the header and the two customers, with the ";;;;" row gone and the
        // quoted name kept whole.
        var satirlar = CsvOkuyucu.Matris(metin, ayrac);
        Assert.Equal(3, satirlar.Count);                           // the empty row is dropped
        var e = Esle(satirlar[0], AktarimTuru.Musteri);
        // Sorting by column index lists the suggested fields in header order, one per header.
        Assert.Equal(["kod", "unvan", "vergiNo", "gsm", "devirBakiye"], e.OrderBy(x => x.Value).Select(x => x.Key));

        // Row number 2 is the first data row under the header; the balance "1.250,50" comes back
        // as the invariant "1250.50".
        var k = KartAktarimi.CariKuyrukSatiri(AktarimTuru.Musteri, 2, satirlar[1], e, "code")!;
        Assert.Equal((KuyrukSatiri.Bekliyor, "1250.50"), (k.Durum, k.Devir));
        // Girdi holds the serialized CustomerCardImportRow; the code "m-001" is expected
        // upper-cased as "M-001".
        var m = CustomerCardImportRow.Parser.ParseFrom(k.Girdi);
        Assert.Equal(("M-001", "Yıldız Market; Şube", "1234567890", "1250.50"), (m.Input.Code, m.Input.Name, m.Input.TaxNumber, m.OpeningBalance));
        // The "Cep Tel" column becomes the card's only phone entry.
        Assert.Equal("0532 111 22 33", Assert.Single(m.Input.Phones).Phone);

        // An unreadable balance makes the row an error with an empty Girdi, so nothing from it is
        // sent.
        var hatali = KartAktarimi.CariKuyrukSatiri(AktarimTuru.Musteri, 3, satirlar[2], e, "code")!;
        Assert.Equal((KuyrukSatiri.HataDurumu, 0), (hatali.Durum, hatali.Girdi.Length));
        Assert.Equal("devir tutarı geçersiz", hatali.Mesaj);
    }

    [Fact]
    public async Task A_product_row_takes_its_vat_department_and_prices()
    {
        string[] basliklar = ["Barkod", "Ürün Adı", "Satış Fiyatı", "KDV Oranı"];
        var e = Esle(basliklar, AktarimTuru.YeniUrun);
        KdvDepartmani[] kdv = [new("k1", 1, "KDV 10", "1", 10), new("k2", 2, "KDV 20", "2", 20)];

        // The price "120,50" is expected as "120.50", the VAT cell "20" picks department k2's
        // rate, and the 5 ends up as the category id.
        var k = (await KartAktarimi.UrunKuyrukSatiriAsync(2, ["8690000000012", "Çay", "120,50", "20"], e, "barcode", 5, 20, kdv, null))!;
        Assert.Equal(KuyrukSatiri.Bekliyor, k.Durum);
        var u = ProductImportRow.Parser.ParseFrom(k.Girdi).Input;
        Assert.Equal(("Çay", "120.50", 20d, 5L), (u.Name, u.SalePrice, u.VatRate, u.CategoryId));

        // VAT 8 matches neither department, yet the row is still queued, only carrying the
        // mismatch warning.
        var eslesmeyen = (await KartAktarimi.UrunKuyrukSatiriAsync(3, ["8690000000029", "Su", "5", "8"], e, "barcode", 5, 20, kdv, null))!;
        Assert.Equal((KuyrukSatiri.Bekliyor, KartAktarimi.KdvEslesmediUyarisi), (eslesmeyen.Durum, eslesmeyen.Uyari));
        // With "barcode" as the comparison field, a row without a barcode cannot be matched and
        // becomes an error.
        var barkodsuz = (await KartAktarimi.UrunKuyrukSatiriAsync(4, ["", "Şeker", "40", "10"], e, "barcode", 5, 20, kdv, null))!;
        Assert.Equal(KuyrukSatiri.HataDurumu, barkodsuz.Durum);
    }

    [Fact]
    public async Task A_run_cut_by_a_failed_packet_resumes_from_the_stored_queue()
    {
        var yol = Path.Combine(Path.GetTempPath(), $"norsavio-{Guid.NewGuid():N}.db");
        // 150 rows numbered 2 to 151, as sheet rows under a header would be.
        var kuyruk = Enumerable.Range(2, 150).Select(n => new KuyrukSatiri
        {
            Tip = "musteri", SatirNo = n, Ad = $"Cari {n}", Karsilastirma = "code", Girdi = [1, 2, 3],
        }).ToList();
        var paketler = 0;
        // Fake sender: the second packet it receives throws; otherwise every row whose number is a
        // multiple of 10 is reported "skipped" and the rest "created", indexed within the packet.
        Task<CardImportResponse> Gonder(IReadOnlyList<KuyrukSatiri> paket, string alan, CancellationToken _)
        {
            // paketler is never reset, so in the resumed run the counter is already past 2 and no
            // packet fails again.
            if (++paketler == 2) throw new HttpRequestException("bağlantı koptu");
            var y = new CardImportResponse();
            y.Results.AddRange(paket.Select((s, i) => new CardImportRowResult { Index = i, Outcome = s.SatirNo % 10 == 0 ? "skipped" : "created" }));
            return Task.FromResult(y);
        }

        using (var depo = new AktarimKuyrugu($"Data Source={yol}"))
        {
            depo.Yaz("t1", "musteri", kuyruk);
            var ilk = await AktarimKosumu.KosturAsync(kuyruk, Gonder, p => depo.Guncelle("t1", p));
            Assert.True(ilk.Kesildi);
            Assert.StartsWith(AktarimKosumu.PaketHatasi, ilk.Hata);
            // After the cut all 150 rows are stored and 50 are still counted as not done.
            Assert.Equal((150, 50), depo.Ozet("t1", "musteri"));
        }
        using (var depo = new AktarimKuyrugu($"Data Source={yol}"))   // after a restart
        {
            // A new store on the same file is the restart; Yukle brings back all 150 rows, not
            // only the 50 left.
            var kalan = depo.Yukle("t1", "musteri");
            Assert.Equal(150, kalan.Count);
            var son = await AktarimKosumu.KosturAsync(kalan, Gonder, p => depo.Guncelle("t1", p));
            Assert.False(son.Kesildi);
            Assert.Equal((150, 0), depo.Ozet("t1", "musteri"));
            // The totals cover the whole queue: among 2..151 the multiples of 10 are 10, 20, …,
            // 150, so 15 skipped and 150 − 15 = 135 created.
            Assert.Equal((135, 15, 0), (son.Eklenen, son.Atlanan, son.Hatali));
            // Rows are kept per key, so "t2" sees none of "t1"'s rows.
            Assert.Equal((0, 0), depo.Ozet("t2", "musteri"));
        }
    }

    [Fact]
    public void An_excel_sheet_is_read_as_rows_of_cell_texts()
    {
        // Builds an inline-string cell, so the sheet needs no shared-strings part.
        static string H(string r, string v) => $"<c r=\"{r}\" t=\"inlineStr\"><is><t>{v}</t></is></c>";
        // Row 2 mixes an inline string with a plain numeric value in B2.
        var sayfa = "<worksheet xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\"><sheetData>"
            + $"<row r=\"1\">{H("A1", "Ürün Adı")}{H("B1", "Satış Fiyatı")}</row>"
            + $"<row r=\"2\">{H("A2", "Çay")}<c r=\"B2\"><v>120.5</v></c></row>"
            + "</sheetData></worksheet>";
        using var ms = new MemoryStream();
        // leaveOpen keeps the MemoryStream usable after the archive is disposed, and disposing it
        // first is what writes the zip's central directory before ToArray.
        using (var zip = new System.IO.Compression.ZipArchive(ms, System.IO.Compression.ZipArchiveMode.Create, true))
        {
            void Yaz(string ad, string icerik)
            {
                using var w = new StreamWriter(zip.CreateEntry(ad).Open());
                w.Write(icerik);
            }
            // The smallest package that opens: content types, the root relationship to the
            // workbook, the workbook, its relationship to the sheet, and the sheet itself.
            Yaz("[Content_Types].xml", "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/><Override PartName=\"/xl/workbook.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml\"/><Override PartName=\"/xl/worksheets/sheet1.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/></Types>");
            Yaz("_rels/.rels", "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"r1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"xl/workbook.xml\"/></Relationships>");
            Yaz("xl/workbook.xml", "<workbook xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\" xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\"><sheets><sheet name=\"S1\" sheetId=\"1\" r:id=\"r1\"/></sheets></workbook>");
            Yaz("xl/_rels/workbook.xml.rels", "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"r1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet\" Target=\"worksheets/sheet1.xml\"/></Relationships>");
            Yaz("xl/worksheets/sheet1.xml", sayfa);
        }

        // The extension check ignores case.
        Assert.True(ExcelOkuyucu.ExcelMi("urunler.XLSX"));
        Assert.False(ExcelOkuyucu.ExcelMi("urunler.csv"));
        var satirlar = ExcelOkuyucu.Oku(ms.ToArray());
        // The numeric cell is returned as its text "120.5", not formatted.
        Assert.Equal([["Ürün Adı", "Satış Fiyatı"], ["Çay", "120.5"]], satirlar);
        // Bytes that are not a zip package are refused with InvalidDataException.
        Assert.Throws<InvalidDataException>(() => ExcelOkuyucu.Oku("düz metin"u8.ToArray()));
    }
}
