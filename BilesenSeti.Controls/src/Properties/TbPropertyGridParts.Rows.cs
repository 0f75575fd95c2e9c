/*
 * Defines the rows the property grid tree shows: category rows that group property rows, and
 * property rows that each wrap one PropertyItem. A property row passes on its item's change
 * notices, builds its editor once, and creates child rows one level deeper. Changing a row's
 * expansion asks the owning grid to rebuild its rows.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Avalonia;
using Avalonia.Collections;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Input;
using Avalonia.Layout;
using BilesenSeti.Controls.Localization;
using CommunityToolkit.Mvvm.ComponentModel;

namespace BilesenSeti.Controls.Properties;

/// <summary>PropertyGrid'in ağaç satırları: kategori satırı ve mülk satırı.</summary>
public abstract class PropertyGridRow : ObservableObject
{
    /// <summary>Satır derecesi (kategori 0, mülk 1, alt mülk 2...).</summary>
    public int Level { get; init; }
}

/// <summary>Kategori grubu; açılıp kapatılabilir.</summary>
public sealed class CategoryRow : PropertyGridRow
{
    /// <summary>
    /// Categories start expanded.
    /// </summary>
    private bool _isExpanded = true;

    internal CategoryRow(string key, string title, IReadOnlyList<PropertyRow> rows)
    {
        Key = key;
        Title = title;
        Rows = rows;
    }

    public string Key { get; }
    public string Title { get; }
    public IReadOnlyList<PropertyRow> Rows { get; }

    public bool IsExpanded
    {
        get => _isExpanded;
        set => SetProperty(ref _isExpanded, value);
    }

}

/// <summary>Tek mülk satırı: adı, değeri/düzenleyicisi ve alt mülkleri.</summary>
public sealed class PropertyRow : PropertyGridRow
{
    private bool _isExpanded;
    private Control? _editor;
    private IReadOnlyList<PropertyRow>? _children;

    internal PropertyRow(PropertyItem item, TbPropertyGrid owner)
    {
        Item = item;
        Owner = owner;
        item.PropertyChanged += OnItemChanged;
    }

    public PropertyItem Item { get; }

    /// <summary>Satırın ait olduğu grid; düzenleyiciler ondan alınır, açılıp kapanınca satırlar onda yeniden kurulur.</summary>
    public TbPropertyGrid Owner { get; }

    public string DisplayName => Item.DisplayName;
    /// <summary>
    /// Reading this builds the item's children if they were not built yet.
    /// </summary>
    public bool HasChildren => Item.IsExpandable && Item.Children.Count > 0;

    public bool IsExpanded
    {
        get => _isExpanded;
        set
        {
            // SetProperty returns false for an unchanged value, so the grid rebuilds only on a
            // real toggle.
            if (SetProperty(ref _isExpanded, value))
                Owner.RebuildRows();
        }
    }

    public bool IsModified => Item.IsModified;
    public bool HasExpression => Item.HasExpression;
    public bool IsBindable => Item.IsBindable;

    /// <summary>Satırda gösterilen özet: karışık değer, ifade ya da biçimlenmiş değer.</summary>
    public string Summary
    {
        get
        {
            // A mixed value takes priority over any expression text.
            if (Item.IsMixed) return Loc.Get("PropertyGrid.Mixed");
            // An expression is shown with a "= " prefix, so "Price * 2" shows as "= Price * 2".
            return Item.HasExpression ? "= " + Item.Expression : Item.FormatValue(Item.Value);
        }
    }

    /// <summary>Mülkün favorilere eklenmiş olması.</summary>
    public bool IsFavorite => Item.IsFavorite;

    /// <summary>
    /// Created once per row; non-expandable items and items with an editor key get a grid editor,
    /// and other expandable items get a read-only text bound to Summary.
    /// </summary>
    public Control Editor => _editor ??= !Item.IsExpandable || Item.EditorKey != null
        ? Owner.Editors.CreateEditor(Item)
        : new TextBlock
        {
            Classes = { "secondary" },
            VerticalAlignment = VerticalAlignment.Center,
            Margin = new Thickness(6, 0),
            [!TextBlock.TextProperty] = new Binding(nameof(Summary)) { Source = this }
        };

    public IReadOnlyList<PropertyRow> Children =>
        _children ??= Item.Children.Select(c => new PropertyRow(c, Owner) { Level = Level + 1 }).ToList();

    /// <summary>
    /// Any change on the item raises all four row notices, whatever property name was reported.
    /// </summary>
    private void OnItemChanged(object? sender, PropertyChangedEventArgs e)
    {
        OnPropertyChanged(nameof(IsModified));
        OnPropertyChanged(nameof(HasExpression));
        OnPropertyChanged(nameof(Summary));
        OnPropertyChanged(nameof(IsFavorite));
    }
}
