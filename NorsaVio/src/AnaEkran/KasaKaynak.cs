/*
 * Shared builders for checkout controls: text, brushes and action buttons. Bagla ties a property
 * to a theme resource key so the value follows resource changes, and Metin and EylemDugmesi use it
 * for their colours. Firca trims a colour string and parses it, giving null when the string is
 * blank or invalid, and a fully opaque brush otherwise. Sec, BosDurum and IkincilNesne give the list
 * windows their status pills, empty-list notice and bordered secondary buttons.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Layout;
using Avalonia.Media;
using BilesenSeti.Theme;
using NorsaVio.ArkaOfis;

namespace NorsaVio.AnaEkran;

/// <summary>
/// Kasa görünümünün ortak kurucuları.
/// </summary>
internal static class KasaKaynak
{
    /// <summary><c>{DynamicResource}</c> bağlamanın bu pakette karşılığı.</summary>
    public static T Bagla<T>(this T oge, AvaloniaProperty ozellik, string anahtar)
        where T : StyledElement
    {
        // The observable pushes a new value whenever the resource under anahtar changes.
        oge.Bind(ozellik, oge.GetResourceObservable(anahtar));
        // Returns the element so calls can be chained.
        return oge;
    }

    public static TextBlock Metin(string metin, double boy, FontWeight kalinlik, string renk) =>
        new TextBlock { Text = metin, FontSize = boy, FontWeight = kalinlik, VerticalAlignment = VerticalAlignment.Center, Classes = { "kasa" } }
            .Bagla(TextBlock.ForegroundProperty, renk);

    /// <summary>
    /// Renk metninden düz fırça; boş ya da geçersizse <c>null</c>.
    /// </summary>
    public static IBrush? Firca(string hex) =>
        string.IsNullOrWhiteSpace(hex) || !Color.TryParse(hex.Trim(), out var renk)
            ? null
            : new SolidColorBrush(renk, 1.0);

    public static Button EylemDugmesi(string metin, string simge, bool onay = false)
    {
        var b = new Button { Height = 48, MinWidth = 150, Padding = new Thickness(16, 0) };
        var icerik = new StackPanel
        {
            Orientation = Orientation.Horizontal,
            Spacing = 8,
            Children =
            {
                new TbIcon { IconKey = simge, Size = 18, VerticalAlignment = VerticalAlignment.Center },
                new TextBlock { Text = metin, FontSize = 14, FontWeight = FontWeight.Bold, VerticalAlignment = VerticalAlignment.Center, Classes = { "kasa" } }
            }
        };
        b.Content = icerik;
        // These classes apply to every action button; the branch below adds only the colour
        // variant.
        b.Classes.AddRange(new[] { "kasa", "eylem", "golgeSm" });
        // Confirm buttons take the green gradient and white text from resources; other buttons get
        // the bordered style class.
        if (onay)
        {
            b.Bagla(TemplatedControl.BackgroundProperty, "Kasa.DegradeYesil");
            b.Bagla(TemplatedControl.ForegroundProperty, "Kasa.Beyaz");
        }
        else
        {
            b.Classes.Add("kenarli");
        }
        return b;
    }

    /// <summary>
    /// Değerlerinin sırasıyla dizilmiş seçeneklerden hap seçici; <c>Secili</c> seçilen değerin
    /// sırasıdır.
    /// </summary>
    public static HapSecici Sec(params (string Metin, Enum Deger)[] secenekler) =>
        new(secenekler.Select(s => s.Metin).ToList());

    /// <summary>Liste boşken ızgaranın yerinde duran başlık ve ipucu.</summary>
    public static StackPanel BosDurum(string baslik, string ipucu) => new()
    {
        Spacing = 6,
        HorizontalAlignment = HorizontalAlignment.Center,
        VerticalAlignment = VerticalAlignment.Center,
        IsVisible = false,
        Children =
        {
            new TbIcon { IconKey = "InboxOutline", Size = 40, HorizontalAlignment = HorizontalAlignment.Center }
                .Bagla(TbIcon.ForegroundProperty, "Kasa.MetinSoluk"),
            Metin(baslik, 16, FontWeight.SemiBold, "Kasa.Metin"),
            Metin(ipucu, 13, FontWeight.Normal, "Kasa.MetinIkincil"),
        }
    };

    /// <summary>Kenarlı, ikincil eylem düğmesi.</summary>
    public static Button IkincilNesne(string metin, string simge) => EylemDugmesi(metin, simge);
}
