/*
 * Lets staff choose which active cash accounts (type 1) and bank accounts (type 2) the payment
 * form lists, and which one in each group is pre-selected. The dialog starts from the catalog's
 * cached setting and reloads it from the store settings bundle once opened. Every checkbox or star
 * click replaces the immutable Ayar value and redraws both columns. Pressing Save is held back
 * until the setting has been merged into the bundle, written and synced, and only then does the
 * dialog close.
 */
using Avalonia;
using Avalonia.Collections;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Threading;
using Avalonia.VisualTree;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Localization;
using BilesenSeti.Theme;
using NorsaVio.ArkaOfis;
using NorsaVio.Uygulama;
using NorsaVio.Uygulama.Ayarlar;
using NorsaVio.Uygulama.Senkron;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace NorsaVio.Satis;

/// <summary>
/// Magazanın tahsilat formunda neyi göstereceği.
/// </summary>
public sealed class TahsilatFormAyariDialog : ArkaOfisDialog
{
    readonly IReadOnlyList<HesapOzeti> _kasalar;
    readonly IReadOnlyList<HesapOzeti> _bankalar;
    readonly StackPanel _kasaSutunu;
    readonly StackPanel _bankaSutunu;
    /// <summary>
    /// Set only after a successful save, so the second Accept call passes through the Accepting
    /// handler instead of starting another save.
    /// </summary>
    bool _bitti;

    public TahsilatFormAyariDialog(Kabuk kabuk)
        : base(kabuk, "TahsilatFormAyari.Baslik", 720, 520)
    {
        // With no shell both lists stay empty and each column shows the no-account placeholder;
        // inactive accounts are never offered.
        var hesaplar = kabuk?.Katalog.Hesaplar().Where(h => h.Aktif).ToList() ?? new List<HesapOzeti>();
        _kasalar = hesaplar.Where(h => h.Tip == 1).ToList();
        _bankalar = hesaplar.Where(h => h.Tip == 2).ToList();
        Ayar = kabuk?.Katalog.TahsilatFormAyari() ?? TahsilatFormAyari.Bos;

        Description = Loc.Get("TahsilatFormAyari.Aciklama");
        Buttons = DialogButtons.OKCancel;
        OKText = Loc.Get("Common.Save");

        _kasaSutunu = new StackPanel { Spacing = 4 };
        _bankaSutunu = new StackPanel { Spacing = 4 };

        var izgara = new Grid { ColumnDefinitions = new ColumnDefinitions("*,16,*") };
        var sol = ArkaOfisDialog.Sutun(Baslik("TahsilatFormAyari.Kasalar"),
            new ScrollViewer { Content = _kasaSutunu });
        var sag = ArkaOfisDialog.Sutun(Baslik("TahsilatFormAyari.Bankalar"),
            new ScrollViewer { Content = _bankaSutunu });
        Grid.SetColumn(sag, 2);
        izgara.Children.Add(sol);
        izgara.Children.Add(sag);

        Govde.Content = izgara;
        Ciz();

        // The first OK is cancelled and turned into an async save; KaydetAsync calls Accept again
        // once the write succeeds, and a failed save leaves the dialog open.
        Accepting += (_, e) =>
        {
            if (_bitti)
            {
                return;
            }
            e.Cancel = true;
            _ = KaydetAsync();
        };
        Opened += (_, _) => YukleAsync();
    }

    public TahsilatFormAyari Ayar { get; private set; }

    private static TextBlock Baslik(string anahtar) => new() { Text = Loc.Get(anahtar), FontWeight = FontWeight.SemiBold };

    // --- Getirme ------------------------------------------------------
    async Task YukleAsync()
    {
        // Without an operations service the dialog keeps the cached setting and disables the OK
        // button, so nothing can be saved.
        if (Islemler is null)
        {
            IsOKEnabled = false;
            CevrimiciMi();
            return;
        }
        await CalistirAsync(async () =>
        {
            var demet = await Islemler.MagazaAyarDemetiOkuAsync();
            // The bundle read from the store replaces the catalog value loaded in the constructor.
            Ayar = TahsilatFormAyari.Oku(demet);
            Ciz();
        });
    }

