/*
 * Mutable data classes for one sale document sent to the register and for the replies read back. A
 * basket holds its items and payments, plus an optional customer and an optional
 * discount-or-surcharge adjustment. The receipt info and the fiscal info, with its section list,
 * model what the device returns. The classes carry no logic: every property has a public getter
 * and setter so a JSON serializer can fill or read it, and the only state is the defaults set at
 * construction.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace NorsaVio.Cihaz;

/// <summary>
/// TÜRK YAZAR X30 — JSON sepet modeli (Token "basket" → DocumentRequest JSON'una seri hale getirilir).
/// </summary>
public sealed class TokenBasket
{
    /// <summary>
    /// A new GUID string is made for each instance, so baskets built separately get different ids
    /// unless BasketID is overwritten.
    /// </summary>
    public string BasketID { get; set; } = Guid.NewGuid().ToString();
    public bool CreateInvoice { get; set; }
    public int DocumentType { get; set; }
    public int TaxFreeAmount { get; set; }           // 0
    public bool IsVoid { get; set; }                  // false
    public TokenCustomer? CustomerInfo { get; set; }
    public TokenAdjust? Adjust { get; set; }
    public string? Note { get; set; }
    /// <summary>
    /// Both lists start empty rather than null, so callers can add items and payments at once, and
    /// a basket with none still holds empty lists.
    /// </summary>
    public List<TokenItem> Items { get; set; } = new();
    public List<TokenPayment> PaymentItems { get; set; } = new();
}

public sealed class TokenItem
{
    public string? Barcode { get; set; }
    public int PluNo { get; set; }
    public string Name { get; set; } = "";
    public int Price { get; set; }
    public int Quantity { get; set; }
    /// <summary>
    /// A freshly built item has Unit "Adet" and an empty Name, so neither is null unless a caller
    /// assigns null.
    /// </summary>
    public string Unit { get; set; } = "Adet";
    public int SectionNo { get; set; }               // departman
    public int TaxPercent { get; set; }              // KDV %
    public int Type { get; set; }                    // 0
}

public sealed class TokenPayment
{
    public int Amount { get; set; }
    /// <summary>
    /// A payment built without a Description gets "NAKIT", while Type stays 0 unless it is set; the
    /// two are not linked.
    /// </summary>
    public string Description { get; set; } = "NAKIT";
    public int Type { get; set; }
}

public sealed class TokenCustomer
{
    public string? Name { get; set; }
    public string? TaxID { get; set; }               // VKN/TCKN
    public string? TaxScheme { get; set; }
    public string? Email { get; set; }
    public string? Telephone { get; set; }
    public string? Street { get; set; }
    public string? CityName { get; set; }
    public string? CitySubdivisonName { get; set; }
    public string? Country { get; set; }
    public string? PostalZone { get; set; }
    public bool IsLock { get; set; }
}

public sealed class TokenAdjust
{
    public int DiscountOrSurcharge { get; set; }
    public string? Description { get; set; }
    public int Type { get; set; }
    public int Value { get; set; }
}

/// <summary>Token fiş işleminin dönüş JSON'undaki fiş bilgisinin basit modeli.</summary>
public sealed class TokenReceiptInfo
{
    public int Status { get; set; }
    public int ReceiptNo { get; set; }
    public int ZNo { get; set; }
    public int DocumentType { get; set; }
    public string? BasketID { get; set; }
    public string? Message { get; set; }
}

/// <summary>Token mali bilgi JSON'unun basit modeli — bölüm listesi.</summary>
public sealed class TokenFiscalInfo
{
    /// <summary>
    /// Sections has no default, so it stays null when nothing assigns it, and readers must check
    /// before iterating.
    /// </summary>
    public List<TokenSection>? Sections { get; set; }
}

public sealed class TokenSection
{
    /// <summary>
    /// Pairs a section number with its tax percent, the same two fields a TokenItem carries.
    /// </summary>
    public int SectionNo { get; set; }
    public int TaxPercent { get; set; }
    public string? Name { get; set; }
}
