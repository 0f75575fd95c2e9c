#pragma warning disable 0414, 0649, 1591, 8981
#region Designer generated code

using pbr = global::Google.Protobuf.Reflection;

namespace ZalvoTro.Sozlesme.V1 {
  /// <summary>
  /// Holds one shared schema object for the whole contract and nothing else. It has no instance
  /// members and no public setter, so the descriptor is fixed once the type has been initialised.
  /// Any message type registered in the table below depends on this class loading without error.
  /// </summary>
  public static class FiyatReflection {
    #region Descriptor
    /// <summary>
    /// Reading this property is what triggers the static constructor on first use, so callers never
    /// see the field before it is filled. If that constructor threw, every later read throws
    /// TypeInitializationException instead of returning null.
    /// </summary>
    public static pbr::FileDescriptor Descriptor {
      // The getter returns the same instance on every call and builds nothing, so repeated reads
      // cost only a field load.
      get { return descriptor; }
    }
    /// <summary>
    /// Written exactly once, at the end of the static constructor, and never reassigned afterwards.
    /// All readers therefore share one descriptor object, and comparing message descriptors by
    /// reference stays meaningful across the program.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Runs once per application domain, before any static member of this class is first used. It
    /// first decodes the bytes and then builds the descriptor from them together with the type
    /// table. Nothing else needs to happen before it, since the descriptor has no imported files.
    /// Any exception here, such as bad Base64 text or a descriptor the runtime rejects, leaves the
    /// class permanently unusable for the rest of the process.
    /// </summary>
    static FiyatReflection() {
      // The pieces are joined with string.Concat and then decoded as one Base64 text, so the split
      // into pieces has no meaning of its own. A single wrong character or missing piece makes
      // Convert.FromBase64String throw FormatException. The text must therefore stay whole and
      // change only together with the message classes and the type table that follow.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChV0aWNhcmkvdjEvZml5YXQucHJvdG8SCXRpY2FyaS52MSJHChJQb3NCYXNr",
            "ZXRQcmljZUxpbmUSCwoDa2V5GAEgASgJEhIKCnByb2R1Y3RfaWQYAiABKAMS",
            "EAoIcXVhbnRpdHkYAyABKAkilwEKFVBvc0Jhc2tldFByaWNlUmVxdWVzdBIS",
            "CgpiYXNrZXRfa2V5GAEgASgJEhAKCHJldmlzaW9uGAIgASgDEhYKDnByaWNl",
            "X2xpc3RfdWlkGAMgASgJEhIKCnBhcnRuZXJfaWQYBCABKAMSLAoFbGluZXMY",
            "BSADKAsyHS50aWNhcmkudjEuUG9zQmFza2V0UHJpY2VMaW5lIp0BChRQb3NC",
            "YXNrZXRQcmljZVJlc3VsdBILCgNrZXkYASABKAkSEgoKcHJvZHVjdF9pZBgC",
            "IAEoAxINCgVwcmljZRgDIAEoCRISCgpwcmljZV9leGNsGAQgASgJEhAKCHZh",
            "dF9yYXRlGAUgASgJEg4KBnNvdXJjZRgGIAEoCRIOCgZyZWFzb24YByABKAkS",
            "DwoHbWVzc2FnZRgIIAEoCSKbAgoWUG9zQmFza2V0UHJpY2VSZXNwb25zZRIS",
            "CgpiYXNrZXRfa2V5GAEgASgJEhAKCHJldmlzaW9uGAIgASgDEhYKDnByaWNl",
            "X2xpc3RfdWlkGAMgASgJEhcKD3ByaWNlX2xpc3RfbmFtZRgEIAEoCRITCgtj",
            "b21wdXRlZF9hdBgFIAEoCRISCgphcHBsaWNhYmxlGAYgASgIEg4KBnJlYXNv",
            "bhgHIAEoCRIPCgdtZXNzYWdlGAggASgJEi4KBWxpbmVzGAkgAygLMh8udGlj",
            "YXJpLnYxLlBvc0Jhc2tldFByaWNlUmVzdWx0EhcKD2Zyb21fbGlzdF9jb3Vu",
            "dBgKIAEoBRIXCg9mcm9tX2Jhc2VfY291bnQYCyABKAUiXwoQUG9zUHJvbW90",
            "aW9uTGluZRILCgNrZXkYASABKAkSCwoDbmV0GAIgASgJEg0KBWdyb3NzGAMg",
            "ASgJEhAKCHZhdF9yYXRlGAQgASgJEhAKCHF1YW50aXR5GAUgASgBIrMBChpQ",
            "b3NQcm9tb3Rpb25SZXNvbHZlUmVxdWVzdBIYChBzYWxlc19jaGFubmVsX2lk",
            "GAEgASgDEhIKCnBhcnRuZXJfaWQYAiABKAMSEAoIY3VyX2NvZGUYAyABKAUS",
            "FAoMc2hpcHBpbmdfZmVlGAQgASgJEhMKC2NvdXBvbl9jb2RlGAUgASgJEioK",
            "BWxpbmVzGAYgAygLMhsudGljYXJpLnYxLlBvc1Byb21vdGlvbkxpbmUiMgoR",
            "UG9zUHJvbW90aW9uU2hhcmUSCwoDa2V5GAEgASgJEhAKCGRpc2NvdW50GAIg",
            "ASgJItEBChtQb3NQcm9tb3Rpb25SZXNvbHZlUmVzcG9uc2USFQoNcHJvbW90",
            "aW9uX3VpZBgBIAEoCRIWCg5wcm9tb3Rpb25fbmFtZRgCIAEoCRIQCghkaXNj",
            "b3VudBgDIAEoCRIVCg1mcmVlX3NoaXBwaW5nGAQgASgIEiwKBnNoYXJlcxgF",
            "IAMoCzIcLnRpY2FyaS52MS5Qb3NQcm9tb3Rpb25TaGFyZRIWCg5jb3Vwb25f",
            "ZW50ZXJlZBgGIAEoCBIUCgxjb3Vwb25fdmFsaWQYByABKAgilAEKFERvY3Vt",
            "ZW50UHJpY2VDb250ZXh0EhQKDHZhdF9pbmNsdWRlZBgBIAEoCBIQCghjdXJf",
            "Y29kZRgCIAEoBRIRCglleGNoX3JhdGUYAyABKAkSEAoIcHVyY2hhc2UYBCAB",
            "KAgSLwoHcmVzb2x2ZRgFIAEoCzIeLnRpY2FyaS52MS5QcmljZVJlc29sdmVD",
            "b250ZXh0InQKFERvY3VtZW50UHJpY2VSZXF1ZXN0EjAKB2NvbnRleHQYASAB",
            "KAsyHy50aWNhcmkudjEuRG9jdW1lbnRQcmljZUNvbnRleHQSKgoFaXRlbXMY",
            "AiADKAsyGy50aWNhcmkudjEuUHJpY2VSZXNvbHZlSXRlbSK2AQoQRG9jdW1l",
            "bnRQcmljZVJvdxISCgpwcm9kdWN0X2lkGAEgASgDEhEKCWRvY19wcmljZRgC",
            "IAEoCRIZChFkb2NfdmF0X2luY19wcmljZRgDIAEoCRIQCgh2YXRfcmF0ZRgE",
            "IAEoCRIZChFjYXJkX3ZhdF9pbmNsdWRlZBgFIAEoCBIVCg1jYXJkX2N1cl9j",
            "b2RlGAYgASgFEg0KBWxheWVyGAcgASgJEg0KBWVycm9yGAggASgJIkIKFURv",
            "Y3VtZW50UHJpY2VSZXNwb25zZRIpCgRyb3dzGAEgAygLMhsudGljYXJpLnYx",
            "LkRvY3VtZW50UHJpY2VSb3cigAEKGFNldEV4cGxvZGVQcmV2aWV3UmVxdWVz",
            "dBIPCgdzZXRfdWlkGAEgASgJEhAKCHF1YW50aXR5GAIgASgJEhMKC2JydXRf",
            "dG9wbGFtGAMgASgJEhgKEHNhbGVzX2NoYW5uZWxfaWQYBCABKAMSEgoKcGFy",
            "dG5lcl9pZBgFIAEoAyLvAQoSU2V0QmlsZXNlbk9uaXpsZW1lEhIKCnByb2R1",
            "Y3RfaWQYASABKAMSFAoMcHJvZHVjdF9uYW1lGAIgASgJEgwKBHVuaXQYAyAB",
            "KAkSEAoIcXVhbnRpdHkYBCABKAkSEAoIdmF0X3JhdGUYBSABKAkSDQoFcHJp",
            "Y2UYBiABKAkSFQoNdmF0X2luY19wcmljZRgHIAEoCRIXCg90YXhfZXhjbF9h",
            "bW91bnQYCCABKAkSEgoKdGF4X2Ftb3VudBgJIAEoCRIXCg90YXhfaW5jbF9h",
            "bW91bnQYCiABKAkSEQoJY2FyZF90eXBlGAsgASgFIo8BChlTZXRFeHBsb2Rl",
            "UHJldmlld1Jlc3BvbnNlEiwKBWl0ZW1zGAEgAygLMh0udGljYXJpLnYxLlNl",
            "dEJpbGVzZW5Pbml6bGVtZRIXCg90b3BsYW1fdGF4X2V4Y2wYAiABKAkSEgoK",
            "dG9wbGFtX3RheBgDIAEoCRIXCg90b3BsYW1fdGF4X2luY2wYBCABKAki2QEK",
            "EkxpbmVDb21wb3NlUmVxdWVzdBISCgpwcm9kdWN0X2lkGAEgASgDEhIKCnBy",
            "aWNlX2Jhc2UYAiABKAkSEAoIcXVhbnRpdHkYAyABKAESFQoNdW5pdF9tdWx0",
            "aXBseRgEIAEoARIwCgZwYXJhbXMYBSADKAsyIC50aWNhcmkudjEuTGluZUNv",
            "bXBvc2VQYXJhbUlucHV0EhQKDHZhdF9pbmNsdWRlZBgGIAEoCBIQCgh2YXRf",
            "cmF0ZRgHIAEoARIYChBzYWxlc19jaGFubmVsX2lkGAggASgDIj0KFUxpbmVD",
            "b21wb3NlUGFyYW1JbnB1dBIRCglwYXJhbV9rZXkYASABKAkSEQoJbnVtX3Zh",
            "bHVlGAIgASgBIsoBChdMaW5lQ29tcG9zZVRlbXBsYXRlSXRlbRILCgNrZXkY",
            "ASABKAkSDQoFbGFiZWwYAiABKAkSDgoGZWZmZWN0GAMgASgFEgwKBHVuaXQY",
            "BCABKAkSEwoLY29lZmZpY2llbnQYBSABKAESEAoDbWluGAYgASgBSACIAQES",
            "EAoDbWF4GAcgASgBSAGIAQESGgoNZGVmYXVsdF92YWx1ZRgIIAEoAUgCiAEB",
            "QgYKBF9taW5CBgoEX21heEIQCg5fZGVmYXVsdF92YWx1ZSKdAQoXTGluZUNv",
            "bXBvc2VDb250cmlidXRpb24SEQoJcGFyYW1fa2V5GAEgASgJEhMKC3BhcmFt",
            "X2xhYmVsGAIgASgJEg4KBmVmZmVjdBgDIAEoBRIMCgR1bml0GAQgASgJEhEK",
            "CW51bV92YWx1ZRgFIAEoARITCgtjb2VmZmljaWVudBgGIAEoARIUCgxjb250",
            "cmlidXRpb24YByABKAkiwgEKE0xpbmVDb21wb3NlUmVzcG9uc2USNAoIdGVt",
            "cGxhdGUYASADKAsyIi50aWNhcmkudjEuTGluZUNvbXBvc2VUZW1wbGF0ZUl0",
            "ZW0SDQoFcHJpY2UYAiABKAkSFQoNYmFzZV9xdWFudGl0eRgDIAEoCRI5Cg1j",
            "b250cmlidXRpb25zGAQgAygLMiIudGljYXJpLnYxLkxpbmVDb21wb3NlQ29u",
            "dHJpYnV0aW9uEhQKDHRyYWNrX21ldGhvZBgFIAEoBSKHAQoTUHJpY2VSZXNv",
            "bHZlQ29udGV4dBIYChBzYWxlc19jaGFubmVsX2lkGAEgASgDEhIKCnBhcnRu",
            "ZXJfaWQYAiABKAMSFQoNcHJpY2VfbGlzdF9pZBgDIAEoAxIMCgRkYXRlGAQg",
            "ASgJEhcKD3BheW1lbnRfdGVybV9pZBgGIAEoA0oECAUQBiJsChNQcmljZVJl",
            "c29sdmVSZXF1ZXN0Ei8KB2NvbnRleHQYASABKAsyHi50aWNhcmkudjEuUHJp",
            "Y2VSZXNvbHZlQ29udGV4dBISCgpwcm9kdWN0X2lkGAIgASgDEhAKCHF1YW50",
            "aXR5GAMgASgBIkUKFFByaWNlUmVzb2x2ZVJlc3BvbnNlEi0KBnJlc3VsdBgB",
            "IAEoCzIdLnRpY2FyaS52MS5QcmljZVJlc29sdmVSZXN1bHQiOAoQUHJpY2VS",
            "ZXNvbHZlSXRlbRISCgpwcm9kdWN0X2lkGAEgASgDEhAKCHF1YW50aXR5GAIg",
            "ASgBInYKF1ByaWNlUmVzb2x2ZU1hbnlSZXF1ZXN0Ei8KB2NvbnRleHQYASAB",
            "KAsyHi50aWNhcmkudjEuUHJpY2VSZXNvbHZlQ29udGV4dBIqCgVpdGVtcxgC",
            "IAMoCzIbLnRpY2FyaS52MS5QcmljZVJlc29sdmVJdGVtIkQKGFByaWNlUmVz",
            "b2x2ZU1hbnlSZXNwb25zZRIoCgRyb3dzGAEgAygLMhoudGljYXJpLnYxLlBy",
            "aWNlUmVzb2x2ZVJvdyJjCg9QcmljZVJlc29sdmVSb3cSEgoKcHJvZHVjdF9p",
            "ZBgBIAEoAxItCgZyZXN1bHQYAiABKAsyHS50aWNhcmkudjEuUHJpY2VSZXNv",
            "bHZlUmVzdWx0Eg0KBWVycm9yGAMgASgJIt4BChJQcmljZVJlc29sdmVSZXN1",
            "bHQSEgoKc2FsZV9wcmljZRgBIAEoCRIYChBjb21wYXJlX2F0X3ByaWNlGAIg",
            "ASgJEhAKCGN1cl9jb2RlGAMgASgFEg0KBWxheWVyGAQgASgJEhUKDXByaWNl",
            "X2xpc3RfaWQYBSABKAMSEwoLbGlzdF9zb3VyY2UYBiABKAkSDwoHZm9ybXVs",
            "YRgHIAEoCRIXCg9wYXltZW50X3Rlcm1faWQYCiABKAMSFwoPcGF5bWVudF9m",
            "b3JtdWxhGAsgASgJSgQICBAJSgQICRAKMukECgxGaXlhdFNlcnZpc2kSRgoD",
            "Q296Eh4udGljYXJpLnYxLlByaWNlUmVzb2x2ZVJlcXVlc3QaHy50aWNhcmku",
            "djEuUHJpY2VSZXNvbHZlUmVzcG9uc2USUwoIQ296VG9wbHUSIi50aWNhcmku",
            "djEuUHJpY2VSZXNvbHZlTWFueVJlcXVlc3QaIy50aWNhcmkudjEuUHJpY2VS",
            "ZXNvbHZlTWFueVJlc3BvbnNlEk4KDVNhdGlyQmlsZXN0aXISHS50aWNhcmku",
            "djEuTGluZUNvbXBvc2VSZXF1ZXN0Gh4udGljYXJpLnYxLkxpbmVDb21wb3Nl",
            "UmVzcG9uc2USXAoPU2V0UGF0bGF0T25pemxlEiMudGljYXJpLnYxLlNldEV4",
            "cGxvZGVQcmV2aWV3UmVxdWVzdBokLnRpY2FyaS52MS5TZXRFeHBsb2RlUHJl",
            "dmlld1Jlc3BvbnNlElAKC0JlbGdlRml5YXRpEh8udGljYXJpLnYxLkRvY3Vt",
            "ZW50UHJpY2VSZXF1ZXN0GiAudGljYXJpLnYxLkRvY3VtZW50UHJpY2VSZXNw",
            "b25zZRJiChFTZXBldFByb21vc3lvbkNvehIlLnRpY2FyaS52MS5Qb3NQcm9t",
            "b3Rpb25SZXNvbHZlUmVxdWVzdBomLnRpY2FyaS52MS5Qb3NQcm9tb3Rpb25S",
            "ZXNvbHZlUmVzcG9uc2USWAoRS2FzYVNlcGV0aUZpeWF0bGESIC50aWNhcmku",
            "djEuUG9zQmFza2V0UHJpY2VSZXF1ZXN0GiEudGljYXJpLnYxLlBvc0Jhc2tl",
            "dFByaWNlUmVzcG9uc2VCSlovdGljYXJpY29yZS1hcGkvcG9ydHMvZ3JwYy9w",
            "Yi90aWNhcmkvdjE7dGljYXJpdjGqAhZUaWNhcmlDb3JlLlNvemxlc21lLlYx",
            "YgZwcm90bzM="));
      // FromGeneratedCode parses the bytes as a serialized file descriptor. The empty array says
      // this schema imports no other descriptor files. The outer GeneratedClrTypeInfo passes null
      // for file-level enums and extensions, and its list of 28 entries is matched by position to
      // the messages the bytes declare. Each entry supplies the CLR type, its static Parser and
      // one property name per field, in field order; reflection uses these names to find
      // accessors. For example, PosBasketPriceResponse lists eleven names from BasketKey to
      // FromBaseCount. LineComposeTemplateItem alone fills the oneof-name slot with Min, Max and
      // DefaultValue, which gives those three fields presence, so an unset value differs from
      // zero.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.PosBasketPriceLine), global::ZalvoTro.Sozlesme.V1.PosBasketPriceLine.Parser, new[]{ "Key", "ProductId", "Quantity" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.PosBasketPriceRequest), global::ZalvoTro.Sozlesme.V1.PosBasketPriceRequest.Parser, new[]{ "BasketKey", "Revision", "PriceListUid", "PartnerId", "Lines" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.PosBasketPriceResult), global::ZalvoTro.Sozlesme.V1.PosBasketPriceResult.Parser, new[]{ "Key", "ProductId", "Price", "PriceExcl", "VatRate", "Source", "Reason", "Message" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.PosBasketPriceResponse), global::ZalvoTro.Sozlesme.V1.PosBasketPriceResponse.Parser, new[]{ "BasketKey", "Revision", "PriceListUid", "PriceListName", "ComputedAt", "Applicable", "Reason", "Message", "Lines", "FromListCount", "FromBaseCount" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.PosPromotionLine), global::ZalvoTro.Sozlesme.V1.PosPromotionLine.Parser, new[]{ "Key", "Net", "Gross", "VatRate", "Quantity" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.PosPromotionResolveRequest), global::ZalvoTro.Sozlesme.V1.PosPromotionResolveRequest.Parser, new[]{ "SalesChannelId", "PartnerId", "CurCode", "ShippingFee", "CouponCode", "Lines" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.PosPromotionShare), global::ZalvoTro.Sozlesme.V1.PosPromotionShare.Parser, new[]{ "Key", "Discount" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.PosPromotionResolveResponse), global::ZalvoTro.Sozlesme.V1.PosPromotionResolveResponse.Parser, new[]{ "PromotionUid", "PromotionName", "Discount", "FreeShipping", "Shares", "CouponEntered", "CouponValid" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.DocumentPriceContext), global::ZalvoTro.Sozlesme.V1.DocumentPriceContext.Parser, new[]{ "VatIncluded", "CurCode", "ExchRate", "Purchase", "Resolve" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.DocumentPriceRequest), global::ZalvoTro.Sozlesme.V1.DocumentPriceRequest.Parser, new[]{ "Context", "Items" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.DocumentPriceRow), global::ZalvoTro.Sozlesme.V1.DocumentPriceRow.Parser, new[]{ "ProductId", "DocPrice", "DocVatIncPrice", "VatRate", "CardVatIncluded", "CardCurCode", "Layer", "Error" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.DocumentPriceResponse), global::ZalvoTro.Sozlesme.V1.DocumentPriceResponse.Parser, new[]{ "Rows" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.SetExplodePreviewRequest), global::ZalvoTro.Sozlesme.V1.SetExplodePreviewRequest.Parser, new[]{ "SetUid", "Quantity", "BrutToplam", "SalesChannelId", "PartnerId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.SetBilesenOnizleme), global::ZalvoTro.Sozlesme.V1.SetBilesenOnizleme.Parser, new[]{ "ProductId", "ProductName", "Unit", "Quantity", "VatRate", "Price", "VatIncPrice", "TaxExclAmount", "TaxAmount", "TaxInclAmount", "CardType" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.SetExplodePreviewResponse), global::ZalvoTro.Sozlesme.V1.SetExplodePreviewResponse.Parser, new[]{ "Items", "ToplamTaxExcl", "ToplamTax", "ToplamTaxIncl" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.LineComposeRequest), global::ZalvoTro.Sozlesme.V1.LineComposeRequest.Parser, new[]{ "ProductId", "PriceBase", "Quantity", "UnitMultiply", "Params", "VatIncluded", "VatRate", "SalesChannelId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.LineComposeParamInput), global::ZalvoTro.Sozlesme.V1.LineComposeParamInput.Parser, new[]{ "ParamKey", "NumValue" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.LineComposeTemplateItem), global::ZalvoTro.Sozlesme.V1.LineComposeTemplateItem.Parser, new[]{ "Key", "Label", "Effect", "Unit", "Coefficient", "Min", "Max", "DefaultValue" }, new[]{ "Min", "Max", "DefaultValue" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.LineComposeContribution), global::ZalvoTro.Sozlesme.V1.LineComposeContribution.Parser, new[]{ "ParamKey", "ParamLabel", "Effect", "Unit", "NumValue", "Coefficient", "Contribution" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.LineComposeResponse), global::ZalvoTro.Sozlesme.V1.LineComposeResponse.Parser, new[]{ "Template", "Price", "BaseQuantity", "Contributions", "TrackMethod" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.PriceResolveContext), global::ZalvoTro.Sozlesme.V1.PriceResolveContext.Parser, new[]{ "SalesChannelId", "PartnerId", "PriceListId", "Date", "PaymentTermId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.PriceResolveRequest), global::ZalvoTro.Sozlesme.V1.PriceResolveRequest.Parser, new[]{ "Context", "ProductId", "Quantity" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.PriceResolveResponse), global::ZalvoTro.Sozlesme.V1.PriceResolveResponse.Parser, new[]{ "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.PriceResolveItem), global::ZalvoTro.Sozlesme.V1.PriceResolveItem.Parser, new[]{ "ProductId", "Quantity" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.PriceResolveManyRequest), global::ZalvoTro.Sozlesme.V1.PriceResolveManyRequest.Parser, new[]{ "Context", "Items" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.PriceResolveManyResponse), global::ZalvoTro.Sozlesme.V1.PriceResolveManyResponse.Parser, new[]{ "Rows" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.PriceResolveRow), global::ZalvoTro.Sozlesme.V1.PriceResolveRow.Parser, new[]{ "ProductId", "Result", "Error" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.PriceResolveResult), global::ZalvoTro.Sozlesme.V1.PriceResolveResult.Parser, new[]{ "SalePrice", "CompareAtPrice", "CurCode", "Layer", "PriceListId", "ListSource", "Formula", "PaymentTermId", "PaymentFormula" }, null, null, null, null)
          }));
    }
    #endregion
  }
}

#endregion Designer generated code
