/*
 * Fetches price-list choices from an injectable query or the shell's Islemler and stamps the read
 * time before awaiting, so rapid repeat calls are skipped. It then passes the selectable list Uids
 * to the shell and redraws the price panel on the UI thread, but only after a successful read.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using NorsaVio.Uygulama.ArkaOfis;
using NorsaVio.Uygulama.Depo;
using NorsaVio.Uygulama.Satis;
using NorsaVio.Uygulama.Senkron;

namespace NorsaVio.Satis
{
    public partial class SatisGorunumu : UserControl, BilesenSeti.Controls.Surface.ISurfaceDescriptor
    {
        /// <summary>
        /// Merkezden fiyat listesi seçeneklerini okur; zorlanmadıkça tazelik süresi
        /// dolmadan yeniden okumaz. Okuma bitince fiyat panelini arayüz ipliğinde çizer.
        /// </summary>
        private async Task FiyatSecenekleriniOkuAsync(bool zorla = false)
        {
            // Skipped while less than SecenekTazelik has passed since the last stamp, unless zorla
            // is set.
            if (!zorla && DateTimeOffset.Now - _seceneklerOkundu < SecenekTazelik) return;
            // An injected FiyatSecenekSorgusu takes precedence; the shell's Islemler is used only
            // when no query was injected.
            var sorgu = FiyatSecenekSorgusu ?? (_kabuk?.Islemler is { } islemler
                ? () => islemler.FiyatListesiSecenekleriAsync()
                : null);
            // Returning before the stamp leaves _seceneklerOkundu unchanged, so a later call can
            // retry at once.
            if (sorgu == null) return;
            // Yarım saniyelik dokunuşlarda art arda okuma endekslere yük bindirmesin.
            _seceneklerOkundu = DateTimeOffset.Now;
            try
            {
                _fiyatSecenekleri = await sorgu();
                // When SecebilirMi is false, the shell gets an empty list and no price list is
                // offered.
                _kabuk?.PanelListeleriniYaz(_fiyatSecenekleri.SecebilirMi
                    ? _fiyatSecenekleri.Listeler.Select(l => l.Uid).ToList()
                    : Array.Empty<string>());
            }
            catch (Exception hata) when (!(hata is OutOfMemoryException))
            {
                HataKaydi.Yakala(hata);
                _kabuk?.Depo.GunlukYaz(DateTime.Now, "Fiyat listesi seçenekleri okunamadı: " + hata.Message);
                // Returning here skips the redraw, and the earlier stamp stays, so a failed read
                // is retried only after the interval or when forced; OutOfMemoryException is not
                // caught.
                return;
            }
            // The redraw goes through ArayuzIpligindeCalistir so it runs on the UI thread,
            // whichever thread resumed after the await.
            ArayuzIpligindeCalistir(FiyatPaneliniCiz);
        }
    }
}
