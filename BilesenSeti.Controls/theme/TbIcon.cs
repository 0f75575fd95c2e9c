/*
 * Draws one icon by key. The path data comes from the Material.Icons package: a key is either a
 * Material Design name ("BarcodeScan") or the library's kebab-case form ("chevron-down"), and the
 * library's own keys with no Material name of their own ("zoom-fit-width", "print-quick"), the few
 * non-Material names the program uses ("Copy", "ShowColumn") and a Material name whose picture the
 * package has since changed ("ReceiptOutline") map to the Material icon that shows them. The icon
 * fills a Size × Size box in its Foreground, which inherits like text, so an icon in a button takes
 * the button's text colour. An unknown key draws nothing.
 */
using System.Collections.Concurrent;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Documents;
using Avalonia.Media;
using Material.Icons;

namespace BilesenSeti.Theme;

/// <summary>Draws the Material Design icon its <see cref="IconKey"/> names.</summary>
public class TbIcon : Control
{
	public static readonly StyledProperty<string?> IconKeyProperty =
		AvaloniaProperty.Register<TbIcon, string?>(nameof(IconKey));

	public static readonly StyledProperty<double> SizeProperty =
		AvaloniaProperty.Register<TbIcon, double>(nameof(Size), 16);

	public static readonly StyledProperty<IBrush?> ForegroundProperty =
		TextElement.ForegroundProperty.AddOwner<TbIcon>();

	/// <summary>The library's keys that are not Material names, and the icon each stands for.</summary>
	private static readonly Dictionary<string, MaterialIconKind> Aliases = new(StringComparer.OrdinalIgnoreCase)
	{
		["open"] = MaterialIconKind.FolderOpenOutline,
		["save"] = MaterialIconKind.ContentSaveOutline,
		["print"] = MaterialIconKind.PrinterOutline,
		["print-quick"] = MaterialIconKind.PrinterCheck,
		["parameters"] = MaterialIconKind.Tune,
		["parameter"] = MaterialIconKind.AlphaPBoxOutline,
		["thumbnails"] = MaterialIconKind.ViewGridOutline,
		["document-map"] = MaterialIconKind.FileTreeOutline,
		["view-continuous"] = MaterialIconKind.ViewSequentialOutline,
		["view-single"] = MaterialIconKind.FileOutline,
		["view-two-pages"] = MaterialIconKind.BookOpenPageVariantOutline,
		["zoom-fit-width"] = MaterialIconKind.ArrowExpandHorizontal,
		["zoom-fit-page"] = MaterialIconKind.FitToPageOutline,
		["bold"] = MaterialIconKind.FormatBold,
		["italic"] = MaterialIconKind.FormatItalic,
		["underline"] = MaterialIconKind.FormatUnderline,
		["expression"] = MaterialIconKind.FunctionVariant,
		["expression-bound"] = MaterialIconKind.Function,
		["field"] = MaterialIconKind.FormTextbox,
		["calculated-field"] = MaterialIconKind.Calculator,
		["control-label"] = MaterialIconKind.LabelOutline,
		["file-lines"] = MaterialIconKind.FileDocumentOutline,
		["chat-new"] = MaterialIconKind.ChatPlusOutline,
		["theme-dark"] = MaterialIconKind.ThemeLightDark,
		["search"] = MaterialIconKind.Magnify,
		["unlock"] = MaterialIconKind.LockOpen,
		["Copy"] = MaterialIconKind.ContentCopy,
		["DotshareVariant"] = MaterialIconKind.ShareVariant,
		["ShowColumn"] = MaterialIconKind.ViewColumnOutline,
		["ReceiptOutline"] = MaterialIconKind.ReceiptTextOutline,
	};

	private static readonly ConcurrentDictionary<string, Geometry?> Cache = new(StringComparer.OrdinalIgnoreCase);

	static TbIcon()
	{
		AffectsMeasure<TbIcon>(SizeProperty);
		AffectsRender<TbIcon>(IconKeyProperty, SizeProperty, ForegroundProperty);
	}

	public string? IconKey { get => GetValue(IconKeyProperty); set => SetValue(IconKeyProperty, value); }
	public double Size { get => GetValue(SizeProperty); set => SetValue(SizeProperty, value); }
	public IBrush? Foreground { get => GetValue(ForegroundProperty); set => SetValue(ForegroundProperty, value); }

	/// <summary>The icon kind a key names, or null for an unknown key.</summary>
	public static MaterialIconKind? Resolve(string? key)
	{
		if (string.IsNullOrWhiteSpace(key))
			return null;
		if (Aliases.TryGetValue(key, out var alias))
			return alias;
		var name = key.Contains('-')
			? string.Concat(key.Split('-', StringSplitOptions.RemoveEmptyEntries).Select(w => char.ToUpperInvariant(w[0]) + w[1..]))
			: key;
		return Enum.TryParse<MaterialIconKind>(name, true, out var kind) ? kind : null;
	}

	private static Geometry? GeometryOf(string key) => Cache.GetOrAdd(key, k =>
		Resolve(k) is { } kind ? StreamGeometry.Parse(MaterialIconDataProvider.GetData(kind)) : null);

	protected override Size MeasureOverride(Size availableSize) => new(Size, Size);

	public override void Render(DrawingContext context)
	{
		if (IconKey is not { } key || GeometryOf(key) is not { } geometry || Size <= 0)
			return;
		// Material paths are drawn on a 24 × 24 grid; the icon is scaled to Size and centred.
		var scale = Size / 24;
		var offset = new Point((Bounds.Width - Size) / 2, (Bounds.Height - Size) / 2);
		using (context.PushTransform(Matrix.CreateScale(scale, scale) * Matrix.CreateTranslation(offset.X, offset.Y)))
			context.DrawGeometry(Foreground ?? Brushes.Black, null, geometry);
	}
}
