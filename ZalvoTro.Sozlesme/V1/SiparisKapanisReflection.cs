#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace ZalvoTro.Sozlesme.V1 {

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public static partial class SiparisKapanisReflection {

    #region Descriptor
    /// <summary>File descriptor for ticari/v1/siparis_kapanis.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Reading this property runs the static constructor, because the runtime initializes the
      // type before its first static member access. Callers therefore never see the field unset.
      // If initialization failed, the access throws TypeInitializationException instead of
      // returning null. Every successful read returns the same descriptor instance.
      get { return descriptor; }
    }
    /// <summary>
    /// Only the static constructor below writes this field. It is not marked readonly, but no shown
    /// code assigns it again, so all readers share the one descriptor built at type initialization.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The runtime runs this once per process, before the class is first used, and other threads
    /// wait until it finishes. The order of steps matters. The bytes must be decoded first, and the
    /// imported descriptor must exist before this one is built, because FromGeneratedCode resolves
    /// this file's imports against the descriptors passed to it. If decoding or building throws,
    /// the type stays unusable and every later access to Descriptor throws
    /// TypeInitializationException.
    /// </summary>
    static SiparisKapanisReflection() {
      // The fragments are joined into one string before decoding, and only the joined text counts.
      // The split points carry no meaning, so a fragment can be changed only as part of replacing
      // the whole blob. Convert.FromBase64String throws FormatException if the joined length is
      // not a multiple of four or the text holds a character outside the base64 alphabet, and that
      // fails the whole type initializer. The decoded bytes are the serialized descriptor that the
      // next step parses; nothing else reads them.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "Ch90aWNhcmkvdjEvc2lwYXJpc19rYXBhbmlzLnByb3RvEgl0aWNhcmkudjEa",
            "G3RpY2FyaS92MS9ldnJha19jYWdpci5wcm90byI6ChFDbG9zZURyYWZ0UmVx",
            "dWVzdBIRCglvcmRlcl91aWQYASABKAkSEgoKdHJhbnNfdHlwZRgCIAEoBSI6",
            "ChJDbG9zZURyYWZ0UmVzcG9uc2USJAoFZHJhZnQYASABKAsyFS50aWNhcmku",
            "djEuQ2xvc2VEcmFmdCLkBgoKQ2xvc2VEcmFmdBISCgp0cmFuc190eXBlGAEg",
            "ASgFEhIKCnBhcnRuZXJfaWQYAiABKAMSFAoMcGFydG5lcl9uYW1lGAMgASgJ",
            "EhEKCWNvbXBfbmFtZRgEIAEoCRISCgp0YXhfbnVtYmVyGAUgASgJEhIKCnRh",
            "eF9vZmZpY2UYBiABKAkSDQoFcGhvbmUYByABKAkSDQoFZW1haWwYCCABKAkS",
            "FwoPaW52b2ljZV9hZGRyZXNzGAkgASgJEhgKEGludm9pY2VfZGlzdHJpY3QY",
            "CiABKAkSFAoMaW52b2ljZV9jaXR5GAsgASgJEhcKD2ludm9pY2VfY291bnRy",
            "eRgMIAEoCRIbChNpbnZvaWNlX3Bvc3RhbF9jb2RlGA0gASgJEhgKEGRlc3Bh",
            "dGNoX2FkZHJlc3MYDiABKAkSGQoRZGVzcGF0Y2hfZGlzdHJpY3QYDyABKAkS",
            "FQoNZGVzcGF0Y2hfY2l0eRgQIAEoCRIYChBkZXNwYXRjaF9jb3VudHJ5GBEg",
            "ASgJEhwKFGRlc3BhdGNoX3Bvc3RhbF9jb2RlGBIgASgJEhUKDWRlc3BhdGNo",
            "X25hbWUYEyABKAkSEAoIY3VyX2NvZGUYFCABKAUSEQoJZXhjaF9yYXRlGBUg",
            "ASgBEhQKDHZhdF9pbmNsdWRlZBgWIAEoCBIYChBzYWxlc19jaGFubmVsX2lk",
            "GBcgASgDEhMKC29yZGVyaW5nX2lkGBggASgDEhAKCGRvY19ub3RlGBkgASgJ",
            "EhwKFHRheF9leGNfdG90YWxfYW1vdW50GCMgASgJEhwKFHRheF9pbmNfdG90",
            "YWxfYW1vdW50GCQgASgJEhcKD2Rpc2NvdW50X2Ftb3VudBglIAEoCRIWCg50",
            "YXhfZXhjX2Ftb3VudBgmIAEoCRISCgp0YXhfYW1vdW50GCcgASgJEhYKDnRh",
            "eF9pbmNfYW1vdW50GCggASgJEhIKCmRvY19hbW91bnQYKSABKAkSJwoFbGlu",
            "ZXMYISADKAsyGC50aWNhcmkudjEuUHVsbERyYWZ0TGluZRIpCghwYXltZW50",
            "cxgiIAMoCzIXLnRpY2FyaS52MS5EcmFmdFBheW1lbnRKBAgaEBtKBAgbEBxK",
            "BAgcEB1KBAgdEB5KBAgeEB9KBAgfECBKBAggECEiogEKDERyYWZ0UGF5bWVu",
            "dBIOCgZtZXRob2QYASABKAUSFgoOcGF5X2FjY291bnRfaWQYAiABKAMSDgoG",
            "YW1vdW50GAggASgJEhEKCWV4Y2hfcmF0ZRgEIAEoARIUCgxhbW91bnRfbG9j",
            "YWwYCSABKAkSEAoIY3VyX2NvZGUYBiABKAUSEwoLZGVzY3JpcHRpb24YByAB",
            "KAlKBAgDEARKBAgFEAYiKAoTVmVyaWZpY2F0aW9uUmVxdWVzdBIRCglvcmRl",
            "cl91aWQYASABKAkiRQoUVmVyaWZpY2F0aW9uUmVzcG9uc2USLQoMdmVyaWZp",
            "Y2F0aW9uGAEgASgLMhcudGljYXJpLnYxLlZlcmlmaWNhdGlvbiJ8CgxWZXJp",
            "ZmljYXRpb24SCwoDdWlkGAEgASgJEhEKCW9yZGVyX3VpZBgCIAEoCRINCgVz",
            "dGF0ZRgDIAEoBRIRCgljb21wbGV0ZWQYBCABKAgSKgoFbGluZXMYBSADKAsy",
            "Gy50aWNhcmkudjEuVmVyaWZpY2F0aW9uTGluZSKwAQoQVmVyaWZpY2F0aW9u",
            "TGluZRIWCg5vcmRlcl9saW5lX3VpZBgBIAEoCRISCgpwcm9kdWN0X2lkGAIg",
            "ASgDEhQKDHByb2R1Y3RfbmFtZRgDIAEoCRIPCgdiYXJjb2RlGAQgASgJEhAK",
            "CHJlcXVpcmVkGAUgASgIEg4KBnJlYXNvbhgGIAEoCRISCgp0YXJnZXRfcXR5",
            "GAcgASgBEhMKC3NjYW5uZWRfcXR5GAggASgBIiYKEFJlYWRpbmVzc1JlcXVl",
            "c3QSEgoKb3JkZXJfdWlkcxgBIAMoCSI3ChFSZWFkaW5lc3NSZXNwb25zZRIi",
            "CgRyb3dzGAEgAygLMhQudGljYXJpLnYxLlJlYWRpbmVzcyJmCglSZWFkaW5l",
            "c3MSEQoJb3JkZXJfdWlkGAEgASgJEg8KB2RvY19udW0YAiABKAkSDQoFcmVh",
            "ZHkYAyABKAgSDwoHYmxvY2tlchgEIAEoCRIVCg1idWxrX2VsaWdpYmxlGAUg",
            "ASgIIksKGFZlcmlmaWNhdGlvblN0YXJ0UmVxdWVzdBIRCglvcmRlcl91aWQY",
            "ASABKAkSFgoOc3RvY2tfc3RvcmVfaWQYAyABKANKBAgCEAMiRAoXVmVyaWZp",
            "Y2F0aW9uU2NhblJlcXVlc3QSGAoQdmVyaWZpY2F0aW9uX3VpZBgBIAEoCRIP",
            "CgdiYXJjb2RlGAIgASgJIjIKFlZlcmlmaWNhdGlvblJlZlJlcXVlc3QSGAoQ",
            "dmVyaWZpY2F0aW9uX3VpZBgBIAEoCSIrChdWZXJpZmljYXRpb25VbmRvUmVx",
            "dWVzdBIQCghzY2FuX3VpZBgBIAEoCSIRCg9LYXBhbmlzQm9zWWFuaXQiGwoZ",
            "Q2xvc2luZ0NvbnNpc3RlbmN5UmVxdWVzdCJLChpDbG9zaW5nQ29uc2lzdGVu",
            "Y3lSZXNwb25zZRItCgRyb3dzGAEgAygLMh8udGljYXJpLnYxLkNsb3NpbmdJ",
            "bmNvbnNpc3RlbmN5IlcKFENsb3NpbmdJbmNvbnNpc3RlbmN5Eg8KB2RvY19u",
            "dW0YASABKAkSEAoIbGluZV9udW0YAiABKAUSDAoEa2luZBgDIAEoCRIOCgZk",
            "ZXRhaWwYBCABKAkypAYKFVNpcGFyaXNLYXBhbmlzU2VydmlzaRJSCg5LYXBh",
            "bmlzVGFzbGFnaRIcLnRpY2FyaS52MS5DbG9zZURyYWZ0UmVxdWVzdBodLnRp",
            "Y2FyaS52MS5DbG9zZURyYWZ0UmVzcG9uc2UiA5ACARJUCgxEb2dydWxhbWFP",
            "a3USHi50aWNhcmkudjEuVmVyaWZpY2F0aW9uUmVxdWVzdBofLnRpY2FyaS52",
            "MS5WZXJpZmljYXRpb25SZXNwb25zZSIDkAIBEk0KEEthcGFuaXNPbkRlbmV0",
            "aW0SGy50aWNhcmkudjEuUmVhZGluZXNzUmVxdWVzdBocLnRpY2FyaS52MS5S",
            "ZWFkaW5lc3NSZXNwb25zZRJXCg9Eb2dydWxhbWFCYXNsYXQSIy50aWNhcmku",
            "djEuVmVyaWZpY2F0aW9uU3RhcnRSZXF1ZXN0Gh8udGljYXJpLnYxLlZlcmlm",
            "aWNhdGlvblJlc3BvbnNlElQKDURvZ3J1bGFtYU9rdXQSIi50aWNhcmkudjEu",
            "VmVyaWZpY2F0aW9uU2NhblJlcXVlc3QaHy50aWNhcmkudjEuVmVyaWZpY2F0",
            "aW9uUmVzcG9uc2USVgoQRG9ncnVsYW1hVGFtYW1sYRIhLnRpY2FyaS52MS5W",
            "ZXJpZmljYXRpb25SZWZSZXF1ZXN0Gh8udGljYXJpLnYxLlZlcmlmaWNhdGlv",
            "blJlc3BvbnNlEk8KDkRvZ3J1bGFtYUlwdGFsEiEudGljYXJpLnYxLlZlcmlm",
            "aWNhdGlvblJlZlJlcXVlc3QaGi50aWNhcmkudjEuS2FwYW5pc0Jvc1lhbml0",
            "ElcKFURvZ3J1bGFtYU9rdXRtYUdlcmlBbBIiLnRpY2FyaS52MS5WZXJpZmlj",
            "YXRpb25VbmRvUmVxdWVzdBoaLnRpY2FyaS52MS5LYXBhbmlzQm9zWWFuaXQS",
            "YQoSVHV0YXJsaWxpa0RlbmV0aW1pEiQudGljYXJpLnYxLkNsb3NpbmdDb25z",
            "aXN0ZW5jeVJlcXVlc3QaJS50aWNhcmkudjEuQ2xvc2luZ0NvbnNpc3RlbmN5",
            "UmVzcG9uc2VCSlovdGljYXJpY29yZS1hcGkvcG9ydHMvZ3JwYy9wYi90aWNh",
            "cmkvdjE7dGljYXJpdjGqAhZUaWNhcmlDb3JlLlNvemxlc21lLlYxYgZwcm90",
            "bzM="));
      // Passing EvrakCagirReflection.Descriptor forces that class's own initializer to run, so the
      // imported file is built before this one. The two leading null arguments mean this file
      // registers no enum types and no extensions. The 19 entries are matched by position to the
      // messages in the blob, and each name list is matched by position to that message's fields.
      // For example, CloseDraft's 34 names run from TransType through Lines and Payments, so a new
      // field needs its name at the matching place. KapanisBosYanit and ClosingConsistencyRequest
      // pass null, so no field accessors are bound for them.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::ZalvoTro.Sozlesme.V1.EvrakCagirReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.CloseDraftRequest), global::ZalvoTro.Sozlesme.V1.CloseDraftRequest.Parser, new[]{ "OrderUid", "TransType" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.CloseDraftResponse), global::ZalvoTro.Sozlesme.V1.CloseDraftResponse.Parser, new[]{ "Draft" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.CloseDraft), global::ZalvoTro.Sozlesme.V1.CloseDraft.Parser, new[]{ "TransType", "PartnerId", "PartnerName", "CompName", "TaxNumber", "TaxOffice", "Phone", "Email", "InvoiceAddress", "InvoiceDistrict", "InvoiceCity", "InvoiceCountry", "InvoicePostalCode", "DespatchAddress", "DespatchDistrict", "DespatchCity", "DespatchCountry", "DespatchPostalCode", "DespatchName", "CurCode", "ExchRate", "VatIncluded", "SalesChannelId", "OrderingId", "DocNote", "TaxExcTotalAmount", "TaxIncTotalAmount", "DiscountAmount", "TaxExcAmount", "TaxAmount", "TaxIncAmount", "DocAmount", "Lines", "Payments" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.DraftPayment), global::ZalvoTro.Sozlesme.V1.DraftPayment.Parser, new[]{ "Method", "PayAccountId", "Amount", "ExchRate", "AmountLocal", "CurCode", "Description" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.VerificationRequest), global::ZalvoTro.Sozlesme.V1.VerificationRequest.Parser, new[]{ "OrderUid" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.VerificationResponse), global::ZalvoTro.Sozlesme.V1.VerificationResponse.Parser, new[]{ "Verification" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.Verification), global::ZalvoTro.Sozlesme.V1.Verification.Parser, new[]{ "Uid", "OrderUid", "State", "Completed", "Lines" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.VerificationLine), global::ZalvoTro.Sozlesme.V1.VerificationLine.Parser, new[]{ "OrderLineUid", "ProductId", "ProductName", "Barcode", "Required", "Reason", "TargetQty", "ScannedQty" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.ReadinessRequest), global::ZalvoTro.Sozlesme.V1.ReadinessRequest.Parser, new[]{ "OrderUids" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.ReadinessResponse), global::ZalvoTro.Sozlesme.V1.ReadinessResponse.Parser, new[]{ "Rows" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.Readiness), global::ZalvoTro.Sozlesme.V1.Readiness.Parser, new[]{ "OrderUid", "DocNum", "Ready", "Blocker", "BulkEligible" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.VerificationStartRequest), global::ZalvoTro.Sozlesme.V1.VerificationStartRequest.Parser, new[]{ "OrderUid", "StockStoreId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.VerificationScanRequest), global::ZalvoTro.Sozlesme.V1.VerificationScanRequest.Parser, new[]{ "VerificationUid", "Barcode" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.VerificationRefRequest), global::ZalvoTro.Sozlesme.V1.VerificationRefRequest.Parser, new[]{ "VerificationUid" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.VerificationUndoRequest), global::ZalvoTro.Sozlesme.V1.VerificationUndoRequest.Parser, new[]{ "ScanUid" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.KapanisBosYanit), global::ZalvoTro.Sozlesme.V1.KapanisBosYanit.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.ClosingConsistencyRequest), global::ZalvoTro.Sozlesme.V1.ClosingConsistencyRequest.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.ClosingConsistencyResponse), global::ZalvoTro.Sozlesme.V1.ClosingConsistencyResponse.Parser, new[]{ "Rows" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.ClosingInconsistency), global::ZalvoTro.Sozlesme.V1.ClosingInconsistency.Parser, new[]{ "DocNum", "LineNum", "Kind", "Detail" }, null, null, null, null)
          }));
    }
    #endregion
  }
}
#endregion Designer generated code
