/*
 * Drives the dialog for e-invoice integrator accounts and, per account, their document series and
 * yearly cash-register document counters. The constructor builds three read-only grids and two
 * property-grid forms, then wires account selection to HesapSecAsync, which fills the form and
 * loads that account's series and counters. The providers list is loaded once in YukleAsync and
 * shared by the provider-name column and the form's choice list. Every server action is gated on
 * CevrimiciMi or an empty-uid check, then run through CalistirAsync. Most actions replace the
 * affected grid's ItemsSource with the list the call returns, while account saves, deletes and
 * default changes reload everything through YukleAsync.
 */
using Avalonia.Controls;

namespace NorsaVio.Ayarlar;

/// <summary>
/// E-belge ayarları diyaloğu. Solda entegratör hesaplarının tablosu ("Yeni hesap" düğmesiyle); sağda üç sekme:
/// seçili hesabın kimlik formu (Kaydet / Varsayılan yap / Test / Sil), belge serileri (tür + önek ile ekle,
/// varsayılan yap, sil) ve OKC belge sayaçları (yıl, E-Arşiv/E-Fatura öneki ve son sayacı; kaydet, yeni, sil).
/// Sağlayıcı listesi ve hesaplar diyalog açılınca yüklenir; hesap seçilince seriler ve sayaçlar getirilir.
/// </summary>
public sealed class EBelgeAyarlariDialog : ArkaOfis.ArkaOfisDialog
{
    private readonly BilesenSeti.DataGrid.TbDataGrid _hesaplar;
    private readonly BilesenSeti.Controls.Properties.TbPropertyGrid _form;
    private readonly BilesenSeti.DataGrid.TbDataGrid _seriler;
    private readonly Avalonia.Controls.ComboBox _seriTuru;
    private readonly Avalonia.Controls.TextBox _seriOnek;
    private readonly BilesenSeti.DataGrid.TbDataGrid _sayaclar;
    private readonly BilesenSeti.Controls.Properties.TbPropertyGrid _sayacFormu;
    private readonly Avalonia.Controls.TabControl _sekmeler;
    /// <summary>
    /// Starts empty so SaglayiciAdi and the form's provider choices work before loading. Both read
    /// this field lazily on each call, so they pick up the list once YukleAsync replaces it.
    /// </summary>
    private IReadOnlyList<ZalvoTro.Sozlesme.V1.EInvProvider> _saglayicilar = [];

