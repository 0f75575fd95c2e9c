/*
 * Stores point-of-sale baskets as server-side draft documents over two gRPC clients that share one
 * channel, one for drafts and one for the document counter. Every call goes through Cagir with a
 * fresh 15-second deadline, so RpcException always surfaces as TicariHatasi. Girdi and Coz are the
 * two halves of one JSON layout kept in the document's Data field, and every state change is a
 * read through GetirAsync followed by a full rewrite through KaydetAsync. A basket moves between
 * the suspended and recalled statuses only by being saved whole again.
 */
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using NorsaVio.Uygulama.Satis;
using NorsaVio.Uygulama.Sunucu;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using ZalvoTro.Sozlesme.V1;
using TaslakIstemcisi = ZalvoTro.Sozlesme.V1.TaslakServisi.TaslakServisiClient;
using TanimRpc = ZalvoTro.Sozlesme.V1.TanimServisi.TanimServisiClient;

namespace NorsaVio.Uygulama.ArkaOfis
{
    public sealed class SunucuAski
    {
        /// <summary>Bekleyen askı durumu.</summary>
        public const string Bekleyen = "suspended";

        /// <summary>Bir kasada çağrılmış (açık) askı durumu.</summary>
        public const string Cagrilmis = "recalled";

        /// <summary>
        /// Sent as TransType on every list and save request, so only documents of this type are
        /// listed or written.
        /// </summary>
        public const int SatisTuru = 1021;
        /// <summary>
        /// CounterType passed when a new document number is consumed in AskiyaAlAsync.
        /// </summary>
        public const int SayacTuru = 21;

            /// <summary>
            /// Both clients wrap the same channel invoker from the constructor, so they share its
            /// connection and settings.
            /// </summary>
            private readonly TaslakIstemcisi _taslak;
            private readonly TanimRpc _tanim;

                public SunucuAski(TicariKanal kanal)
                {
                            // The null check runs before kanal is used on the next line, so a null
                            // channel fails with ArgumentNullException instead of
                            // NullReferenceException.
                            _taslak = new TaslakIstemcisi((kanal ?? throw new ArgumentNullException(nameof(kanal))).Invoker);
                                        _tanim = new TanimRpc(kanal.Invoker);
                }

                /// <summary>
                /// Evaluated separately for each call, so every request gets its own 15 seconds
                /// counted from when it starts, not from when the operation began.
                /// </summary>
                private static DateTime Sure() => DateTime.UtcNow.AddSeconds(15);

            /// <summary>
            /// Only RpcException is translated into TicariHatasi, which lets callers filter on its
            /// Kod such as NotFound; any other exception passes through unchanged.
            /// </summary>
            private static async Task<T> Cagir<T>(Func<Task<T>> cagri)
            {
                    try { return await cagri().ConfigureAwait(false); }
                            catch (RpcException hata) { throw TicariHatasi.Cevir(hata); }
            }

                /// <summary>
                /// Returns suspended and recalled baskets in one list, newest first, with recalled
                /// entries flagged as open.
                /// </summary>
                public async Task<IReadOnlyList<SunucuAskiOzeti>> ListeleAsync(CancellationToken ct = default)
                {
                            // Bekleyen ve çağrılmış ayrı çağrılarla alınır; özetler istemcide birleşir.
                                    var bekleyenCag = Cagir(async () =>
                                        await _taslak.ListeleAsync(new BasketListRequest { TransType = SatisTuru, Status = Bekleyen }, deadline: Sure(), cancellationToken: ct));
                                            // Both requests are started before either is awaited,
                                            // so the two list calls run concurrently.
                                            var acikCag = Cagir(async () =>
                                                await _taslak.ListeleAsync(new BasketListRequest { TransType = SatisTuru, Status = Cagrilmis }, deadline: Sure(), cancellationToken: ct));
                                                        // If either call fails, WhenAll rethrows and no
                                                        // partial list is returned; after it completes, both
                                                        // Result reads are already finished and do not
                                                        // block.
                                                        await Task.WhenAll(bekleyenCag, acikCag).ConfigureAwait(false);
                                                                    // Sorting happens after the concatenation, so
                                                                    // suspended and recalled baskets are interleaved by
                                                                    // time rather than grouped by status.
                                                                    return bekleyenCag.Result.Baskets.Select(b => Ozet(b, false))
                                                                                    .Concat(acikCag.Result.Baskets.Select(b => Ozet(b, true)))
                                                                                                    .OrderByDescending(a => a.Zaman).ToList();
                }

