/*
 * Gives the toolbar drop-down button the same icon key, text, show-text and icon size properties
 * as TbToolBarButton, so styles and templates written for those properties apply to both.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;

namespace BilesenSeti.Controls;

/// <summary>
/// Araç çubuğundaki açılır düğme (DropDownButton alt sınıfı). Simge/metin/boyut
/// özellikleri <c>TbToolBarButton</c> ile ortaktır.
/// </summary>
public class TbToolBarDropDownButton : DropDownButton
{
	/// <summary>
	/// AddOwner reuses the property already registered on TbToolBarButton, with its default value
	/// and metadata, instead of registering a new one; the three properties below follow the same
	/// pattern.
	/// </summary>
	public static readonly StyledProperty<string?> IconKeyProperty = TbToolBarButton.IconKeyProperty.AddOwner<TbToolBarDropDownButton>();

	public string? IconKey
	{
		get => GetValue(IconKeyProperty);
		set => SetValue(IconKeyProperty, value);
	}

	public static readonly StyledProperty<string?> TextProperty = TbToolBarButton.TextProperty.AddOwner<TbToolBarDropDownButton>();

	public string? Text
	{
		get => GetValue(TextProperty);
		set => SetValue(TextProperty, value);
	}

	public static readonly StyledProperty<bool> ShowTextProperty = TbToolBarButton.ShowTextProperty.AddOwner<TbToolBarDropDownButton>();

	public bool ShowText
	{
		get => GetValue(ShowTextProperty);
		set => SetValue(ShowTextProperty, value);
	}

	public static readonly StyledProperty<double> IconSizeProperty = TbToolBarButton.IconSizeProperty.AddOwner<TbToolBarDropDownButton>();

	public double IconSize
	{
		get => GetValue(IconSizeProperty);
		set => SetValue(IconSizeProperty, value);
	}
}
