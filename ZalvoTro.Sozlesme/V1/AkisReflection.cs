#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace ZalvoTro.Sozlesme.V1 {

  /// <summary>Holder for reflection information generated from ticari/v1/akis.proto</summary>
  public static partial class AkisReflection {

    #region Descriptor
    /// <summary>
    /// Assigned exactly once, by the static constructor, and never written again, so every reader
    /// gets the same instance. No null check or lazy creation is needed here because type
    /// initialization finishes before any member of the class can be used.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Returns the shared descriptor that reflection-based code uses to find message and service
    /// definitions by name. The first read of this property is what triggers the static constructor
    /// if it has not already run, so the getter never returns an unset value in normal operation.
    /// </summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    /// <summary>
    /// Runs once under the CLR's type-initialization lock, so threads that touch Descriptor at the
    /// same time wait for one build instead of creating duplicates. If decoding or descriptor
    /// construction throws, the runtime wraps the exception in a TypeInitializationException. Every
    /// later access to this class then fails the same way, so a damaged descriptor shows up on
    /// first use rather than silently.
    /// </summary>
    static AkisReflection() {
      // The serialized descriptor is stored as Base64 text split across short literals, and
      // string.Concat rebuilds one string before decoding. The chunks must stay intact and in
      // their current order. A misplaced or edited character makes Convert.FromBase64String throw
      // a FormatException, or yields bytes that no longer parse as a descriptor or that describe
      // different messages.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChR0aWNhcmkvdjEvYWtpcy5wcm90bxIJdGljYXJpLnYxIhUKE0Zsb3dUeXBl",
            "TGlzdFJlcXVlc3QiaAoURmxvd1R5cGVMaXN0UmVzcG9uc2USIgoFdHlwZXMY",
            "ASADKAsyEy50aWNhcmkudjEuRmxvd1R5cGUSLAoKb3BlcmF0aW9ucxgCIAMo",
            "CzIYLnRpY2FyaS52MS5GbG93T3BlcmF0aW9uIj4KDUZsb3dPcGVyYXRpb24S",
            "CgoCaWQYASABKAkSDAoEbmFtZRgCIAEoCRITCgtkZXNjcmlwdGlvbhgDIAEo",
            "CSJCCghGbG93VHlwZRISCgp0cmFuc190eXBlGAEgASgFEgwKBG5hbWUYAiAB",
            "KAkSFAoMc3RvY2tfZWZmZWN0GAMgASgJIjcKDkZsb3dNYXBSZXF1ZXN0EhIK",
            "CnRyYW5zX3R5cGUYASABKAUSEQoJb3BlcmF0aW9uGAIgASgJIjIKD0Zsb3dN",
            "YXBSZXNwb25zZRIfCgNtYXAYASABKAsyEi50aWNhcmkudjEuRmxvd01hcCK9",
            "AQoHRmxvd01hcBIjCgVzdGFtcBgBIAEoCzIULnRpY2FyaS52MS5GbG93U3Rh",
            "bXASIgoFbGFuZXMYAiADKAsyEy50aWNhcmkudjEuRmxvd0xhbmUSIgoFbm9k",
            "ZXMYAyADKAsyEy50aWNhcmkudjEuRmxvd05vZGUSIgoFZWRnZXMYBCADKAsy",
            "Ey50aWNhcmkudjEuRmxvd0VkZ2USDgoGaXNzdWVzGAUgAygJEhEKCW9wZXJh",
            "dGlvbhgGIAEoCSLWAQoJRmxvd1N0YW1wEhIKCnRyYW5zX3R5cGUYASABKAUS",
            "DAoEbmFtZRgCIAEoCRIWCg5wYXJ0bmVyX2VmZmVjdBgDIAEoCRIUCgxzdG9j",
            "a19lZmZlY3QYBCABKAkSFgoOcGF5bWVudF9lZmZlY3QYBSABKAkSEgoKc3Rv",
            "Y2tfc2lnbhgGIAEoBRI3ChBwYXJ0bmVyX2FjY291bnRzGAcgAygLMh0udGlj",
            "YXJpLnYxLkZsb3dQYXJ0bmVyQWNjb3VudBIUCgxwYXJ0bmVyX3NpZGUYCCAB",
            "KAkiRgoSRmxvd1BhcnRuZXJBY2NvdW50EhEKCWNhcmRfdHlwZRgBIAEoBRIM",
            "CgRuYW1lGAIgASgJEg8KB2FjY291bnQYAyABKAkiMwoIRmxvd0xhbmUSCgoC",
            "aWQYASABKAkSDAoEbmFtZRgCIAEoCRINCgVvcmRlchgDIAEoBSKEAgoIRmxv",
            "d05vZGUSCgoCaWQYASABKAkSDAoEa2luZBgCIAEoCRIMCgRsYW5lGAMgASgJ",
            "Eg0KBW9yZGVyGAQgASgFEgwKBG5hbWUYBSABKAkSDAoEbm90ZRgGIAEoCRIO",
            "CgZzb3VyY2UYByABKAkSDgoGdGFibGVzGAggAygJEhIKCnJ1bGVfdGFibGUY",
            "CSABKAkSIgoFcnVsZXMYCiADKAsyEy50aWNhcmkudjEuRmxvd1J1bGUSJwoI",
            "YnJhbmNoZXMYCyADKAsyFS50aWNhcmkudjEuRmxvd0JyYW5jaBIPCgdza2lw",
            "cGVkGAwgASgIEhMKC3NraXBfcmVhc29uGA0gASgJIksKCEZsb3dSdWxlEgwK",
            "BHJvbGUYASABKAkSDwoHYWNjb3VudBgCIAEoCRIMCgRzaWRlGAMgASgJEhIK",
            "CmFtb3VudF9yZWYYBCABKAkiVQoKRmxvd0JyYW5jaBILCgNrZXkYASABKAkS",
            "DAoEbmFtZRgCIAEoCRIOCgZ0YXJnZXQYAyABKAkSDgoGYWN0aXZlGAQgASgI",
            "EgwKBG5vdGUYBSABKAkiUQoIRmxvd0VkZ2USDAoEZnJvbRgBIAEoCRIKCgJ0",
            "bxgCIAEoCRIMCgRraW5kGAMgASgJEg0KBWxhYmVsGAQgASgJEg4KBmFjdGl2",
            "ZRgFIAEoCCI3Cg9GbG93WHJheVJlcXVlc3QSEwoLaW52b2ljZV91aWQYASAB",
            "KAkSDwoHZG9jX251bRgCIAEoCSI1ChBGbG93WHJheVJlc3BvbnNlEiEKBHhy",
            "YXkYASABKAsyEy50aWNhcmkudjEuRmxvd1hyYXki4QEKCEZsb3dYcmF5EikK",
            "CGRvY3VtZW50GAEgASgLMhcudGljYXJpLnYxLkZsb3dEb2N1bWVudBIfCgNt",
            "YXAYAiABKAsyEi50aWNhcmkudjEuRmxvd01hcBIkCgZiYWRnZXMYAyADKAsy",
            "FC50aWNhcmkudjEuRmxvd0JhZGdlEisKB2pvdXJuYWwYBCADKAsyGi50aWNh",
            "cmkudjEuRmxvd0pvdXJuYWxMaW5lEicKBXN0b2NrGAUgAygLMhgudGljYXJp",
            "LnYxLkZsb3dTdG9ja0xpbmUSDQoFbm90ZXMYBiADKAkitwEKDEZsb3dEb2N1",
            "bWVudBILCgN1aWQYASABKAkSDwoHZG9jX251bRgCIAEoCRISCgp0cmFuc190",
            "eXBlGAMgASgFEhcKD3RyYW5zX3R5cGVfbmFtZRgEIAEoCRISCgppc3N1ZV9k",
            "YXRlGAUgASgJEg8KB3BhcnRuZXIYBiABKAkSDQoFZ3Jvc3MYByABKAkSCwoD",
            "bmV0GAggASgJEgsKA3ZhdBgJIAEoCRIOCgZ2b2lkZWQYCiABKAgiWAoJRmxv",
            "d0JhZGdlEg8KB25vZGVfaWQYASABKAkSCwoDcmFuGAIgASgIEg0KBWNvdW50",
            "GAMgASgFEg4KBmFtb3VudBgEIAEoCRIOCgZkZXRhaWwYBSABKAkimgEKD0Zs",
            "b3dKb3VybmFsTGluZRINCgVncm91cBgBIAEoCRIQCghlbnRyeV9ubxgCIAEo",
            "CRIPCgdhY2NvdW50GAMgASgJEhQKDGFjY291bnRfbmFtZRgEIAEoCRINCgVk",
            "ZWJpdBgFIAEoCRIOCgZjcmVkaXQYBiABKAkSDwoHcGFydG5lchgHIAEoCRIP",
            "CgdsaW5lX25vGAggASgFInUKDUZsb3dTdG9ja0xpbmUSFAoMcHJvZHVjdF9u",
            "YW1lGAEgASgJEhMKC3N0b2NrX3N0b3JlGAYgASgJEhAKCHF1YW50aXR5GAMg",
            "ASgJEhEKCXVuaXRfY29zdBgEIAEoCRIOCgZsb3RfaWQYBSABKANKBAgCEAMi",
            "GQoXRmxvd1NjZW5hcmlvTGlzdFJlcXVlc3QiRgoYRmxvd1NjZW5hcmlvTGlz",
            "dFJlc3BvbnNlEioKCXNjZW5hcmlvcxgBIAMoCzIXLnRpY2FyaS52MS5GbG93",
            "U2NlbmFyaW8iUQoMRmxvd1NjZW5hcmlvEgoKAmlkGAEgASgJEgwKBG5hbWUY",
            "AiABKAkSEwoLZGVzY3JpcHRpb24YAyABKAkSEgoKdHJhbnNfdHlwZRgEIAEo",
            "BSItChZGbG93U2NlbmFyaW9SdW5SZXF1ZXN0EhMKC3NjZW5hcmlvX2lkGAEg",
            "ASgJInsKF0Zsb3dTY2VuYXJpb1J1blJlc3BvbnNlEikKCHNjZW5hcmlvGAEg",
            "ASgLMhcudGljYXJpLnYxLkZsb3dTY2VuYXJpbxIhCgR4cmF5GAIgASgLMhMu",
            "dGljYXJpLnYxLkZsb3dYcmF5EhIKCmVsYXBzZWRfbXMYAyABKAMyrgMKC0Fr",
            "aXNTZXJ2aXNpElIKClR1ckxpc3RlbGUSHi50aWNhcmkudjEuRmxvd1R5cGVM",
            "aXN0UmVxdWVzdBofLnRpY2FyaS52MS5GbG93VHlwZUxpc3RSZXNwb25zZSID",
            "kAIBEkkKC0hhcml0YUdldGlyEhkudGljYXJpLnYxLkZsb3dNYXBSZXF1ZXN0",
            "GhoudGljYXJpLnYxLkZsb3dNYXBSZXNwb25zZSIDkAIBEkgKDUJlbGdlUm9u",
            "dGdlbmkSGi50aWNhcmkudjEuRmxvd1hyYXlSZXF1ZXN0GhsudGljYXJpLnYx",
            "LkZsb3dYcmF5UmVzcG9uc2USXgoOU2VuYXJ5b0xpc3RlbGUSIi50aWNhcmku",
            "djEuRmxvd1NjZW5hcmlvTGlzdFJlcXVlc3QaIy50aWNhcmkudjEuRmxvd1Nj",
            "ZW5hcmlvTGlzdFJlc3BvbnNlIgOQAgESVgoNU2VuYXJ5b0tvc3R1chIhLnRp",
            "Y2FyaS52MS5GbG93U2NlbmFyaW9SdW5SZXF1ZXN0GiIudGljYXJpLnYxLkZs",
            "b3dTY2VuYXJpb1J1blJlc3BvbnNlQkpaL3RpY2FyaWNvcmUtYXBpL3BvcnRz",
            "L2dycGMvcGIvdGljYXJpL3YxO3RpY2FyaXYxqgIWVGljYXJpQ29yZS5Tb3ps",
            "ZXNtZS5WMWIGcHJvdG8z"));
      // FromGeneratedCode binds CLR types to messages by position. The n-th table entry must match
      // the n-th message in the descriptor, and each name array must list properties in field
      // order; for example, FlowXray's six names match its six fields. The empty dependency array
      // supplies no other file, so every referenced message type must resolve within this
      // descriptor. The leading nulls mean no top-level enums or extensions. Per-message nulls
      // mean no oneofs, nested enums, extensions or nested types. The two list requests pass null
      // names because they have no fields.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.FlowTypeListRequest), global::ZalvoTro.Sozlesme.V1.FlowTypeListRequest.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.FlowTypeListResponse), global::ZalvoTro.Sozlesme.V1.FlowTypeListResponse.Parser, new[]{ "Types_", "Operations" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.FlowOperation), global::ZalvoTro.Sozlesme.V1.FlowOperation.Parser, new[]{ "Id", "Name", "Description" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.FlowType), global::ZalvoTro.Sozlesme.V1.FlowType.Parser, new[]{ "TransType", "Name", "StockEffect" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.FlowMapRequest), global::ZalvoTro.Sozlesme.V1.FlowMapRequest.Parser, new[]{ "TransType", "Operation" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.FlowMapResponse), global::ZalvoTro.Sozlesme.V1.FlowMapResponse.Parser, new[]{ "Map" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.FlowMap), global::ZalvoTro.Sozlesme.V1.FlowMap.Parser, new[]{ "Stamp", "Lanes", "Nodes", "Edges", "Issues", "Operation" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.FlowStamp), global::ZalvoTro.Sozlesme.V1.FlowStamp.Parser, new[]{ "TransType", "Name", "PartnerEffect", "StockEffect", "PaymentEffect", "StockSign", "PartnerAccounts", "PartnerSide" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.FlowPartnerAccount), global::ZalvoTro.Sozlesme.V1.FlowPartnerAccount.Parser, new[]{ "CardType", "Name", "Account" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.FlowLane), global::ZalvoTro.Sozlesme.V1.FlowLane.Parser, new[]{ "Id", "Name", "Order" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.FlowNode), global::ZalvoTro.Sozlesme.V1.FlowNode.Parser, new[]{ "Id", "Kind", "Lane", "Order", "Name", "Note", "Source", "Tables", "RuleTable", "Rules", "Branches", "Skipped", "SkipReason" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.FlowRule), global::ZalvoTro.Sozlesme.V1.FlowRule.Parser, new[]{ "Role", "Account", "Side", "AmountRef" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.FlowBranch), global::ZalvoTro.Sozlesme.V1.FlowBranch.Parser, new[]{ "Key", "Name", "Target", "Active", "Note" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.FlowEdge), global::ZalvoTro.Sozlesme.V1.FlowEdge.Parser, new[]{ "From", "To", "Kind", "Label", "Active" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.FlowXrayRequest), global::ZalvoTro.Sozlesme.V1.FlowXrayRequest.Parser, new[]{ "InvoiceUid", "DocNum" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.FlowXrayResponse), global::ZalvoTro.Sozlesme.V1.FlowXrayResponse.Parser, new[]{ "Xray" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.FlowXray), global::ZalvoTro.Sozlesme.V1.FlowXray.Parser, new[]{ "Document", "Map", "Badges", "Journal", "Stock", "Notes" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.FlowDocument), global::ZalvoTro.Sozlesme.V1.FlowDocument.Parser, new[]{ "Uid", "DocNum", "TransType", "TransTypeName", "IssueDate", "Partner", "Gross", "Net", "Vat", "Voided" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.FlowBadge), global::ZalvoTro.Sozlesme.V1.FlowBadge.Parser, new[]{ "NodeId", "Ran", "Count", "Amount", "Detail" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.FlowJournalLine), global::ZalvoTro.Sozlesme.V1.FlowJournalLine.Parser, new[]{ "Group", "EntryNo", "Account", "AccountName", "Debit", "Credit", "Partner", "LineNo" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.FlowStockLine), global::ZalvoTro.Sozlesme.V1.FlowStockLine.Parser, new[]{ "ProductName", "StockStore", "Quantity", "UnitCost", "LotId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.FlowScenarioListRequest), global::ZalvoTro.Sozlesme.V1.FlowScenarioListRequest.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.FlowScenarioListResponse), global::ZalvoTro.Sozlesme.V1.FlowScenarioListResponse.Parser, new[]{ "Scenarios" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.FlowScenario), global::ZalvoTro.Sozlesme.V1.FlowScenario.Parser, new[]{ "Id", "Name", "Description", "TransType" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.FlowScenarioRunRequest), global::ZalvoTro.Sozlesme.V1.FlowScenarioRunRequest.Parser, new[]{ "ScenarioId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.FlowScenarioRunResponse), global::ZalvoTro.Sozlesme.V1.FlowScenarioRunResponse.Parser, new[]{ "Scenario", "Xray", "ElapsedMs" }, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
