using System;
using System.Collections.Generic;

namespace BilesenSeti.Controls.Properties;

/// <summary>
/// Well-known editor keys.
/// </summary>
public static class EditorKeys
{
    /// <summary>Multi-line free text.</summary>
    public const string MultilineText = "MultilineText";
    /// <summary>Color picker popup.</summary>
    public const string Color = "Color";
    /// <summary>Fixed-values dropdown.</summary>
    public const string Choice = "Choice";
    /// <summary>Font family picker.</summary>
    public const string Font = "Font";
    /// <summary>Box border values.</summary>
    public const string Borders = "Borders";
    /// <summary>Padding values.</summary>
    public const string Padding = "Padding";
    /// <summary>Alignment value.</summary>
    public const string Alignment = "Alignment";
    /// <summary>Image picker.</summary>
    public const string Image = "Image";
    /// <summary>Single expression.</summary>
    public const string Expression = "Expression";
    /// <summary>Several expressions.</summary>
    public const string Expressions = "Expressions";
    /// <summary>Editable list of strings.</summary>
    public const string StringList = "StringList";
    /// <summary>Dictionary of values.</summary>
    public const string PropertyBag = "PropertyBag";
    /// <summary>JSON text.</summary>
    public const string Json = "Json";
    /// <summary>SQL text.</summary>
    public const string Sql = "Sql";
    /// <summary>Markdown text.</summary>
    public const string Markdown = "Markdown";
    /// <summary>Rich text.</summary>
    public const string RichText = "RichText";

    /// <summary>Every key above, in declaration order.</summary>
    public static IReadOnlyList<string> All { get; } =
    [
        MultilineText, Color, Choice, Font, Borders, Padding, Alignment, Image, Expression,
        Expressions, StringList, PropertyBag, Json, Sql, Markdown, RichText,
    ];
}
