/*
 * Runs a batch card import over a queue of rows and gathers the outcome. KosturAsync reports rows
 * that are already settled, then sends the pending ones through the caller's send delegate in
 * packets of up to 100. It writes each row's result back onto the row itself and adds it to the
 * report. A stop request or a packet failure halts the run and leaves the unsent rows pending, so
 * the same queue can be run again to resume. KosumSonucu derives the summary counts from the
 * report, and SonucSatirlari turns it into result lines.
 */
using Grpc.Core;
using NorsaVio.Uygulama.Sunucu;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Uygulama.Aktarim;

/// <summary>Tek bir işlenmiş satırın sonucu (ön-izleme / rapor tablosu için).</summary>
public sealed record RaporSatiri(int SatirNo, string Ad, string Durum, string Mesaj)
{
    /// <summary>Satır eklendi ama bir uyarıyla — rapor tablosunda sarı vurgulanır.</summary>
    public bool UyariMi => Durum == "eklendi" && Mesaj.Length > 0;
}

/// <summary>Bir koşumun özeti — eklendi/atlandı/hatalı sayıları ve rapor satırları.</summary>
public sealed record KosumSonucu(
    IReadOnlyList<RaporSatiri> Rapor,
    bool Kesildi,
    string Hata,
    int Toplam,
    int Bekleyen)
{
    /// <summary>
    /// Counts come from the Durum strings in the report; Uyarili is a subset of Eklenen, not a
    /// separate category.
    /// </summary>
    public int Eklenen => Rapor.Count(r => r.Durum == "eklendi");
    public int Atlanan => Rapor.Count(r => r.Durum == "atlandi");
    public int Hatali => Rapor.Count(r => r.Durum == "hata");
    public int Uyarili => Rapor.Count(r => r.UyariMi);

    /// <summary>Rapor tablosunda gösterilen satırlar — atlananlar sayı olarak özette.</summary>
    public IReadOnlyList<RaporSatiri> Bildirimler =>
        Rapor.Where(r => r.Mesaj.Length > 0 && r.Durum != "atlandi").ToList();

    /// <summary>Hatalı satırların, panoya kopyalanacak tablo biçimi.</summary>
    public string HataMetni() => string.Join('\n',
        Rapor.Where(r => r.Durum == "hata").Select(r => $"Satır {r.SatirNo}\t{r.Ad}\t{r.Mesaj}"));
}

/// <summary>
/// Cari/Ürün aktarım KOŞUMU — ön-izleme ve aktar aynı toplu uç üzerinden aynı işlemi
/// yaptığı için döngü tek yerde toplanmıştır. Bekleyen satırlar paketler hâlinde gönderilir,
/// her satırın sonucu satırın kendisine ve rapora yazılır.
/// </summary>
public static class AktarimKosumu
{
    /// <summary>
    /// The exception message is appended to this text to form KosumSonucu.Hata.
    /// </summary>
    public const string PaketHatasi = "Paket gönderilemedi — kuyruk korundu, \"Devam Et\" ile sürdürebilirsiniz. ";

