/*
 * The view's entry point for the payment dialog. InitializeComponent runs the code-built view
 * (Doldur) and then reads every named control back from the window's name scope into the fields
 * the rest of the dialog uses. ErtelenmisParcalar hands Doldur its deferred pieces: the three green
 * brushes of the complete button (normal, hover, pressed) and the window template. Amount edits
 * and new rows keep the totals and the settings button in step.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Localization;
using BilesenSeti.Theme;
using NorsaVio.Uygulama.Satis;

namespace NorsaVio.Satis;

public partial class TahsilatDialog : TbDialogWindow
{
    internal TextBlock BaslikText = null!;
    internal Button AyarDugmesi = null!;
    internal TextBlock ToplamEtiket = null!;
    internal TextBlock ToplamText = null!;
    internal TextBlock DovizToplamText = null!;
    internal Border MusteriKarti = null!;
    internal TextBlock MusteriUnvan = null!;
    internal TextBlock MusteriKod = null!;
    internal TextBlock OncekiBakiyeText = null!;
    internal Button MusteriDegistir = null!;
    internal Button NakitEkle = null!;
    internal Button KartEkle = null!;
    internal Button HavaleEkle = null!;
    internal StackPanel SatirPaneli = null!;
    internal TextBlock OdenenEtiket = null!;
    internal TextBlock OdenenText = null!;
    internal TextBlock KalanEtiket = null!;
    internal TextBlock KalanText = null!;
    internal Button FisBilgileriBasligi = null!;
    internal Border FisBilgileriDolu = null!;
    internal TbIcon FisBilgileriOk = null!;
    internal Border FisBilgileriIcerik = null!;
    internal ContentControl FisBilgileriGovde = null!;
    internal CheckBox FisBasKutu = null!;
    internal CheckBox DegisimFisiKutu = null!;
    internal CheckBox FaturaliKutu = null!;
    internal TbMessageBar HataBandi = null!;
    internal TbBusyOverlay Mesgul = null!;

    /// <summary>Görünümü kurar ve adlı denetimleri alanlara bağlar.</summary>
    private void InitializeComponent()
    {
        Doldur(BosHizmetler.Ornek, this);
        var ad = NameScope.GetNameScope(this)!;
        T Bul<T>(string isim) where T : class => ad.Find<T>(isim)!;
        BaslikText = Bul<TextBlock>(nameof(BaslikText));
        AyarDugmesi = Bul<Button>(nameof(AyarDugmesi));
        ToplamEtiket = Bul<TextBlock>(nameof(ToplamEtiket));
        ToplamText = Bul<TextBlock>(nameof(ToplamText));
        DovizToplamText = Bul<TextBlock>(nameof(DovizToplamText));
        MusteriKarti = Bul<Border>(nameof(MusteriKarti));
        MusteriUnvan = Bul<TextBlock>(nameof(MusteriUnvan));
        MusteriKod = Bul<TextBlock>(nameof(MusteriKod));
        OncekiBakiyeText = Bul<TextBlock>(nameof(OncekiBakiyeText));
        MusteriDegistir = Bul<Button>(nameof(MusteriDegistir));
        NakitEkle = Bul<Button>(nameof(NakitEkle));
        KartEkle = Bul<Button>(nameof(KartEkle));
        HavaleEkle = Bul<Button>(nameof(HavaleEkle));
        SatirPaneli = Bul<StackPanel>(nameof(SatirPaneli));
        OdenenEtiket = Bul<TextBlock>(nameof(OdenenEtiket));
        OdenenText = Bul<TextBlock>(nameof(OdenenText));
        KalanEtiket = Bul<TextBlock>(nameof(KalanEtiket));
        KalanText = Bul<TextBlock>(nameof(KalanText));
        FisBilgileriBasligi = Bul<Button>(nameof(FisBilgileriBasligi));
        FisBilgileriDolu = Bul<Border>(nameof(FisBilgileriDolu));
        FisBilgileriOk = Bul<TbIcon>(nameof(FisBilgileriOk));
        FisBilgileriIcerik = Bul<Border>(nameof(FisBilgileriIcerik));
        FisBilgileriGovde = Bul<ContentControl>(nameof(FisBilgileriGovde));
        FisBasKutu = Bul<CheckBox>(nameof(FisBasKutu));
        DegisimFisiKutu = Bul<CheckBox>(nameof(DegisimFisiKutu));
        FaturaliKutu = Bul<CheckBox>(nameof(FaturaliKutu));
        HataBandi = Bul<TbMessageBar>(nameof(HataBandi));
        Mesgul = Bul<TbBusyOverlay>(nameof(Mesgul));
    }

    /// <summary>Bir satırın tutarı değişince ödenen ve kalan yeniden yazılır.</summary>
    private void TutarDegisti(object? sender, AvaloniaPropertyChangedEventArgs e)
    {
        if (e.Property == TbMoneyBox.ValueProperty) ToplamlariGoster();
    }

    /// <summary>Seçenekleri değiştiren ayar düğmesinin ipucu, satırın hesaplarının geldiği listeyi (kasalar ya da
    /// bankalar) adlandırır.</summary>
    private void SecenekleriDegistirDugmesiniKur(OdemeYontemi yontem) =>
        ToolTip.SetTip(AyarDugmesi, Loc.Get("TahsilatFormAyari.Baslik") + " — "
            + Loc.Get(yontem == OdemeYontemi.Nakit ? "TahsilatFormAyari.Kasalar" : "TahsilatFormAyari.Bankalar"));

    /// <summary>Görünümün ertelenmiş parçaları: tamamla düğmesinin fırçaları ve pencere şablonu.</summary>
    private static class ErtelenmisParcalar
    {
        public static object TamamlaFircasi(IServiceProvider _) => YesilFirca;
        public static object TamamlaUzerindeFircasi(IServiceProvider _) => KoyuYesilFirca;
        public static object TamamlaBasiliFircasi(IServiceProvider _) => EnKoyuYesilFirca;
        public static object PencereSablonu(IServiceProvider _) => PencereSablonuOlustur().Build(null!);
    }

    /// <summary>Kod içinden kurulan görünümün işaretleme uzantılarına verilen boş hizmet sağlayıcı.</summary>
    private sealed class BosHizmetler : IServiceProvider
    {
        public static readonly BosHizmetler Ornek = new();
        public object? GetService(Type serviceType) => null;
    }
}
