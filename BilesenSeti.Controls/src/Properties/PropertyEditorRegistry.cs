/*
 * Keeps editor factories in a list, inserting each new registration at the front, and picks an
 * editor by asking each factory in turn whether it can edit the item. The first factory that
 * accepts builds the editor, so later registrations override earlier ones. The built-in factory
 * sits at the end and is asked last; if nothing accepts, a read-only editor is returned.
 */
using System;
using System.Collections.Generic;
using Avalonia.Controls;

namespace BilesenSeti.Controls.Properties;

/// <summary>
/// Ordered registry of <see cref="IPropertyEditorFactory"/>s, consulted newest first —
/// a registered factory takes precedence over the built-in set, and the newest
/// registration wins over an older one.
/// <see cref="CreateDefault"/> returns a registry carrying only the built-in factory, so
/// standalone embedders and tests work with no bootstrap step.
/// </summary>
public sealed class PropertyEditorRegistry
{
    /// <summary>
    /// The built-in factory stays the last entry because Register only ever inserts at index 0.
    /// </summary>
    private readonly List<IPropertyEditorFactory> _factories = new();

    /// <summary>
    /// The shared registry, initialized with the built-in factory; extensions register
    /// custom editors at startup.
    /// </summary>
    public static PropertyEditorRegistry Default { get; } = CreateDefault();

    /// <summary>
    /// A registry carrying only the built-in factory, for resolvers independent of
    /// <see cref="Default"/>.
    /// </summary>
    public static PropertyEditorRegistry CreateDefault() =>
        new() { _factories = { new DefaultPropertyEditorFactory() } };

    /// <summary>Inserts <paramref name="factory"/> ahead of existing registrations.</summary>
    public void Register(IPropertyEditorFactory factory)
    {
        ArgumentNullException.ThrowIfNull(factory);
        // Registering A and then B gives the order B, A, built-in.
        _factories.Insert(0, factory);
    }

    /// <summary>
    /// The editor for <paramref name="item"/>: the first registered factory that accepts
    /// it, else a read-only editor.
    /// </summary>
    public Control CreateEditor(PropertyItem item)
    {
        ArgumentNullException.ThrowIfNull(item);
        foreach (var factory in _factories)
            if (factory.CanEdit(item))
                return factory.CreateEditor(item);
        // Reached only when no factory accepts the item, the built-in one included.
        return DefaultPropertyEditorFactory.CreateReadOnly(item);
    }
}
