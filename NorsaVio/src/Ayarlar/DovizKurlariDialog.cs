/*
 * Shows the local currency and each selected foreign currency in an editable grid of buying and
 * selling rates, and keeps that list in step with the server. Loading starts when the dialog opens
 * and rebuilds the row list that the grid, the bank-rate fetch, delete and save all share. The
 * bank fetch only overwrites rates in memory. Saving sends just the changed rows and then starts a
 * sync, and the dialog closes only after a save succeeds. Deleting a stored rate reloads the list
 * and then syncs.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.ComponentModel;
using Avalonia.Collections;
using Avalonia.Controls;
using Avalonia.Layout;
using ZalvoTro.Sozlesme.V1;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Localization;
using BilesenSeti.DataGrid;
using BilesenSeti.DataGrid.Columns;
using NorsaVio.ArkaOfis;
using Avalonia.Input;
using Avalonia;


namespace NorsaVio.Ayarlar;

public sealed class DovizKurlariDialog : ArkaOfisDialog
{
    private readonly ObservableCollection<KurSatiri> _satirlar = new ObservableCollection<KurSatiri>();
    private readonly Button _silDugmesi;
    private string _tcmbTarihi = "—";
    /// <summary>
    /// Set only after a successful save, so that the second Accepting event raised by Accept() is
    /// let through instead of starting another save.
    /// </summary>
    private bool _bitti;
    /// <summary>
    /// The load that is running or last ran; YukleAsync hands it back while it is still in
    /// progress.
    /// </summary>
    private Task? _yukleme;


    public TbDataGrid Izgara { get; }

    public Button TcmbDugmesi { get; }

    public IReadOnlyList<KurSatiri> Satirlar => _satirlar;

    /// <summary>
    /// Empty while the band is closed, even if an earlier message is still set on it.
    /// </summary>
    internal string BandMesaji => Band.IsOpen ? Band.Message ?? "" : "";
    internal string TcmbTarihi => _tcmbTarihi;
    internal bool SilinebilirMi => _silDugmesi.IsEnabled;


    public DovizKurlariDialog(Kabuk kabuk) : base(kabuk, "Doviz.KurlarBaslik", 660, 540)

    {
        Izgara = new TbDataGrid
        {
            IsReadOnly = false,
            ShowFooter = false,
            Density = GridDensity.Comfortable,
            ItemsSource = _satirlar,
            Columns = new[]
            {
                GridColumnFactory.For<KurSatiri>("kod", Loc.Get("Doviz.Kod"), k => k.KodAdi,
                    ColumnKind.Text, width: 64, conditional: _ => new CellFormat { IsBold = true }),
                GridColumnFactory.For<KurSatiri>("simge", Loc.Get("Doviz.Simge"), k => k.Simge.Length > 0 ? k.Simge : "—",
                    ColumnKind.Text, width: 56),
                GridColumnFactory.For<KurSatiri>("ad", Loc.Get("Doviz.BirimAdi"), k => k.Ad,
                    ColumnKind.Text, width: 200),
                GridColumnFactory.For<KurSatiri>("alis", Loc.Get("Doviz.Alis"), k => KurKurali.Bicimle(k.Alis),
                    ColumnKind.Number, width: 120, setter: (k, m) => k.AlisYaz(m)),
                GridColumnFactory.For<KurSatiri>("satis", Loc.Get("Doviz.Satis"), k => KurKurali.Bicimle(k.Satis),
                    ColumnKind.Number, width: 120, setter: (k, m) => k.SatisYaz(m)),
            },
        };

        TcmbDugmesi = Dugme("Doviz.Tcmb", TcmbAsync);
        TcmbDugmesi.HorizontalAlignment = HorizontalAlignment.Right;
        TcmbDugmesi.IsEnabled = false;
        // The empty Control added after the button is the last child, so it takes up the leftover
        // width and keeps the button at the right edge.
        var ustSatir = new DockPanel { Margin = new Avalonia.Thickness(0, 0, 0, 8) };
        DockPanel.SetDock(TcmbDugmesi, Dock.Right);
        ustSatir.Children.Add(TcmbDugmesi);
        ustSatir.Children.Add(new Control());
        DockPanel.SetDock(ustSatir, Dock.Top);
        var govde = new DockPanel();
        govde.Children.Add(ustSatir);
        govde.Children.Add(Izgara);
        Govde.Content = govde;
        TarihiYaz("—");

        Buttons = DialogButtons.OKCancel;
        OKText = Loc.Get("Common.Save");
        CancelText = Loc.Get("Common.Close");
        // Stays off until a load succeeds with at least one row.
        IsOKEnabled = false;
        _silDugmesi = Dugme("Doviz.KurSil", SilAsync, "danger");
        _silDugmesi.IsEnabled = false;
        FooterContent = _silDugmesi;

        // Delete availability is rechecked both on selection events and on SelectedItem property
        // changes, so it follows the selection whichever way it changes.
        Izgara.SelectionChanged += (_, _) => SilDurumu();
        Izgara.PropertyChanged += (_, e) =>
        {
            if (e.Property == TbDataGrid.SelectedItemProperty) SilDurumu();
        };
        // The default close is cancelled and the asynchronous save runs instead; KabulAsync closes
        // the dialog itself once the save succeeds.
        Accepting += (_, e) =>
        {
            if (_bitti) return;   // Kaydet otomatik kapatmasin
            e.Cancel = true;
            _ = KabulAsync();
        };
        Opened += (_, _) => { _ = YukleAsync(); };
    }


    private void TarihiYaz(string tarih)
    {
        // A blank or whitespace date is shown as "—".
        _tcmbTarihi = string.IsNullOrWhiteSpace(tarih) ? "—" : tarih;
        Description = Loc.Format("Doviz.TcmbTarih", _tcmbTarihi);
    }

    private void SilDurumu()
    {
        // Only a non-base row that already has a stored rate (a non-empty Uid) can be deleted.
        _silDugmesi.IsEnabled = Izgara.SelectedItem is KurSatiri k && !k.Taban && !string.IsNullOrEmpty(k.Uid);
    }

    private void Tazele()
    {
        // Clearing the source and setting it again makes the grid rebuild from the collection, so
        // values changed in place on row objects, as TcmbAsync does, become visible.
        Izgara.ItemsSource = null;
        Izgara.ItemsSource = _satirlar;
        SilDurumu();
    }


    /// <summary>
    /// Concurrent callers share one running load; once it has finished, the next call starts a
    /// fresh one.
    /// </summary>
    internal Task YukleAsync() => _yukleme is { IsCompleted: false } ? _yukleme : _yukleme = YukleIcAsync();

    private async Task YukleIcAsync()
    {
        if (!CevrimiciMi()) return;
        var ok = await CalistirAsync(async () =>
        {
            var dovizler = await Islemler.DovizListeleAsync();
            var kurlar = (await Islemler.KurListeleAsync())
                .GroupBy(k => k.CurCode)
                .ToDictionary(g => g.Key, g => g.Last());

            _satirlar.Clear();
            // The code 1 row always comes first, even when the currency list lacks it, and falls
            // back to "₺" and "Türk Lirası".
            var tl = dovizler.FirstOrDefault(d => d.CurCode == 1);
            _satirlar.Add(new KurSatiri
            {
                Kod = 1, KodAdi = "TL",
                Simge = tl != null && tl.HasSymbol ? tl.Symbol : "₺",
                Ad = tl?.Name is { Length: > 0 } ad ? ad : "Türk Lirası",
            });
            // Only selected foreign currencies are shown, in code order; one with no stored rate
            // gets a null rate and an empty Uid.
            foreach (var d in dovizler.Where(d => d.CurCode != 1 && d.IsSelected).OrderBy(d => d.CurCode))
            {
                kurlar.TryGetValue(d.CurCode, out var kur);
                var alis = KurKurali.TeldenOku(kur?.PurchaseRate);
                var satis = KurKurali.TeldenOku(kur?.SaleRate);
                _satirlar.Add(new KurSatiri
                {
                    Uid = kur?.Uid ?? "", Kod = d.CurCode, KodAdi = d.Code,
                    Simge = d.HasSymbol ? d.Symbol : "", Ad = d.Name,
                    Alis = alis, Satis = satis, IlkAlis = alis, IlkSatis = satis,
                });
            }
        });

        Tazele();
        // If the load fails, saving and the bank fetch stay disabled; when offline the method
        // returns early, before this point.
        IsOKEnabled = ok && _satirlar.Count > 0;
        TcmbDugmesi.IsEnabled = ok;
    }


    internal async Task TcmbAsync()
    {
        if (!CevrimiciMi()) return;
        await CalistirAsync(async () =>
        {
            TcmbRateFetchResponse cek;
            try { cek = await Islemler.TcmbKurlariCekAsync(); }
            catch (Exception ex) when (ex is not OutOfMemoryException)
            {
                // The error is wrapped so that the localized message includes the cause;
                // OutOfMemoryException is not caught here.
                throw new InvalidOperationException(Loc.Format("Doviz.TcmbHata", ex.Message), ex);
            }

            // Codes are upper-cased on both sides, so "usd" matches "USD"; for duplicate codes the
            // first item is used.
            var hedef = cek.Items.GroupBy(i => i.Code.ToUpperInvariant())
                                  .ToDictionary(g => g.Key, g => g.First());
            foreach (var s in _satirlar.Where(s => !s.Taban))
            {
                // Rows the bank does not list keep their current rates, and nothing is stored
                // until Save is pressed.
                if (!hedef.TryGetValue(s.KodAdi.ToUpperInvariant(), out var tc)) continue;
                s.Alis = KurKurali.TeldenOku(tc.Buying);
                s.Satis = KurKurali.TeldenOku(tc.Selling);
            }
            TarihiYaz(cek.Date);
            Tazele();
        }, Loc.Get("Doviz.TcmbGuncellendi"));
    }


    private async Task SilAsync()
    {
        // Checked again because the call may arrive without a valid selection, not only through
        // the enabled button.
        if (Izgara.SelectedItem is not KurSatiri k || k.Taban || string.IsNullOrEmpty(k.Uid)) return;
        if (!CevrimiciMi()) return;
        if (!await TbMessageBox.ConfirmAsync(this,
                Loc.Get("Doviz.KurSil"), Loc.Format("Doviz.KurSilSoru", k.KodAdi),
                MessageSeverity.Warning)) return;

        await KurSilAsync(k);
    }

    internal async Task KurSilAsync(KurSatiri k)
    {
        // On success the list is reloaded before the sync runs, and the success message appears
        // last.
        if (!await CalistirAsync(() => Islemler.KurSilAsync(k.Uid))) return;
        await YukleAsync();
        await (Kabuk?.Senkron?.SimdiAsync() ?? Task.CompletedTask);
        Band.Show(Loc.Format("Doviz.KurSilindi", k.KodAdi), MessageSeverity.Success);
    }


    internal async Task<bool> KaydetDeneAsync()
    {
        if (!CevrimiciMi()) return false;
        if (_satirlar.Count == 0) return false;

        var hatali = new List<(KurSatiri S, string M)>();
        var ok = await CalistirAsync(async () =>
        {
            // The changed rows are fixed in a list before any save, and each row gets its Uid
            // back, so a newly created rate can then be deleted.
            foreach (var s in _satirlar.Where(f => f.Degisti).ToList())
            {
                try
                {
                    s.Uid = await Islemler.KurKaydetAsync(s.Uid, s.Kod,
                        KurKurali.Normallestir(s.Alis), KurKurali.Normallestir(s.Satis));
                }
                catch (Exception e) when (e is not OutOfMemoryException)
                {
                    HataKaydi.Yakala(e, "KaydetDeneAsync", "Z:\\macbookpro\\Projeler\\ticariapp\\fendevan\\norsavio\\Kabuk\\Ayarlar\\DovizDialoglari.cs");   // sunucular atlayip digerlerine gidelim
                    hatali.Add((s, e.Message));
                }
            }
            // Every changed row is tried first; the single error then reports how many rows failed
            // along with the first failed code and its message.
            if (hatali.Count > 0)
                throw new InvalidOperationException(
                    Loc.Format("Doviz.KurKaydedilemedi", hatali.Count, hatali[0].S.KodAdi, hatali[0].M));
            // The sync runs only when every row was saved.
            await (Kabuk?.Senkron?.SimdiAsync() ?? Task.CompletedTask);
        });
        // Refreshes the delete button because the selected row may have just received a Uid.
        SilDurumu();
        return ok;
    }


    private async Task KabulAsync()
    {
        if (!await KaydetDeneAsync()) return;
        // Must be set before Accept(), or the Accepting handler would cancel the close and save
        // again.
        _bitti = true;
        Accept();
    }
}
