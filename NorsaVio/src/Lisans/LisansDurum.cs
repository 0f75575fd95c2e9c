/*
 * Lists license outcomes. Every value is numbered explicitly, so stored numbers stay valid even if
 * members are reordered.
 */
namespace NorsaVio.Lisans;

public enum LisansDurum
{
    AnahtarYok = 0,
    MerkezTanimsiz = 1,
    Gecerli = 2,
    AnahtarGecersiz = 3,
    Iptal = 4,
    VadeDoldu = 5,
    TenantKapali = 6,
    KimlikYok = 7,
    Cakisma = 8,
    Erisilemiyor = 9,
    Hata = 10,
}
