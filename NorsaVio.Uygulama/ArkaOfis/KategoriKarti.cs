/*
 * Holds the editable state of the category add/edit dialog and turns it into a
 * ProductCategoryInput for the server. Coz copies an existing category into the properties and
 * parses its attribute template into fields. Girdi then validates those properties and builds the
 * input, carrying over from Mevcut the fields the card does not edit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZalvoTro.Sozlesme.V1;

namespace NorsaVio.Uygulama.ArkaOfis;

/// <summary>
/// Kategori ekle/düzelt diyaloğunun verisi. Yeni kategoride <see cref="Mevcut"/> boş kalır.
/// </summary>
public sealed class KategoriKarti
{
    /// <summary>Düzeltilen kategori; <c>null</c> ile yeni kayıt.</summary>
    public ProductCategory? Mevcut { get; init; }

    /// <summary>
    /// A new card starts active, with no parent and no custom fields.
    /// </summary>
    public static KategoriKarti Yeni() => new();

    public static KategoriKarti Coz(ProductCategory k)
    {
        ArgumentNullException.ThrowIfNull(k);
        return new KategoriKarti
        {
            Mevcut = k,
            Kod = k.Code,
            Ad = k.Name,
            UstId = k.HasParentId ? k.ParentId : 0,
            Sira = k.SortOrder,
            Durum = k.Status,
            EksiStokMuaf = k.AllowNegativeStock,
            Alanlar = KategoriSablonu.Coz(k.AttributeTemplateJson)
        };
    }

    public string Kod { get; set; } = "";
    public string Ad { get; set; } = "";
    public long UstId { get; set; }
    public int Sira { get; set; }
    public bool Durum { get; set; } = true;
    public bool EksiStokMuaf { get; set; }
    public List<KategoriAlani> Alanlar { get; set; } = new();

    /// <summary>Düzeltme modu mu.</summary>
    public bool Duzeltme => Mevcut is not null;

    /// <summary>Sunucuya gidecek kategori girdisi; eksik ya da tekrarlı alanda <see cref="ArgumentException"/>.</summary>
    public ProductCategoryInput Girdi()
    {
        if (string.IsNullOrWhiteSpace(Kod)) throw new ArgumentException("Kategori kodu zorunludur.");
        if (string.IsNullOrWhiteSpace(Ad)) throw new ArgumentException("Kategori adı zorunludur.");
        if (Alanlar.Any(a => a.Etiket.Trim().Length == 0 || a.Anahtar.Trim().Length == 0))
            throw new ArgumentException("Her özel alanın adı ve anahtarı dolu olmalı.");
        var anahtarlar = Alanlar.Select(a => a.Anahtar.Trim()).ToList();
        // A key counts as repeated when it was already seen at a smaller index. For keys ["renk",
        // "beden", "renk"], the third has IndexOf 0 < 2, so "renk" is reported. The comparison is
        // exact and case-sensitive after trimming, so "Renk" and "renk" both pass.
        var tekrar = anahtarlar.Where((k, i) => anahtarlar.IndexOf(k) < i).FirstOrDefault();
        if (tekrar is not null) throw new ArgumentException($"\"{tekrar}\" anahtarı birden fazla alanda kullanılmış.");
        var mevcut = Mevcut;
        // A zero or negative UstId is sent as 0. Handle, description, image, meta fields and the
        // parameter template are not edited here. An edit therefore resends the stored values, all
        // but the parameter template trimmed, and a new category sends empty strings.
        return new ProductCategoryInput
        {
            ParentId = UstId > 0 ? UstId : 0,
            SalesChannelId = 0,
            Scope = 0,
            Code = Kod.Trim(),
            Name = Ad.Trim(),
            Handle = (mevcut?.HasHandle ?? false ? mevcut.Handle : "").Trim(),
            Status = Durum,
            SortOrder = Sira,
            AttributeTemplateJson = KategoriSablonu.Yaz(Alanlar),
            ParameterTemplateJson = mevcut?.ParameterTemplateJson ?? "",
            AllowNegativeStock = EksiStokMuaf,
            Description = (mevcut?.HasDescription ?? false ? mevcut.Description : "").Trim(),
            ImageUrl = (mevcut?.HasImageUrl ?? false ? mevcut.ImageUrl : "").Trim(),
            MetaTitle = (mevcut?.HasMetaTitle ?? false ? mevcut.MetaTitle : "").Trim(),
            MetaDescription = (mevcut?.HasMetaDescription ?? false ? mevcut.MetaDescription : "").Trim()
        };
    }
}
