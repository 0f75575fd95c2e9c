/*
 * Wraps one basket line as an observable object. Quantity and the discount fields are generated
 * observable properties whose changes also announce Brut, Indirim and Tutar. Those totals are
 * recomputed on every read by building a fresh SepetSatiri snapshot with Satir() and passing it to
 * SepetHesap. The price changes only through FiyatYaz, which raises the same notifications by
 * hand, while the campaign, VAT department and last-add time change without notifying.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace NorsaVio.Uygulama.Satis;

/// <summary>
/// Sepetin bir satırı: miktar, indirim veya fiyat değişince satırın tutarları yeniden bildirilir.
/// </summary>
public sealed partial class SepetKalemi : ObservableObject
{
    public SepetKalemi(SepetSatiri satir)
    {
        ArgumentNullException.ThrowIfNull(satir);
        Kimlik = satir.Kimlik;
        UrunId = satir.UrunId;
        Uid = satir.Uid;
        Kod = satir.Kod;
        Barkod = satir.Barkod;
        Ad = satir.Ad;
        Fiyat = satir.Fiyat;
        // Backing fields are assigned directly, so construction raises no PropertyChanged events.
        miktar = satir.Miktar;
        KdvOrani = satir.KdvOrani;
        KdvDepartmani = satir.KdvDepartmani;
        Birim = satir.Birim;
        indirimTip = satir.IndirimTip;
        indirimDeger = satir.IndirimDeger;
        indirimKaynak = satir.IndirimKaynak;
        KampanyaUid = satir.KampanyaUid;
        LotNo = satir.LotNo;
        Skt = satir.Skt;
        SeriNolar = satir.SeriNolar;
        personelUid = satir.PersonelUid;
        personelAd = satir.PersonelAd;
        KaynakSatirUid = satir.KaynakSatirUid;
        KaynakCariId = satir.KaynakCariId;
        FiyatKaynagi = satir.FiyatKaynagi;
    }

    public string Kimlik { get; }
    public long UrunId { get; }
    public string Uid { get; }
    public string Kod { get; }
    public string Barkod { get; }
    public string Ad { get; }
    public decimal Fiyat { get; private set; }
    public string FiyatKaynagi { get; private set; }
    public string KaynakSatirUid { get; }
    public long KaynakCariId { get; }
    public decimal KdvOrani { get; }
    public int? KdvDepartmani { get; internal set; }
    public string Birim { get; }
    public string KampanyaUid { get; private set; }
    public string LotNo { get; }
    public string Skt { get; }
    public IReadOnlyList<string> SeriNolar { get; }
    /// <summary>
    /// This value is not copied from the source line and not carried into Satir(), so it exists
    /// only on this object.
    /// </summary>
    public DateTimeOffset? SonEklemeAni { get; internal set; }

    public bool IndirimVar => IndirimTip != IndirimTip.Yok;

    /// <summary>
    /// The discount source and the staff fields have no dependent totals, so their changes notify
    /// only themselves.
    /// </summary>
    [ObservableProperty][NotifyPropertyChangedFor(nameof(Brut), nameof(Indirim), nameof(Tutar))]
    private decimal miktar;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(Indirim), nameof(Tutar), nameof(IndirimVar))]
    private IndirimTip indirimTip;

    [ObservableProperty][NotifyPropertyChangedFor(nameof(Indirim), nameof(Tutar))]
    private decimal indirimDeger;

    [ObservableProperty] private IndirimKaynak indirimKaynak;
    [ObservableProperty] private string personelUid;
    [ObservableProperty] private string personelAd;

    /// <summary>
    /// Nothing is cached, so each read allocates a new snapshot and always reflects the current
    /// quantity, discount and price.
    /// </summary>
    public decimal Brut => SepetHesap.SatirBrut(Satir());
    public decimal Indirim => SepetHesap.SatirIndirim(Satir());
    public decimal Tutar => SepetHesap.SatirTutar(Satir());

    /// <summary>
    /// SeriNolar is passed by reference, so every snapshot shares the same list instance.
    /// </summary>
    public SepetSatiri Satir() => new()
    {
        Kimlik = Kimlik,
        UrunId = UrunId,
        Uid = Uid,
        Kod = Kod,
        Barkod = Barkod,
        Ad = Ad,
        Fiyat = Fiyat,
        Miktar = Miktar,
        KdvOrani = KdvOrani,
        KdvDepartmani = KdvDepartmani,
        Birim = Birim,
        IndirimTip = IndirimTip,
        IndirimDeger = IndirimDeger,
        IndirimKaynak = IndirimKaynak,
        KampanyaUid = KampanyaUid,
        LotNo = LotNo,
        Skt = Skt,
        SeriNolar = SeriNolar,
        PersonelUid = PersonelUid,
        PersonelAd = PersonelAd,
        KaynakSatirUid = KaynakSatirUid,
        KaynakCariId = KaynakCariId,
        FiyatKaynagi = FiyatKaynagi,
    };

    /// <summary>
    /// Changes KampanyaUid without raising PropertyChanged.
    /// </summary>
    internal void KampanyaYaz(string uid) => KampanyaUid = uid;

    internal void FiyatYaz(decimal fiyat, string kaynak)
    {
        // The price source is updated even when the price is unchanged, and that update is never
        // announced. Only a real price change notifies Fiyat and the three totals: FiyatYaz(10,
        // "x") on a line already priced at 10 changes only FiyatKaynagi.
        FiyatKaynagi = kaynak;
        if (Fiyat == fiyat) return;
        Fiyat = fiyat;
        OnPropertyChanged(nameof(Fiyat));
        OnPropertyChanged(nameof(Brut));
        OnPropertyChanged(nameof(Indirim));
        OnPropertyChanged(nameof(Tutar));
    }
}
