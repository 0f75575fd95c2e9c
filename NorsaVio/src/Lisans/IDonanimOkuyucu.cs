/*
 * Declares a single Oku call that returns a DonanimBilgisi for the licensing code.
 */
namespace NorsaVio.Lisans;

public interface IDonanimOkuyucu
{
    DonanimBilgisi Oku();
}