    // --- Liste / yıldız -----------------------------------------------
    public void ListeyiDegistir(bool nakit, string uid)
    {
        // Ayar returns a new value, so the whole view is rebuilt from it rather than patching the
        // one row that changed.
        Ayar = Ayar.ListeyiDegistir(nakit, uid);
        Ciz();
    }

    public void YildiziDegistir(bool nakit, string uid)
    {
        Ayar = Ayar.YildiziDegistir(nakit, uid);
        Ciz();
    }

    private void Ciz()
    {
        Doldur(_kasaSutunu, _kasalar, nakit: true);
        Doldur(_bankaSutunu, _bankalar, nakit: false);
    }

    void Doldur(StackPanel sutun, IReadOnlyList<HesapOzeti> hesaplar, bool nakit)
    {
        // Rows are rebuilt from scratch on every change, so the checkbox and star states always
        // mirror Ayar.
        sutun.Children.Clear();
        if (hesaplar.Count == 0)
        {
            sutun.Children.Add(new TextBlock { Text = Loc.Get("TahsilatFormAyari.HesapYok"), Opacity = 0.7, Margin = new Thickness(0, 12) });
            return;
        }
        var liste = nakit ? Ayar.NakitHesaplar : Ayar.BankaHesaplar;
        var onSecili = nakit ? Ayar.VarsayilanNakit : Ayar.VarsayilanBanka;

        foreach (var h in hesaplar)
        {
            var secili = liste.Contains(h.Uid);
            // The star is filled only for the account that equals this group's default; the
            // toggling rule itself lives in Ayar.YildiziDegistir.
            var zorunlu = onSecili == h.Uid;
            // For example, Ad "Merkez" with Kod "K1" gives "Merkez  (K1)", while an empty code
            // shows just the name.
            var kutu = new CheckBox
            {
                IsChecked = secili,
                Content = h.Kod.Length > 0 ? h.Ad + "  (" + h.Kod + ")" : h.Ad,
                HorizontalAlignment = HorizontalAlignment.Stretch,
            };
            kutu.Click += (_, _) => ListeyiDegistir(nakit, h.Uid);

            var yildiz = new Button
            {
                Content = new TbIcon { IconKey = zorunlu ? "Star" : "StarOutline", Size = 18 },
                Padding = new Thickness(6),
                MinWidth = 0,
            };
            yildiz.Classes.Add("subtle");
            ToolTip.SetTip(yildiz, Loc.Get(zorunlu ? "TahsilatFormAyari.YildiziKaldir" : "TahsilatFormAyari.OnSeciliYap"));
            yildiz.Click += (_, _) => YildiziDegistir(nakit, h.Uid);

            var izgara = new DockPanel();
            // The star is added first and docked right, so the checkbox, added last, fills the
            // remaining width.
            DockPanel.SetDock(yildiz, Dock.Right);
            izgara.Children.Add(yildiz);
            izgara.Children.Add(kutu);
            sutun.Children.Add(izgara);
        }
    }

    // --- Kaydetme -----------------------------------------------------
    async Task KaydetAsync()
    {
        if (!CevrimiciMi())
        {
            return;
        }
        var kaydedildi = await CalistirAsync(async () =>
        {
            // The current bundle is read fresh and only this setting is written into it, so other
            // settings stored in the same bundle are kept.
            var demet = Demet.Ac(await Islemler.MagazaAyarDemetiOkuAsync());
            Ayar.Yaz(demet);
            await Islemler.MagazaAyarDemetiYazAsync(Demet.Yaz(demet));
            // The sync step is skipped when the shell has no sync service.
            if (Kabuk?.Senkron is { } senkron)
            {
                await senkron.SimdiAsync();
            }
        });
        if (!kaydedildi)
        {
            return;
        }
        _bitti = true;
        Accept();
    }
}
