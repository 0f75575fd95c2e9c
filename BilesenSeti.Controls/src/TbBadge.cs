/*
 * A small rounded label for a state ("Bağlı", "3 istemci"). Kind picks its colours through the
 * pseudo-classes :info, :success, :warning, :danger and :secondary, which the theme styles.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Metadata;
using Avalonia.Controls.Primitives;

namespace BilesenSeti.Controls
{
    /// <summary>The colour family of a badge.</summary>
    public enum BadgeKind
    {
        Default,
        Info,
        Success,
        Warning,
        Danger,
        Secondary,
    }
}

namespace BilesenSeti.Controls.Badge
{
    using BilesenSeti.Controls;

    /// <summary>Durum rozeti.</summary>
    [PseudoClasses(":info", ":success", ":warning", ":danger", ":secondary")]
    public class TbBadge : TemplatedControl
    {
        public static readonly StyledProperty<string?> TextProperty =
            AvaloniaProperty.Register<TbBadge, string?>(nameof(Text));

        public static readonly StyledProperty<BadgeKind> KindProperty =
            AvaloniaProperty.Register<TbBadge, BadgeKind>(nameof(Kind));

        public string? Text { get => GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public BadgeKind Kind { get => GetValue(KindProperty); set => SetValue(KindProperty, value); }

        protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
        {
            base.OnPropertyChanged(change);
            if (change.Property == KindProperty)
            {
                var kind = change.GetNewValue<BadgeKind>();
                PseudoClasses.Set(":info", kind == BadgeKind.Info);
                PseudoClasses.Set(":success", kind == BadgeKind.Success);
                PseudoClasses.Set(":warning", kind == BadgeKind.Warning);
                PseudoClasses.Set(":danger", kind == BadgeKind.Danger);
                PseudoClasses.Set(":secondary", kind == BadgeKind.Secondary);
            }
        }
    }
}
