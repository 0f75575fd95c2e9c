/*
 * Refreshes local snapshot tables by running a fixed sequence of steps. Each step fetches a full
 * list through IAnlikGoruntuKaynagi, turns each row into a key and JSON pair, hashes the sorted
 * pairs and writes to YerelDepo only when the stored hash differs. Quick keys run first, and the
 * set they return is kept so that its embedded products can be merged into the product step. Once
 * a step fails with an error that AgHatasi.Mi accepts, every later step is skipped. Other errors
 * are logged and recorded, and the remaining steps still run.
 */
using NorsaVio.Uygulama.Depo;

using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace NorsaVio.Uygulama.Senkron
{
    /// <summary>
    /// Sunucudan çekilen tam listeleri (ürün, müşteri, hızlı tuş vb.) yerel depoya yazar.
    /// Her tablonun içerik özeti (SHA-256) saklanır; özet değişmediyse yazma atlanır.
    /// </summary>
    public sealed class AnlikGoruntuSenkronu
    {
        /// <summary>
        /// These names are the table keys for the store's snapshot version records. TabloHizliTus
        /// also labels the combined quick-key step in the summary.
        /// </summary>
        public const string TabloUrun          = "urun";
        public const string TabloMusteri       = "musteri";
        public const string TabloHizliTus      = "hizli_tus";
        public const string TabloHizliTusKategori = "hizli_tus_kategori";
        public const string TabloHizliTusPalet    = "hizli_tus_palet";
        public const string TabloKategori      = "kategori";
        public const string TabloKdv           = "kdv";
        public const string TabloHesap         = "hesap";
        public const string TabloMagazaAyar    = "magaza_ayar";
        public const string TabloDoviz         = "doviz";
        public const string TabloBirim         = "birim";
        public const string TabloKdvOkc        = "kdv_okc";

        /// <summary>
        /// The value is written on every quick-key run, whether or not any hash changed.
        /// </summary>
        public const string AyarVarsayilanPalet = "VarsayilanPaletId";

        /// Tek satırlık kümelerin anahtarı.
        public const string TekAnahtar = "-";

        /// <summary>
        /// Settings key that holds the hash of the last written barcode index, which UrunleriYaz
        /// compares against.
        /// </summary>
        public const string BarkodIndeksiSurumu = "anlik.barkodIndeksi.surum";

        /// <summary>
        /// Every row's JSON comes from these options. Changing them changes every hash, so the next
        /// run rewrites all tables.
        /// </summary>
        internal static readonly JsonSerializerOptions Json = new()
        {
            PropertyNamingPolicy       = JsonNamingPolicy.CamelCase,
            PropertyNameCaseInsensitive = true,
            DefaultIgnoreCondition     = System.Text.Json.Serialization.JsonIgnoreCondition.Never,
        };

        private readonly YerelDepo _depo;
        private readonly IAnlikGoruntuKaynagi _kaynak;

        public AnlikGoruntuSenkronu(YerelDepo depo, IAnlikGoruntuKaynagi kaynak)
        {
            _depo  = depo   ?? throw new System.ArgumentNullException(nameof(depo));
            _kaynak = kaynak ?? throw new System.ArgumentNullException(nameof(kaynak));
        }

        /// <summary>Sunucudan tüm tam çekimleri alır; değişen içeriği yerele yazar.</summary>
        public async System.Threading.Tasks.Task<TazelemeOzeti> TazeleAsync(
            System.Threading.CancellationToken iptal = default)
        {
            // The closure below fills these lists, and the returned summary receives these same
            // list instances.
            var tazelenen  = new List<string>();
            var degismeyen = new List<string>();
            var hatalar    = new List<(string, string)>();
            var agKoptu    = false;
            HizliTusKumesi? kume = null;

            async System.Threading.Tasks.Task Adim(string tablo,
                System.Func<System.Threading.CancellationToken, System.Threading.Tasks.Task<bool>> is_)
            {
                // A network failure in an earlier step leaves the remaining tables out of all
                // three lists.
                if (agKoptu) return;
                iptal.ThrowIfCancellationRequested();
                try
                {
                    if (await is_(iptal).ConfigureAwait(false)) tazelenen.Add(tablo);
                    else degismeyen.Add(tablo);
                }
                catch (System.OperationCanceledException) when (iptal.IsCancellationRequested)
                {
                    // This rethrows only when the caller's token is cancelled. Any other
                    // OperationCanceledException falls through to the filters below.
                    throw;   // beklenen
                }
                catch (System.Exception ex) when (NorsaVio.Uygulama.Sunucu.AgHatasi.Mi(ex))
                {
                    // Setting this flag makes every later Adim return immediately.
                    agKoptu = true;
                    hatalar.Add((tablo, ex.Message));
                }
                catch (System.Exception ex) when (ex is not System.OutOfMemoryException)
                {
                    // This catch records the error and lets the run continue. OutOfMemoryException
                    // is excluded and propagates.
                    HataKaydi.Yakala(ex);
                    hatalar.Add((tablo, ex.Message));
                }
            }

            // Hızlı tuşlar tek istek, üç tablo
            await Adim(TabloHizliTus, async ct =>
            {
                // kume is assigned before the writes. If a write then fails, the product step
                // still merges the embedded products.
                kume = await _kaynak.HizliTuslarAsync(ct).ConfigureAwait(false);
                // All three writes run because each result is stored before they are combined. The
                // step counts as refreshed if any table changed, but only TabloHizliTus is
                // recorded in the summary.
                bool kategoriDegisti = Yaz(TabloHizliTusKategori, kume.Kategoriler.Select(x => (x.Uid, (object)x)));
                bool tusDegisti = Yaz(TabloHizliTus,         kume.Tuslar.Select(x => (x.Uid, (object)x)));
                bool paletDegisti = Yaz(TabloHizliTusPalet,    kume.Paletler.Select(x => (x.Uid, (object)x)));
                _depo.AyarYaz(AyarVarsayilanPalet, kume.VarsayilanPaletId.ToString(System.Globalization.CultureInfo.InvariantCulture));
                return kategoriDegisti | tusDegisti | paletDegisti;
            }).ConfigureAwait(false);

            // Ürünler — hızlı tuş kümesindeki gömülü ürünler de eklenir
            await Adim(TabloUrun, async ct =>
            {
                // The list is materialised so that embedded products can be appended to it.
                var urunler = (await _kaynak.UrunlerAsync(ct).ConfigureAwait(false)).ToList();
                // If the quick-key step failed before kume was set, products are written without
                // the embedded ones, which changes the product hash.
                if (kume != null)
                {
                    // HashSet.Add returns false for a Uid it has already seen. For example, a
                    // server list of A,B with embedded B,C,C yields A,B,C.
                    var anahtar = urunler.Select(u => u.Uid).ToHashSet(System.StringComparer.Ordinal);
                    urunler.AddRange(kume.GomuluUrunler.Where(u => anahtar.Add(u.Uid)));
                }
                return UrunleriYaz(urunler);
            }).ConfigureAwait(false);

            await Adim(TabloMusteri, async ct =>
                Yaz(TabloMusteri, (await _kaynak.MusterilerAsync(ct).ConfigureAwait(false))
                    .Select(m => (m.Uid, (object)m)))).ConfigureAwait(false);

            await Adim(TabloKategori, async ct => Yaz(TabloKategori,
                (await _kaynak.KategorilerAsync(ct).ConfigureAwait(false)).Select(k => (k.Uid, (object)k)))).ConfigureAwait(false);
            await Adim(TabloKdv,      async ct => Yaz(TabloKdv,
                (await _kaynak.KdvDepartmanlariAsync(ct).ConfigureAwait(false)).Select(k => (k.Uid, (object)k)))).ConfigureAwait(false);
            await Adim(TabloHesap,   async ct => Yaz(TabloHesap,
                (await _kaynak.HesaplarAsync(ct).ConfigureAwait(false)).Select(h => (h.Uid, (object)h)))).ConfigureAwait(false);
            // Store settings are a single object, stored as one row under TekAnahtar.
            await Adim(TabloMagazaAyar,  async ct => Yaz(TabloMagazaAyar,
                new[] { (TekAnahtar, (object)(await _kaynak.MagazaAyarlariAsync(ct).ConfigureAwait(false))) })).ConfigureAwait(false);
            // Currencies are keyed by KurKodu formatted with the invariant culture.
            await Adim(TabloDoviz,   async ct => Yaz(TabloDoviz,
                (await _kaynak.DovizlerAsync(ct).ConfigureAwait(false)).Select(d => (d.KurKodu.ToString(CultureInfo.InvariantCulture), (object)d)))).ConfigureAwait(false);
            // Units arrive as bare names, so each one is keyed by its position, zero-padded to
            // four digits so that ordinal order matches list order. For example, index 7 becomes
            // "0007" and index 12 becomes "0012".
            await Adim(TabloBirim,   async ct => Yaz(TabloBirim,
                (await _kaynak.BirimlerAsync(ct).ConfigureAwait(false))
                    .Select((ad, i) => (i.ToString("D4", CultureInfo.InvariantCulture), (object)new BirimOzeti(i, ad))))).ConfigureAwait(false);
            await Adim(TabloKdvOkc,  async ct => Yaz(TabloKdvOkc,
                (await _kaynak.KdvOkcEslemeleriAsync(ct).ConfigureAwait(false)).Select(e => (e.Uid, (object)e)))).ConfigureAwait(false);

            return new TazelemeOzeti(tazelenen, degismeyen, hatalar, agKoptu);
        }

        /// <summary>
        /// Ürünleri yazar; barkod dizini ürünler değiştiyse ya da dizin özeti farklıysa yeniden yazılır.
        /// </summary>
        private bool UrunleriYaz(IReadOnlyList<UrunOzeti> urunler)
        {
            // The step's result depends only on the product rows. The barcode index never affects
            // it.
            var urunlerDegisti = Yaz(TabloUrun, urunler.Select(u => (u.Uid, (object)u)));

            // Sorting by barcode and then Uid makes the index hash independent of the order in
            // which the server sent the products.
            var indeks = urunler
                .Where(u => u.Barkod.Trim().Length > 0)
                .Select(u => (Barkod: u.Barkod.Trim(), u.Uid))
                .OrderBy(b => b.Barkod, System.StringComparer.Ordinal)
                .ThenBy(b => b.Uid, System.StringComparer.Ordinal)
                .ToList();
            var indeksOzet = Ozet(indeks.Select(b => new KeyValuePair<string, string>(b.Barkod, b.Uid)));

            // The index is rewritten when the products changed, or when the saved index hash
            // differs from the new one.
            if (urunlerDegisti || _depo.AyarOku(BarkodIndeksiSurumu) != indeksOzet)
            {
                // The index is written before its hash is saved. If the write fails, the old hash
                // remains, so the next run retries even though the product hash already matches.
                _depo.BarkodIndeksiYaz(indeks);
                _depo.AyarYaz(BarkodIndeksiSurumu, indeksOzet);
            }
            return urunlerDegisti;
        }

        /// <summary>
        /// Satırları JSON'a çevirip anahtara göre sıralar; özet kayıtlıdan farklıysa tabloyu yazar.
        /// </summary>
        private bool Yaz(string tablo,
            System.Collections.Generic.IEnumerable<(string Uid, object? Nesne)> satirlar)
        {
            // Each row is serialized with its runtime type. A null Nesne throws here, and Adim
            // records that as a step error. Rows with duplicate keys are both kept, and the stable
            // sort preserves their order.
            var eşleme = satirlar
                .Select(s => new KeyValuePair<string, string>(s.Uid,
                    JsonSerializer.Serialize(s.Nesne!, s.Nesne!.GetType(), Json)))
                .OrderBy(s => s.Key, System.StringComparer.Ordinal)
                .ToList();
            var özet = Ozet(eşleme);

            // When the store has no version record for the table, the comparison is with null, so
            // the table is written.
            if (_depo.AnlikGoruntuSurumu(tablo)?.GuncellemeAnahtari == özet) return false;

            _depo.AnlikGoruntuYaz(tablo, özet, eşleme);
            return true;
        }

        /// <summary>SHA-256'ın ilk 16 heks karakteri.</summary>
        private static string Ozet(
            System.Collections.Generic.IEnumerable<KeyValuePair<string, string>> satirlar)
        {
            // The result depends on order, so callers sort first. Empty input yields the hash of
            // no data.
            using var karma = IncrementalHash.CreateHash(HashAlgorithmName.SHA256);
            foreach (var (anahtar, niteldektaş) in satirlar)
            {
                karma.AppendData(Encoding.UTF8.GetBytes(anahtar));
                // The zero and newline separators keep ("ab","c") and ("a","bc") from hashing
                // alike.
                karma.AppendData([0]);
                karma.AppendData(Encoding.UTF8.GetBytes(niteldektaş));
                karma.AppendData([10]);
            }
            // Only the first 16 uppercase hex characters (64 bits) are kept.
            return System.Convert.ToHexString(karma.GetHashAndReset())[..16];
        }
    }
}
