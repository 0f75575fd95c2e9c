using System.Collections.Generic;

namespace NorsaVio.AnaEkran;

/// <summary>
/// Portal çekmecesinde tek bir bölümü (kategori kartı + başlık) ve altındaki öğeleri temsil eder.
/// </summary>
public sealed record CekmeceGrubu(
	string Kod,
	string Etiket,
	string BolumBasligi,
	string Ikon,
	IReadOnlyList<CekmeceOgesi> Ogeler);