                    /// <summary>
                    /// The timestamp prefers UpdatedAt and falls back to CreatedAt; with neither
                    /// set it becomes DateTimeOffset.MinValue, which puts the basket at the end of
                    /// the descending list.
                    /// </summary>
                    private static SunucuAskiOzeti Ozet(Basket b, bool acik) =>
                            new(b.Uid, b.DocNum, b.Title, b.PartnerName, Para.Oku(b.TaxIncTotalAmount),
                                        (b.UpdatedAt ?? b.CreatedAt)?.ToDateTimeOffset() ?? DateTimeOffset.MinValue, acik);

            /// <summary>Askının tam içeriği. Belge bulunamazsa null döner.</summary>
            public async Task<SunucuAskiDetayi?> GetirAsync(string uid, CancellationToken ct = default)
            {
                        // Only NotFound becomes null; timeouts and other server errors still throw
                        // TicariHatasi to the caller.
                        Basket belge;
                                try
                                {
                                                belge = (await Cagir(async () =>
                                                                    await _taslak.GetirAsync(new BasketGetRequest { Uid = uid }, deadline: Sure(), cancellationToken: ct)).ConfigureAwait(false)).Basket;
                                }
                                        catch (TicariHatasi e) when (e.Kod == StatusCode.NotFound) { return null; }

                                                // A response without a Basket also gives null, and
                                                // so does a document whose Data Coz cannot read, so
                                                // callers cannot tell "missing" from "unreadable".
                                                return belge is null ? null : Coz(belge);
                                                }

                    /// <summary>Askı belgesinin Data kutusundan sepeti, müşteriyi ve ödeme niyetini çözer:
                        /// { cart, telefon, ad, musteri? (id+unvan), odemeNiyeti? }.
                            /// Sepet çözülemezse (boş/bozuk belge) null döner.</summary>
                            public static SunucuAskiDetayi? Coz(Basket b)
                            {
                                        // An empty or whitespace Data value is treated as an
                                        // unreadable basket rather than as an empty cart.
                                        ArgumentNullException.ThrowIfNull(b);
                                                if (string.IsNullOrWhiteSpace(b.Data)) return null;
                                                        try
                                                                {
                                                                                // Malformed JSON throws JsonException here and is
                                                                                // caught at the bottom, turning into null.
                                                                                using var belge = JsonDocument.Parse(b.Data);
                                                                                            var kok = belge.RootElement;
                                                                                                        // A missing field or a field of the wrong JSON type
                                                                                                        // reads as an empty string; for example, "telefon":
                                                                                                        // 5 gives "".
                                                                                                        string Metin(string ad) => kok.TryGetProperty(ad, out var e) && e.ValueKind == JsonValueKind.String ? e.GetString()! : "";
                                                                                                                    // The cart is the only required part; without it, or
                                                                                                                    // if WebSepetJson.Oku rejects it, the whole basket
                                                                                                                    // is discarded even when the other fields are valid.
                                                                                                                    if (!kok.TryGetProperty("cart", out var cart) || WebSepetJson.Oku(cart) is not { } sepet) return null;
                                                                                                                                AskiMusterisi? musteri = null;
                                                                                                                                            // The customer is kept only when musteri is an
                                                                                                                                            // object with an integer id, so the JSON null that
                                                                                                                                            // Girdi writes for no customer yields null here.
                                                                                                                                            if (kok.TryGetProperty("musteri", out var me) && me.ValueKind == JsonValueKind.Object
                                                                                                                                                            && me.TryGetProperty("id", out var id) && id.TryGetInt64(out var mid))
                                                                                                                                                                        {
                                                                                                                                                                                        // A customer with a valid id but no string unvan is
                                                                                                                                                                                        // kept with an empty name.
                                                                                                                                                                                        var unvan = me.TryGetProperty("unvan", out var u) && u.ValueKind == JsonValueKind.String ? u.GetString()! : "";
                                                                                                                                                                                                        musteri = new AskiMusterisi(mid, unvan);
                                                                                                                                                                                                                    }
                                                                                                                                                                                    // odemeNiyeti yoksa boş liste.
                                                                                                                                                                var niyet = new List<OdemeNiyeti>();
                                                                                                                                                                            // Each entry must be an object with a string tur and
                                                                                                                                                                            // a decimal tutar above zero; an entry with "tutar":
                                                                                                                                                                            // 0 or "tutar": "50" is silently skipped while the
                                                                                                                                                                            // rest are kept.
                                                                                                                                                                            if (kok.TryGetProperty("odemeNiyeti", out var dizi) && dizi.ValueKind == JsonValueKind.Array)
                                                                                                                                                                                            foreach (var e in dizi.EnumerateArray())
                                                                                                                                                                                                                if (e.ValueKind == JsonValueKind.Object
                                                                                                                                                                                                                                    && e.TryGetProperty("tur", out var no) && no.ValueKind == JsonValueKind.String
                                                                                                                                                                                                                                                        && e.TryGetProperty("tutar", out var nt) && nt.TryGetDecimal(out var tutar) && tutar > 0m)
                                                                                                                                                                                                                                                                            niyet.Add(new OdemeNiyeti(no.GetString()!, tutar));
                                                                                                                                                                                                // AcikMi is true only for the exact recalled status;
                                                                                                                                                                                                // any other status, including unknown ones, reads as
                                                                                                                                                                                                // not open.
                                                                                                                                                                                                return new SunucuAskiDetayi(b.Uid, b.DocNum, b.Title, sepet, musteri, Metin("telefon"), Metin("ad"), niyet, b.Status == Cagrilmis);
                                                                                                                                                }
                                                                catch (JsonException) { return null; }
                            }

