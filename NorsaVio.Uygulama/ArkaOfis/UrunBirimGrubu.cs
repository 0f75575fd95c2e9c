/*
 * Groups unit rows that share a unit and multiplier, and counts the rows whose barcode is
 * non-empty.
 */
using System.Collections.Generic;
using System.Linq;

namespace NorsaVio.Uygulama.ArkaOfis;

/// <summary>Ayni birim ve ayni carpana sahip urun birimi satirlarinin grubu.</summary>
public sealed record UrunBirimGrubu(string Birim, decimal Carpan, IReadOnlyList<UrunBirimi> Satirlar)
{
    public int BarkodSayisi => Satirlar.Count(s => s.Barkod.Length > 0);
}
