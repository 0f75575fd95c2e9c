/*
 * Shows a settings object in a property grid and saves it when OK is pressed. OzellikDialog
 * cancels the first Accepting and runs the subclass's asynchronous save. Only on success does it
 * set _bitti and call Accept again, which then passes through. DemetDialog fills the object from
 * the server bundle when opened. On save it rereads the bundle, applies the object onto it, writes
 * it back and asks the shell to sync.
 */
using System;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Localization;
using BilesenSeti.Controls.Properties;
using NorsaVio.ArkaOfis;
using NorsaVio.Uygulama.Ayarlar;

namespace NorsaVio.Ayarlar;

/// <summary>
/// Bir nesneyi PropertyGrid ile gösterip kaydeden diyalogların ortak omurgası.
/// </summary>
public abstract class OzellikDialog<T> : ArkaOfisDialog where T : class
{
    /// <summary>
    /// Set only after a successful save, so that the Accept call in KabulAsync is not cancelled
    /// again.
    /// </summary>
    private bool _bitti;

    protected OzellikDialog(
        Kabuk kabuk,
        string baslikAnahtari,
        T nesne,
        DefaultPropertyGridHost? host = null,
        double genislik = 540,
        double yukseklik = 560)
        : base(kabuk, baslikAnahtari, genislik, yukseklik)
    {
        Nesne = nesne;
        Izgara = new TbPropertyGrid { SelectedObject = nesne, IsCategorized = true, ShowDescription = true,
            Host = host ?? new DefaultPropertyGridHost() };
        Govde.Content = Izgara;
        Buttons = DialogButtons.OKCancel;
        OKText = Loc.Get("Common.Save");
        Accepting += (_, e) =>
        {
            if (_bitti) return;
            // The cancel must happen synchronously because this handler cannot await the save.
            e.Cancel = true;
            _ = KabulAsync();
        };
    }

    public TbPropertyGrid Izgara { get; }

    public T Nesne { get; private set; }

    protected abstract Task<bool> KaydetIsiAsync();

    /// <summary>Diyalogdaki nesne yenilenmişse — PropertyGrid'i yeni nesne üzerinde kurar.</summary>
    protected void NesneyiDegistir(T yeni)
    {
        Nesne = yeni;
        Izgara.SelectedObject = yeni;
    }

    private async Task KabulAsync()
    {
        // A save that returns false leaves the dialog open.
        if (!await KaydetIsiAsync()) return;
        _bitti = true;
        Accept();
    }
}

/// <summary>
/// Sunucudaki ayar demetini okuyup Uygula ile kısmen yazan diyalog. Yazmadan önce
/// demet yeniden okunur; nesnede olmayan anahtarlara dokunulmaz.
/// </summary>
public abstract class DemetDialog<T> : OzellikDialog<T> where T : class
{
    private readonly bool _magaza;

    protected DemetDialog(
        Kabuk kabuk,
        string baslikAnahtari,
        T bos,
        bool magaza,
        DefaultPropertyGridHost? host = null)
        : base(kabuk, baslikAnahtari, bos, host)
    {
        _magaza = magaza;
        // Loading starts when the dialog opens, without waiting for it to finish.
        Opened += (_, _) => _ = YukleAsync();
    }

    protected abstract T Cozumle(JsonObject kok);

    protected abstract void Uygula(T nesne, JsonObject kok);

    private Task<string> OkuAsync()
        => _magaza ? Islemler.MagazaAyarDemetiOkuAsync() : Islemler.AyarDemetiOkuAsync();

    private Task YazAsync(string json)
        => _magaza ? Islemler.MagazaAyarDemetiYazAsync(json) : Islemler.AyarDemetiYazAsync(json);

    private async Task YukleAsync()
    {
        // İşlemler yoksa kabukta en son okunan değer gösterilir, kayıt kapalı kalır.
        if (Islemler is null)
        {
            var onbellek = Kabuk?.Katalog.MagazaAyarlari();
            // The cached shell copy supplies either the store bundle or the firm bundle, chosen by
            // _magaza.
            var demet = _magaza ? onbellek?.MagazaDemeti : onbellek?.FirmaDemeti;
            if (demet is not null)
                NesneyiDegistir(Cozumle(Demet.Ac(demet)));
            IsOKEnabled = false;
            CevrimiciMi();
            return;
        }
        // Replaces the blank object given to the constructor with the one parsed from the server
        // bundle.
        await CalistirAsync(async () => NesneyiDegistir(Cozumle(Demet.Ac(await OkuAsync()))));
    }

    protected override async Task<bool> KaydetIsiAsync()
    {
        if (!CevrimiciMi()) return false;
        return await CalistirAsync(async () =>
        {
            // The bundle is reread right before writing, so keys the object does not cover keep
            // their latest server values. Uygula writes only into this fresh root.
            var kok = Demet.Ac(await OkuAsync());
            Uygula(Nesne, kok);
            await YazAsync(Demet.Yaz(kok));
            // Yazıldı — şimdi taze al.
            await (Kabuk?.Senkron?.SimdiAsync() ?? Task.CompletedTask);
        });
    }
}
