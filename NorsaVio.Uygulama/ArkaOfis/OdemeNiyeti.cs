/*
 * Pairs a payment type string with an amount in an immutable record.
 */
namespace NorsaVio.Uygulama.ArkaOfis;

public sealed record OdemeNiyeti(string Tur, decimal Tutar);