    public EBelgeAyarlariDialog(Kabuk kabuk)
        : base(kabuk, "EBelge.BaslikDiyalog", 1080, 660)
    {
        _hesaplar = new BilesenSeti.DataGrid.TbDataGrid
        {
            IsReadOnly = true,
            ShowFooter = false,
            Density = BilesenSeti.DataGrid.GridDensity.Compact,
            ItemsSource = Array.Empty<NorsaVio.Uygulama.Ayarlar.EntegratorKarti>(),
            Columns =
            [
                BilesenSeti.DataGrid.Columns.GridColumnFactory.For<NorsaVio.Uygulama.Ayarlar.EntegratorKarti>(
                    "baslik", BilesenSeti.Controls.Localization.Loc.Get("EBelge.Baslik"), e => e.Baslik, width: 130),
                BilesenSeti.DataGrid.Columns.GridColumnFactory.For<NorsaVio.Uygulama.Ayarlar.EntegratorKarti>(
                    "tur", BilesenSeti.Controls.Localization.Loc.Get("EBelge.Entegrator"),
                    e => SaglayiciAdi(e.Tur), width: 100),
                BilesenSeti.DataGrid.Columns.GridColumnFactory.For<NorsaVio.Uygulama.Ayarlar.EntegratorKarti>(
                    "varsayilan", BilesenSeti.Controls.Localization.Loc.Get("EBelge.Varsayilan"),
                    e => e.Varsayilan, kind: BilesenSeti.DataGrid.Columns.ColumnKind.Boolean, width: 50),
            ],
        };
        // Fire-and-forget load for the new selection; a null selection, as after "Yeni hesap",
        // returns early in HesapSecAsync and leaves the form untouched.
        _hesaplar.SelectionChanged += (_, _) =>
            _ = HesapSecAsync(_hesaplar.SelectedItem as NorsaVio.Uygulama.Ayarlar.EntegratorKarti);

        // Seçili hesabın kimlik formu: ekran-özel sağlayıcı listesi (yüklenince doldurulur) ile.
        _form = new BilesenSeti.Controls.Properties.TbPropertyGrid
        {
            IsCategorized = true,
            ShowDescription = true,
            Host = new BilesenSeti.Controls.Properties.DefaultPropertyGridHost
            {
                ChoiceProviders =
                {
                    ["Saglayici"] = _ => _saglayicilar
                        .Select(p => new BilesenSeti.Controls.Properties.ValueChoice(
                            p.ProviderType.ToString(System.Globalization.CultureInfo.InvariantCulture), p.Name))
                        .ToList(),
                },
            },
            SelectedObject = new EntegratorNesnesi(),
        };

        // Belge serileri sekmesi: liste + ekle (tür + önek) + varsayılan yap + sil.
        _seriler = new BilesenSeti.DataGrid.TbDataGrid
        {
            IsReadOnly = true,
            ShowFooter = false,
            Density = default,
            ItemsSource = Array.Empty<ZalvoTro.Sozlesme.V1.EInvDocPrefix>(),
            Columns =
            [
                BilesenSeti.DataGrid.Columns.GridColumnFactory.For<ZalvoTro.Sozlesme.V1.EInvDocPrefix>(
                    "tur", BilesenSeti.Controls.Localization.Loc.Get("PosEvraki.Tur"),
                    s => NorsaVio.Uygulama.Ayarlar.EBelgeTuru.Ad(s.DocType), width: 120),
                BilesenSeti.DataGrid.Columns.GridColumnFactory.For<ZalvoTro.Sozlesme.V1.EInvDocPrefix>(
                    "onek", BilesenSeti.Controls.Localization.Loc.Get("Ayar.SayacOnek"), s => s.Prefix, width: 90),
                BilesenSeti.DataGrid.Columns.GridColumnFactory.For<ZalvoTro.Sozlesme.V1.EInvDocPrefix>(
                    "varsayilan", BilesenSeti.Controls.Localization.Loc.Get("EBelge.Varsayilan"),
                    s => s.IsDefault, kind: BilesenSeti.DataGrid.Columns.ColumnKind.Boolean, width: 70),
            ],
        };
        // Index 1 preselects the second entry of EBelgeTuru.Hepsi; SeriEkleAsync maps this index
        // straight back into Hepsi, so both lists must keep the same order.
        _seriTuru = new Avalonia.Controls.ComboBox
        {
            MinWidth = 140,
            ItemsSource = NorsaVio.Uygulama.Ayarlar.EBelgeTuru.Hepsi
                .Select(NorsaVio.Uygulama.Ayarlar.EBelgeTuru.Ad).ToList(),
            SelectedIndex = 1,
        };
        // MaxLength caps typed input at three characters; the text still passes through
        // EBelgeTuru.Onek before being sent.
        _seriOnek = new Avalonia.Controls.TextBox { Width = 90, MaxLength = 3 };

        // E-Arşiv/E-Fatura belge SAYAÇLARI sekmesi.
        _sayaclar = new BilesenSeti.DataGrid.TbDataGrid
        {
            IsReadOnly = true,
            ShowFooter = false,
            Density = default,
            ItemsSource = Array.Empty<NorsaVio.Uygulama.Ayarlar.OkcSayaci>(),
            Columns =
            [
                BilesenSeti.DataGrid.Columns.GridColumnFactory.For<NorsaVio.Uygulama.Ayarlar.OkcSayaci>(
                    "yil", BilesenSeti.Controls.Localization.Loc.Get("EBelge.Yil"), s => s.Yil.ToString(System.Globalization.CultureInfo.InvariantCulture),
                    BilesenSeti.DataGrid.Columns.ColumnKind.Number, 70, default, default, 0),
                BilesenSeti.DataGrid.Columns.GridColumnFactory.For<NorsaVio.Uygulama.Ayarlar.OkcSayaci>(
                    "arsivOnek", BilesenSeti.Controls.Localization.Loc.Get("EBelge.EArsivOnek"), s => s.EArsivOnek, width: 100),
                BilesenSeti.DataGrid.Columns.GridColumnFactory.For<NorsaVio.Uygulama.Ayarlar.OkcSayaci>(
                    "arsivSayac", BilesenSeti.Controls.Localization.Loc.Get("EBelge.EArsivSayac"), s => (decimal)s.EArsivSayac,
                    BilesenSeti.DataGrid.Columns.ColumnKind.Number, 110, default, default, 0),
                BilesenSeti.DataGrid.Columns.GridColumnFactory.For<NorsaVio.Uygulama.Ayarlar.OkcSayaci>(
                    "faturaOnek", BilesenSeti.Controls.Localization.Loc.Get("EBelge.EFaturaOnek"), s => s.EFaturaOnek, width: 100),
                BilesenSeti.DataGrid.Columns.GridColumnFactory.For<NorsaVio.Uygulama.Ayarlar.OkcSayaci>(
                    "faturaSayac", BilesenSeti.Controls.Localization.Loc.Get("EBelge.EFaturaSayac"), s => (decimal)s.EFaturaSayac,
                    BilesenSeti.DataGrid.Columns.ColumnKind.Number, 110, default, default, 0),
            ],
        };
        _sayacFormu = new BilesenSeti.Controls.Properties.TbPropertyGrid
        {
            IsCategorized = false,
            ShowDescription = false,
            Height = 190,
            SelectedObject = new OkcSayacNesnesi(),
        };
        // The selected row is copied into a fresh OkcSayacNesnesi, so edits in the form don't
        // touch the row object until SayacKaydetAsync sends them. Clearing the selection leaves
        // the form as it was.
        _sayaclar.SelectionChanged += (_, _) =>
        {
            if (_sayaclar.SelectedItem is NorsaVio.Uygulama.Ayarlar.OkcSayaci s)
            {
                _sayacFormu.SelectedObject = new OkcSayacNesnesi
                {
                    Uid = s.Uid,
                    Yil = s.Yil,
                    EArsivOnek = s.EArsivOnek,
                    EArsivSayac = s.EArsivSayac,
                    EFaturaOnek = s.EFaturaOnek,
                    EFaturaSayac = s.EFaturaSayac,
                };
            }
        };

        // Hesap sekmesi: altta eylem satırı, kalanında kimlik formu.
        var hesapEylem = Satir(
            Dugme("Common.Save", HesapKaydetAsync, sinif: "accent"),
            Dugme("EBelge.VarsayilanYap", VarsayilanAsync),
            Dugme("EBelge.Test", TestAsync),
            Dugme("Terazi.Sil", HesapSilAsync, sinif: "danger"));
        // DockPanel fills its last child with the remaining space, so each tab adds its docked
        // rows before the control that should fill.
        DockPanel.SetDock(hesapEylem, Avalonia.Controls.Dock.Bottom);
        // Belge serileri sekmesi: üstte seri ekleme satırı, altında tablo.
        var seriEylem = Satir(
            _seriTuru,
            _seriOnek,
            Dugme("Terazi.Ekle", SeriEkleAsync, sinif: "accent"),
            Dugme("EBelge.VarsayilanYap", SeriVarsayilanAsync),
            Dugme("Terazi.Sil", SeriSilAsync, sinif: "danger"));
        // Unlike the other tabs, the series action row sits at the top, above the grid.
        DockPanel.SetDock(seriEylem, Avalonia.Controls.Dock.Top);

        // OKC belge sayacı sekmesi: altta eylem satırı ve sayaç formu, kalanında tablo.
        var sayacEylem = Satir(
            Dugme("Common.Save", SayacKaydetAsync, sinif: "accent"),
            Dugme("Sayac.Yeni", () => { _sayacFormu.SelectedObject = new OkcSayacNesnesi(); return Task.CompletedTask; }),
            Dugme("Terazi.Sil", SayacSilAsync, sinif: "danger"));
        // Both are docked to the bottom in child order, so the action row sits at the very bottom
        // with the counter form above it and the counter grid filling the rest.
        DockPanel.SetDock(sayacEylem, Avalonia.Controls.Dock.Bottom);
        DockPanel.SetDock(_sayacFormu, Avalonia.Controls.Dock.Bottom);

        _sekmeler = new Avalonia.Controls.TabControl
        {
            ItemsSource = new[]
            {
                new Avalonia.Controls.TabItem
                {
                    Header = BilesenSeti.Controls.Localization.Loc.Get("EBelge.Sekme.Hesap"),
                    Content = new DockPanel { Children = { hesapEylem, _form } },
                },
                new Avalonia.Controls.TabItem
                {
                    Header = BilesenSeti.Controls.Localization.Loc.Get("EBelge.Sekme.Seriler"),
                    Content = new DockPanel { Children = { seriEylem, _seriler } },
                },
                new Avalonia.Controls.TabItem
                {
                    Header = BilesenSeti.Controls.Localization.Loc.Get("EBelge.Sekme.Okc"),
                    Content = new DockPanel { Children = { sayacEylem, _sayacFormu, _sayaclar } },
                },
            },
        };
        // Sol sütun: hesap tablosu, altında "Yeni hesap" (seçimi kaldırıp boş kartı forma kurar).
        var hesapSatir = new DockPanel
        {
            Children =
            {
                Dugme("EBelge.YeniHesap", () =>
                {
                    // Clearing the selection first fires SelectionChanged with null, which
                    // HesapSecAsync ignores, so the blank card set next is not overwritten.
                    _hesaplar.SelectedItem = null;
                    FormuKur(new NorsaVio.Uygulama.Ayarlar.EntegratorKarti());
                    return Task.CompletedTask;
                }, sinif: "accent"),
                _hesaplar,
            },
        };
        // Children[0] is the "Yeni hesap" button, docked under the accounts grid so the grid takes
        // the rest of the column.
        DockPanel.SetDock(hesapSatir.Children[0], Avalonia.Controls.Dock.Bottom);

        // Column 0 is a fixed 300-pixel account list, column 1 an 8-pixel gap, and column 2 takes
        // the rest for the tabs.
        Govde.Content = new Avalonia.Controls.Grid
        {
            ColumnDefinitions = new Avalonia.Controls.ColumnDefinitions("300,8,*"),
            Children = { hesapSatir },
        };
        ((Avalonia.Controls.Grid)Govde.Content).Children.Add(_sekmeler);
        Avalonia.Controls.Grid.SetColumn(_sekmeler, 2);
        // Loading runs on Opened rather than in the constructor, so failures and messages surface
        // on a window that is already shown.
        Opened += (_, _) => _ = YukleAsync();
    }

