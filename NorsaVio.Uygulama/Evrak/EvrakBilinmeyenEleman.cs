/*
 * The constructor of an unrecognised document element: it keeps the raw JSON object as it was
 * read and takes its "tur" text (empty when missing) as the element's kind.
 */
using System.Text.Json;

namespace NorsaVio.Uygulama.Evrak;

public sealed partial class EvrakBilinmeyenEleman
{
    private EvrakBilinmeyenEleman(JsonElement ham)
        : base(ham.TryGetProperty("tur", out var t) && t.ValueKind == JsonValueKind.String ? t.GetString() ?? "" : "")
    {
        Ham = ham.Clone();
    }
}
