/*
 * The back office's shared list parts as a manager meets them: the status pill of the product and
 * category lists keeps only its choice highlighted when the list is shown again after a detail
 * view, the grid panel under every list shows the list's own selection buttons and names its
 * two exports, a customer card opened empty from the list is titled as a new customer, a customer
 * card and its address dialog close unsaved with İptal, a landline entered beside a stored mobile
 * is saved beside it, the import wizard names every kind it offers, and a user card whose lists
 * did not load keeps the user's personnel and till.
 */
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.Media;
using Avalonia.Threading;
using Avalonia.VisualTree;
using BilesenSeti.Controls.Localization;
using NorsaVio.ArkaOfis;
using NorsaVio.Ayarlar;
using NorsaVio.Uygulama.Aktarim;
using NorsaVio.Uygulama.ArkaOfis;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Tests.Program;

public class ArkaOfisTests
{
    [AvaloniaFact]
    public void A_status_pill_shown_again_highlights_only_its_choice()
    {
        var hap = new HapSecici(["Tümü", "Aktif", "Pasif"], true);
        var pencere = new Window { Content = hap };
        pencere.Resources["Kasa.DegradeMaviKoyu"] = Brushes.Red;
        pencere.Show();
        hap.Secili = 2;
        hap.Secili = 1;
        hap.Secili = 0;
        Dispatcher.UIThread.RunJobs();

        // The list swaps its tool bar out for a detail view and back in.
        pencere.Content = null;
        Dispatcher.UIThread.RunJobs();
        pencere.Content = hap;
        Dispatcher.UIThread.RunJobs();

        var dugmeler = hap.GetVisualDescendants().OfType<Button>().ToList();
        Assert.Equal([true, false, false], dugmeler.Select(d => d.Background == Brushes.Red));
        pencere.Close();
    }

    [AvaloniaFact]
    public void The_grid_panel_shows_the_lists_selection_buttons_and_names_its_exports()
    {
        var izgara = new WebIzgara(_ => Task.CompletedTask);
        var sil = new Button { Content = "Sil (1)" };
        izgara.SecimEylemleri.Children.Add(sil);
        var pencere = new Window { Content = izgara };
        pencere.Show();
        Dispatcher.UIThread.RunJobs();

        Assert.Contains(sil, pencere.GetVisualDescendants());
        var disaAktar = izgara.GetVisualDescendants().OfType<Button>().Select(b => b.Flyout).OfType<MenuFlyout>()
            .First(m => m.Items.Count == 2);
        Assert.Equal([Loc.Get("Rapor.Csv"), Loc.Get("Rapor.Excel")], disaAktar.Items.Cast<MenuItem>().Select(m => m.Header));
        pencere.Close();
    }

    [AvaloniaFact]
    public void An_empty_customer_card_is_titled_as_a_new_customer()
    {
        // The customer list and the till both open a new card with an empty card, never with none.
        var yeni = new MusteriKartiDialog(null!, new MusteriKarti { Unvan = "" });
        var mevcut = new MusteriKartiDialog(null!, new MusteriKarti { Uid = "c1", Unvan = "Ahmet" });

        Assert.Equal(Loc.Get("MusteriKarti.YeniBaslik"), yeni.Title);
        Assert.Equal(Loc.Get("MusteriKarti.DuzenleBaslik"), mevcut.Title);
    }

    [AvaloniaFact]
    public void A_customer_card_and_its_address_dialog_close_unsaved_with_Iptal()
    {
        // Offline, with no title and no address: İptal still closes both, unaccepted.
        var kart = new MusteriKartiDialog(null!, new MusteriKarti { Unvan = "" });
        var adres = new MusteriAdresiDialog(null!);
        foreach (var dialog in new ArkaOfisDialog[] { kart, adres })
        {
            dialog.Show();
            dialog.Dismiss();
            Dispatcher.UIThread.RunJobs();
            Assert.False(dialog.IsVisible);
            Assert.False(dialog.Accepted);
        }
    }

    [Fact]
    public void A_landline_entered_on_a_card_holding_only_a_mobile_is_saved_beside_it()
    {
        var musteri = new Partner { Uid = "c1", Code = "M0001", Name = "Ali Veli" };
        musteri.Phones.Add(new PartnerPhone { Id = 7, Phone = "5551112233", Note = MusteriKarti.CepTelNotu });
        var kart = MusteriKarti.Coz(musteri);
        Assert.Equal("5551112233", kart.Telefon);

        var girdi = (kart with { Telefon = "2124445566" }).Girdi();

        Assert.Equal([("2124445566", "Telefon"), ("5551112233", "Cep Tel")], girdi.Phones.Select(t => (t.Phone, t.Note)));
    }

    [AvaloniaFact]
    public void The_import_wizard_names_every_kind_it_offers()
    {
        new App().Initialize();
        var sihirbaz = new DosyadanAktarSihirbazi(null!);

        Assert.Equal(Enum.GetValues<AktarimTuru>().Length, sihirbaz.Turler.Count);
        Assert.All(sihirbaz.Turler, t => Assert.NotNull(Loc.TryGet("Aktar.Tur." + t)));
    }

    [AvaloniaFact]
    public void A_user_card_whose_lists_did_not_load_keeps_the_users_personnel_and_till()
    {
        var kart = new KullaniciKartiDialog(null!, new ManagedUser
        {
            Uid = "u1", Id = 5, FullName = "Ayşe Kaya", RoleType = 3, DefaultPayAccountId = 7,
            DataJson = "{\"personelId\":42}",
        }).Kart();

        Assert.Equal(42, kart.PersonelId);
        Assert.Equal(7, kart.VarsayilanKasaId);
    }
}
