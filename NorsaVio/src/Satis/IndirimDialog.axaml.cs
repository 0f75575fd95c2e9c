/*
 * Collects a discount type and value and checks them in Accepting before the dialog closes; the
 * remove button skips that check and reports no discount, and callers read the result from Tip,
 * Deger and Kaldirildi.
 */
using BilesenSeti.Controls;
using NorsaVio.Uygulama.Satis;

namespace NorsaVio.Satis;

public partial class IndirimDialog : TbDialogWindow
{
    public IndirimDialog() : this("", IndirimTip.Yok, 0) { }

    public IndirimDialog(string altYazi, IndirimTip mevcutTip, decimal mevcutDeger)
    {
        InitializeComponent();
        AltYaziText.Text = altYazi;
        AltYaziText.IsVisible = altYazi.Length > 0;
        // Percentage is already checked in the markup, so only the amount case needs setting.
        if (mevcutTip == IndirimTip.Tutar) TutarSecim.IsChecked = true;
        if (mevcutTip is IndirimTip.Yuzde or IndirimTip.Tutar) DegerKutu.Value = mevcutDeger;

        KaldirDugme.Click += (_, _) =>
        {
            Tip = IndirimTip.Yok;
            Deger = 0;
            // Set before Accept so the Accepting handler returns early without validating.
            Kaldirildi = true;
            Accept();
        };

        Accepting += (_, e) =>
        {
            if (Kaldirildi) return;
            // An empty box becomes 0 and is rejected below.
            var deger = DegerKutu.Value.GetValueOrDefault();
            var tip = TutarSecim.IsChecked == true ? IndirimTip.Tutar : IndirimTip.Yuzde;
            if (deger <= 0 || (tip == IndirimTip.Yuzde && deger > 100))
            {
                e.Cancel = true;
                // Only a percentage can reach here above 100; entering 150% cancels and resets the
                // box to 100.
                if (deger > 100) DegerKutu.Value = 100;
                return;
            }
            Tip = tip;
            Deger = deger;
        };

        Opened += (_, _) => DegerKutu.Focus();
    }

    public IndirimTip Tip { get; private set; }
    public decimal Deger { get; private set; }
    public bool Kaldirildi { get; private set; }
}
