/*
 * Lists staff accounts in a read-only grid and drives add, edit, password-reset and delete actions
 * from footer buttons and row double-click. Every server call first passes CevrimiciMi and then
 * runs through CalistirAsync. Successful changes reload the list with YukleAsync, so the grid
 * always shows server data rather than locally edited rows. Delete and password reset refuse the
 * signed-in user's own row via KendiSatiri.
 */
using Avalonia.Controls;

using BilesenSeti.Controls;
using BilesenSeti.Controls.Localization;
using BilesenSeti.DataGrid;
using BilesenSeti.DataGrid.Columns;

using NorsaVio.Uygulama.ArkaOfis;

using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.ArkaOfis;

/// <summary>
/// Kullanıcı Yönetimi: kullanıcı listesi + Yeni/Düzenle/Şifre/Sil. Kart
/// ayrı pencerede açılır; çift tık seçili kullanıcıyı düzenler.
/// </summary>
public sealed class KullanicilarDialog : ArkaOfisDialog
{
    readonly TbDataGrid _izgara = new()
    {
        ShowFooter = false,
        IsReadOnly = true,
        Density = GridDensity.Compact,
    };

    public KullanicilarDialog(Kabuk kabuk) : base(kabuk, "Kullanicilar.Baslik", 800, 500)
    {
        // Username and e-mail are optional fields, so an unset one shows as an empty cell rather
        // than a default value.
        _izgara.Columns = new GridColumn[]
        {
            GridColumnFactory.For<ManagedUser>("ad", Loc.Get("Giris.Kullanici"),
                u => u.HasUsername ? u.Username : "", width: 140),
            GridColumnFactory.For<ManagedUser>("adsoyad", Loc.Get("Kullanici.AdSoyad"),
                u => u.FullName, width: 220),
            GridColumnFactory.For<ManagedUser>("rol", Loc.Get("Kullanici.Rol"),
                u => Rol.Ad(u.RoleType), width: 150),
            GridColumnFactory.For<ManagedUser>("email", Loc.Get("Musteri.Email"),
                u => u.HasEmail ? u.Email : "", width: 180),
            GridColumnFactory.For<ManagedUser>("aktif", Loc.Get("Urun.Aktif"), u => u.Status,
                kind: ColumnKind.Boolean, width: 60),
        };
        Govde.Content = _izgara;
        // Edit with nothing selected returns a completed task, so the click does nothing.
        FooterContent = Satir(
            Dugme("Kullanicilar.Yeni", () => KartAsync(null), "accent"),
            Dugme("Kullanicilar.Duzenle",
                () => SecimVarMi(_izgara.SelectedItem)
                    ? KartAsync(_izgara.SelectedItem as ManagedUser)
                    : System.Threading.Tasks.Task.CompletedTask),
            Dugme("Kullanicilar.SifreSifirla", SifreAsync),
            Dugme("Kullanicilar.Sil", SilAsync, "danger"));
        _izgara.RowActivated += (_, r) => _ = KartAsync(r as ManagedUser);
        // The list loads every time the window opens, not in the constructor.
        Opened += (_, _) => _ = YukleAsync();
    }

    async System.Threading.Tasks.Task SilAsync()
    {
        if (!SecimVarMi(_izgara.SelectedItem))
        {
            return;
        }
        if (_izgara.SelectedItem is not ManagedUser u)
        {
            return;
        }
        // The own-row check runs before the online check, so the warning appears even offline.
        if (KendiSatiri(u))
        {
            Band.Show(Loc.Get("Kullanicilar.KendiniSilemez"), MessageSeverity.Warning);
            return;
        }
        if (!CevrimiciMi())
        {
            return;
        }
        // A user without a username is named by full name in the prompt and success message.
        var ad = u.HasUsername ? u.Username : u.FullName;
        if (!await TbMessageBox.ConfirmAsync(this, Loc.Get("Kullanicilar.Sil"),
            Loc.Format("Kullanicilar.SilSoru", ad), MessageSeverity.Warning))
        {
            return;
        }
        // The list reloads only when CalistirAsync reports success; a failed delete leaves the
        // grid as it was.
        if (await CalistirAsync(() => Islemler.KullaniciSilAsync(u.Uid),
            Loc.Format("Kullanicilar.Silindi", ad)))
        {
            await YukleAsync();
        }
    }

    // --- Yükleme ---

    async System.Threading.Tasks.Task YukleAsync()
    {
        if (!CevrimiciMi())
        {
            return;
        }
        await CalistirAsync(async () =>
        {
            // Assigning a new ItemsSource replaces all rows at once.
            _izgara.ItemsSource = await Islemler.KullaniciListeleAsync();
        });
    }

    async System.Threading.Tasks.Task KartAsync(ManagedUser? u)
    {
        if (!CevrimiciMi())
        {
            return;
        }
        // A cancelled card returns false and skips both the success message and the reload.
        if (!await new KullaniciKartiDialog(Kabuk, u).ShowDialogAsync(this))
        {
            return;
        }
        Band.Show(Loc.Get("Kullanicilar.Kaydedildi"), MessageSeverity.Success);
        await YukleAsync();
    }

    // --- Şifre ---

    async System.Threading.Tasks.Task SifreAsync()
    {
        if (!SecimVarMi(_izgara.SelectedItem))
        {
            return;
        }
        if (_izgara.SelectedItem is not ManagedUser u)
        {
            return;
        }
        if (KendiSatiri(u))
        {
            Band.Show(Loc.Get("Kullanicilar.KendiSifresi"), MessageSeverity.Warning);
            return;
        }
        if (!CevrimiciMi())
        {
            return;
        }
        var d = new SifreDialog(u.HasUsername ? u.Username : u.FullName);
        if (!await d.ShowDialogAsync(this))
        {
            return;
        }
        // The grid shows no password data, so no reload follows a reset.
        await CalistirAsync(() => Islemler.KullaniciSifreSifirlaAsync(u.Uid, d.Sifre),
            Loc.Get("Kullanicilar.SifreDegisti"));
    }

    bool KendiSatiri(ManagedUser u)
    {
        var ben = Kabuk?.Kullanici;
        // An own row needs a signed-in user with a non-empty Uid, compared ordinally. For example,
        // Uid "A1" and "a1" do not match, and with no shell user nothing counts as one's own row.
        return ben is { Uid: { Length: > 0 } } &&
               string.Equals(ben.Uid, u.Uid, System.StringComparison.Ordinal);
    }

    // --- Test kancası (UI iş mantığı) ---

    internal void TestSatirlari(System.Collections.Generic.IReadOnlyList<ManagedUser> satirlar,
        ManagedUser? secili)
    {
        // Fills the grid and selection directly, skipping the online check and server load, so
        // tests can drive SifreAsync.
        _izgara.ItemsSource = satirlar;
        _izgara.SelectedItem = secili;
    }

    internal System.Threading.Tasks.Task SifreDeneAsync() => SifreAsync();

    /// <summary>
    /// Yields an empty string when the band is closed or its message is null.
    /// </summary>
    internal string BandMesaji => Band.IsOpen ? Band.Message ?? "" : "";
}
