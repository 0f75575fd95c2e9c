/*
 * Keeps one IOkcDevice object fixed for the rest of the program while the real register behind it
 * can be replaced at any time. Every member forwards to the current inner device. The wrapper
 * re-raises that device's state events, so subscribers attach once and survive swaps. Degistir
 * installs a new device, retires the old one and announces the new state.
 */
using System;
using System.Collections.Generic;
using NorsaVio.Cihaz.Abstractions;

namespace NorsaVio.Kopru;

/// <summary>
/// İçerdeki yazarkasa değiştirilebilir, nesne ise daima aynı kalan tutucu. Tüm çağrılar ve
/// durum bildirimleri o an takılı olan cihaza aktarılır.
/// </summary>
public sealed class OkcYuvasi : IOkcDevice
{
    private readonly object _kilit = new();
    /// <summary>
    /// The current inner device. Its DurumDegisti event is always subscribed to Aktar while it is
    /// installed.
    /// </summary>
    private IOkcDevice _ic;

    public OkcYuvasi(IOkcDevice ilk)
    {
        _ic = ilk;
        _ic.DurumDegisti += Aktar;
    }

    public IOkcDevice Ic => _ic;

    /// <summary>Tutucuysa içindeki cihazı, değilse verilen cihazı döner.</summary>
    public static IOkcDevice Coz(IOkcDevice d) => d is OkcYuvasi y ? y.Ic : d;

    /// <summary>
    /// True while the empty placeholder is installed.
    /// </summary>
    public bool Bos => _ic is BosOkcDevice;

    /// <summary>Yeniyi takar, eskiyi kapatıp atar ve yeni durumu bildirir.</summary>
    public void Degistir(IOkcDevice yeni)
    {
        IOkcDevice eski;

        // The event handler moves with the reference inside the lock, so swaps running at the same
        // time cannot leave two devices subscribed or none.
        lock (_kilit)
        {
            eski = _ic;
            eski.DurumDegisti -= Aktar;
            _ic = yeni;
            _ic.DurumDegisti += Aktar;
        }

        // The old device is closed outside the lock, so a slow shutdown does not hold up the swap.
        // Any exception it throws is ignored, and the new device stays in place.
        try
        {
            try
            {
                eski.Kapat();
            }
            finally
            {
                eski.Dispose();
            }
        }
        catch
        {
        }

        // The new device's state is announced right away, because it may already differ from the
        // last state the old device reported.
        DurumDegisti?.Invoke(_ic.Durum);
    }

    /// <summary>
    /// Re-raises events from the inner device as the wrapper's own event.
    /// </summary>
    private void Aktar(OkcDurum d) => DurumDegisti?.Invoke(d);

    public string Marka => _ic.Marka;
    public OkcYetenek Yetenekler => _ic.Yetenekler;
    public IReadOnlySet<OdemeTipi> DesteklenenOdemeTipleri => _ic.DesteklenenOdemeTipleri;
    public IReadOnlySet<BelgeTipi> DesteklenenBelgeTipleri => _ic.DesteklenenBelgeTipleri;
    public OkcResult Baglan(OkcBaglantiParam p) => _ic.Baglan(p);
    public void Kapat() => _ic.Kapat();
    public bool Bagli => _ic.Bagli;
    public OkcDurum Durum => _ic.Durum;
    public event Action<OkcDurum>? DurumDegisti;

    // Satış yaşam döngüsü.
    public OkcResult SatisBaslat(BelgeTipi belge) => _ic.SatisBaslat(belge);
    public OkcResult KalemEkle(SatisKalemi kalem) => _ic.KalemEkle(kalem);
    public OkcResult OdemeEkle(OdemeTipi tip, long kurus, YemekKartiSaglayici? saglayici = null) => _ic.OdemeEkle(tip, kurus, saglayici);
    public OkcResult SatisSonlandir(SatisSonu sonu) => _ic.SatisSonlandir(sonu);
    public OkcResult SatisIptal() => _ic.SatisIptal();
    public FisBilgisi? SonFisBilgisi() => _ic.SonFisBilgisi();
    public SatisToplami? AktifSatisToplami() => _ic.AktifSatisToplami();
    public bool KagitVarMi() => _ic.KagitVarMi();
    public void Dispose() => _ic.Dispose();
}
