/*
 * Holds one year's document number prefixes and counters for a fiscal register, editable in a
 * property grid, and turns them into an OkcSayaci through Sayac. The record does no checks of its
 * own: Yil, the prefixes and the counters pass through exactly as entered.
 */
using System;
using System.ComponentModel;
using BilesenSeti.Controls.Properties;
using NorsaVio.Uygulama.Ayarlar;

namespace NorsaVio.Ayarlar;

public sealed class OkcSayacNesnesi
{
    [Browsable( false )]
    public string Uid { get; set; } = "";

    /// <summary>
    /// The default year is read when the record is created, so a record made on the last day of a
    /// year keeps that year.
    /// </summary>
    [GridProperty( DisplayNameKey = "EBelge.Yil", Order = 1 )]
    public int Yil { get; set; } = DateTime.Today.Year;

    [GridProperty( DisplayNameKey = "EBelge.EArsivOnek", Order = 2 )]
    public string EArsivOnek { get; set; } = "";

    /// <summary>
    /// Counters start at 1 for a new record.
    /// </summary>
    [GridProperty( DisplayNameKey = "EBelge.EArsivSayac", Order = 3 )]
    public long EArsivSayac { get; set; } = 1;

    [GridProperty( DisplayNameKey = "EBelge.EFaturaOnek", Order = 4 )]
    public string EFaturaOnek { get; set; } = "";

    [GridProperty( DisplayNameKey = "EBelge.EFaturaSayac", Order = 5 )]
    public long EFaturaSayac { get; set; } = 1;

    public OkcSayaci Sayac()
    {
        // The arguments are passed by position, so their order must match the OkcSayaci
        // constructor's parameters.
        return new OkcSayaci( Uid, Yil, EArsivOnek, EArsivSayac, EFaturaOnek, EFaturaSayac );
    }
}
