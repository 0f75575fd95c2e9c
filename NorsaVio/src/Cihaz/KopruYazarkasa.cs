/*
 * Adapts a fiscal cash register device to the register interface used by the point-of-sale side,
 * turning lira amounts into whole cents and device results into register results. SatisBaslat
 * stores the refund flag and any invoice details in fields. Items and payments are then added, and
 * SatisSonlandir or SatisIptal ends the receipt and clears that state. Every device result passes
 * through Cevir, which always logs failures and logs successes unless told to stay quiet.
 */
using System;
using NorsaVio.Cihaz.Abstractions;
using NorsaVio.Kopru;
using NorsaVio.Uygulama.Okc;

namespace NorsaVio.Cihaz
{
    /// <summary>
    /// IOkcDevice → IYazarkasa köprüsü.
    /// Uygulama katmanı proje bağımlılığı taşımasın; adımların sonucu
    /// köprü günlüğüne düşer.
    /// </summary>
    public sealed class KopruYazarkasa : IYazarkasa
    {
        private readonly IOkcDevice _cihaz;
        private readonly BridgeMonitor? _gunluk;
        private readonly Func<string> _sicil;

        public KopruYazarkasa(IOkcDevice cihaz, BridgeMonitor? gunluk = null, Func<string>? sicil = null)
        {
            ArgumentNullException.ThrowIfNull(cihaz);
            _cihaz = cihaz;
            _gunluk = gunluk;
            // With no provider given, SicilNo falls back to an empty string.
            _sicil = sicil ?? (() => "");
        }

        public string SicilNo => _sicil();

        /// <summary>
        /// Rounds half away from zero after scaling, so 12.345 gives 1234.5, which becomes 1235,
        /// and -0.005 becomes -1.
        /// </summary>
        public static long Kurus(decimal tl) => (long)decimal.Round(tl * 100m, MidpointRounding.AwayFromZero);

        public bool Bagli => _cihaz.Bagli;

        /// <summary>
        /// Shared between opening and closing a receipt; only SatisSonlandir and SatisIptal reset
        /// it.
        /// </summary>
        private bool _iade;
        private FaturaBilgisi? _fatura;

        public OkcSonuc SatisBaslat(bool iade, OkcFaturaBasligi? fatura = null)
        {
            _iade = iade;
            _fatura = fatura == null ? null : new FaturaBilgisi(
                fatura.EFatura ? FaturaTipi.EFatura : FaturaTipi.EArsiv,
                fatura.VknIle ? MusteriNoTipi.Vkn : MusteriNoTipi.Tckn,
                fatura.MusteriNo, fatura.FaturaNo);
            // A refund takes precedence: with iade true and invoice details given, the document is
            // IadeFisi, but _fatura is still kept and passed on at close.
            var belge = iade ? BelgeTipi.Iade
                     : fatura != null ? BelgeTipi.Faturali : BelgeTipi.Fis;
            return Cevir("satış başlat", _cihaz.SatisBaslat(belge));
        }

        public OkcSonuc KalemEkle(string ad, decimal miktar, decimal birimFiyat, int kdvBolumu, decimal indirim)
        {
            // Quiet mode keeps successful items out of the log; failed items are still logged. A
            // null name becomes an empty string.
            return Cevir("kalem", _cihaz.KalemEkle(new SatisKalemi(
                ad ?? "", miktar, Kurus(birimFiyat), kdvBolumu,
                Birim.Adet, 0, Kurus(indirim))), sessiz: true);
        }

        public OkcSonuc OdemeEkle(bool kart, decimal tutar)
        {
            // İadede ödeme eklenmez.
            if (_iade)
                return OkcSonuc.Basari;
            return Cevir("ödeme", _cihaz.OdemeEkle(kart ? OdemeTipi.KrediKarti : OdemeTipi.Nakit,
                Kurus(tutar), null));
        }

        public OkcSonuc SatisSonlandir(bool kart, bool iade)
        {
            // The iade argument only picks the log label here; the stored _iade is not consulted.
            var sonuc = Cevir(iade ? "iade fişi" : _fatura != null ? "fatura bilgi fişi" : "fiş",
                _cihaz.SatisSonlandir(new SatisSonu(
                    kart ? OdemeTipi.KrediKarti : OdemeTipi.Nakit, _fatura)));
            // Reset happens even when closing failed, so the next sale starts without leftover
            // refund or invoice state.
            _iade = false;
            _fatura = null;
            return sonuc;
        }

        public OkcSonuc SatisIptal()
        {
            _iade = false;
            _fatura = null;
            return Cevir("satış iptal", _cihaz.SatisIptal());
        }

        public OkcSonuc FisNotuEkle(string not)
        {
            // Only devices that also implement IOkcFisNotu can print notes; others get a logged
            // warning and an error result.
            if (_cihaz is IOkcFisNotu f)
                return Cevir("fiş notu", f.FisNotuEkle(not ?? ""));
            _gunluk?.Log("[Kasa] Yazarkasa fiş notunu desteklemiyor — fiş notsuz basılacak");
            return OkcSonuc.Hata("Bu yazarkasa fiş notunu desteklemiyor.");
        }

        public OkcFisBilgisi? SonFis()
        {
            var b = _cihaz.SonFisBilgisi();
            return b == null ? null : new OkcFisBilgisi(b.FisNo, b.ZNo);
        }

        private OkcSonuc Cevir(string adim, OkcResult r, bool sessiz = false)
        {
            // Başarılı adımlarda gürültüyü kes.
            // HATALI kasa etkileşimi ASLA sessiz geçmez.
            if (!r.Ok)
                _gunluk?.Log($"[Kasa] Yazarkasa {adim} BAŞARISIZ — {r.Message}");
            else if (!sessiz)
                _gunluk?.Log($"[Kasa] Yazarkasa {adim}");
            // A null device message is replaced by generic text, and the device error code is
            // carried along.
            return r.Ok ? OkcSonuc.Basari
                : OkcSonuc.Hata(r.Message ?? "Yazarkasa işlemi başarısız.", r.ErrorCode);
        }
    }
}