                /// <summary>Askı belgesinin girdisini kurar — Data kutusu:
                    /// { cart (WebSepetJson formatı), musteri? {id,unvan}, telefon, ad, odemeNiyeti, kayitZamani }.</summary>
                    public static BasketInput Girdi(Sepet sepet, string? uid, string no, string baslik, AskiMusterisi? musteri,
                                string telefon, string ad, IReadOnlyList<OdemeNiyeti> niyet, string durum, DateTimeOffset an)
                    {
                                // Builds the complete create/update payload; the Data JSON written
                                // here must keep the field names and types that Coz reads back.
                                ArgumentNullException.ThrowIfNull(sepet);
                                        // A missing customer is written as JSON null rather than
                                        // left out, and payment intents are always written as an
                                        // array, empty if there are none.
                                        var veri = new JsonObject
                                                {
                                                                ["cart"] = WebSepetJson.Yaz(sepet, uid),
                                                                            ["musteri"] = musteri is null ? null : new JsonObject { ["id"] = musteri.Id, ["unvan"] = musteri.Unvan },
                                                                                        ["telefon"] = telefon,
                                                                                                    ["ad"] = ad,
                                                                                                                ["odemeNiyeti"] = new JsonArray(niyet.Select(n => (JsonNode)new JsonObject { ["tur"] = n.Tur, ["tutar"] = n.Tutar }).ToArray()),
                                                                                                                            ["kayitZamani"] = an.UtcDateTime.ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture),
                                                };

            // The basket total is rounded once from the unrounded sum, not summed from the rounded
            // line amounts, and that same value is sent as both the tax-inclusive total and the
            // document amount.
            var toplam = Para.Yaz(SepetHesap.Yuvarla(SepetHesap.Toplam(sepet)));
            // IssueDate uses the local calendar date while kayitZamani in Data is UTC. For
            // example, 2:30 UTC with a +03:00 local offset gives a local date on the same day at
            // 5:30, but 22:30 UTC moves IssueDate to the next local day, ahead of the UTC date in
            // kayitZamani.
            var girdi = new BasketInput
                        {
                                    TransType = SatisTuru,
                                                Status = durum,
                                                            DocNum = no,
                                                                        Title = baslik,
                                                                                    PartnerId = musteri?.Id ?? 0,
                                                                                                PartnerName = musteri?.Unvan ?? "",
                                                                                                            TaxNumber = "",
                                                                                                                        IssueDate = an.ToLocalTime().ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
                                                                                                                                    TaxIncTotalAmount = toplam,
                                                                                                                                                DocAmount = toplam,
                                                                                                                                                            Data = veri.ToJsonString(),
                        };

            // Line numbers start at 1 and follow the cart order, so three cart rows become LineNo
            // 1, 2 and 3.
            var sira = 0;
            // Each line amount is rounded on its own, so the rounded line amounts may not add up
            // exactly to the rounded document total.
            foreach (var s in sepet.Satirlar)
                        girdi.Lines.Add(new BasketLineInput
                                    {
                                                    LineNo = ++sira,
                                                                    Barcode = s.Barkod,
                                                                                    ProductName = s.Ad,
                                                                                                    Quantity = (double)s.Miktar,
                                                                                                                    Unit = s.Birim,
                                                                                                                                    Multiply = 1,
                                                                                                                                                    Price = Para.Yaz(s.Fiyat),
                                                                                                                                                                    CurCode = "TL",
                                                                                                                                                                                    Kdv = (int)s.KdvOrani,
                                                                                                                                                                                                    Amount = Para.Yaz(SepetHesap.Yuvarla(SepetHesap.SatirTutar(s))),
                                    });
                    // Nothing is sent here; the caller decides between create and update through
                    // KaydetAsync.
                    return girdi;
                }