    public BilesenSeti.Controls.Properties.TbPropertyGrid Form => _form;

    /// <summary>Formdaki nesne-dizgini değerleri.</summary>
    public EntegratorNesnesi FormNesnesi => (EntegratorNesnesi)_form.SelectedObject!;

    /// <summary>
    /// Taken from the form object rather than the grid selection, so it is empty for an unsaved new
    /// card; the Length == 0 guards rely on this.
    /// </summary>
    private string SeciliUid => FormNesnesi.Uid;

    /// <summary>
    /// Unknown types, or any type before providers load, show as the bare number; for example type
    /// 7 with no match shows "7".
    /// </summary>
    private string SaglayiciAdi(int tur) =>
        _saglayicilar.FirstOrDefault(p => p.ProviderType == tur)?.Name
        ?? tur.ToString(System.Globalization.CultureInfo.InvariantCulture);

    public void FormuKur(NorsaVio.Uygulama.Ayarlar.EntegratorKarti k) => _form.SelectedObject = EntegratorNesnesi.Kur(k);

    private async Task YukleAsync(string? secilecekUid = null)
    {
        if (!CevrimiciMi())
        {
            return;
        }

        await CalistirAsync(async () =>
        {
            // Providers are fetched before accounts so the provider-name column resolves when the
            // grid binds its rows.
            _saglayicilar = await Islemler.SaglayiciListeleAsync();
            var hesaplar = (await Islemler.EntegratorListeleAsync())
                .Select(NorsaVio.Uygulama.Ayarlar.EntegratorKarti.Coz).ToList();
            _hesaplar.ItemsSource = hesaplar;
            // Selection priority: the requested uid, then the default account, then the first one.
            // Setting SelectedItem raises SelectionChanged, which loads that account's series and
            // counters.
            _hesaplar.SelectedItem = hesaplar.FirstOrDefault(e => e.Uid == secilecekUid)
                ?? hesaplar.FirstOrDefault(e => e.Varsayilan)
                ?? hesaplar.FirstOrDefault();
            if (_hesaplar.SelectedItem is null)
            {
                // With no accounts, the form gets a blank card whose type is the first provider's,
                // or 0 when there are no providers.
                FormuKur(new NorsaVio.Uygulama.Ayarlar.EntegratorKarti
                { Tur = _saglayicilar.FirstOrDefault()?.ProviderType ?? 0 });
            }
        });
    }

