/*
 * Builds the customer-display state from the active basket and pushes it through Guncellendi
 * whenever the basket changes, the active basket is swapped or a sale finishes. A closing message
 * is held in _kapanis and shown only while the basket is empty. It is dropped once items return or
 * the basket is swapped. Dispose unhooks the basket and set handlers.
 */
namespace NorsaVio.Uygulama.Satis;

/// <summary>Müşteri ekranında gösterilecek tek satır.</summary>
public sealed record MusteriEkraniSatiri(string Ad, decimal Miktar, string Birim, decimal Tutar);

/// <summary>
/// Müşteri ekranına yayınlanacak durum. <see cref="Karsilama"/> = sepet boş ve özel
/// bir mesaj yoksa.
/// </summary>
public sealed record MusteriEkraniDurumu
{
    public IReadOnlyList<MusteriEkraniSatiri> Satirlar { get; init; } = [];
    public decimal Toplam { get; init; }
    public decimal Indirim { get; init; }
    public bool Iade { get; init; }

    /// <summary>Kapanış mesajı. Null = sepet.</summary>
    public string? Mesaj { get; init; }

    /// <summary>
    /// True only with no message and no lines, for example an empty basket after a swap.
    /// </summary>
    public bool Karsilama => Mesaj is null && Satirlar.Count == 0;
}

/// <summary>
/// Etkin sepeti müşteri ekranına yayınlar; satış tamamlandığında sepet boşken
/// kapanış mesajını gösterir.
/// </summary>
public sealed class MusteriEkraniYayini : IDisposable
{
    private SatisSepeti _sepet;
    private readonly SepetKumesi? _kume;
    private string? _kapanis;

    /// <param name="sepet">Yayınlanacak sepet.</param>
    public MusteriEkraniYayini(SatisSepeti sepet)
    {
        ArgumentNullException.ThrowIfNull(sepet);

        _sepet = sepet;
        _sepet.Degisti += SepetDegisti;
        Durum = Olustur();
    }

    /// <summary>
    /// Hooks the set's current Etkin basket through the other constructor, then also follows
    /// EtkinDegisti so later swaps retarget the display.
    /// </summary>
    public MusteriEkraniYayini(SepetKumesi kume) : this((kume ?? throw new ArgumentNullException(nameof(kume))).Etkin)
    {
        // kume != null zaten ctor'da zorlandı
        this._kume = kume;
        _kume.EtkinDegisti += EtkinDegisti;
    }

    private void EtkinDegisti(SatisSepeti eski, SatisSepeti yeni)
    {
        // Moves the handler to the new basket so the replaced one no longer drives the display.
        // The closing message belonged to the previous sale.
        _sepet.Degisti -= SepetDegisti;
        _sepet = yeni;
        _sepet.Degisti += SepetDegisti;
        _kapanis = null;

        Yayinla();
    }

    public MusteriEkraniDurumu Durum { get; private set; }

    /// <summary>Yeni durum üretildiğinde.</summary>
    public event Action<MusteriEkraniDurumu>? Guncellendi;

    /// <summary>Satış tamamlandığında kapanış mesajını ayarlar ve yayınlar.</summary>
    public void SatisTamamlandi(string? mesaj)
    {
        // Blank or whitespace text counts as no message, so an empty basket then shows the welcome
        // state.
        _kapanis = string.IsNullOrWhiteSpace(mesaj) ? null : mesaj;
        Yayinla();
    }

    public void Dispose()
    {
        _sepet.Degisti -= SepetDegisti;
        if (_kume is not null)
            _kume.EtkinDegisti -= EtkinDegisti;
    }

    private void SepetDegisti()
    {
        // sepete dönüldü — eski kapanış ekranı kalmasın
        if (!_sepet.Bos)
        {
            _kapanis = null;
        }

        Yayinla();
    }

    private void Yayinla()
    {
        Durum = Olustur();
        Guncellendi?.Invoke(Durum);
    }

    private MusteriEkraniDurumu Olustur()
    {
        // Called with items still in the basket, the message is kept and appears once the basket
        // empties.
        if (_kapanis is not null && _sepet.Bos)
        {
            return new MusteriEkraniDurumu { Mesaj = _kapanis };
        }

        return new MusteriEkraniDurumu
        {
            Satirlar = _sepet.Kalemler
                .Select(k => new MusteriEkraniSatiri(k.Ad, k.Miktar, k.Birim, k.Tutar))
                .ToList(),
            Toplam = _sepet.Toplam,
            Indirim = _sepet.ToplamIndirim,
            Iade = _sepet.Iade,
        };
    }
}