            /// <summary>
            /// A null or empty uid creates a new document and any other value updates that uid, so
            /// passing an unknown uid reaches the server as an update instead of a create.
            /// </summary>
            private Task<BasketSaveResponse> KaydetAsync(string? uid, BasketInput girdi, CancellationToken ct) =>
                        Cagir(async () => string.IsNullOrEmpty(uid)
                                        ? await _taslak.OlusturAsync(new BasketCreateRequest { Input = girdi }, deadline: Sure(), cancellationToken: ct)
                                                    : await _taslak.GuncelleAsync(new BasketUpdateRequest { Uid = uid, Input = girdi }, deadline: Sure(), cancellationToken: ct));

                /// <summary>Sepeti askıya alır — yeni askı veya mevcut askının güncellenmesi; sayaç yalnızca no yoksa tüketilir.
                    /// Döner: (askı uid, no).</summary>
                    public async Task<(string Uid, string No)> AskiyaAlAsync(Sepet sepet, string? mevcutUid, string baslik,
                                AskiMusterisi? musteri, string telefon, string ad, DateTimeOffset an, CancellationToken ct = default)
                    {
                                // Saves the cart as a suspended basket and returns the server uid
                                // with its number; saving over an existing recalled basket also
                                // sets it back to suspended.
                                ArgumentNullException.ThrowIfNull(sepet);
                                        // No: güncellemede mevcut, yenide sayaçtan. Ödeme niyeti boş olarak askıya alınır.
                                                                                                var no = mevcutUid is { Length: > 0 } ? (await GetirAsync(mevcutUid, ct).ConfigureAwait(false))?.No ?? "" : "";
                                                                                                        // A counter value is consumed only when no number
                                                                                                        // was found, either for a new park or for an
                                                                                                        // existing uid whose document is missing or has an
                                                                                                        // empty number.
                                                                                                        if (no.Length == 0)
                                                                                                        {
                                                                                                                        // If the counter call fails, the basket is still
                                                                                                                        // parked, just without a number; only counter errors
                                                                                                                        // are absorbed here, while errors from saving still
                                                                                                                        // throw.
                                                                                                                        try { no = (await Cagir(async () => await _tanim.SayacTuketAsync(new CounterConsumeRequest { CounterType = SayacTuru }, deadline: Sure(), cancellationToken: ct)).ConfigureAwait(false)).Value; }
                                                                                                                                        catch (TicariHatasi) { no = ""; }
                                                                                                                                                    }
                                                                                                                                                                // Title fallback order is the trimmed title, then
                                                                                                                                                                // the customer name, then the trimmed name, then a
                                                                                                                                                                // number-based or time-based label. For example, a
                                                                                                                                                                // blank title, no customer, an empty name and no
                                                                                                                                                                // number at 14:05 local time give "Askı 14:05".
                                                                                                                                                                var hazBaslik = baslik.Trim();
                                                                                                                                                                            if (hazBaslik.Length == 0) hazBaslik = musteri?.Unvan ?? "";
                                                                                                                                                                                        if (hazBaslik.Length == 0) hazBaslik = ad.Trim();
                                                                                                                                                                                                    if (hazBaslik.Length == 0) hazBaslik = no.Length > 0 ? $"Askı {no}" : $"Askı {an.ToLocalTime():HH:mm}";

            // Payment intents are always stored empty on parking, so any intents from an earlier
            // recall are dropped.
            var kayit = await KaydetAsync(mevcutUid, Girdi(sepet, mevcutUid ?? "", no, hazBaslik, musteri, telefon, ad, System.Array.Empty<OdemeNiyeti>(), Bekleyen, an), ct).ConfigureAwait(false);

            // If the response carries no basket, the caller gets the uid it passed in, or an empty
            // string for a new park.
            return (kayit.Basket?.Uid ?? mevcutUid ?? "", no);
        }

