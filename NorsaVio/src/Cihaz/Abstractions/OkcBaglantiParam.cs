/*
 * Immutable register connection settings with no defaults, so every field must be supplied.
 */
namespace NorsaVio.Cihaz.Abstractions;

public sealed record OkcBaglantiParam(
    string Seri,
    string Ip,
    int Port,
    int AppNo,
    string Kasiyer);
