/*
 * Builds one control tree per property grid row: a bordered title for category rows, and a
 * three-column grid for property rows holding the indented name, the row's existing editor control
 * and an optional expression button. Every built row shares the owning grid. Its NameColumnWidth
 * sizes the first column, and its ToggleRow and ToggleFavorite handle expand and favourite clicks.
 * Chevrons, bold names, icons and tooltips follow the row through bindings, so a state change
 * updates the row without rebuilding it.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using BilesenSeti.Controls.Localization;
using BilesenSeti.Theme;

namespace BilesenSeti.Controls.Properties;

/// <summary>
/// Provides a custom row template for the <see cref="TbPropertyGrid" />,
/// rendering <see cref="PropertyGridRow" /> one by one. The default data template
/// and grid lines are inefficient with too many property lines.
/// </summary>
internal sealed class PropertyGridRowTemplate : Avalonia.Controls.Templates.IDataTemplate
{
    /// <summary>
    /// Represents the owning object of the row.
    /// This provides access to positioning the splitter and column widths.
    /// </summary>
    private readonly TbPropertyGrid _owner;

    /// <summary>
    /// Initializes a new instance of the <see cref="PropertyGridRowTemplate" /> class.
    /// </summary>
    /// <param name="owner">The property grid which uses this template to render rows.</param>
    public PropertyGridRowTemplate(TbPropertyGrid owner)
    {
        _owner = owner;
    }

    /// <summary>
    /// Gets a value indicating whether the data object can be handled within this class.
    /// </summary>
    /// <param name="data">The row of the <see cref="TbPropertyGrid" />.</param>
    /// <returns>
    /// A boolean value, <c> true </c> if this rendering logic supports the given type;
    /// <c> otherwise false </c>.
    /// </returns>
    public bool Match(object? data)
    {
        // Category and property rows both pass this test, and Build returns null for any other
        // PropertyGridRow subtype.
        return data is PropertyGridRow;
    }

    /// <summary>
    /// Builds the visual tree for the specified data.
    /// </summary>
    /// <param name="data">The data to build a visual tree for.</param>
    /// <returns>
    /// A control instance representing the category or property of the object.
    /// </returns>
    public Control? Build(object? data)
    {
        return data switch
        {
            CategoryRow category => BuildCategory(category),
            PropertyRow row => BuildProperty(row),
            _ => null
        };
    }

    /// <summary>
    /// Constructs the context menu for the specified property row.
    /// </summary>
    /// <param name="row">The row to construct a menu for.</param>
    /// <returns>A context menu that allows the user to interact with property row.</returns>
    private static ContextMenu BuildRowMenu(PropertyRow row)
    {
        // The menu is created empty and refilled on every opening, so its items always reflect the
        // row's current favourite, modified and expression state.
        var menu = new ContextMenu();
        menu.Opening += (_, _) =>
        {
            // Each opening adds a fresh set of items, so clearing first keeps items from earlier
            // openings from piling up.
            menu.Items.Clear();

            // Favourites are offered only when the host allows editing them. The header switches
            // between add and remove based on IsFavorite, and the owning grid does the actual
            // toggling.
            if (row.Item.Host.CanEditFavorites)
            {
                var favorite = new MenuItem
                {
                    Header = Loc.Get(row.Item.IsFavorite
                        ? "PropertyGrid.RemoveFavorite"
                        : "PropertyGrid.AddFavorite")
                };

                favorite.Click += (_, _) => row.Owner.ToggleFavorite(row);
                menu.Items.Add(favorite);
            }

            if (!row.Item.IsReadOnly)
            {
                // Read-only items get no reset entry. For editable items the entry is always shown
                // but stays disabled until the value is modified.
                var reset = new MenuItem
                {
                    Header = Loc.Get("PropertyGrid.ResetValue"),
                    IsEnabled = row.Item.IsModified
                };

                reset.Click += (_, _) => row.Item.ResetValue();
                menu.Items.Add(reset);
            }

            // The clear entry appears only for bindable items that currently hold an expression,
            // and setting a null expression is what removes that expression.
            if (!row.Item.IsBindable || !row.Item.HasExpression)
            {
                return;
            }

            var clear = new MenuItem { Header = Loc.Get("PropertyGrid.ClearExpression") };
            clear.Click += (_, _) => row.Item.SetExpression(null);
            menu.Items.Add(clear);
        };
        return menu;
    }

    /// <summary>
    /// Constructs the category row.
    /// Those rows display a category title with a chevron reflecting the expanded state.
    /// </summary>
    /// <param name="category">The category to create a row for.</param>
    /// <returns>A control representing the category.</returns>
    private static Border BuildCategory(CategoryRow category)
    {
        var chevron = new TbIcon
        {
            Size = 12,
            VerticalAlignment = VerticalAlignment.Center,
            Margin = new Thickness(4, 0, 6, 0)
        };
        // The icon key follows IsExpanded, so expanding or collapsing the category swaps the down
        // and right arrows in place.
        chevron.Bind(
            TbIcon.IconKeyProperty,
            new Binding(nameof(CategoryRow.IsExpanded))
            {
                Source = category,
                Converter = new FuncValueConverter<bool, string>(
                    expanded => expanded ? "chevron-down" : "chevron-right")
            });

        var title = new TextBlock
        {
            Text = category.Title,
            FontWeight = FontWeight.SemiBold,
            VerticalAlignment = VerticalAlignment.Center
        };

        var border = new Border
        {
            Classes = { "category" },
            Padding = new Thickness(2, 3),
            Child = new StackPanel
            {
                Orientation = Orientation.Horizontal,
                Children = { chevron, title }
            }
        };

        // The background is bound as a dynamic resource so it follows theme changes for as long as
        // the row is alive.
        border.Bind(
            Border.BackgroundProperty,
            new DynamicResourceExtension("Tb.Brush.SurfaceSunken"));
        return border;
    }

    /// <summary>
    /// Resolves a theme brush by its resource key, according to the active theme variant.
    /// Used when a binding needs to resolve a brush to switch between two states.
    /// Returns <c>null</c> if the key is not defined by the current theme.
    /// </summary>
    /// <param name="key">The theme resource key to resolve.</param>
    /// <returns>The resolved <see cref="IBrush" />, or <c>null</c> if the key cannot be resolved.</returns>
    private static IBrush? ThemeBrush(string key)
    {
        // The lookup uses the theme variant that is active at the moment of the call. A missing
        // application, a missing key or a resource that is not a brush all give null.
        var app = Application.Current;
        if (app is not null && app.TryFindResource(key, app.ActualThemeVariant, out var o)
                            && o is IBrush brush)
        {
            return brush;
        }

        return null;
    }

    /// <summary>
    /// Constructs a row for the specified property.
    /// This row also provides a label, a value column, and an expression editor button.
    /// </summary>
    /// <param name="row">A property row to build the control for.</param>
    /// <returns>A control that allows editing the given row.</returns>
    private Grid BuildProperty(PropertyRow row)
    {
        // The columns hold the name, the editor and the expression button, and the star column
        // gives the editor all the space the other two leave.
        var grid = new Grid { ColumnDefinitions = new ColumnDefinitions("Auto,*,Auto"), MinHeight = 26 };
        // Every row binds to the same owner width, so all name columns stay aligned. For example,
        // a NameColumnWidth of 120 becomes a fixed 120-pixel GridLength in each row.
        grid.ColumnDefinitions[0].Bind(
            ColumnDefinition.WidthProperty,
            new Binding(nameof(TbPropertyGrid.NameColumnWidth))
            {
                Source = _owner,
                Converter = new FuncValueConverter<double, GridLength>(
                    w => new GridLength(w))
            });

        // Nesting shows as a left margin of 6 plus 14 per level, so a level 2 row starts its name
        // at 34. ClipToBounds keeps long names from spilling into the editor column when the name
        // column is narrowed.
        var nameCell = new DockPanel
        {
            LastChildFill = true,
            ClipToBounds = true,
            Margin = new Thickness(6 + (row.Level * 14), 0, 4, 0),
            VerticalAlignment = VerticalAlignment.Center
        };

        // Only rows with children get an expander. It docks left, so the label fills the rest of
        // the name cell.
        if (row.HasChildren)
        {
            var expander = new Button
            {
                Classes = { "subtle" },
                Width = 16,
                Height = 16,
                Padding = new Thickness(0),
                VerticalAlignment = VerticalAlignment.Center,
                Margin = new Thickness(0, 0, 2, 0),
                Content = new TbIcon { Size = 11 }
            };

            ((TbIcon)expander.Content).Bind(
                TbIcon.IconKeyProperty,
                new Binding(nameof(PropertyRow.IsExpanded))
                {
                    Source = row,
                    Converter = new FuncValueConverter<bool, string>(
                        expanded => expanded ? "chevron-down" : "chevron-right")
                });

            // Expansion is delegated to the owner, and the icon then follows IsExpanded through
            // its binding.
            expander.Click += (_, _) => _owner.ToggleRow(row);
            DockPanel.SetDock(expander, Dock.Left);
            nameCell.Children.Add(expander);
        }

        var label = new TextBlock
        {
            Text = row.DisplayName,
            VerticalAlignment = VerticalAlignment.Center,
            TextTrimming = TextTrimming.CharacterEllipsis
        };
        // A modified value shows a semi-bold name, which updates as IsModified changes.
        label.Bind(
            TextBlock.FontWeightProperty,
            new Binding(nameof(PropertyRow.IsModified))
            {
                Source = row,
                Converter = new FuncValueConverter<bool, FontWeight>(
                    modified => modified ? FontWeight.SemiBold : FontWeight.Normal)
            });

        // When there is no description, the tooltip falls back to the item name.
        ToolTip.SetTip(label, row.Item.Description ?? row.Item.Name);
        nameCell.Children.Add(label);
        grid.Children.Add(nameCell);

        // The row keeps one editor control across builds, and Avalonia allows a control only one
        // parent. The editor is therefore detached from the slot of an earlier build before the
        // new slot takes it.
        var editor = row.Editor;
        if (editor.Parent is ContentControl contentControl)
        {
            contentControl.Content = null;
        }

        var slot = new ContentControl
        {
            Name = "PART_Editor",
            Content = editor,
            VerticalAlignment = VerticalAlignment.Center,
            Margin = new Thickness(0, 1, 2, 1)
        };
        Grid.SetColumn(slot, 1);
        grid.Children.Add(slot);

        // Each built grid gets its own menu, tied to this row.
        grid.ContextMenu = BuildRowMenu(row);

        // Rows that are not bindable stop here and leave the third column empty.
        if (!row.IsBindable)
        {
            return grid;
        }

        var expression = new Button
        {
            Classes = { "subtle" },
            Width = 22,
            Height = 22,
            Padding = new Thickness(0),
            VerticalAlignment = VerticalAlignment.Center,
            Margin = new Thickness(0, 0, 4, 0),
            Content = new TbIcon { Size = 14 }
        };

        ((TbIcon)expression.Content).Bind(
            TbIcon.IconKeyProperty,
            new Binding(nameof(PropertyRow.HasExpression))
            {
                Source = row,
                Converter = new FuncValueConverter<bool, string>(
                    bound => bound ? "expression-bound" : "expression")
            });

        ((TbIcon)expression.Content).Bind(
            TbIcon.ForegroundProperty,
            new Binding(nameof(PropertyRow.HasExpression))
            {
                Source = row,
                Converter = new FuncValueConverter<bool, IBrush?>(
                    bound => ThemeBrush(bound
                        ? "Tb.Brush.Accent"
                        : "Tb.Brush.Text.Secondary"))
            });

        // The binding on Summary only makes the converter run again when the summary changes. The
        // converter ignores that value and instead reads HasExpression and Expression from the
        // row, putting the bound expression on a second line.
        expression.Bind(
            ToolTip.TipProperty,
            new Binding(nameof(PropertyRow.Summary))
            {
                Source = row,
                Converter = new FuncValueConverter<string?, string>(
                    _ => row.HasExpression
                        ? Loc.Get("PropertyGrid.BoundTo") + "\n" + row.Item.Expression
                        : Loc.Get("PropertyGrid.EditExpression"))
            });

        expression.Click +=
            async (_, _) =>
            {
                // ConfigureAwait(true) resumes on the captured context, so SetExpression runs back
                // on the UI thread after the host's editor finishes.
                var value =
                    await row.Item.Host.EditExpressionAsync(row.Item)
                        .ConfigureAwait(true);
                // A null result leaves the expression unchanged, so this button never clears an
                // expression; clearing goes through the context menu.
                if (value is not null)
                {
                    row.Item.SetExpression(value);
                }
            };

        Grid.SetColumn(expression, 2);
        grid.Children.Add(expression);
        return grid;
    }
}
