#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace ZalvoTro.Sozlesme.V1 {

  /// <summary>Holder for reflection information generated from ticari/v1/urun.proto</summary>
  public static class UrunReflection {
    #region Descriptor
    /// <summary>File descriptor for ticari/v1/urun.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // The first read of this property triggers the static constructor, so the first caller pays
      // the decode-and-build cost and every later caller gets the same instance. If construction
      // threw, the runtime throws a TypeInitializationException on each later access rather than
      // returning null.
      get { return descriptor; }
    }
    /// <summary>
    /// Only the static constructor below writes this field, and it writes it once and never
    /// reassigns it. All messages of this schema therefore share one descriptor object, and
    /// identity comparisons between descriptors taken from here hold.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The runtime runs this constructor once, under its own lock, before the first access to
    /// Descriptor. Reading the three dependency Descriptor properties inside it runs their static
    /// constructors first, so the imported descriptors are always built before this one.
    /// </summary>
    static UrunReflection() {
      // The chunks are concatenated in order and decoded as one base64 string. If a chunk is
      // edited, dropped or reordered, decoding throws a FormatException or yields bytes that no
      // longer parse as a descriptor. The decoded bytes hold the message and field definitions
      // that the type table below is matched against, so the bytes and the table can only change
      // together.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChR0aWNhcmkvdjEvdXJ1bi5wcm90bxIJdGljYXJpLnYxGh9nb29nbGUvcHJv",
            "dG9idWYvdGltZXN0YW1wLnByb3RvGhR0aWNhcmkvdjEvY2FyaS5wcm90bxoS",
            "dGljYXJpL3YxL2lzLnByb3RvIikKEkJpbGVzZW5MaXN0UmVxdWVzdBITCgtw",
            "cm9kdWN0X3VpZBgBIAEoCSKDAQoHQmlsZXNlbhIVCg1jb21wb25lbnRfdWlk",
            "GAEgASgJEhAKCHF1YW50aXR5GAIgASgJEhIKCnNvcnRfb3JkZXIYAyABKAUS",
            "DAoEY29kZRgEIAEoCRIMCgRuYW1lGAUgASgJEgwKBHVuaXQYBiABKAkSEQoJ",
            "Y2FyZF90eXBlGAcgASgFIjgKE0JpbGVzZW5MaXN0UmVzcG9uc2USIQoFaXRl",
            "bXMYASADKAsyEi50aWNhcmkudjEuQmlsZXNlbiJMChJCaWxlc2VuU2F2ZVJl",
            "cXVlc3QSEwoLcHJvZHVjdF91aWQYASABKAkSIQoFaXRlbXMYAiADKAsyEi50",
            "aWNhcmkudjEuQmlsZXNlbiK2AQoSUHJvZHVjdExpc3RSZXF1ZXN0EgwKBHBh",
            "Z2UYASABKAUSEQoJcGFnZV9zaXplGAIgASgFEg0KBXF1ZXJ5GAMgASgJEg4K",
            "BnN0YXR1cxgEIAEoBRISCgpjYXJkX3R5cGVzGAUgAygFEhMKC2NoYW5uZWxf",
            "dWlkGAYgASgJEhMKC2NhdGVnb3J5X2lkGAcgASgDEhIKCmJyYW5kX25hbWUY",
            "CCABKAkSDgoGY3Vyc29yGAkgASgJIl8KE1Byb2R1Y3RMaXN0UmVzcG9uc2US",
            "JAoIcHJvZHVjdHMYASADKAsyEi50aWNhcmkudjEuUHJvZHVjdBINCgV0b3Rh",
            "bBgCIAEoAxITCgtuZXh0X2N1cnNvchgDIAEoCSLaAQoUUHJvZHVjdFNlYXJj",
            "aFJlcXVlc3QSDgoGYXJhbmFuGAEgASgJEhQKDGthdGVnb3JpX3VpZBgCIAEo",
            "CRISCgphdHRyaWJ1dGVzGAMgASgJEg4KBmdyb3VwcxgEIAEoCRIWCgljYXJk",
            "X3R5cGUYBSABKAVIAIgBARINCgVsaW1pdBgGIAEoBRIMCgRwYWdlGAcgASgF",
            "EhEKCXBhZ2Vfc2l6ZRgIIAEoBRIOCgZzdGF0dXMYCSABKAUSEgoKY2FyZF90",
            "eXBlcxgKIAMoBUIMCgpfY2FyZF90eXBlIiAKEVByb2R1Y3RHZXRSZXF1ZXN0",
            "EgsKA3VpZBgBIAEoCSI5ChJQcm9kdWN0R2V0UmVzcG9uc2USIwoHcHJvZHVj",
            "dBgBIAEoCzISLnRpY2FyaS52MS5Qcm9kdWN0IigKFVByb2R1Y3RCYXJjb2Rl",
            "UmVxdWVzdBIPCgdiYXJjb2RlGAEgASgJIiIKElByb2R1Y3RDb2RlUmVxdWVz",
            "dBIMCgRjb2RlGAEgASgJIm4KFlByb2R1Y3RCYXJjb2RlUmVzcG9uc2USIwoH",
            "cHJvZHVjdBgBIAEoCzISLnRpY2FyaS52MS5Qcm9kdWN0EgwKBHVuaXQYAiAB",
            "KAkSEAoIbXVsdGlwbHkYAyABKAkSDwoHbWF0Y2hlZBgEIAEoCSJGChhQcm9k",
            "dWN0Q2FyZENyZWF0ZVJlcXVlc3QSKgoFaW5wdXQYASABKAsyGy50aWNhcmku",
            "djEuUHJvZHVjdENhcmRJbnB1dCJTChhQcm9kdWN0Q2FyZFVwZGF0ZVJlcXVl",
            "c3QSCwoDdWlkGAEgASgJEioKBWlucHV0GAIgASgLMhsudGljYXJpLnYxLlBy",
            "b2R1Y3RDYXJkSW5wdXQiOgoTUHJvZHVjdFNhdmVSZXNwb25zZRIjCgdwcm9k",
            "dWN0GAEgASgLMhIudGljYXJpLnYxLlByb2R1Y3QiIwoUUHJvZHVjdERlbGV0",
            "ZVJlcXVlc3QSCwoDdWlkGAEgASgJIhcKFVByb2R1Y3REZWxldGVSZXNwb25z",
            "ZSLrCgoQUHJvZHVjdENhcmRJbnB1dBITCgtjYXRlZ29yeV9pZBgBIAEoAxIW",
            "CglwYXJlbnRfaWQYAiABKANIAIgBARIMCgRjb2RlGAMgASgJEgwKBG5hbWUY",
            "BCABKAkSFQoIc3VidGl0bGUYBSABKAlIAYgBARIYCgtkZXNjcmlwdGlvbhgG",
            "IAEoCUgCiAEBEhMKBmhhbmRsZRgHIAEoCUgDiAEBEhsKDm1haW5faW1hZ2Vf",
            "dXJsGAggASgJSASIAQESDgoGc3RhdHVzGAkgASgIEhIKCnNvcnRfb3JkZXIY",
            "CiABKAUSFQoIc3ViX2NvZGUYCyABKAlIBYgBARIRCgR1bml0GAwgASgJSAaI",
            "AQESEAoIaXNfc2NhbGUYDSABKAgSDgoGd2VpZ2h0GA4gASgBEhQKDHRyYWNr",
            "X21ldGhvZBgPIAEoBRIWCg5pc19nb19uZWdhdGl2ZRgQIAEoBRIYChBpc19t",
            "YWRlX3RvX29yZGVyGBEgASgIEhAKCGN1cl9jb2RlGBMgASgFEhsKDnB1cmNo",
            "YXNlX3ByaWNlGCogASgJSAeIAQESHQoQcHVyY2hhc2VfZm9ybXVsYRgrIAEo",
            "CUgIiAEBEhcKCnNhbGVfcHJpY2UYLCABKAlICYgBARIZCgxzYWxlX2Zvcm11",
            "bGEYLSABKAlICogBARIaChJwcmljZV92YXRfaW5jbHVkZWQYLiABKAgSFAoH",
            "YmFyY29kZRgvIAEoCUgLiAEBEhQKB21lZGljYWwYMCABKAlIDIgBARIVCght",
            "ZnJfY29kZRgUIAEoCUgNiAEBEiAKE3Byb2R1Y3Rpb25fbG9jYXRpb24YFSAB",
            "KAlIDogBARIXCgpicmFuZF9uYW1lGBYgASgJSA+IAQESFwoKbW9kZWxfbmFt",
            "ZRgXIAEoCUgQiAEBEhsKDnZhdF9kZXBhcnRtZW50GBggASgFSBGIAQESFQoI",
            "dmF0X3JhdGUYGSABKAFIEogBARIWCg5jb2xsZWN0aW9uX2lkcxgaIAMoAxIX",
            "Cg9hdHRyaWJ1dGVzX2pzb24YGyABKAkSFQoNY29udGVudHNfanNvbhgcIAEo",
            "CRITCgtncm91cHNfanNvbhgdIAEoCRIRCgl1cmxzX2pzb24YHiABKAkSEgoK",
            "dGV4dHNfanNvbhgfIAEoCRIcChRwcm9kdWN0aW9uX2xlYWRfZGF5cxggIAEo",
            "BRIfChdwcmljZV9hcHByb3ZhbF9yZXF1aXJlZBghIAEoCBIXCgptZXRhX3Rp",
            "dGxlGCIgASgJSBOIAQESHQoQbWV0YV9kZXNjcmlwdGlvbhgjIAEoCUgUiAEB",
            "EhcKD3BhcmFtZXRlcnNfanNvbhgxIAEoCRIXCg93YXJyYW50eV9tb250aHMY",
            "MiABKAUSEQoJbWluX3N0b2NrGDMgASgJQgwKCl9wYXJlbnRfaWRCCwoJX3N1",
            "YnRpdGxlQg4KDF9kZXNjcmlwdGlvbkIJCgdfaGFuZGxlQhEKD19tYWluX2lt",
            "YWdlX3VybEILCglfc3ViX2NvZGVCBwoFX3VuaXRCEQoPX3B1cmNoYXNlX3By",
            "aWNlQhMKEV9wdXJjaGFzZV9mb3JtdWxhQg0KC19zYWxlX3ByaWNlQg8KDV9z",
            "YWxlX2Zvcm11bGFCCgoIX2JhcmNvZGVCCgoIX21lZGljYWxCCwoJX21mcl9j",
            "b2RlQhYKFF9wcm9kdWN0aW9uX2xvY2F0aW9uQg0KC19icmFuZF9uYW1lQg0K",
            "C19tb2RlbF9uYW1lQhEKD192YXRfZGVwYXJ0bWVudEILCglfdmF0X3JhdGVC",
            "DQoLX21ldGFfdGl0bGVCEwoRX21ldGFfZGVzY3JpcHRpb25KBAgSEBMi4wwK",
            "B1Byb2R1Y3QSCwoDdWlkGAEgASgJEgoKAmlkGAIgASgDEhAKCHN0b3JlX2lk",
            "GAMgASgDEhgKC2NhdGVnb3J5X2lkGAQgASgDSACIAQESFgoJcGFyZW50X2lk",
            "GAUgASgDSAGIAQESEQoJY2FyZF90eXBlGAYgASgFEgwKBGNvZGUYByABKAkS",
            "DAoEbmFtZRgIIAEoCRIVCghzdWJ0aXRsZRgJIAEoCUgCiAEBEhgKC2Rlc2Ny",
            "aXB0aW9uGAogASgJSAOIAQESEwoGaGFuZGxlGAsgASgJSASIAQESGwoObWFp",
            "bl9pbWFnZV91cmwYDCABKAlIBYgBARIOCgZzdGF0dXMYDSABKAgSEgoKc29y",
            "dF9vcmRlchgOIAEoBRIVCghzdWJfY29kZRgPIAEoCUgGiAEBEhEKBHVuaXQY",
            "ECABKAlIB4gBARIQCghpc19zY2FsZRgRIAEoCBIOCgZ3ZWlnaHQYEiABKAES",
            "FAoMdHJhY2tfbWV0aG9kGBMgASgFEhYKDmlzX2dvX25lZ2F0aXZlGBQgASgF",
            "EhgKEGlzX21hZGVfdG9fb3JkZXIYFSABKAgSEAoIY3VyX2NvZGUYFyABKAUS",
            "FQoIbWZyX2NvZGUYGCABKAlICIgBARIgChNwcm9kdWN0aW9uX2xvY2F0aW9u",
            "GBkgASgJSAmIAQESFwoKYnJhbmRfbmFtZRgaIAEoCUgKiAEBEhcKCm1vZGVs",
            "X25hbWUYGyABKAlIC4gBARIbCg52YXRfZGVwYXJ0bWVudBgcIAEoBUgMiAEB",
            "EhUKCHZhdF9yYXRlGB0gASgBSA2IAQESFgoOY29sbGVjdGlvbl9pZHMYHiAD",
            "KAMSFwoPYXR0cmlidXRlc19qc29uGB8gASgJEhMKC2dyb3Vwc19qc29uGCAg",
            "ASgJEhUKDWNvbnRlbnRzX2pzb24YISABKAkSEQoJdXJsc19qc29uGCIgASgJ",
            "EhIKCnRleHRzX2pzb24YIyABKAkSLgoKY3JlYXRlZF9hdBgkIAEoCzIaLmdv",
            "b2dsZS5wcm90b2J1Zi5UaW1lc3RhbXASMwoKdXBkYXRlZF9hdBglIAEoCzIa",
            "Lmdvb2dsZS5wcm90b2J1Zi5UaW1lc3RhbXBIDogBARISCgpjcmVhdGVkX2J5",
            "GCYgASgDEhcKCnVwZGF0ZWRfYnkYJyABKANID4gBARIcChRwcm9kdWN0aW9u",
            "X2xlYWRfZGF5cxgoIAEoBRIfChdwcmljZV9hcHByb3ZhbF9yZXF1aXJlZBgp",
            "IAEoCBIWCg5wdXJjaGFzZV9wcmljZRgqIAEoCRIdChBwdXJjaGFzZV9mb3Jt",
            "dWxhGCsgASgJSBCIAQESEgoKc2FsZV9wcmljZRgsIAEoCRIZCgxzYWxlX2Zv",
            "cm11bGEYLSABKAlIEYgBARIaChJwcmljZV92YXRfaW5jbHVkZWQYLiABKAgS",
            "FAoHYmFyY29kZRgvIAEoCUgSiAEBEhQKB21lZGljYWwYMCABKAlIE4gBARIR",
            "Cglwb3NfcHJpY2UYMSABKAkSFQoNcHVyY2hhc2VfY29zdBg3IAEoCRIXCgpt",
            "ZXRhX3RpdGxlGDIgASgJSBSIAQESHQoQbWV0YV9kZXNjcmlwdGlvbhgzIAEo",
            "CUgViAEBEhcKD3BhcmFtZXRlcnNfanNvbhg0IAEoCRIXCg93YXJyYW50eV9t",
            "b250aHMYNSABKAUSEQoJbWluX3N0b2NrGDYgASgJQg4KDF9jYXRlZ29yeV9p",
            "ZEIMCgpfcGFyZW50X2lkQgsKCV9zdWJ0aXRsZUIOCgxfZGVzY3JpcHRpb25C",
            "CQoHX2hhbmRsZUIRCg9fbWFpbl9pbWFnZV91cmxCCwoJX3N1Yl9jb2RlQgcK",
            "BV91bml0QgsKCV9tZnJfY29kZUIWChRfcHJvZHVjdGlvbl9sb2NhdGlvbkIN",
            "CgtfYnJhbmRfbmFtZUINCgtfbW9kZWxfbmFtZUIRCg9fdmF0X2RlcGFydG1l",
            "bnRCCwoJX3ZhdF9yYXRlQg0KC191cGRhdGVkX2F0Qg0KC191cGRhdGVkX2J5",
            "QhMKEV9wdXJjaGFzZV9mb3JtdWxhQg8KDV9zYWxlX2Zvcm11bGFCCgoIX2Jh",
            "cmNvZGVCCgoIX21lZGljYWxCDQoLX21ldGFfdGl0bGVCEwoRX21ldGFfZGVz",
            "Y3JpcHRpb25KBAgWEBciPgoQUHJvZHVjdEltcG9ydFJvdxIqCgVpbnB1dBgB",
            "IAEoCzIbLnRpY2FyaS52MS5Qcm9kdWN0Q2FyZElucHV0InAKFFByb2R1Y3RJ",
            "bXBvcnRSZXF1ZXN0Ei0KB29wdGlvbnMYASABKAsyHC50aWNhcmkudjEuQ2Fy",
            "ZEltcG9ydE9wdGlvbnMSKQoEcm93cxgCIAMoCzIbLnRpY2FyaS52MS5Qcm9k",
            "dWN0SW1wb3J0Um93Is8FChZQcm9kdWN0VXBkYXRlSW1wb3J0Um93EhMKC21h",
            "dGNoX3ZhbHVlGAEgASgJEhUKCG5ld19jb2RlGAIgASgJSACIAQESGAoLbmV3",
            "X2JhcmNvZGUYAyABKAlIAYgBARIZCgxuZXdfbWZyX2NvZGUYBCABKAlIAogB",
            "ARIaCg1uZXdfaW1hZ2VfdXJsGAUgASgJSAOIAQESEQoEbmFtZRgKIAEoCUgE",
            "iAEBEhgKC2NhdGVnb3J5X2lkGAsgASgDSAWIAQESEQoEdW5pdBgMIAEoCUgG",
            "iAEBEhsKDnZhdF9kZXBhcnRtZW50GA0gASgFSAeIAQESFQoIdmF0X3JhdGUY",
            "DiABKAFICIgBARIbCg5wdXJjaGFzZV9wcmljZRgPIAEoCUgJiAEBEhcKCnNh",
            "bGVfcHJpY2UYECABKAlICogBARIfChJwcmljZV92YXRfaW5jbHVkZWQYESAB",
            "KAhIC4gBARIXCgpicmFuZF9uYW1lGBIgASgJSAyIAQESFwoKbW9kZWxfbmFt",
            "ZRgTIAEoCUgNiAEBEiAKE3Byb2R1Y3Rpb25fbG9jYXRpb24YFCABKAlIDogB",
            "ARIYCgtkZXNjcmlwdGlvbhgVIAEoCUgPiAEBQgsKCV9uZXdfY29kZUIOCgxf",
            "bmV3X2JhcmNvZGVCDwoNX25ld19tZnJfY29kZUIQCg5fbmV3X2ltYWdlX3Vy",
            "bEIHCgVfbmFtZUIOCgxfY2F0ZWdvcnlfaWRCBwoFX3VuaXRCEQoPX3ZhdF9k",
            "ZXBhcnRtZW50QgsKCV92YXRfcmF0ZUIRCg9fcHVyY2hhc2VfcHJpY2VCDQoL",
            "X3NhbGVfcHJpY2VCFQoTX3ByaWNlX3ZhdF9pbmNsdWRlZEINCgtfYnJhbmRf",
            "bmFtZUINCgtfbW9kZWxfbmFtZUIWChRfcHJvZHVjdGlvbl9sb2NhdGlvbkIO",
            "CgxfZGVzY3JpcHRpb24ifAoaUHJvZHVjdFVwZGF0ZUltcG9ydFJlcXVlc3QS",
            "LQoHb3B0aW9ucxgBIAEoCzIcLnRpY2FyaS52MS5DYXJkSW1wb3J0T3B0aW9u",
            "cxIvCgRyb3dzGAIgAygLMiEudGljYXJpLnYxLlByb2R1Y3RVcGRhdGVJbXBv",
            "cnRSb3cy2xUKC1VydW5TZXJ2aXNpEk0KB0xpc3RlbGUSHS50aWNhcmkudjEu",
            "UHJvZHVjdExpc3RSZXF1ZXN0Gh4udGljYXJpLnYxLlByb2R1Y3RMaXN0UmVz",
            "cG9uc2UiA5ACARJJCgVHZXRpchIcLnRpY2FyaS52MS5Qcm9kdWN0R2V0UmVx",
            "dWVzdBodLnRpY2FyaS52MS5Qcm9kdWN0R2V0UmVzcG9uc2UiA5ACARJXCgtC",
            "YXJrb2RsYUJ1bBIgLnRpY2FyaS52MS5Qcm9kdWN0QmFyY29kZVJlcXVlc3Qa",
            "IS50aWNhcmkudjEuUHJvZHVjdEJhcmNvZGVSZXNwb25zZSIDkAIBEk0KCEtv",
            "ZGxhQnVsEh0udGljYXJpLnYxLlByb2R1Y3RDb2RlUmVxdWVzdBodLnRpY2Fy",
            "aS52MS5Qcm9kdWN0R2V0UmVzcG9uc2UiA5ACARJLCgNBcmESHy50aWNhcmku",
            "djEuUHJvZHVjdFNlYXJjaFJlcXVlc3QaHi50aWNhcmkudjEuUHJvZHVjdExp",
            "c3RSZXNwb25zZSIDkAIBEk4KB09sdXN0dXISIy50aWNhcmkudjEuUHJvZHVj",
            "dENhcmRDcmVhdGVSZXF1ZXN0Gh4udGljYXJpLnYxLlByb2R1Y3RTYXZlUmVz",
            "cG9uc2USSwoJVG9wbHVFa2xlEh8udGljYXJpLnYxLlByb2R1Y3RJbXBvcnRS",
            "ZXF1ZXN0Gh0udGljYXJpLnYxLkNhcmRJbXBvcnRSZXNwb25zZRJHChFUb3Bs",
            "dUVrbGVBc2Vua3JvbhIfLnRpY2FyaS52MS5Qcm9kdWN0SW1wb3J0UmVxdWVz",
            "dBoRLnRpY2FyaS52MS5Kb2JSZWYSVQoNVG9wbHVHdW5jZWxsZRIlLnRpY2Fy",
            "aS52MS5Qcm9kdWN0VXBkYXRlSW1wb3J0UmVxdWVzdBodLnRpY2FyaS52MS5D",
            "YXJkSW1wb3J0UmVzcG9uc2USUQoVVG9wbHVHdW5jZWxsZUFzZW5rcm9uEiUu",
            "dGljYXJpLnYxLlByb2R1Y3RVcGRhdGVJbXBvcnRSZXF1ZXN0GhEudGljYXJp",
            "LnYxLkpvYlJlZhJPCghHdW5jZWxsZRIjLnRpY2FyaS52MS5Qcm9kdWN0Q2Fy",
            "ZFVwZGF0ZVJlcXVlc3QaHi50aWNhcmkudjEuUHJvZHVjdFNhdmVSZXNwb25z",
            "ZRJICgNTaWwSHy50aWNhcmkudjEuUHJvZHVjdERlbGV0ZVJlcXVlc3QaIC50",
            "aWNhcmkudjEuUHJvZHVjdERlbGV0ZVJlc3BvbnNlElMKDUhpem1ldExpc3Rl",
            "bGUSHS50aWNhcmkudjEuUHJvZHVjdExpc3RSZXF1ZXN0Gh4udGljYXJpLnYx",
            "LlByb2R1Y3RMaXN0UmVzcG9uc2UiA5ACARJPCgtIaXptZXRHZXRpchIcLnRp",
            "Y2FyaS52MS5Qcm9kdWN0R2V0UmVxdWVzdBodLnRpY2FyaS52MS5Qcm9kdWN0",
            "R2V0UmVzcG9uc2UiA5ACARJUCg1IaXptZXRPbHVzdHVyEiMudGljYXJpLnYx",
            "LlByb2R1Y3RDYXJkQ3JlYXRlUmVxdWVzdBoeLnRpY2FyaS52MS5Qcm9kdWN0",
            "U2F2ZVJlc3BvbnNlElUKDkhpem1ldEd1bmNlbGxlEiMudGljYXJpLnYxLlBy",
            "b2R1Y3RDYXJkVXBkYXRlUmVxdWVzdBoeLnRpY2FyaS52MS5Qcm9kdWN0U2F2",
            "ZVJlc3BvbnNlEk4KCUhpem1ldFNpbBIfLnRpY2FyaS52MS5Qcm9kdWN0RGVs",
            "ZXRlUmVxdWVzdBogLnRpY2FyaS52MS5Qcm9kdWN0RGVsZXRlUmVzcG9uc2US",
            "UwoNTWFzcmFmTGlzdGVsZRIdLnRpY2FyaS52MS5Qcm9kdWN0TGlzdFJlcXVl",
            "c3QaHi50aWNhcmkudjEuUHJvZHVjdExpc3RSZXNwb25zZSIDkAIBEk8KC01h",
            "c3JhZkdldGlyEhwudGljYXJpLnYxLlByb2R1Y3RHZXRSZXF1ZXN0Gh0udGlj",
            "YXJpLnYxLlByb2R1Y3RHZXRSZXNwb25zZSIDkAIBElQKDU1hc3JhZk9sdXN0",
            "dXISIy50aWNhcmkudjEuUHJvZHVjdENhcmRDcmVhdGVSZXF1ZXN0Gh4udGlj",
            "YXJpLnYxLlByb2R1Y3RTYXZlUmVzcG9uc2USVQoOTWFzcmFmR3VuY2VsbGUS",
            "Iy50aWNhcmkudjEuUHJvZHVjdENhcmRVcGRhdGVSZXF1ZXN0Gh4udGljYXJp",
            "LnYxLlByb2R1Y3RTYXZlUmVzcG9uc2USTgoJTWFzcmFmU2lsEh8udGljYXJp",
            "LnYxLlByb2R1Y3REZWxldGVSZXF1ZXN0GiAudGljYXJpLnYxLlByb2R1Y3RE",
            "ZWxldGVSZXNwb25zZRJQCgpTZXRMaXN0ZWxlEh0udGljYXJpLnYxLlByb2R1",
            "Y3RMaXN0UmVxdWVzdBoeLnRpY2FyaS52MS5Qcm9kdWN0TGlzdFJlc3BvbnNl",
            "IgOQAgESTAoIU2V0R2V0aXISHC50aWNhcmkudjEuUHJvZHVjdEdldFJlcXVl",
            "c3QaHS50aWNhcmkudjEuUHJvZHVjdEdldFJlc3BvbnNlIgOQAgESUQoKU2V0",
            "T2x1c3R1chIjLnRpY2FyaS52MS5Qcm9kdWN0Q2FyZENyZWF0ZVJlcXVlc3Qa",
            "Hi50aWNhcmkudjEuUHJvZHVjdFNhdmVSZXNwb25zZRJSCgtTZXRHdW5jZWxs",
            "ZRIjLnRpY2FyaS52MS5Qcm9kdWN0Q2FyZFVwZGF0ZVJlcXVlc3QaHi50aWNh",
            "cmkudjEuUHJvZHVjdFNhdmVSZXNwb25zZRJLCgZTZXRTaWwSHy50aWNhcmku",
            "djEuUHJvZHVjdERlbGV0ZVJlcXVlc3QaIC50aWNhcmkudjEuUHJvZHVjdERl",
            "bGV0ZVJlc3BvbnNlElAKCk10b0xpc3RlbGUSHS50aWNhcmkudjEuUHJvZHVj",
            "dExpc3RSZXF1ZXN0Gh4udGljYXJpLnYxLlByb2R1Y3RMaXN0UmVzcG9uc2Ui",
            "A5ACARJMCghNdG9HZXRpchIcLnRpY2FyaS52MS5Qcm9kdWN0R2V0UmVxdWVz",
            "dBodLnRpY2FyaS52MS5Qcm9kdWN0R2V0UmVzcG9uc2UiA5ACARJRCgpNdG9P",
            "bHVzdHVyEiMudGljYXJpLnYxLlByb2R1Y3RDYXJkQ3JlYXRlUmVxdWVzdBoe",
            "LnRpY2FyaS52MS5Qcm9kdWN0U2F2ZVJlc3BvbnNlElIKC010b0d1bmNlbGxl",
            "EiMudGljYXJpLnYxLlByb2R1Y3RDYXJkVXBkYXRlUmVxdWVzdBoeLnRpY2Fy",
            "aS52MS5Qcm9kdWN0U2F2ZVJlc3BvbnNlEksKBk10b1NpbBIfLnRpY2FyaS52",
            "MS5Qcm9kdWN0RGVsZXRlUmVxdWVzdBogLnRpY2FyaS52MS5Qcm9kdWN0RGVs",
            "ZXRlUmVzcG9uc2USVAoOQmlsZXNlbkxpc3RlbGUSHS50aWNhcmkudjEuQmls",
            "ZXNlbkxpc3RSZXF1ZXN0Gh4udGljYXJpLnYxLkJpbGVzZW5MaXN0UmVzcG9u",
            "c2UiA5ACARJOCg1CaWxlc2VuS2F5ZGV0Eh0udGljYXJpLnYxLkJpbGVzZW5T",
            "YXZlUmVxdWVzdBoeLnRpY2FyaS52MS5CaWxlc2VuTGlzdFJlc3BvbnNlQkpa",
            "L3RpY2FyaWNvcmUtYXBpL3BvcnRzL2dycGMvcGIvdGljYXJpL3YxO3RpY2Fy",
            "aXYxqgIWVGljYXJpQ29yZS5Tb3psZXNtZS5WMWIGcHJvdG8z"));
      // The dependency array must list the schema's imports in the order the descriptor declares
      // them. The outer type info has no file-level enums or extensions, and its 23 entries follow
      // the descriptor's message order. Each entry names its properties in field-declaration
      // order, and its second array lists optional fields so their presence is tracked. For
      // example, ProductCardInput has 44 properties, 21 of them optional, including PurchasePrice
      // and SalePrice, which are plain fields in Product. ProductUpdateImportRow makes every field
      // except MatchValue optional, so an unset column is distinguishable from an empty one.
      // ProductDeleteResponse passes null because it has no fields.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.TimestampReflection.Descriptor, global::ZalvoTro.Sozlesme.V1.CariReflection.Descriptor, global::ZalvoTro.Sozlesme.V1.IsReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.BilesenListRequest), global::ZalvoTro.Sozlesme.V1.BilesenListRequest.Parser, new[]{ "ProductUid" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.Bilesen), global::ZalvoTro.Sozlesme.V1.Bilesen.Parser, new[]{ "ComponentUid", "Quantity", "SortOrder", "Code", "Name", "Unit", "CardType" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.BilesenListResponse), global::ZalvoTro.Sozlesme.V1.BilesenListResponse.Parser, new[]{ "Items" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.BilesenSaveRequest), global::ZalvoTro.Sozlesme.V1.BilesenSaveRequest.Parser, new[]{ "ProductUid", "Items" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.ProductListRequest), global::ZalvoTro.Sozlesme.V1.ProductListRequest.Parser, new[]{ "Page", "PageSize", "Query", "Status", "CardTypes", "ChannelUid", "CategoryId", "BrandName", "Cursor" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.ProductListResponse), global::ZalvoTro.Sozlesme.V1.ProductListResponse.Parser, new[]{ "Products", "Total", "NextCursor" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.ProductSearchRequest), global::ZalvoTro.Sozlesme.V1.ProductSearchRequest.Parser, new[]{ "Aranan", "KategoriUid", "Attributes", "Groups", "CardType", "Limit", "Page", "PageSize", "Status", "CardTypes" }, new[]{ "CardType" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.ProductGetRequest), global::ZalvoTro.Sozlesme.V1.ProductGetRequest.Parser, new[]{ "Uid" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.ProductGetResponse), global::ZalvoTro.Sozlesme.V1.ProductGetResponse.Parser, new[]{ "Product" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.ProductBarcodeRequest), global::ZalvoTro.Sozlesme.V1.ProductBarcodeRequest.Parser, new[]{ "Barcode" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.ProductCodeRequest), global::ZalvoTro.Sozlesme.V1.ProductCodeRequest.Parser, new[]{ "Code" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.ProductBarcodeResponse), global::ZalvoTro.Sozlesme.V1.ProductBarcodeResponse.Parser, new[]{ "Product", "Unit", "Multiply", "Matched" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.ProductCardCreateRequest), global::ZalvoTro.Sozlesme.V1.ProductCardCreateRequest.Parser, new[]{ "Input" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.ProductCardUpdateRequest), global::ZalvoTro.Sozlesme.V1.ProductCardUpdateRequest.Parser, new[]{ "Uid", "Input" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.ProductSaveResponse), global::ZalvoTro.Sozlesme.V1.ProductSaveResponse.Parser, new[]{ "Product" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.ProductDeleteRequest), global::ZalvoTro.Sozlesme.V1.ProductDeleteRequest.Parser, new[]{ "Uid" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.ProductDeleteResponse), global::ZalvoTro.Sozlesme.V1.ProductDeleteResponse.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.ProductCardInput), global::ZalvoTro.Sozlesme.V1.ProductCardInput.Parser, new[]{ "CategoryId", "ParentId", "Code", "Name", "Subtitle", "Description", "Handle", "MainImageUrl", "Status", "SortOrder", "SubCode", "Unit", "IsScale", "Weight", "TrackMethod", "IsGoNegative", "IsMadeToOrder", "CurCode", "PurchasePrice", "PurchaseFormula", "SalePrice", "SaleFormula", "PriceVatIncluded", "Barcode", "Medical", "MfrCode", "ProductionLocation", "BrandName", "ModelName", "VatDepartment", "VatRate", "CollectionIds", "AttributesJson", "ContentsJson", "GroupsJson", "UrlsJson", "TextsJson", "ProductionLeadDays", "PriceApprovalRequired", "MetaTitle", "MetaDescription", "ParametersJson", "WarrantyMonths", "MinStock" }, new[]{ "ParentId", "Subtitle", "Description", "Handle", "MainImageUrl", "SubCode", "Unit", "PurchasePrice", "PurchaseFormula", "SalePrice", "SaleFormula", "Barcode", "Medical", "MfrCode", "ProductionLocation", "BrandName", "ModelName", "VatDepartment", "VatRate", "MetaTitle", "MetaDescription" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.Product), global::ZalvoTro.Sozlesme.V1.Product.Parser, new[]{ "Uid", "Id", "StoreId", "CategoryId", "ParentId", "CardType", "Code", "Name", "Subtitle", "Description", "Handle", "MainImageUrl", "Status", "SortOrder", "SubCode", "Unit", "IsScale", "Weight", "TrackMethod", "IsGoNegative", "IsMadeToOrder", "CurCode", "MfrCode", "ProductionLocation", "BrandName", "ModelName", "VatDepartment", "VatRate", "CollectionIds", "AttributesJson", "GroupsJson", "ContentsJson", "UrlsJson", "TextsJson", "CreatedAt", "UpdatedAt", "CreatedBy", "UpdatedBy", "ProductionLeadDays", "PriceApprovalRequired", "PurchasePrice", "PurchaseFormula", "SalePrice", "SaleFormula", "PriceVatIncluded", "Barcode", "Medical", "PosPrice", "PurchaseCost", "MetaTitle", "MetaDescription", "ParametersJson", "WarrantyMonths", "MinStock" }, new[]{ "CategoryId", "ParentId", "Subtitle", "Description", "Handle", "MainImageUrl", "SubCode", "Unit", "MfrCode", "ProductionLocation", "BrandName", "ModelName", "VatDepartment", "VatRate", "UpdatedAt", "UpdatedBy", "PurchaseFormula", "SaleFormula", "Barcode", "Medical", "MetaTitle", "MetaDescription" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.ProductImportRow), global::ZalvoTro.Sozlesme.V1.ProductImportRow.Parser, new[]{ "Input" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.ProductImportRequest), global::ZalvoTro.Sozlesme.V1.ProductImportRequest.Parser, new[]{ "Options", "Rows" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.ProductUpdateImportRow), global::ZalvoTro.Sozlesme.V1.ProductUpdateImportRow.Parser, new[]{ "MatchValue", "NewCode", "NewBarcode", "NewMfrCode", "NewImageUrl", "Name", "CategoryId", "Unit", "VatDepartment", "VatRate", "PurchasePrice", "SalePrice", "PriceVatIncluded", "BrandName", "ModelName", "ProductionLocation", "Description" }, new[]{ "NewCode", "NewBarcode", "NewMfrCode", "NewImageUrl", "Name", "CategoryId", "Unit", "VatDepartment", "VatRate", "PurchasePrice", "SalePrice", "PriceVatIncluded", "BrandName", "ModelName", "ProductionLocation", "Description" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.ProductUpdateImportRequest), global::ZalvoTro.Sozlesme.V1.ProductUpdateImportRequest.Parser, new[]{ "Options", "Rows" }, null, null, null, null)
          }));
    }
    #endregion
  }
}

#endregion Designer generated code
