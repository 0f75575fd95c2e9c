/*
 * The designers and the settings pages of the program, as a user works them: a receipt design
 * edited from the tool strip and the paper choice reaches the paper preview, a document design
 * follows its type and its table columns and its property list offers the designer's own choices,
 * and a settings page writes only its own section of the shared settings bundle, refusing an
 * incomplete form before writing anything, also when a field was emptied in its property grid.
 */
using System.Text.Json.Nodes;
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Threading;
using Avalonia.VisualTree;
using BilesenSeti.Controls.Properties;
using BilesenSeti.Theme;
using NorsaVio.ArkaOfis;
using NorsaVio.Ayarlar;
using NorsaVio.Tests.Controls;
using NorsaVio.Uygulama.Ayarlar;
using NorsaVio.Uygulama.Evrak;
using NorsaVio.Uygulama.Fis;

namespace NorsaVio.Tests.Program;

/// <summary>
/// The helpers find controls by what they show instead of by name. Dugme picks the first button
/// holding an icon with the given key, with or without text; Secim picks the first combo box whose
/// first item's runtime type has the given name. After every change the tests run the dispatcher's
/// queued jobs so bindings and layout settle before any state is read.
/// </summary>
public class TasarimTests
{
    /// <summary>
    /// Raising ClickEvent runs the handlers attached to Click without any pointer input or focus.
    /// </summary>
    private static void Click(Button button) => button.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));

    /// <summary>
    /// With yazili true, an icon-only button with the same icon is skipped, and with false a
    /// labelled one is skipped; First throws if no button matches.
    /// </summary>
    private static Button Dugme(Window w, string simge, bool yazili = true) => w.GetVisualDescendants().OfType<Button>()
        .First(b => b.GetVisualDescendants().OfType<TbIcon>().Any(i => i.IconKey == simge)
                    && b.GetVisualDescendants().OfType<TextBlock>().Any() == yazili);

    /// <summary>
    /// A combo box with a null or empty ItemsSource never matches.
    /// </summary>
    private static ComboBox Secim(Window w, string ogeTuru) => w.GetVisualDescendants().OfType<ComboBox>()
        .First(c => c.ItemsSource?.Cast<object>().FirstOrDefault()?.GetType().Name == ogeTuru);

    [AvaloniaFact]
    public void A_receipt_row_added_from_the_tool_strip_and_a_wider_paper_reach_the_preview()
    {
        var d = new FisTasarimDialog(null!, FisTuru.Satis);
        d.Show();
        Dispatcher.UIThread.RunJobs();
        // The tool box stays closed until a template is loaded into the designer.
        Assert.False(d.AracKutusuAcik);

        d.Tasarimci.Yukle(VarsayilanSablon.Uret(FisTuru.Satis, 58, "NORSA", "Teşekkürler"));
        Dispatcher.UIThread.RunJobs();
        Assert.True(d.AracKutusuAcik);
        // The counts are taken before the click, so the assertions check a growth of exactly one
        // whatever the template's rows are.
        var satirlar = d.BantEtiketleri(FisBantTuru.Baslik).Count;
        var onizleme = d.OnizlemeSatirlari.Count;
        var dar = d.KagitGenisligi;

        Click(Dugme(d, "FormatText"));
        Dispatcher.UIThread.RunJobs();
        Assert.Equal(satirlar + 1, d.BantEtiketleri(FisBantTuru.Baslik).Count);
        Assert.Equal(onizleme + 1, d.OnizlemeSatirlari.Count);

        // The paper choice at index 1 is expected to set the template width to 80, and the preview
        // must end up wider than the width recorded before.
        Secim(d, "KagitSecenegi").SelectedIndex = 1;
        Dispatcher.UIThread.RunJobs();
        Assert.Equal(80, d.Tasarimci.Sablon!.GenislikMm);
        Assert.True(d.KagitGenisligi > dar);
        d.Close();
    }

    [AvaloniaFact]
    public void A_document_design_follows_the_chosen_type_and_a_column_added_to_its_table()
    {
        var d = new EvrakTasarimcisiDialog(null!);
        d.Show();
        Dispatcher.UIThread.RunJobs();

        var tip = Secim(d, "Secenek");
        // The index is the position of Irsaliye in EvrakSabitleri.Tipler, which relies on the
        // combo box listing the types in that same order.
        tip.SelectedIndex = EvrakSabitleri.Tipler.ToList().FindIndex(t => t.Anahtar == EvrakSabitleri.Irsaliye);
        Dispatcher.UIThread.RunJobs();
        Assert.Equal(EvrakSabitleri.Irsaliye, d.Tip);
        Assert.Null(d.SablonUid);

        // Selecting the table from the strip shows its column rows; the Plus button must then grow
        // both the shown rows and the design's own column list by one.
        d.SeritTikla(EvrakTasarimcisi.Tablo);
        Dispatcher.UIThread.RunJobs();
        Assert.True(d.KolonlarGorunur);
        var kolonlar = d.KolonSatirlari.Count;
        Click(Dugme(d, "Plus"));
        Dispatcher.UIThread.RunJobs();
        Assert.Equal(kolonlar + 1, d.KolonSatirlari.Count);
        Assert.Equal(kolonlar + 1, d.Tasarimci.Tasarim.Tablo.Kolonlar.Count);
        d.Close();
    }

    [AvaloniaFact]
    public void A_document_designs_property_list_offers_the_designers_page_sizes()
    {
        var d = new EvrakTasarimcisiDialog(null!);
        d.Show();
        Dispatcher.UIThread.RunJobs();

        // Single throws unless exactly one combo box in the property list has A4 selected.
        var sayfa = d.Ozellikler.GetVisualDescendants().OfType<ComboBox>().Single(c => c.SelectedItem is ValueChoice { Value: "A4" });
        Assert.Equal(["A4", "A5"], sayfa.Items.Cast<ValueChoice>().Select(c => c.Value));
        d.Close();
    }

    [Fact]
    public void A_settings_page_writes_only_its_section_and_an_incomplete_form_writes_nothing()
    {
        // The Ozel key in Temel and the whole Magaza section are extra data that the write must
        // carry through unchanged.
        var kok = Demet.Ac("""{"Temel":{"FirmaAdi":"Eski","Ozel":"kalir"},"Magaza":{"VarsayilanKdvDepartmani":3}}""");
        var temel = TemelAyarlar.Oku(kok);
        Assert.Equal("Eski", temel.FirmaAdi);

        // The spaces around the name are expected to be trimmed on write, giving "Norsa Gıda".
        temel.FirmaAdi = "  Norsa Gıda  ";
        temel.VergiNo = "1234567890";
        temel.Email = "bilgi@norsa.test";
        // While Gsm is empty the form is refused, and FirmaAdi in the root is still "Eski", so
        // validation runs before anything is written.
        Assert.Throws<ArgumentException>(() => temel.Yaz(kok));
        Assert.Equal("Eski", Demet.Metin(Demet.Bolum(kok, "Temel"), "FirmaAdi"));

        temel.Gsm = "05320000000";
        temel.Yaz(kok);
        // The root is serialised and parsed again, so the checks read what would be stored.
        var yazilan = Demet.Ac(Demet.Yaz(kok));
        Assert.Equal("Norsa Gıda", Demet.Metin(Demet.Bolum(yazilan, "Temel"), "FirmaAdi"));
        Assert.Equal("kalir", Demet.Metin(Demet.Bolum(yazilan, "Temel"), "Ozel"));
        Assert.Equal(3m, Demet.Sayi(Demet.Bolum(yazilan, "Magaza"), "VarsayilanKdvDepartmani"));
    }

    [AvaloniaFact]
    public void A_settings_field_emptied_in_the_grid_gets_the_forms_own_message_then_saves_when_filled()
    {
        // An empty root stands for settings that have no stored section yet.
        var kok = new JsonObject();
        var barkod = BarkodKarakterleri.Oku(kok);
        var grid = new TbPropertyGrid { SelectedObject = barkod };
        Ui.Show(grid);
        var kutu = Assert.IsAssignableFrom<TextBox>(grid.Rows.OfType<PropertyRow>().Single(r => r.Item.Name == "Carpim").Editor);
        // The text is set and Enter is raised on the editor so the grid commits it to the bound
        // object.
        void Yazdir(string metin)
        {
            kutu.Text = metin;
            kutu.RaiseEvent(new KeyEventArgs { RoutedEvent = InputElement.KeyDownEvent, Key = Key.Enter });
        }

        Yazdir("");
        // The emptied field is refused with the form's own message, not a generic one.
        Assert.Equal("carpim: tek karakter olmalı.", Assert.Throws<ArgumentException>(() => barkod.Yaz(kok)).Message);
        Yazdir("x");
        barkod.Yaz(kok);
        // The committed character is written under posBarkodKarakterleri, carpim, karakter.
        Assert.Equal("x", kok["posBarkodKarakterleri"]!["carpim"]!["karakter"]!.GetValue<string>());
    }
}