    /// <summary>Seçili hesabı forma kurar, seri ve OKC sayaç listelerini de getirir.</summary>
    private async Task HesapSecAsync(NorsaVio.Uygulama.Ayarlar.EntegratorKarti? k)
    {
        if (k is null)
        {
            return;
        }

        // The form is filled before the Islemler check, so the account still shows even when the
        // series and counter lists can't be fetched.
        FormuKur(k);
        if (Islemler is null)
        {
            return;
        }

        await CalistirAsync(async () =>
        {
            var seriler = await Islemler.SeriListeleAsync(k.Uid);
            var sayaclar = (await Islemler.OkcSayacListeleAsync(k.Uid))
                .Select(NorsaVio.Uygulama.Ayarlar.OkcSayaci.Coz).ToList();
            if (SeciliUid != k.Uid)
            {
                return;
            }

            _seriler.ItemsSource = seriler;
            _sayaclar.ItemsSource = sayaclar;
        });
    }

    private async Task HesapKaydetAsync()
    {
        if (!CevrimiciMi())
        {
            return;
        }

        var kart = FormNesnesi.Kart();
        var uid = "";
        // The lambda writes the saved account's uid into the local variable, and the reload runs
        // only when CalistirAsync reports success. The reload then reselects that account,
        // including one that was just created.
        if (await CalistirAsync(async () =>
                uid = (await Islemler.EntegratorKaydetAsync(
                    uid: kart.Uid,
                    g: kart.Girdi(_saglayicilar.FirstOrDefault(p => p.ProviderType == kart.Tur)))).Uid,
            BilesenSeti.Controls.Localization.Loc.Get("Ayar.Kaydedildi")))
        {
            await YukleAsync(uid);
        }
    }

