/*
 * Holds one import row whose status and message the run updates in place, so the report can be
 * rebuilt from the rows.
 */
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Uygulama.Aktarim;

/// <summary>
/// Ön-izlemenin ürettiği ve koşumun sırayla işlediği kuyruk satırı. Durum koşumla
/// ilerler ve satırın kendisine yazılır, böylece rapor yeniden çizilebilir.
/// </summary>
public sealed class KuyrukSatiri
{
    public const string Bekliyor = "bekliyor";
    public const string Eklendi = "eklendi";
    public const string Atlandi = "atlandi";
    public const string HataDurumu = "hata";

    public required string Tip { get; init; }
    public required int SatirNo { get; init; }
    public required string Ad { get; init; }
    public required string Karsilastirma { get; init; }
    public byte[] Girdi { get; init; } = Array.Empty<byte>();
    public string Devir { get; init; } = "";
    /// <summary>
    /// Only rows still in this state are sent by KosturAsync; its status strings match the
    /// constants above.
    /// </summary>
    public string Durum { get; set; } = Bekliyor;
    public string Mesaj { get; set; } = "";
    /// <summary>
    /// When the row is added, this is copied into Mesaj.
    /// </summary>
    public string Uyari { get; init; } = "";
}
