#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace ZalvoTro.Sozlesme.V1 {

  /// <summary>Holder for reflection information generated from ticari/v1/taslak.proto</summary>
  public static class TaslakReflection {

    #region Descriptor
    /// <summary>File descriptor for ticari/v1/taslak.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Accessing this property makes the runtime run the static constructor first, so the field
      // is already assigned when it is read. If that constructor threw, every access raises
      // TypeInitializationException rather than returning null.
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned only in the static constructor and never reassigned, so all callers share one
    /// descriptor instance for the lifetime of the process.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The runtime runs this exactly once, before the first use of any static member, and guards it
    /// against concurrent callers, so no locking is needed around the descriptor field.
    /// </summary>
    static TaslakReflection() {
      // The chunks are joined in order into a single Base64 text holding the serialized
      // descriptor, so they must stay byte-for-byte intact and in sequence. An edited, dropped or
      // reordered chunk either makes FromBase64String throw FormatException, or yields bytes that
      // FromGeneratedCode cannot parse. Either failure surfaces as TypeInitializationException on
      // first use.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChZ0aWNhcmkvdjEvdGFzbGFrLnByb3RvEgl0aWNhcmkudjEaH2dvb2dsZS9w",
            "cm90b2J1Zi90aW1lc3RhbXAucHJvdG8itAEKEUJhc2tldExpc3RSZXF1ZXN0",
            "EhcKCnRyYW5zX3R5cGUYASABKAVIAIgBARIOCgZzdGF0dXMYAiABKAkSDAoE",
            "cGFnZRgDIAEoBRIRCglwYWdlX3NpemUYBCABKAUSDQoFcXVlcnkYBSABKAkS",
            "EQoJZnJvbV9kYXRlGAYgASgJEg8KB3RvX2RhdGUYByABKAkSEwoLdHJhbnNf",
            "dHlwZXMYCCADKAVCDQoLX3RyYW5zX3R5cGUiWwoSQmFza2V0TGlzdFJlc3Bv",
            "bnNlEiIKB2Jhc2tldHMYASADKAsyES50aWNhcmkudjEuQmFza2V0Eg0KBXRv",
            "dGFsGAIgASgDEhIKCnN1bV9hbW91bnQYAyABKAkiHwoQQmFza2V0R2V0UmVx",
            "dWVzdBILCgN1aWQYASABKAkiNgoRQmFza2V0R2V0UmVzcG9uc2USIQoGYmFz",
            "a2V0GAEgASgLMhEudGljYXJpLnYxLkJhc2tldCI8ChNCYXNrZXRDcmVhdGVS",
            "ZXF1ZXN0EiUKBWlucHV0GAEgASgLMhYudGljYXJpLnYxLkJhc2tldElucHV0",
            "IkkKE0Jhc2tldFVwZGF0ZVJlcXVlc3QSCwoDdWlkGAEgASgJEiUKBWlucHV0",
            "GAIgASgLMhYudGljYXJpLnYxLkJhc2tldElucHV0IjcKEkJhc2tldFNhdmVS",
            "ZXNwb25zZRIhCgZiYXNrZXQYASABKAsyES50aWNhcmkudjEuQmFza2V0Ij0K",
            "E0Jhc2tldERlbGV0ZVJlcXVlc3QSCwoDdWlkGAEgASgJEhkKEWNvbnZlcnRl",
            "ZF9kb2NfdWlkGAIgASgJIhYKFEJhc2tldERlbGV0ZVJlc3BvbnNlIssCCgtC",
            "YXNrZXRJbnB1dBISCgp0cmFuc190eXBlGAEgASgFEg4KBnN0YXR1cxgCIAEo",
            "CRIPCgdkb2NfbnVtGAMgASgJEg0KBXRpdGxlGAQgASgJEhIKCnBhcnRuZXJf",
            "aWQYBSABKAMSFAoMcGFydG5lcl9uYW1lGAYgASgJEhIKCnRheF9udW1iZXIY",
            "ByABKAkSEgoKaXNzdWVfZGF0ZRgIIAEoCRIcChR0YXhfaW5jX3RvdGFsX2Ft",
            "b3VudBgOIAEoCRISCgpkb2NfYW1vdW50GA8gASgJEgwKBGRhdGEYCyABKAkS",
            "KQoFbGluZXMYDCADKAsyGi50aWNhcmkudjEuQmFza2V0TGluZUlucHV0Ei8K",
            "CHBheW1lbnRzGA0gAygLMh0udGljYXJpLnYxLkJhc2tldFBheW1lbnRJbnB1",
            "dEoECAkQCkoECAoQCyLvAgoPQmFza2V0TGluZUlucHV0Eg8KB2xpbmVfbm8Y",
            "ASABKAUSEQoJY2FyZF90eXBlGBIgASgFEhIKCnByb2R1Y3RfaWQYEyABKAMS",
            "EAoIY3VycmVuY3kYFCABKAUSDAoEY2lucxgCIAEoCRIPCgdiYXJjb2RlGAMg",
            "ASgJEhQKDHByb2R1Y3RfY29kZRgEIAEoCRIQCghtZnJfY29kZRgFIAEoCRIU",
            "Cgxwcm9kdWN0X25hbWUYBiABKAkSDQoFb3plbDEYByABKAkSDQoFb3plbDIY",
            "CCABKAkSDQoFb3plbDMYCSABKAkSEAoIcXVhbnRpdHkYCiABKAESDAoEdW5p",
            "dBgLIAEoCRIQCghtdWx0aXBseRgMIAEoARINCgVwcmljZRgVIAEoCRIQCghj",
            "dXJfY29kZRgOIAEoCRILCgNrZHYYDyABKAUSDgoGYW1vdW50GBYgASgJEgwK",
            "BGRhdGEYESABKAlKBAgNEA5KBAgQEBEikAEKEkJhc2tldFBheW1lbnRJbnB1",
            "dBILCgN0aXAYASABKAkSFgoOcGF5X2FjY291bnRfaWQYAiABKAMSGAoQcGF5",
            "X2FjY291bnRfbmFtZRgDIAEoCRITCgtkZXNjcmlwdGlvbhgEIAEoCRIOCgZh",
            "bW91bnQYByABKAkSEAoIY3VyX2NvZGUYBiABKAlKBAgFEAYi3wMKBkJhc2tl",
            "dBIKCgJpZBgBIAEoAxILCgN1aWQYAiABKAkSEgoKdHJhbnNfdHlwZRgDIAEo",
            "BRIOCgZzdGF0dXMYBCABKAkSDwoHZG9jX251bRgFIAEoCRINCgV0aXRsZRgG",
            "IAEoCRISCgpwYXJ0bmVyX2lkGAcgASgDEhQKDHBhcnRuZXJfbmFtZRgIIAEo",
            "CRISCgp0YXhfbnVtYmVyGAkgASgJEhIKCmlzc3VlX2RhdGUYCiABKAkSHAoU",
            "dGF4X2luY190b3RhbF9hbW91bnQYEiABKAkSEgoKZG9jX2Ftb3VudBgTIAEo",
            "CRIMCgRkYXRhGA0gASgJEi4KCmNyZWF0ZWRfYXQYDiABKAsyGi5nb29nbGUu",
            "cHJvdG9idWYuVGltZXN0YW1wEjMKCnVwZGF0ZWRfYXQYDyABKAsyGi5nb29n",
            "bGUucHJvdG9idWYuVGltZXN0YW1wSACIAQESJAoFbGluZXMYECADKAsyFS50",
            "aWNhcmkudjEuQmFza2V0TGluZRIqCghwYXltZW50cxgRIAMoCzIYLnRpY2Fy",
            "aS52MS5CYXNrZXRQYXltZW50EhQKDHBhcnRuZXJfY29kZRgUIAEoCUINCgtf",
            "dXBkYXRlZF9hdEoECAsQDEoECAwQDSLqAgoKQmFza2V0TGluZRIPCgdsaW5l",
            "X25vGAEgASgFEhEKCWNhcmRfdHlwZRgSIAEoBRISCgpwcm9kdWN0X2lkGBMg",
            "ASgDEhAKCGN1cnJlbmN5GBQgASgFEgwKBGNpbnMYAiABKAkSDwoHYmFyY29k",
            "ZRgDIAEoCRIUCgxwcm9kdWN0X2NvZGUYBCABKAkSEAoIbWZyX2NvZGUYBSAB",
            "KAkSFAoMcHJvZHVjdF9uYW1lGAYgASgJEg0KBW96ZWwxGAcgASgJEg0KBW96",
            "ZWwyGAggASgJEg0KBW96ZWwzGAkgASgJEhAKCHF1YW50aXR5GAogASgBEgwK",
            "BHVuaXQYCyABKAkSEAoIbXVsdGlwbHkYDCABKAESDQoFcHJpY2UYFSABKAkS",
            "EAoIY3VyX2NvZGUYDiABKAkSCwoDa2R2GA8gASgFEg4KBmFtb3VudBgWIAEo",
            "CRIMCgRkYXRhGBEgASgJSgQIDRAOSgQIEBARIosBCg1CYXNrZXRQYXltZW50",
            "EgsKA3RpcBgBIAEoCRIWCg5wYXlfYWNjb3VudF9pZBgCIAEoAxIYChBwYXlf",
            "YWNjb3VudF9uYW1lGAMgASgJEhMKC2Rlc2NyaXB0aW9uGAQgASgJEg4KBmFt",
            "b3VudBgHIAEoCRIQCghjdXJfY29kZRgGIAEoCUoECAUQBjKCAwoNVGFzbGFr",
            "U2VydmlzaRJLCgdMaXN0ZWxlEhwudGljYXJpLnYxLkJhc2tldExpc3RSZXF1",
            "ZXN0Gh0udGljYXJpLnYxLkJhc2tldExpc3RSZXNwb25zZSIDkAIBEkcKBUdl",
            "dGlyEhsudGljYXJpLnYxLkJhc2tldEdldFJlcXVlc3QaHC50aWNhcmkudjEu",
            "QmFza2V0R2V0UmVzcG9uc2UiA5ACARJICgdPbHVzdHVyEh4udGljYXJpLnYx",
            "LkJhc2tldENyZWF0ZVJlcXVlc3QaHS50aWNhcmkudjEuQmFza2V0U2F2ZVJl",
            "c3BvbnNlEkkKCEd1bmNlbGxlEh4udGljYXJpLnYxLkJhc2tldFVwZGF0ZVJl",
            "cXVlc3QaHS50aWNhcmkudjEuQmFza2V0U2F2ZVJlc3BvbnNlEkYKA1NpbBIe",
            "LnRpY2FyaS52MS5CYXNrZXREZWxldGVSZXF1ZXN0Gh8udGljYXJpLnYxLkJh",
            "c2tldERlbGV0ZVJlc3BvbnNlQkpaL3RpY2FyaWNvcmUtYXBpL3BvcnRzL2dy",
            "cGMvcGIvdGljYXJpL3YxO3RpY2FyaXYxqgIWVGljYXJpQ29yZS5Tb3psZXNt",
            "ZS5WMWIGcHJvdG8z"));
      // FromGeneratedCode parses the bytes and pairs each message they declare with the
      // GeneratedClrTypeInfo at the same position. The fifteen entries must therefore keep
      // declaration order, and each property-name array must follow its message's field order. The
      // dependency array supplies the Timestamp descriptor so references to that type can resolve.
      // The outer two nulls mean there are no file-level enums or extensions. In each entry, the
      // fourth argument names oneofs: TransType for BasketListRequest and UpdatedAt for Basket,
      // which give those properties presence tracking. BasketDeleteResponse passes null names
      // because it carries no fields. For example, BasketUpdateRequest maps its two fields, in
      // order, to Uid and Input.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.TimestampReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.BasketListRequest), global::ZalvoTro.Sozlesme.V1.BasketListRequest.Parser, new[]{ "TransType", "Status", "Page", "PageSize", "Query", "FromDate", "ToDate", "TransTypes" }, new[]{ "TransType" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.BasketListResponse), global::ZalvoTro.Sozlesme.V1.BasketListResponse.Parser, new[]{ "Baskets", "Total", "SumAmount" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.BasketGetRequest), global::ZalvoTro.Sozlesme.V1.BasketGetRequest.Parser, new[]{ "Uid" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.BasketGetResponse), global::ZalvoTro.Sozlesme.V1.BasketGetResponse.Parser, new[]{ "Basket" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.BasketCreateRequest), global::ZalvoTro.Sozlesme.V1.BasketCreateRequest.Parser, new[]{ "Input" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.BasketUpdateRequest), global::ZalvoTro.Sozlesme.V1.BasketUpdateRequest.Parser, new[]{ "Uid", "Input" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.BasketSaveResponse), global::ZalvoTro.Sozlesme.V1.BasketSaveResponse.Parser, new[]{ "Basket" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.BasketDeleteRequest), global::ZalvoTro.Sozlesme.V1.BasketDeleteRequest.Parser, new[]{ "Uid", "ConvertedDocUid" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.BasketDeleteResponse), global::ZalvoTro.Sozlesme.V1.BasketDeleteResponse.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.BasketInput), global::ZalvoTro.Sozlesme.V1.BasketInput.Parser, new[]{ "TransType", "Status", "DocNum", "Title", "PartnerId", "PartnerName", "TaxNumber", "IssueDate", "TaxIncTotalAmount", "DocAmount", "Data", "Lines", "Payments" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.BasketLineInput), global::ZalvoTro.Sozlesme.V1.BasketLineInput.Parser, new[]{ "LineNo", "CardType", "ProductId", "Currency", "Cins", "Barcode", "ProductCode", "MfrCode", "ProductName", "Ozel1", "Ozel2", "Ozel3", "Quantity", "Unit", "Multiply", "Price", "CurCode", "Kdv", "Amount", "Data" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.BasketPaymentInput), global::ZalvoTro.Sozlesme.V1.BasketPaymentInput.Parser, new[]{ "Tip", "PayAccountId", "PayAccountName", "Description", "Amount", "CurCode" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.Basket), global::ZalvoTro.Sozlesme.V1.Basket.Parser, new[]{ "Id", "Uid", "TransType", "Status", "DocNum", "Title", "PartnerId", "PartnerName", "TaxNumber", "IssueDate", "TaxIncTotalAmount", "DocAmount", "Data", "CreatedAt", "UpdatedAt", "Lines", "Payments", "PartnerCode" }, new[]{ "UpdatedAt" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.BasketLine), global::ZalvoTro.Sozlesme.V1.BasketLine.Parser, new[]{ "LineNo", "CardType", "ProductId", "Currency", "Cins", "Barcode", "ProductCode", "MfrCode", "ProductName", "Ozel1", "Ozel2", "Ozel3", "Quantity", "Unit", "Multiply", "Price", "CurCode", "Kdv", "Amount", "Data" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.BasketPayment), global::ZalvoTro.Sozlesme.V1.BasketPayment.Parser, new[]{ "Tip", "PayAccountId", "PayAccountName", "Description", "Amount", "CurCode" }, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
