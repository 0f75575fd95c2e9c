/*
 * Holds one VAT department row for the settings grid. Oku copies a VatDepartment in and remembers
 * its rate as IlkOran, the grid edits name, code and rate, and Girdi validates the rate and builds
 * a VatDepartmentSaveRequest. Read-only text properties format the rate and usage count for
 * display, and OranDegisiyor tells whether a saved department's rate was edited.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using BilesenSeti.Controls;
using BilesenSeti.Controls.Properties;
using NorsaVio.Uygulama;
using NorsaVio.Uygulama.Senkron;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Ayarlar;

/// <summary>KDV tablosundaki satır.</summary>
public sealed class KdvDepartmanSatiri {
    /// <summary>
    /// Empty for a department not yet saved, which OranDegisiyor relies on; Id goes into Departman
    /// but is not sent by Girdi.
    /// </summary>
    [Browsable(false)] public string Uid { get; init; } = "";
    [Browsable(false)] public long Id { get; init; }

    [GridProperty(DisplayNameKey = "Kdv.Ad", Category = "Kdv", Order = 1, DescriptionKey = "Kdv.Ad.Aciklama")]
    public string Ad { get; set; } = "";

    [GridProperty(DisplayNameKey = "Kdv.Kod", Category = "Kdv", Order = 2, DescriptionKey = "Kdv.Kod.Aciklama")]
    public string Kod { get; set; } = "";

    [GridProperty(DisplayNameKey = "Kdv.Oran", Category = "Kdv", Order = 3, DescriptionKey = "Kdv.Oran.Aciklama")]
    public int Oran { get; set; } = 20;

    /// <summary>
    /// Set once from the loaded rate so later edits to Oran can be compared against it.
    /// </summary>
    [Browsable(false)] public int IlkOran { get; init; } = 20;

    [Browsable(false)] public long Kullanim { get; init; }

    /// <summary>
    /// A saved row loaded at 18 and edited to 20 gives true; a row with empty Uid is always false
    /// whatever its rate.
    /// </summary>
    [Browsable(false)]
    public bool OranDegisiyor => Uid.Length > 0 && Oran != IlkOran;

    [Browsable(false)]
    public string Etiket => Departman().Etiket;

    public KdvDepartmani Departman() => new(Uid, Id, Ad, Kod, Oran);

    /// <summary>
    /// Invariant culture keeps the text as "%20" regardless of the user's locale.
    /// </summary>
    [Browsable(false)]
    public string OranMetni => string.Create(CultureInfo.InvariantCulture, $"%{Oran}");

    /// <summary>
    /// A zero or negative count shows a dash; 3 gives "3 kart".
    /// </summary>
    [Browsable(false)]
    public string KullanimMetni => Kullanim > 0 ? string.Create(CultureInfo.InvariantCulture, $"{Kullanim} kart") : "—";

    /// <summary>
    /// A missing VAT code becomes an empty string.
    /// </summary>
    public static KdvDepartmanSatiri Oku(VatDepartment d) {
        ArgumentNullException.ThrowIfNull(d);
        return new KdvDepartmanSatiri {
            Uid = d.Uid, Id = d.Id, Ad = d.VatName,
            Kod = d.HasVatCode ? d.VatCode : "",
            Oran = d.VatRate, IlkOran = d.VatRate, Kullanim = d.UsageCount
        };
    }

    /// <summary>
    /// Rejects rates outside 0–100 with ArgumentException; name and code are trimmed, and an empty
    /// Uid is sent as is for a new department.
    /// </summary>
    public VatDepartmentSaveRequest Girdi() {
        if (Oran is < 0 or > 100)
            throw new System.ArgumentException("KDV oranı 0-100 arası tam sayı olmalı.");
        return new VatDepartmentSaveRequest {
            Uid = Uid, VatName = Ad.Trim(), VatCode = Kod.Trim(), VatRate = Oran
        };
    }
}
