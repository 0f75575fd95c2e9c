/*
 * Adds an icon key and an extra header object to a headered content control as styled properties
 * that a template can bind beside the header.
 */
using Avalonia;
using Avalonia.Controls.Primitives;

namespace BilesenSeti.Controls;

/// <summary>
/// Başlıklı panel; başlıkta simge (<see cref="IconKey" />) ve ek içerik
/// (<see cref="HeaderContent" />) taşır.
/// </summary>
public sealed class TbToolPanel : HeaderedContentControl
{
	public static readonly StyledProperty<string?> IconKeyProperty = AvaloniaProperty.Register<TbToolPanel, string?>(nameof(IconKey));

	public string? IconKey
	{
		get => GetValue(IconKeyProperty);
		set => SetValue(IconKeyProperty, value);
	}

	/// <summary>
	/// Typed as object so any control or data item can sit in the header; it defaults to null.
	/// </summary>
	public static readonly StyledProperty<object?> HeaderContentProperty = AvaloniaProperty.Register<TbToolPanel, object?>(nameof(HeaderContent));

	public object? HeaderContent
	{
		get => GetValue(HeaderContentProperty);
		set => SetValue(HeaderContentProperty, value);
	}
}
