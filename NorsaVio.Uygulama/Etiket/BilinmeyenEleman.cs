/*
 * The constructor of an unrecognised label element: it keeps the raw JSON object as it was read
 * and takes its "tur" text (empty when missing) as the element's kind.
 */
using System.Text.Json;

namespace NorsaVio.Uygulama.Etiket;

public sealed partial class BilinmeyenEleman
{
    private BilinmeyenEleman(JsonElement ham)
        : base(ham.TryGetProperty("tur", out var t) && t.ValueKind == JsonValueKind.String ? t.GetString() ?? "" : "")
    {
        Ham = ham.Clone();
    }
}