            /// <summary>Askıyı çağrılmış işaretler ve askının tam içeriğini (sepet/müşteri) döner;
                /// geri dönüşü GeriBirakAsync'tir. Bulunamazsa null.</summary>
                public async Task<SunucuAskiDetayi?> CagirAsync(string uid, CancellationToken ct = default)
                        {
                                    // Returns the detail read before the status change, so its
                                    // AcikMi shows the state the basket had before this call.
                                    var detay = await GetirAsync(uid, ct).ConfigureAwait(false);
                                            if (detay is null) return null;
                                                    // No status check is made, so a basket that is
                                                    // already recalled is saved as recalled again;
                                                    // number, title, customer and payment intents are
                                                    // rewritten unchanged, with IssueDate and
                                                    // kayitZamani set to now.
                                                    await KaydetAsync(uid, Girdi(detay.Sepet, uid, detay.No, detay.Baslik, detay.Musteri, detay.Telefon, detay.Ad, detay.OdemeNiyeti, Cagrilmis, DateTimeOffset.Now), ct).ConfigureAwait(false);
                                                            return detay;
                        }

            /// <summary>Çağrılmış askıyı tekrar bekleyen durumuna döndürür. Belge yoksa ya da açık değilse sessizce çıkar.</summary>
            public async Task GeriBirakAsync(string uid, CancellationToken ct = default)
            {
                // Server errors from both the read and the save are swallowed, so the caller gets
                // no sign of whether the release happened.
                try
                {
                    // Only a basket that is currently recalled is written back; it keeps its
                    // payment intents, unlike AskiyaAlAsync and EkleAsync, which clear them.
                    var detay = await GetirAsync(uid, ct).ConfigureAwait(false);
                    if (detay is null || !detay.AcikMi) return;
                    await KaydetAsync(uid, Girdi(detay.Sepet, uid, detay.No, detay.Baslik, detay.Musteri, detay.Telefon, detay.Ad, detay.OdemeNiyeti, Bekleyen, DateTimeOffset.Now), ct).ConfigureAwait(false);
                }
                    catch (TicariHatasi) { }
        }

        /// <summary>Verilen sepetin satırlarını bekleyen askının satırlarının sonuna ekler ve askıyı kaydeder. Döner: askı no.</summary>
        public async Task<string> EkleAsync(string uid, Sepet sepet, CancellationToken ct = default)
        {
                    // Appends lines to a suspended basket and fails with ArgumentException if the
                    // basket is missing or open at a register.
                    ArgumentNullException.ThrowIfNull(sepet);
                            var detay = await GetirAsync(uid, ct).ConfigureAwait(false)
                                            ?? throw new ArgumentException("Askı kaydı bulunamadı.");
                                    // This check relies on the status read just before; no lock is
                                    // taken between this read and the save below.
                                    if (detay.AcikMi) throw new ArgumentException("Bu askı başka kasada açık — üzerine eklenemez.");

            // The with expression copies the record with Satirlar replaced by a new sequence, so
            // the fetched detail is not changed. Existing lines come first, so after saving the
            // new lines are numbered after them; for example, 3 existing lines and 2 added lines
            // become LineNo 1 to 5.
            var toplu = detay.Sepet with { Satirlar = [.. detay.Sepet.Satirlar, .. sepet.Satirlar] };
            // The merged basket is saved as suspended with its payment intents cleared and keeps
            // its original number and title.
            await KaydetAsync(uid, Girdi(toplu, uid, detay.No, detay.Baslik, detay.Musteri, detay.Telefon, detay.Ad, System.Array.Empty<OdemeNiyeti>(), Bekleyen, DateTimeOffset.Now), ct).ConfigureAwait(false);
            return detay.No;
        }

        /// <summary>No ile bekleyen/açık askının özetini arar. Bulunamazsa null.</summary>
        public async Task<SunucuAskiOzeti?> NoIleBulAsync(string no, CancellationToken ct = default)
        {
            // Matching is exact and case-sensitive against the trimmed input; an empty search
            // returns null without any server call.
            var aranan = no.Trim();
            // The search covers both suspended and recalled baskets through a full list call; if
            // two share a number, the newest one is returned.
            return aranan.Length == 0 ? null : (await ListeleAsync(ct).ConfigureAwait(false)).FirstOrDefault(a => a.No == aranan);
        }

            /// <summary>Askı kaydını siler; satisBelgeUid, askının dönüştüğü satış belgesi olarak iletilir.</summary>
                public Task SilAsync(string uid, string satisBelgeUid = "", CancellationToken ct = default) =>
                    Cagir(async () =>
                            await _taslak.SilAsync(new BasketDeleteRequest { Uid = uid, ConvertedDocUid = satisBelgeUid }, deadline: Sure(), cancellationToken: ct));
    }
}
