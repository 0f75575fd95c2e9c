#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace ZalvoTro.Sozlesme.V1 {

  /// <summary>
  /// Holds no instance state: the only data is the descriptor field, filled by the static
  /// constructor. The runtime runs that constructor exactly once, under its own lock, before the
  /// first access to any static member, so concurrent first reads of Descriptor from several
  /// threads all get the same fully built object. If building fails, the runtime records the
  /// failure as a TypeInitializationException. It rethrows that exception on every later access for
  /// the life of the process, so a broken description stops all use of this contract instead of
  /// yielding partial metadata.
  /// </summary>
  public static class CariReflection {

    #region Descriptor
    /// <summary>
    /// Returns the one shared descriptor. The first read triggers the static constructor, and every
    /// later read hands back the cached object without rebuilding it. Once the constructor has
    /// finished, the value is never null, because the constructor either assigns the field or
    /// throws. Every user of these messages in the process sees this same instance, so callers must
    /// treat it as read-only shared state and not rely on getting a private copy.
    /// </summary>
    public static pbr::FileDescriptor Descriptor {
      // Does no lazy check or locking of its own: the build-once guarantee comes entirely from the
      // runtime's rule for static constructors. Moving the build into this getter would therefore
      // need its own synchronization, or two threads reading at the same moment could each build a
      // separate descriptor and hand out different instances.
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned in exactly one place, at the end of the static constructor, and only read through
    /// the Descriptor property. Because it is private, no other code can replace the description
    /// after it has been built and bound to the message types.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Runs two steps in a fixed order. First the bytes are fully decoded, since they must exist
    /// before they can be handed over. Then the Timestamp descriptor is read inside the call below,
    /// which runs that class's own one-time setup first, so the dependency is ready before this
    /// description refers to it. Reading each message's Parser in the same way runs that message
    /// class's static setup. The field is assigned only after FromGeneratedCode returns, so a
    /// failure at any step leaves it unset and the exception propagates out of the constructor.
    /// </summary>
    static CariReflection() {
      // Joins many short Base64 chunks with string.Concat and decodes the result into the raw
      // serialized descriptor. The chunks must stay unaltered and in this exact order. A single
      // changed character either makes FromBase64String throw a FormatException, which surfaces to
      // callers as a TypeInitializationException, or produces bytes that no longer line up with
      // the type list passed below. The decoding happens at every process start, but only once per
      // process, because the constructor itself runs once.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChR0aWNhcmkvdjEvY2FyaS5wcm90bxIJdGljYXJpLnYxGh9nb29nbGUvcHJv",
            "dG9idWYvdGltZXN0YW1wLnByb3RvImQKFFBhcnRuZXJDcmVhdGVSZXF1ZXN0",
            "EiQKBGtpbmQYASABKA4yFi50aWNhcmkudjEuUGFydG5lcktpbmQSJgoFaW5w",
            "dXQYAiABKAsyFy50aWNhcmkudjEuUGFydG5lcklucHV0InEKFFBhcnRuZXJV",
            "cGRhdGVSZXF1ZXN0EiQKBGtpbmQYASABKA4yFi50aWNhcmkudjEuUGFydG5l",
            "cktpbmQSCwoDdWlkGAIgASgJEiYKBWlucHV0GAMgASgLMhcudGljYXJpLnYx",
            "LlBhcnRuZXJJbnB1dCI6ChNQYXJ0bmVyU2F2ZVJlc3BvbnNlEiMKB3BhcnRu",
            "ZXIYASABKAsyEi50aWNhcmkudjEuUGFydG5lciJJChRQYXJ0bmVyRGVsZXRl",
            "UmVxdWVzdBIkCgRraW5kGAEgASgOMhYudGljYXJpLnYxLlBhcnRuZXJLaW5k",
            "EgsKA3VpZBgCIAEoCSIXChVQYXJ0bmVyRGVsZXRlUmVzcG9uc2UixgkKDFBh",
            "cnRuZXJJbnB1dBIWCglwYXJlbnRfaWQYASABKANIAIgBARIMCgRjb2RlGAIg",
            "ASgJEhEKBG5hbWUYAyABKAlIAYgBARIWCgljb21wX25hbWUYBCABKAlIAogB",
            "ARIbCg5hdXRob3JpdHlfbmFtZRgFIAEoCUgDiAEBEhgKC2Rlc2NyaXB0aW9u",
            "GAYgASgJSASIAQESFwoKdGF4X251bWJlchgHIAEoCUgFiAEBEhcKCnRheF9v",
            "ZmZpY2UYCCABKAlIBogBARIQCgNnc20YCSABKAlIB4gBARIVCghnc21fbm90",
            "ZRgKIAEoCUgIiAEBEhIKBWVtYWlsGAsgASgJSAmIAQESEAoIY2xhc3NpZnkY",
            "DCABKAUSEwoGcmVnaW9uGA0gASgJSAqIAQESFwoKZ3JvdXBfbmFtZRgOIAEo",
            "CUgLiAEBEh4KEW1lZGl1bV9ncm91cF9uYW1lGA8gASgJSAyIAQESGwoOc3Vi",
            "X2dyb3VwX25hbWUYECABKAlIDYgBARIRCgRub3RlGBEgASgJSA6IAQESHAoP",
            "d2FybmluZ19tZXNzYWdlGBIgASgJSA+IAQESHAoPZV9pbnZvaWNlX2FsaWFz",
            "GBMgASgJSBCIAQESFQoNZGF0ZV9vZl9iaXJ0aBgUIAEoCRIOCgZnZW5kZXIY",
            "FSABKAUSEwoLcGF5bWVudF9kYXkYFiABKAUSFwoPZG9fbm90X3NlbmRfc21z",
            "GBcgASgIEhUKDWt2a2tfYWNjZXB0ZWQYGCABKAgSEAoIY3VyX2NvZGUYGSAB",
            "KAUSDgoGc3RhdHVzGBogASgIEgwKBGRhdGEYGyABKAkSGAoQcGFydG5lcl9n",
            "cm91cF9pZBgcIAEoAxIVCg1wcmljZV9saXN0X2lkGB0gASgDEhcKD3BheW1l",
            "bnRfdGVybV9pZBgeIAEoAxIgChhyZXNwb25zaWJsZV9wZXJzb25uZWxfaWQY",
            "HyABKAMSFwoKZGVwYXJ0bWVudBggIAEoCUgRiAEBEhEKCWhpcmVfZGF0ZRgh",
            "IAEoCRISCgpsZWF2ZV9kYXRlGCIgASgJEhYKDmlzX3NhbGVzcGVyc29uGCMg",
            "ASgIEiwKBnBob25lcxgkIAMoCzIcLnRpY2FyaS52MS5QYXJ0bmVyUGhvbmVJ",
            "bnB1dBIqCgVub3RlcxglIAMoCzIbLnRpY2FyaS52MS5QYXJ0bmVyTm90ZUlu",
            "cHV0EjEKCWFkZHJlc3NlcxgmIAMoCzIeLnRpY2FyaS52MS5QYXJ0bmVyQWRk",
            "cmVzc0lucHV0QgwKCl9wYXJlbnRfaWRCBwoFX25hbWVCDAoKX2NvbXBfbmFt",
            "ZUIRCg9fYXV0aG9yaXR5X25hbWVCDgoMX2Rlc2NyaXB0aW9uQg0KC190YXhf",
            "bnVtYmVyQg0KC190YXhfb2ZmaWNlQgYKBF9nc21CCwoJX2dzbV9ub3RlQggK",
            "Bl9lbWFpbEIJCgdfcmVnaW9uQg0KC19ncm91cF9uYW1lQhQKEl9tZWRpdW1f",
            "Z3JvdXBfbmFtZUIRCg9fc3ViX2dyb3VwX25hbWVCBwoFX25vdGVCEgoQX3dh",
            "cm5pbmdfbWVzc2FnZUISChBfZV9pbnZvaWNlX2FsaWFzQg0KC19kZXBhcnRt",
            "ZW50IkoKEVBhcnRuZXJQaG9uZUlucHV0EgoKAmlkGAEgASgDEg0KBXBob25l",
            "GAIgASgJEhEKBG5vdGUYAyABKAlIAIgBAUIHCgVfbm90ZSJYChBQYXJ0bmVy",
            "Tm90ZUlucHV0EgoKAmlkGAEgASgDEhIKBXRpdGxlGAIgASgJSACIAQESEQoE",
            "bm90ZRgDIAEoCUgBiAEBQggKBl90aXRsZUIHCgVfbm90ZSLPAgoTUGFydG5l",
            "ckFkZHJlc3NJbnB1dBIKCgJpZBgBIAEoAxIUCgxhZGRyZXNzX3R5cGUYAiAB",
            "KAUSEgoKaXNfZGVmYXVsdBgDIAEoCBIRCgRuYW1lGAQgASgJSACIAQESEgoF",
            "dGl0bGUYBSABKAlIAYgBARIUCgdhZGRyZXNzGAYgASgJSAKIAQESFQoIZGlz",
            "dHJpY3QYByABKAlIA4gBARIRCgRjaXR5GAggASgJSASIAQESFAoHY291bnRy",
            "eRgJIAEoCUgFiAEBEhgKC3Bvc3RhbF9jb2RlGAogASgJSAaIAQESEQoEbm90",
            "ZRgLIAEoCUgHiAEBQgcKBV9uYW1lQggKBl90aXRsZUIKCghfYWRkcmVzc0IL",
            "CglfZGlzdHJpY3RCBwoFX2NpdHlCCgoIX2NvdW50cnlCDgoMX3Bvc3RhbF9j",
            "b2RlQgcKBV9ub3RlIqEBChJQYXJ0bmVyTGlzdFJlcXVlc3QSJAoEa2luZBgB",
            "IAEoDjIWLnRpY2FyaS52MS5QYXJ0bmVyS2luZBIMCgRwYWdlGAIgASgFEhEK",
            "CXBhZ2Vfc2l6ZRgDIAEoBRIlCgVraW5kcxgEIAMoDjIWLnRpY2FyaS52MS5Q",
            "YXJ0bmVyS2luZBINCgVxdWVyeRgFIAEoCRIOCgZzdGF0dXMYBiABKAUiYQoP",
            "Q2FyZExpc3RSZXF1ZXN0EgwKBHBhZ2UYASABKAUSEQoJcGFnZV9zaXplGAIg",
            "ASgFEg0KBXF1ZXJ5GAMgASgJEg4KBnN0YXR1cxgEIAEoBRIOCgZjdXJzb3IY",
            "BSABKAkiHQoOQ2FyZEdldFJlcXVlc3QSCwoDdWlkGAEgASgJIiAKEUNhcmRE",
            "ZWxldGVSZXF1ZXN0EgsKA3VpZBgBIAEoCSIUChJDYXJkRGVsZXRlUmVzcG9u",
            "c2UiZwoTUGFydG5lckxpc3RSZXNwb25zZRIsCghwYXJ0bmVycxgBIAMoCzIa",
            "LnRpY2FyaS52MS5QYXJ0bmVyTGlzdEl0ZW0SDQoFdG90YWwYAiABKAMSEwoL",
            "bmV4dF9jdXJzb3IYAyABKAkiRQoMUGFydG5lclBob25lEgoKAmlkGAEgASgD",
            "Eg0KBXBob25lGAIgASgJEhEKBG5vdGUYAyABKAlIAIgBAUIHCgVfbm90ZSJT",
            "CgtQYXJ0bmVyTm90ZRIKCgJpZBgBIAEoAxISCgV0aXRsZRgCIAEoCUgAiAEB",
            "EhEKBG5vdGUYAyABKAlIAYgBAUIICgZfdGl0bGVCBwoFX25vdGUiygIKDlBh",
            "cnRuZXJBZGRyZXNzEgoKAmlkGAEgASgDEhQKDGFkZHJlc3NfdHlwZRgCIAEo",
            "BRISCgppc19kZWZhdWx0GAMgASgIEhEKBG5hbWUYBCABKAlIAIgBARISCgV0",
            "aXRsZRgFIAEoCUgBiAEBEhQKB2FkZHJlc3MYBiABKAlIAogBARIVCghkaXN0",
            "cmljdBgHIAEoCUgDiAEBEhEKBGNpdHkYCCABKAlIBIgBARIUCgdjb3VudHJ5",
            "GAkgASgJSAWIAQESGAoLcG9zdGFsX2NvZGUYCiABKAlIBogBARIRCgRub3Rl",
            "GAsgASgJSAeIAQFCBwoFX25hbWVCCAoGX3RpdGxlQgoKCF9hZGRyZXNzQgsK",
            "CV9kaXN0cmljdEIHCgVfY2l0eUIKCghfY291bnRyeUIOCgxfcG9zdGFsX2Nv",
            "ZGVCBwoFX25vdGUi3QMKD1BhcnRuZXJMaXN0SXRlbRIKCgJpZBgBIAEoAxIL",
            "CgN1aWQYAiABKAkSDAoEY29kZRgDIAEoCRIRCgRuYW1lGAQgASgJSACIAQES",
            "FgoJY29tcF9uYW1lGAUgASgJSAGIAQESFwoKdGF4X251bWJlchgGIAEoCUgC",
            "iAEBEhsKDmF1dGhvcml0eV9uYW1lGAcgASgJSAOIAQESEAoDZ3NtGAggASgJ",
            "SASIAQESEgoFZW1haWwYCSABKAlIBYgBARITCgZyZWdpb24YCiABKAlIBogB",
            "ARIXCgpncm91cF9uYW1lGAsgASgJSAeIAQESEQoEY2l0eRgMIAEoCUgIiAEB",
            "EhAKCGN1cl9jb2RlGA0gASgFEg4KBnN0YXR1cxgOIAEoCBIPCgdiYWxhbmNl",
            "GA8gASgJEhEKCWRhdGFfanNvbhgQIAEoCRInCgZwaG9uZXMYESADKAsyFy50",
            "aWNhcmkudjEuUGFydG5lclBob25lQgcKBV9uYW1lQgwKCl9jb21wX25hbWVC",
            "DQoLX3RheF9udW1iZXJCEQoPX2F1dGhvcml0eV9uYW1lQgYKBF9nc21CCAoG",
            "X2VtYWlsQgkKB19yZWdpb25CDQoLX2dyb3VwX25hbWVCBwoFX2NpdHkibQoR",
            "UGFydG5lckdldFJlcXVlc3QSJAoEa2luZBgBIAEoDjIWLnRpY2FyaS52MS5Q",
            "YXJ0bmVyS2luZBILCgN1aWQYAiABKAkSJQoFa2luZHMYAyADKA4yFi50aWNh",
            "cmkudjEuUGFydG5lcktpbmQiOQoSUGFydG5lckdldFJlc3BvbnNlEiMKB3Bh",
            "cnRuZXIYASABKAsyEi50aWNhcmkudjEuUGFydG5lciKJEAoHUGFydG5lchIK",
            "CgJpZBgBIAEoAxILCgN1aWQYAiABKAkSFgoJcGFyZW50X2lkGAMgASgDSACI",
            "AQESDAoEY29kZRgEIAEoCRIRCgRuYW1lGAUgASgJSAGIAQESFgoJY29tcF9u",
            "YW1lGAYgASgJSAKIAQESGwoOYXV0aG9yaXR5X25hbWUYByABKAlIA4gBARIY",
            "CgtkZXNjcmlwdGlvbhgIIAEoCUgEiAEBEhcKCnRheF9udW1iZXIYCSABKAlI",
            "BYgBARIXCgp0YXhfb2ZmaWNlGAogASgJSAaIAQESEAoDZ3NtGAsgASgJSAeI",
            "AQESFQoIZ3NtX25vdGUYDCABKAlICIgBARISCgVlbWFpbBgNIAEoCUgJiAEB",
            "EhAKCGNsYXNzaWZ5GA4gASgFEhMKBnJlZ2lvbhgPIAEoCUgKiAEBEhcKCmdy",
            "b3VwX25hbWUYECABKAlIC4gBARIeChFtZWRpdW1fZ3JvdXBfbmFtZRgRIAEo",
            "CUgMiAEBEhsKDnN1Yl9ncm91cF9uYW1lGBIgASgJSA2IAQESFAoHYWRkcmVz",
            "cxgTIAEoCUgOiAEBEhUKCGRpc3RyaWN0GBQgASgJSA+IAQESEQoEY2l0eRgV",
            "IAEoCUgQiAEBEhQKB2NvdW50cnkYFiABKAlIEYgBARIYCgtwb3N0YWxfY29k",
            "ZRgXIAEoCUgSiAEBEhoKDWRlc3BhdGNoX25hbWUYGCABKAlIE4gBARIdChBk",
            "ZXNwYXRjaF9hZGRyZXNzGBkgASgJSBSIAQESHgoRZGVzcGF0Y2hfZGlzdHJp",
            "Y3QYGiABKAlIFYgBARIaCg1kZXNwYXRjaF9jaXR5GBsgASgJSBaIAQESIQoU",
            "ZGVzcGF0Y2hfcG9zdGFsX2NvZGUYHCABKAlIF4gBARIdChBkZXNwYXRjaF9j",
            "b3VudHJ5GB0gASgJSBiIAQESEQoEbm90ZRgeIAEoCUgZiAEBEhwKD3dhcm5p",
            "bmdfbWVzc2FnZRgfIAEoCUgaiAEBEhwKD2VfaW52b2ljZV9hbGlhcxggIAEo",
            "CUgbiAEBEjYKDWRhdGVfb2ZfYmlydGgYISABKAsyGi5nb29nbGUucHJvdG9i",
            "dWYuVGltZXN0YW1wSByIAQESDgoGZ2VuZGVyGCIgASgFEhMKC3BheW1lbnRf",
            "ZGF5GCMgASgFEhcKD2RvX25vdF9zZW5kX3NtcxgkIAEoCBIVCg1rdmtrX2Fj",
            "Y2VwdGVkGCUgASgIEhAKCGN1cl9jb2RlGCYgASgFEg4KBnN0YXR1cxgnIAEo",
            "CBIYChBwYXJ0bmVyX2dyb3VwX2lkGCggASgDEhUKDXByaWNlX2xpc3RfaWQY",
            "KSABKAMSFwoPcGF5bWVudF90ZXJtX2lkGCogASgDEiAKGHJlc3BvbnNpYmxl",
            "X3BlcnNvbm5lbF9pZBgrIAEoAxIPCgd0X2RlYml0GCwgASgJEhQKDHRfcmVj",
            "ZWl2YWJsZRgtIAEoCRIPCgdiYWxhbmNlGC4gASgJEhUKDWhhc19tb3ZlbWVu",
            "dHMYLyABKAgSLgoKY3JlYXRlZF9hdBgwIAEoCzIaLmdvb2dsZS5wcm90b2J1",
            "Zi5UaW1lc3RhbXASMwoKdXBkYXRlZF9hdBgxIAEoCzIaLmdvb2dsZS5wcm90",
            "b2J1Zi5UaW1lc3RhbXBIHYgBARIRCglkYXRhX2pzb24YMiABKAkSJwoGcGhv",
            "bmVzGDMgAygLMhcudGljYXJpLnYxLlBhcnRuZXJQaG9uZRIlCgVub3Rlcxg0",
            "IAMoCzIWLnRpY2FyaS52MS5QYXJ0bmVyTm90ZRIsCglhZGRyZXNzZXMYNSAD",
            "KAsyGS50aWNhcmkudjEuUGFydG5lckFkZHJlc3MSFwoKZGVwYXJ0bWVudBg2",
            "IAEoCUgeiAEBEjIKCWhpcmVfZGF0ZRg3IAEoCzIaLmdvb2dsZS5wcm90b2J1",
            "Zi5UaW1lc3RhbXBIH4gBARIzCgpsZWF2ZV9kYXRlGDggASgLMhouZ29vZ2xl",
            "LnByb3RvYnVmLlRpbWVzdGFtcEggiAEBEhYKDmlzX3NhbGVzcGVyc29uGDkg",
            "ASgIQgwKCl9wYXJlbnRfaWRCBwoFX25hbWVCDAoKX2NvbXBfbmFtZUIRCg9f",
            "YXV0aG9yaXR5X25hbWVCDgoMX2Rlc2NyaXB0aW9uQg0KC190YXhfbnVtYmVy",
            "Qg0KC190YXhfb2ZmaWNlQgYKBF9nc21CCwoJX2dzbV9ub3RlQggKBl9lbWFp",
            "bEIJCgdfcmVnaW9uQg0KC19ncm91cF9uYW1lQhQKEl9tZWRpdW1fZ3JvdXBf",
            "bmFtZUIRCg9fc3ViX2dyb3VwX25hbWVCCgoIX2FkZHJlc3NCCwoJX2Rpc3Ry",
            "aWN0QgcKBV9jaXR5QgoKCF9jb3VudHJ5Qg4KDF9wb3N0YWxfY29kZUIQCg5f",
            "ZGVzcGF0Y2hfbmFtZUITChFfZGVzcGF0Y2hfYWRkcmVzc0IUChJfZGVzcGF0",
            "Y2hfZGlzdHJpY3RCEAoOX2Rlc3BhdGNoX2NpdHlCFwoVX2Rlc3BhdGNoX3Bv",
            "c3RhbF9jb2RlQhMKEV9kZXNwYXRjaF9jb3VudHJ5QgcKBV9ub3RlQhIKEF93",
            "YXJuaW5nX21lc3NhZ2VCEgoQX2VfaW52b2ljZV9hbGlhc0IQCg5fZGF0ZV9v",
            "Zl9iaXJ0aEINCgtfdXBkYXRlZF9hdEINCgtfZGVwYXJ0bWVudEIMCgpfaGly",
            "ZV9kYXRlQg0KC19sZWF2ZV9kYXRlIigKEUNhcmRJbXBvcnRPcHRpb25zEhMK",
            "C21hdGNoX2ZpZWxkGAEgASgJIlIKE0NhcmRJbXBvcnRSb3dSZXN1bHQSDQoF",
            "aW5kZXgYASABKAUSDwoHb3V0Y29tZRgCIAEoCRINCgVlcnJvchgDIAEoCRIM",
            "CgRjb2RlGAQgASgJIkUKEkNhcmRJbXBvcnRSZXNwb25zZRIvCgdyZXN1bHRz",
            "GAEgAygLMh4udGljYXJpLnYxLkNhcmRJbXBvcnRSb3dSZXN1bHQqtAEKC1Bh",
            "cnRuZXJLaW5kEhwKGFBBUlRORVJfS0lORF9VTlNQRUNJRklFRBAAEhkKFVBB",
            "UlRORVJfS0lORF9DVVNUT01FUhABEhkKFVBBUlRORVJfS0lORF9TVVBQTElF",
            "UhACEhoKFlBBUlRORVJfS0lORF9QRVJTT05ORUwQAxIXChNQQVJUTkVSX0tJ",
            "TkRfREVBTEVSEAQSHAoYUEFSVE5FUl9LSU5EX01BUktFVFBMQUNFEAUymQMK",
            "C0NhcmlTZXJ2aXNpEk0KB0xpc3RlbGUSHS50aWNhcmkudjEuUGFydG5lckxp",
            "c3RSZXF1ZXN0Gh4udGljYXJpLnYxLlBhcnRuZXJMaXN0UmVzcG9uc2UiA5AC",
            "ARJJCgVHZXRpchIcLnRpY2FyaS52MS5QYXJ0bmVyR2V0UmVxdWVzdBodLnRp",
            "Y2FyaS52MS5QYXJ0bmVyR2V0UmVzcG9uc2UiA5ACARJPCgdPbHVzdHVyEh8u",
            "dGljYXJpLnYxLlBhcnRuZXJDcmVhdGVSZXF1ZXN0Gh4udGljYXJpLnYxLlBh",
            "cnRuZXJTYXZlUmVzcG9uc2UiA4gCARJQCghHdW5jZWxsZRIfLnRpY2FyaS52",
            "MS5QYXJ0bmVyVXBkYXRlUmVxdWVzdBoeLnRpY2FyaS52MS5QYXJ0bmVyU2F2",
            "ZVJlc3BvbnNlIgOIAgESTQoDU2lsEh8udGljYXJpLnYxLlBhcnRuZXJEZWxl",
            "dGVSZXF1ZXN0GiAudGljYXJpLnYxLlBhcnRuZXJEZWxldGVSZXNwb25zZSID",
            "iAIBQkpaL3RpY2FyaWNvcmUtYXBpL3BvcnRzL2dycGMvcGIvdGljYXJpL3Yx",
            "O3RpY2FyaXYxqgIWVGljYXJpQ29yZS5Tb3psZXNtZS5WMWIGcHJvdG8z"));
      // Registers the bytes with the Timestamp descriptor they depend on and with the CLR side of
      // every type. The outer entry names PartnerKind as the only top-level enum, passes no
      // extensions and then gives one entry per message. The library matches entries to messages,
      // and property names to fields, by position, so reordering, adding or dropping one breaks
      // the binding. In each entry the second array names oneofs. For PartnerPhoneInput only Note
      // appears there, so Note is tracked for presence, while Id and Phone just fall back to
      // defaults. PartnerDeleteResponse and CardDeleteResponse pass null because they carry no
      // fields.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.TimestampReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(new[] { typeof(PartnerKind), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(PartnerCreateRequest), PartnerCreateRequest.Parser, new[]{ "Kind", "Input" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(PartnerUpdateRequest), PartnerUpdateRequest.Parser, new[]{ "Kind", "Uid", "Input" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(PartnerSaveResponse), PartnerSaveResponse.Parser, new[]{ "Partner" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(PartnerDeleteRequest), PartnerDeleteRequest.Parser, new[]{ "Kind", "Uid" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(PartnerDeleteResponse), PartnerDeleteResponse.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(PartnerInput), PartnerInput.Parser, new[]{ "ParentId", "Code", "Name", "CompName", "AuthorityName", "Description", "TaxNumber", "TaxOffice", "Gsm", "GsmNote", "Email", "Classify", "Region", "GroupName", "MediumGroupName", "SubGroupName", "Note", "WarningMessage", "EInvoiceAlias", "DateOfBirth", "Gender", "PaymentDay", "DoNotSendSms", "KvkkAccepted", "CurCode", "Status", "Data", "PartnerGroupId", "PriceListId", "PaymentTermId", "ResponsiblePersonnelId", "Department", "HireDate", "LeaveDate", "IsSalesperson", "Phones", "Notes", "Addresses" }, new[]{ "ParentId", "Name", "CompName", "AuthorityName", "Description", "TaxNumber", "TaxOffice", "Gsm", "GsmNote", "Email", "Region", "GroupName", "MediumGroupName", "SubGroupName", "Note", "WarningMessage", "EInvoiceAlias", "Department" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(PartnerPhoneInput), PartnerPhoneInput.Parser, new[]{ "Id", "Phone", "Note" }, new[]{ "Note" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(PartnerNoteInput), PartnerNoteInput.Parser, new[]{ "Id", "Title", "Note" }, new[]{ "Title", "Note" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(PartnerAddressInput), PartnerAddressInput.Parser, new[]{ "Id", "AddressType", "IsDefault", "Name", "Title", "Address", "District", "City", "Country", "PostalCode", "Note" }, new[]{ "Name", "Title", "Address", "District", "City", "Country", "PostalCode", "Note" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(PartnerListRequest), PartnerListRequest.Parser, new[]{ "Kind", "Page", "PageSize", "Kinds", "Query", "Status" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(CardListRequest), CardListRequest.Parser, new[]{ "Page", "PageSize", "Query", "Status", "Cursor" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(CardGetRequest), CardGetRequest.Parser, new[]{ "Uid" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(CardDeleteRequest), CardDeleteRequest.Parser, new[]{ "Uid" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(CardDeleteResponse), CardDeleteResponse.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(PartnerListResponse), PartnerListResponse.Parser, new[]{ "Partners", "Total", "NextCursor" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(PartnerPhone), PartnerPhone.Parser, new[]{ "Id", "Phone", "Note" }, new[]{ "Note" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(PartnerNote), PartnerNote.Parser, new[]{ "Id", "Title", "Note" }, new[]{ "Title", "Note" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(PartnerAddress), PartnerAddress.Parser, new[]{ "Id", "AddressType", "IsDefault", "Name", "Title", "Address", "District", "City", "Country", "PostalCode", "Note" }, new[]{ "Name", "Title", "Address", "District", "City", "Country", "PostalCode", "Note" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(PartnerListItem), PartnerListItem.Parser, new[]{ "Id", "Uid", "Code", "Name", "CompName", "TaxNumber", "AuthorityName", "Gsm", "Email", "Region", "GroupName", "City", "CurCode", "Status", "Balance", "DataJson", "Phones" }, new[]{ "Name", "CompName", "TaxNumber", "AuthorityName", "Gsm", "Email", "Region", "GroupName", "City" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(PartnerGetRequest), PartnerGetRequest.Parser, new[]{ "Kind", "Uid", "Kinds" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(PartnerGetResponse), PartnerGetResponse.Parser, new[]{ "Partner" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(Partner), Partner.Parser, new[]{ "Id", "Uid", "ParentId", "Code", "Name", "CompName", "AuthorityName", "Description", "TaxNumber", "TaxOffice", "Gsm", "GsmNote", "Email", "Classify", "Region", "GroupName", "MediumGroupName", "SubGroupName", "Address", "District", "City", "Country", "PostalCode", "DespatchName", "DespatchAddress", "DespatchDistrict", "DespatchCity", "DespatchPostalCode", "DespatchCountry", "Note", "WarningMessage", "EInvoiceAlias", "DateOfBirth", "Gender", "PaymentDay", "DoNotSendSms", "KvkkAccepted", "CurCode", "Status", "PartnerGroupId", "PriceListId", "PaymentTermId", "ResponsiblePersonnelId", "TDebit", "TReceivable", "Balance", "HasMovements", "CreatedAt", "UpdatedAt", "DataJson", "Phones", "Notes", "Addresses", "Department", "HireDate", "LeaveDate", "IsSalesperson" }, new[]{ "ParentId", "Name", "CompName", "AuthorityName", "Description", "TaxNumber", "TaxOffice", "Gsm", "GsmNote", "Email", "Region", "GroupName", "MediumGroupName", "SubGroupName", "Address", "District", "City", "Country", "PostalCode", "DespatchName", "DespatchAddress", "DespatchDistrict", "DespatchCity", "DespatchPostalCode", "DespatchCountry", "Note", "WarningMessage", "EInvoiceAlias", "DateOfBirth", "UpdatedAt", "Department", "HireDate", "LeaveDate" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(CardImportOptions), CardImportOptions.Parser, new[]{ "MatchField" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(CardImportRowResult), CardImportRowResult.Parser, new[]{ "Index", "Outcome", "Error", "Code" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(CardImportResponse), CardImportResponse.Parser, new[]{ "Results" }, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