    private async Task HesapSilAsync()
    {
        if (SeciliUid.Length == 0 || !CevrimiciMi())
        {
            return;
        }

        // Deletion only proceeds after the user confirms a warning that names the account's title.
        var onay = await BilesenSeti.Controls.TbMessageBox.ConfirmAsync(
            this, BilesenSeti.Controls.Localization.Loc.Get("Terazi.Sil"),
            BilesenSeti.Controls.Localization.Loc.Format("EBelge.SilSoru", FormNesnesi.Baslik),
            BilesenSeti.Controls.MessageSeverity.Warning);
        if (!onay)
        {
            return;
        }

        if (await CalistirAsync(() => Islemler.EntegratorSilAsync(SeciliUid)))
        {
            // Reloads with no uid, so selection falls back to the default or the first remaining
            // account.
            await YukleAsync();
        }
    }

    private async Task VarsayilanAsync()
    {
        if (SeciliUid.Length == 0 || !CevrimiciMi())
        {
            return;
        }

        // Copied before the call because YukleAsync replaces the form object, and with it the
        // value that SeciliUid reads.
        var uid = SeciliUid;
        if (await CalistirAsync(() => Islemler.EntegratorVarsayilanYapAsync(uid)))
        {
            await YukleAsync(uid);
        }
    }

