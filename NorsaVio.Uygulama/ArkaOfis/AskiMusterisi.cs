/*
 * Pairs a customer id with its display title in an immutable record.
 */
namespace NorsaVio.Uygulama.ArkaOfis;

public sealed record AskiMusterisi(long Id, string Unvan);
