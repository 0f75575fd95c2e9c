/*
 * Builds the checkout dialog's window template in code. A background border follows the window's
 * Background. Above it, a visual layer manager holds a dock panel with a bottom strip (divider
 * plus right-aligned apply, cancel and complete buttons) and a content presenter filling the rest.
 * Button captions, visibility and enabled state come from dialog properties through template
 * bindings and converters. The file also declares the per-payment row model, a conversion record
 * and a staff choice shown by name.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using BilesenSeti.Controls;
using NorsaVio.Uygulama.Satis;

namespace NorsaVio.Satis;

public partial class TahsilatDialog : TbDialogWindow
{
    /// <summary>
    /// One payment row: its method, the control that shows it, its account and amount inputs, and a
    /// currency picker that is null for rows without one; SonDoviz starts at "TL" and Cevrim stays
    /// null until a conversion is set.
    /// </summary>
    private sealed class Satir
    {
        public required OdemeYontemi Yontem { get; init; }
        public required Control Govde { get; init; }
        public required ComboBox Hesap { get; init; }
        public required TbMoneyBox Tutar { get; init; }
        public ComboBox? Doviz { get; init; }
        public Cevrim? Cevrim { get; set; }
        public string SonDoviz { get; set; } = "TL";
    }

    private sealed record Cevrim(decimal Tl, decimal Tutar, string Doviz);

    public sealed record PersonelSecenegi(long Id, string Ad)
    {
        /// <summary>
        /// Returning Ad makes text-based item display show only the name instead of a record's
        /// generated member listing.
        /// </summary>
        public override string ToString() => Ad;
    }

    private static readonly IBrush YesilFirca = new SolidColorBrush { Color = Color.FromUInt32(0xFF059669) };
    private static readonly IBrush KoyuYesilFirca = new SolidColorBrush { Color = Color.FromUInt32(0xFF047857) };
    private static readonly IBrush EnKoyuYesilFirca = new SolidColorBrush { Color = Color.FromUInt32(0xFF065F46) };

    private static FuncControlTemplate<TahsilatDialog> PencereSablonuOlustur() =>
        new((_, kapsam) =>
        {
            // Not hit-testable, so this layer never takes pointer input; as the Panel's first
            // child it is drawn beneath the content.
            var arkaPlan = new Border { IsHitTestVisible = false };
            arkaPlan.Bind(Border.BackgroundProperty, new TemplateBinding(TemplatedControl.BackgroundProperty));

            var ayrac = new Border { Height = 1, Margin = new Thickness(0, 20, 0, 20) };
            // A dynamic resource rather than a fixed brush, so the divider colour follows resource
            // changes at run time.
            ayrac.Bind(Border.BackgroundProperty, new DynamicResourceExtension("Tb.Brush.Divider"));

            // The apply button is always hidden here but still created and registered, so a lookup
            // by its part name finds it.
            var uygulaButon = new Button { Name = "PART_Apply", IsVisible = false };

            var iptalMetni = new TextBlock();
            iptalMetni.Bind(TextBlock.TextProperty,
                new TemplateBinding(TbDialogWindow.CancelTextProperty) { Converter = DialogConverters.CancelCaption });
            var iptalButon = new Button { Name = "PART_Cancel", Content = iptalMetni };
            iptalButon.Classes.Add("tahsilatIptal");
            iptalButon.Bind(Visual.IsVisibleProperty,
                new TemplateBinding(TbDialogWindow.ButtonsProperty) { Converter = DialogConverters.HasCancel });

            var tamamMetni = new TextBlock();
            tamamMetni.Bind(TextBlock.TextProperty,
                new TemplateBinding(TbDialogWindow.OKTextProperty) { Converter = DialogConverters.OKCaption });
            // IsDefault is false, so pressing Enter does not trigger the complete button.
            var tamamButon = new Button { Name = "PART_OK", IsDefault = false, Content = tamamMetni };
            tamamButon.Classes.Add("tamamla");
            tamamButon.Bind(InputElement.IsEnabledProperty, new TemplateBinding(TbDialogWindow.IsOKEnabledProperty));
            tamamButon.Bind(Visual.IsVisibleProperty,
                new TemplateBinding(TbDialogWindow.ButtonsProperty) { Converter = DialogConverters.HasOK });

            var butonlar = new StackPanel
            {
                Orientation = Orientation.Horizontal,
                HorizontalAlignment = HorizontalAlignment.Right,
                Spacing = 12,
                Children = { uygulaButon, iptalButon, tamamButon }
            };

            var altPanel = new StackPanel { Children = { ayrac, butonlar } };
            // Docked to the bottom, and added before the content presenter, so the presenter as
            // the dock panel's last child fills the remaining space.
            DockPanel.SetDock(altPanel, Dock.Bottom);

            var icerik = new ContentPresenter
            {
                Name = "PART_ContentPresenter",
                HorizontalContentAlignment = HorizontalAlignment.Stretch
            };
            icerik.Bind(ContentPresenter.ContentProperty, new TemplateBinding(ContentControl.ContentProperty));
            icerik.Bind(ContentPresenter.ContentTemplateProperty, new TemplateBinding(ContentControl.ContentTemplateProperty));

            var katman = new VisualLayerManager
            {
                Name = "PART_VisualLayerManager",
                Child = new DockPanel
                {
                    Margin = new Thickness(28, 24, 28, 24),
                    Children = { altPanel, icerik }
                }
            };

            // Registering each part under its PART_ name makes it resolvable by name within the
            // template's scope.
            kapsam.Register("PART_VisualLayerManager", katman);
            kapsam.Register("PART_Apply", uygulaButon);
            kapsam.Register("PART_Cancel", iptalButon);
            kapsam.Register("PART_OK", tamamButon);
            kapsam.Register("PART_ContentPresenter", icerik);

            return new Panel { Children = { arkaPlan, katman } };
        });
}