    private async Task TestAsync()
    {
        if (SeciliUid.Length == 0 || !CevrimiciMi())
        {
            return;
        }

        var mesaj = "";
        // The server's test message is shown in the band only when the call succeeded.
        if (await CalistirAsync(async () => mesaj = await Islemler.EntegratorTestAsync(SeciliUid)))
        {
            Band.Show(mesaj, BilesenSeti.Controls.MessageSeverity.Success);
        }
    }

    private async Task SeriEkleAsync()
    {
        if (SeciliUid.Length == 0 || !CevrimiciMi())
        {
            return;
        }

        // SelectedIndex is -1 when nothing is chosen; Math.Max maps that to the first type.
        var tur = NorsaVio.Uygulama.Ayarlar.EBelgeTuru.Hepsi[Math.Max(0, _seriTuru.SelectedIndex)];
        // Aynı türde seri yoksa eklenen ilk seri varsayılan sayılır.
        var ilk = !(_seriler.ItemsSource?.OfType<ZalvoTro.Sozlesme.V1.EInvDocPrefix>()
            .Any(s => s.DocType == tur) ?? false);
        await CalistirAsync(async () =>
        {
            // The call returns the account's refreshed series list, which replaces the grid's
            // items directly.
            _seriler.ItemsSource = await Islemler.SeriEkleAsync(
                SeciliUid, tur,
                NorsaVio.Uygulama.Ayarlar.EBelgeTuru.Onek(_seriOnek.Text), ilk);
            // Runs only when the add call completes without throwing, so a failed add keeps the
            // typed prefix.
            _seriOnek.Text = "";
        });
    }

    private async Task SeriSilAsync()
    {
        if (_seriler.SelectedItem is not ZalvoTro.Sozlesme.V1.EInvDocPrefix s || !CevrimiciMi())
        {
            return;
        }

        // The refreshed list returned by the server replaces the grid, so the deleted row
        // disappears without a separate fetch.
        await CalistirAsync(async () => _seriler.ItemsSource = await Islemler.SeriSilAsync(s.Uid));
    }

    private async Task SeriVarsayilanAsync()
    {
        if (_seriler.SelectedItem is not ZalvoTro.Sozlesme.V1.EInvDocPrefix s || !CevrimiciMi())
        {
            return;
        }

        // Refreshed list replaces the grid, so the default flags of the other series of that type
        // update as well.
        await CalistirAsync(async () => _seriler.ItemsSource = await Islemler.SeriVarsayilanYapAsync(s.Uid));
    }

    // --- OKC belge sayacı sekmesi ---
    private async Task SayacKaydetAsync()
    {
        // Only an OkcSayacNesnesi in the form can be sent; the pattern also binds it for building
        // the request.
        if (SeciliUid.Length == 0 || !CevrimiciMi()
            || _sayacFormu.SelectedObject is not OkcSayacNesnesi n)
        {
            return;
        }

        await CalistirAsync(async () =>
            _sayaclar.ItemsSource = (await Islemler.OkcSayacKaydetAsync(n.Sayac().Istek(SeciliUid)))
                .Select(NorsaVio.Uygulama.Ayarlar.OkcSayaci.Coz).ToList(),
            BilesenSeti.Controls.Localization.Loc.Get("Ayar.Kaydedildi"));
    }

    private async Task SayacSilAsync()
    {
        // Deletes the counter selected in the grid, not the one in the form; if the two differ,
        // the form keeps its stale contents.
        if (_sayaclar.SelectedItem is not NorsaVio.Uygulama.Ayarlar.OkcSayaci s || !CevrimiciMi())
        {
            return;
        }

        await CalistirAsync(async () =>
            _sayaclar.ItemsSource = (await Islemler.OkcSayacSilAsync(s.Uid))
                .Select(NorsaVio.Uygulama.Ayarlar.OkcSayaci.Coz).ToList());
    }
}
