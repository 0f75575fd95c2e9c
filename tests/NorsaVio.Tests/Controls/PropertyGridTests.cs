/*
 * The property grid lists an object's properties by category and writes an edit back to it.
 */
using System.ComponentModel;
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.Input;
using BilesenSeti.Controls.Properties;

namespace NorsaVio.Tests.Controls;

/// <summary>
/// Puts a TbPropertyGrid on an instance of the small Kalem class. It checks the rows the grid
/// builds, an edit through a row's TextBox, direct writes through a PropertyItem and search
/// filtering.
/// </summary>
public class PropertyGridTests
{
    public sealed class Kalem
    {
        [Category("Data")]
        public string Ad { get; set; } = "Elma";

        [Category("Data")]
        public int Adet { get; set; } = 3;

        [Category("Behavior")]
        public bool Aktif { get; set; }

        /// <summary>
        /// Browsable(false) keeps this property out of the grid's items.
        /// </summary>
        [Browsable(false)]
        public string Gizli { get; set; } = "";
    }

    [AvaloniaFact]
    public void Property_grid_edits_a_property_of_the_selected_object()
    {
        var kalem = new Kalem();
        var grid = new TbPropertyGrid { SelectedObject = kalem };
        Ui.Show(grid);

        Assert.Equal(["Ad", "Adet", "Aktif"], grid.Items.Select(i => i.Name));
        // The three shown properties fall into two categories, giving two category rows.
        Assert.Equal(2, grid.Rows.OfType<CategoryRow>().Count());

        PropertyItem? changed = null;
        grid.ValueChanged += (_, item) => changed = item;
        var row = grid.Rows.OfType<PropertyRow>().Single(r => r.Item.Name == "Ad");
        var box = Assert.IsAssignableFrom<TextBox>(row.Editor);
        Assert.Equal("Elma", box.Text);
        box.Text = "Armut";
        // Enter on the editor writes the text back to the object and raises ValueChanged with the
        // row's item.
        box.RaiseEvent(new KeyEventArgs { RoutedEvent = InputElement.KeyDownEvent, Key = Key.Enter });
        Assert.Equal("Armut", kalem.Ad);
        Assert.Equal("Ad", changed?.Name);

        var adet = grid.Rows.OfType<PropertyRow>().Single(r => r.Item.Name == "Adet");
        // SetValue takes text and converts it to the property's int type.
        adet.Item.SetValue("12");
        Assert.Equal(12, kalem.Adet);
        // Reset gives 0, the int default, not the 3 the property started with.
        adet.Item.ResetValue();
        Assert.Equal(0, kalem.Adet);

        // The search ignores case here: "akt" finds Aktif, and only its property row stays.
        grid.SearchText = "akt";
        Assert.Equal(["Aktif"], grid.Rows.OfType<PropertyRow>().Select(r => r.Item.Name));
    }
}