    /// <summary>
    /// The queue is not copied: rows are mutated in place, so the caller sees each row's new state
    /// after every packet.
    /// </summary>
    public static async Task<KosumSonucu> KosturAsync(
        IReadOnlyList<KuyrukSatiri> kuyruk,
        Func<IReadOnlyList<KuyrukSatiri>, string, CancellationToken, Task<CardImportResponse>> gonder,
        Action<IReadOnlyList<KuyrukSatiri>>? aynala = null,
        Func<bool>? durdur = null,
        IProgress<(int Islenen, int Toplam)>? ilerleme = null,
        CancellationToken iptal = default)
    {
        ArgumentNullException.ThrowIfNull(kuyruk);
        ArgumentNullException.ThrowIfNull(gonder);

        // All rows are assumed to share the first row's comparison field; an empty queue falls
        // back to "code".
        var alan = kuyruk.Count > 0 ? kuyruk[0].Karsilastirma : "code";
        var alanEtiketi = KartAktarimi.MevcutEtiketi(alan);

        // Rows settled in an earlier run go straight into the report, so a resumed run's report
        // covers the whole queue.
        var rapor = kuyruk.Where(s => s.Durum != KuyrukSatiri.Bekliyor).Select(Rapor).ToList();
        var bekleyenler = kuyruk.Where(s => s.Durum == KuyrukSatiri.Bekliyor).ToList();

        // Progress starts at the already settled count, e.g. a queue of 250 with 120 settled first
        // reports (120, 250).
        int islenen = kuyruk.Count - bekleyenler.Count;
        ilerleme?.Report((islenen, kuyruk.Count));

        bool kesildi = false;
        string hata = "";

        // En fazla 100'lük tur.
        for (int i = 0; i < bekleyenler.Count; i += 100)
        {
            // The stop request is checked only between packets, so a packet already sent always
            // completes.
            if (durdur?.Invoke() == true)
            {
                kesildi = true;
                break;
            }

            // For example, 230 pending rows go out as packets of 100, 100 and 30.
            var paket = bekleyenler.Skip(i).Take(100).ToList();

            CardImportResponse cevap;
            try
            {
                cevap = await gonder(paket, alan, iptal);
            }
            catch (Exception paketHatasi) when (paketHatasi is TicariHatasi or HttpRequestException or IOException
                or InvalidOperationException or RpcException)
            {
                // Rows of the failed packet are left untouched in the pending state, so resuming
                // resends them.
                HataKaydi.Yakala(paketHatasi, "KosturAsync");

                // Ağ/paket hatasında tek tek koşma yok — kuyruk beklemede kalır,
                // "Devam Et" rebuild'iyle hazır satırlardan sürdürür.
                hata = PaketHatasi + paketHatasi.Message;
                kesildi = true;
                break;
            }

            // Result indexes are positions within this packet; if an index repeats, its last
            // result wins.
            var sonuclar = cevap.Results.GroupBy(r => r.Index)
                .ToDictionary(g => g.Key, g => g.Last());

            for (int j = 0; j < paket.Count; j++)
            {
                var satir = paket[j];
                // A missing result leaves sonuc null, which falls through to the error branch with
                // the fixed message.
                sonuclar.TryGetValue(j, out var sonuc);

                if (sonuc?.Outcome == "created" || sonuc?.Outcome == "updated")
                {
                    satir.Durum = "eklendi";
                    // A non-empty warning here makes the report row count as UyariMi.
                    satir.Mesaj = satir.Uyari; // uyarı varsa rapor satırında görünsün
                }
                else if (sonuc?.Outcome == "skipped")
                {
                    // Olağan durum — rapor satırı bildirim göstermez, atlanan sayısı özette.
                    satir.Durum = "atlandi";
                    satir.Mesaj = alanEtiketi + " mevcut";
                }
                else
                {
                    satir.Durum = "hata";
                    satir.Mesaj = string.IsNullOrEmpty(sonuc?.Error) ? "sunucu satır sonucu dönmedi" : sonuc.Error;
                }
                rapor.Add(Rapor(satir));
            }

            // The callback gets the packet only after all its rows are updated, so it sees final
            // states.
            aynala?.Invoke(paket);

            islenen += paket.Count;
            ilerleme?.Report((islenen, kuyruk.Count));
        }

        // Gerçekten kalmış olan — işlenen satırlar artık "bekliyor" değil.
        int bekleyen = bekleyenler.Count(s => s.Durum == KuyrukSatiri.Bekliyor);

        // Sorting by row number merges the earlier settled rows with the new ones in queue order.
        return new KosumSonucu(rapor.OrderBy(r => r.SatirNo).ToList(), kesildi && bekleyen > 0, hata, kuyruk.Count, bekleyen);
    }

    /// <summary>
    /// Copies the row's current state, so later changes to the row do not alter the report.
    /// </summary>
    private static RaporSatiri Rapor(KuyrukSatiri s) => new(s.SatirNo, s.Ad, s.Durum, s.Mesaj);

    /// <summary>
    /// Sonucun satır biçimine çevrimi: eklendiyse created/updated ve uyarı satırı,
    /// atlandıysa skipped, kalanı error — başlık satırı yok.
    /// </summary>
    public static IReadOnlyList<AktarimSatirSonucu> SonucSatirlari(KosumSonucu sonuc, bool guncelleme)
    {
        // The guncelleme flag alone picks created or updated for added rows, whatever the server's
        // outcome was.
        ArgumentNullException.ThrowIfNull(sonuc);

        var satirlar = new List<AktarimSatirSonucu>();
        foreach (var r in sonuc.Rapor)
        {
            switch (r.Durum)
            {
                case "eklendi":
                    satirlar.Add(new AktarimSatirSonucu(r.SatirNo, guncelleme ? "updated" : "created", "", r.Ad));
                    // The warning becomes a second line with the same row number.
                    if (r.Mesaj.Length > 0) satirlar.Add(new AktarimSatirSonucu(r.SatirNo, "warning", r.Mesaj, r.Ad));
                    break;
                case "atlandi":
                    satirlar.Add(new AktarimSatirSonucu(r.SatirNo, "skipped", r.Mesaj, r.Ad));
                    break;
                // Any status other than added or skipped, including pending, is written out as an
                // error.
                default:
                    satirlar.Add(new AktarimSatirSonucu(r.SatirNo, "error", r.Mesaj, r.Ad));
                    break;
            }
        }
        return satirlar;
    }
}
