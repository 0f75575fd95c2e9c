/*
 * Builds, once per process, the protobuf file descriptor that describes every point-of-sale
 * message type in this namespace and links each type to its C# class. The static constructor
 * decodes an embedded serialized descriptor and resolves it against two other descriptors,
 * RaporReflection.Descriptor and UrunReflection.Descriptor. It then pairs each message in the
 * descriptor with a GeneratedClrTypeInfo entry giving the class, its parser and its property
 * names. The finished descriptor is published through the read-only Descriptor property. The
 * runtime runs the static constructor before that property is first read, so callers need no setup
 * call.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace ZalvoTro.Sozlesme.V1 {

  /// <summary>Holder for reflection information generated from ticari/v1/pos.proto</summary>
  public static class PosReflection {
    #region Descriptor
    /// <summary>
    /// Assigned only inside the static constructor and never changed afterwards. Because the
    /// runtime finishes the static constructor before any static member is read, the public getter
    /// never sees this field as null on a normal path. If the constructor throws, for example on a
    /// malformed Base64 string, the type stays uninitialised and every later access throws
    /// TypeInitializationException instead of returning null.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Entry point for reflection over the point-of-sale messages: callers use it to look up
    /// message, field and service descriptors by name or index. It returns the same instance on
    /// every call, so references to it or to descriptors reached through it stay valid for the
    /// whole process. Reading it is the usual trigger for the static constructor, and through that
    /// for the static constructors of the two dependency reflection classes.
    /// </summary>
    public static pbr::FileDescriptor Descriptor {
      // No lock is needed here: the runtime runs a static constructor at most once and makes other
      // threads wait until it finishes, so every thread reads the fully built descriptor.
      get { return descriptor; }
    }
    /// <summary>
    /// Order matters inside this constructor. The Base64 text is decoded first. The dependency
    /// array is then evaluated, which reads RaporReflection.Descriptor and
    /// UrunReflection.Descriptor and so forces those classes to initialise before this one resolves
    /// any cross-file type references. Only then does FromGeneratedCode build and cross-link the
    /// descriptor. Because all of this runs during type initialisation, any exception aborts it,
    /// and this class stays unusable for the rest of the process.
    /// </summary>
    static PosReflection() {
      // The serialized descriptor is stored as Base64 split into fixed-length string literals, and
      // string.Concat joins them back into one string before decoding. The split points carry no
      // meaning, but every character does. Editing, dropping or reordering a single literal
      // changes the decoded bytes. At best that gives a FormatException from FromBase64String. At
      // worst it gives a descriptor that no longer matches the type table below. Changes to the
      // message set belong in the schema, with this text produced again from it, rather than in
      // hand edits here.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChN0aWNhcmkvdjEvcG9zLnByb3RvEgl0aWNhcmkudjEaFXRpY2FyaS92MS9y",
            "YXBvci5wcm90bxoUdGljYXJpL3YxL3VydW4ucHJvdG8ivwEKEFBvc0xpbmVW",
            "b2lkSW5wdXQSEgoKY2xpZW50X3VpZBgBIAEoCRISCgpwcm9kdWN0X2lkGAIg",
            "ASgDEhQKDHByb2R1Y3RfbmFtZRgDIAEoCRIMCgRraW5kGAQgASgJEhAKCHF1",
            "YW50aXR5GAUgASgJEg4KBmFtb3VudBgGIAEoCRITCgtyZWFzb25fY29kZRgH",
            "IAEoCRITCgtyZWFzb25fbm90ZRgIIAEoCRITCgtvY2N1cnJlZF9hdBgJIAEo",
            "CSJFChdQb3NMaW5lVm9pZFdyaXRlUmVxdWVzdBIqCgVpdGVtcxgBIAMoCzIb",
            "LnRpY2FyaS52MS5Qb3NMaW5lVm9pZElucHV0IkcKEVBvc0xpbmVWb2lkUmVz",
            "dWx0EhIKCmNsaWVudF91aWQYASABKAkSCwoDdWlkGAIgASgJEhEKCWR1cGxp",
            "Y2F0ZRgDIAEoCCJbChhQb3NMaW5lVm9pZFdyaXRlUmVzcG9uc2USLQoHcmVz",
            "dWx0cxgBIAMoCzIcLnRpY2FyaS52MS5Qb3NMaW5lVm9pZFJlc3VsdBIQCghu",
            "b3RpZmllZBgCIAEoCCIaChhQb3NWb2lkUmVhc29uTGlzdFJlcXVlc3QiQwoN",
            "UG9zVm9pZFJlYXNvbhIMCgRjb2RlGAEgASgJEg0KBWxhYmVsGAIgASgJEhUK",
            "DW5vdGVfcmVxdWlyZWQYAyABKAgiRgoZUG9zVm9pZFJlYXNvbkxpc3RSZXNw",
            "b25zZRIpCgdyZWFzb25zGAEgAygLMhgudGljYXJpLnYxLlBvc1ZvaWRSZWFz",
            "b24i1AEKDlBvc1ZvaWRTZXR0aW5nEhcKD25vdGlmeV9jaGFubmVscxgBIAEo",
            "CRIYChBub3RpZnlfdGhyZXNob2xkGAIgASgJEhQKDG5vdGlmeV9lbWFpbBgD",
            "IAEoCRIYChBub3RpZnlfZGFpbHlfY2FwGAQgASgFEhQKDHN1bW1hcnlfaG91",
            "chgFIAEoBRIQCghhcHByb3ZhbBgGIAEoCBIaChJhcHByb3ZhbF90aHJlc2hv",
            "bGQYByABKAkSGwoTdm9pZF93aW5kb3dfbWludXRlcxgIIAEoBSIaChhQb3NW",
            "b2lkU2V0dGluZ0dldFJlcXVlc3QiRwoZUG9zVm9pZFNldHRpbmdTYXZlUmVx",
            "dWVzdBIqCgdzZXR0aW5nGAEgASgLMhkudGljYXJpLnYxLlBvc1ZvaWRTZXR0",
            "aW5nIkQKFlBvc1ZvaWRTZXR0aW5nUmVzcG9uc2USKgoHc2V0dGluZxgBIAEo",
            "CzIZLnRpY2FyaS52MS5Qb3NWb2lkU2V0dGluZyI4Cg9RdWlja0tleVBhbGV0",
            "dGUSCgoCaWQYASABKAMSCwoDdWlkGAIgASgJEgwKBG5hbWUYAyABKAkiHAoa",
            "UXVpY2tLZXlQYWxldHRlTGlzdFJlcXVlc3QiSwobUXVpY2tLZXlQYWxldHRl",
            "TGlzdFJlc3BvbnNlEiwKCHBhbGV0dGVzGAEgAygLMhoudGljYXJpLnYxLlF1",
            "aWNrS2V5UGFsZXR0ZSIsChxRdWlja0tleVBhbGV0dGVDcmVhdGVSZXF1ZXN0",
            "EgwKBG5hbWUYASABKAkiOQocUXVpY2tLZXlQYWxldHRlVXBkYXRlUmVxdWVz",
            "dBILCgN1aWQYASABKAkSDAoEbmFtZRgCIAEoCSJKChtRdWlja0tleVBhbGV0",
            "dGVTYXZlUmVzcG9uc2USKwoHcGFsZXR0ZRgBIAEoCzIaLnRpY2FyaS52MS5R",
            "dWlja0tleVBhbGV0dGUiKwocUXVpY2tLZXlQYWxldHRlRGVsZXRlUmVxdWVz",
            "dBILCgN1aWQYASABKAkiHwodUXVpY2tLZXlQYWxldHRlRGVsZXRlUmVzcG9u",
            "c2UiIwohUXVpY2tLZXlEZWZhdWx0UGFsZXR0ZVJlYWRSZXF1ZXN0IjgKIlF1",
            "aWNrS2V5RGVmYXVsdFBhbGV0dGVXcml0ZVJlcXVlc3QSEgoKcGFsZXR0ZV9p",
            "ZBgBIAEoAyI0Ch5RdWlja0tleURlZmF1bHRQYWxldHRlUmVzcG9uc2USEgoK",
            "cGFsZXR0ZV9pZBgBIAEoAyJYChVQb3NTZXNzaW9uT3BlblJlcXVlc3QSFgoO",
            "cGF5X2FjY291bnRfaWQYASABKAMSGQoNb3BlbmluZ19mbG9hdBgCIAEoCUIC",
            "GAESDAoEbm90ZRgDIAEoCSJJChZQb3NTZXNzaW9uQ2xvc2VSZXF1ZXN0EgsK",
            "A3VpZBgBIAEoCRIUCgxjb3VudGVkX2Nhc2gYAiABKAkSDAoEbm90ZRgDIAEo",
            "CSKsAQoVUXVpY2tLZXlDYXRlZ29yeUlucHV0EgwKBG5hbWUYASABKAkSEgoK",
            "dGV4dF9jb2xvchgCIAEoCRIQCghiZ19jb2xvchgDIAEoCRIRCglmb250X3Np",
            "emUYBCABKAESDwoHaXNfYm9sZBgFIAEoCBISCgppbWFnZV9wYXRoGAYgASgJ",
            "EhIKCnBhbGV0dGVfaWQYByABKAMSEwoLbGF5b3V0X2pzb24YCCABKAkiUAod",
            "UXVpY2tLZXlDYXRlZ29yeUNyZWF0ZVJlcXVlc3QSLwoFaW5wdXQYASABKAsy",
            "IC50aWNhcmkudjEuUXVpY2tLZXlDYXRlZ29yeUlucHV0Il0KHVF1aWNrS2V5",
            "Q2F0ZWdvcnlVcGRhdGVSZXF1ZXN0EgsKA3VpZBgBIAEoCRIvCgVpbnB1dBgC",
            "IAEoCzIgLnRpY2FyaS52MS5RdWlja0tleUNhdGVnb3J5SW5wdXQiWwocUXVp",
            "Y2tLZXlQcm9kdWN0VXBkYXRlUmVxdWVzdBILCgN1aWQYASABKAkSLgoFaW5w",
            "dXQYAiABKAsyHy50aWNhcmkudjEuUXVpY2tLZXlQcm9kdWN0SW5wdXQiTQoc",
            "UXVpY2tLZXlDYXRlZ29yeVNhdmVSZXNwb25zZRItCghjYXRlZ29yeRgBIAEo",
            "CzIbLnRpY2FyaS52MS5RdWlja0tleUNhdGVnb3J5IiwKHVF1aWNrS2V5Q2F0",
            "ZWdvcnlEZWxldGVSZXF1ZXN0EgsKA3VpZBgBIAEoCSIgCh5RdWlja0tleUNh",
            "dGVnb3J5RGVsZXRlUmVzcG9uc2UijgIKFFF1aWNrS2V5UHJvZHVjdElucHV0",
            "EhMKC2NhdGVnb3J5X2lkGAEgASgDEhIKCnByb2R1Y3RfaWQYAiABKAMSFAoM",
            "cHJvZHVjdF9uYW1lGAMgASgJEhIKCnRleHRfY29sb3IYBCABKAkSEAoIYmdf",
            "Y29sb3IYBSABKAkSEQoJZm9udF9zaXplGAYgASgBEg8KB2lzX2JvbGQYByAB",
            "KAgSEgoKaW1hZ2VfcGF0aBgIIAEoCRITCgtkZXRhaWxfdGV4dBgJIAEoCRIU",
            "CgxkZXRhaWxfY29sb3IYCiABKAkSEwoLZGV0YWlsX3NpemUYCyABKAESEwoL",
            "ZGV0YWlsX2JvbGQYDCABKAhKBAgNEA4iTgocUXVpY2tLZXlQcm9kdWN0Q3Jl",
            "YXRlUmVxdWVzdBIuCgVpbnB1dBgBIAEoCzIfLnRpY2FyaS52MS5RdWlja0tl",
            "eVByb2R1Y3RJbnB1dCJNChtRdWlja0tleVByb2R1Y3RTYXZlUmVzcG9uc2US",
            "LgoKYXNzaWdubWVudBgBIAEoCzIaLnRpY2FyaS52MS5RdWlja0tleVByb2R1",
            "Y3QiKwocUXVpY2tLZXlQcm9kdWN0RGVsZXRlUmVxdWVzdBILCgN1aWQYASAB",
            "KAkiHwodUXVpY2tLZXlQcm9kdWN0RGVsZXRlUmVzcG9uc2UiQgodUXVpY2tL",
            "ZXlQcm9kdWN0UmVvcmRlclJlcXVlc3QSEwoLY2F0ZWdvcnlfaWQYASABKAMS",
            "DAoEdWlkcxgCIAMoCSIgCh5RdWlja0tleVByb2R1Y3RSZW9yZGVyUmVzcG9u",
            "c2UiHQobUXVpY2tLZXlDYXRlZ29yeUxpc3RSZXF1ZXN0Ik8KHFF1aWNrS2V5",
            "Q2F0ZWdvcnlMaXN0UmVzcG9uc2USLwoKY2F0ZWdvcmllcxgBIAMoCzIbLnRp",
            "Y2FyaS52MS5RdWlja0tleUNhdGVnb3J5IsABChBRdWlja0tleUNhdGVnb3J5",
            "EgoKAmlkGAEgASgDEgsKA3VpZBgCIAEoCRIMCgRuYW1lGAMgASgJEhIKCnRl",
            "eHRfY29sb3IYBCABKAkSEAoIYmdfY29sb3IYBSABKAkSEQoJZm9udF9zaXpl",
            "GAYgASgBEg8KB2lzX2JvbGQYByABKAgSEgoKaW1hZ2VfcGF0aBgIIAEoCRIS",
            "CgpwYWxldHRlX2lkGAkgASgDEhMKC2xheW91dF9qc29uGAogASgJIhwKGlF1",
            "aWNrS2V5UHJvZHVjdExpc3RSZXF1ZXN0Ik4KG1F1aWNrS2V5UHJvZHVjdExp",
            "c3RSZXNwb25zZRIvCgthc3NpZ25tZW50cxgBIAMoCzIaLnRpY2FyaS52MS5R",
            "dWlja0tleVByb2R1Y3Qi2wIKD1F1aWNrS2V5UHJvZHVjdBIKCgJpZBgBIAEo",
            "AxILCgN1aWQYAiABKAkSEwoLY2F0ZWdvcnlfaWQYAyABKAMSEgoKcHJvZHVj",
            "dF9pZBgEIAEoAxIUCgxwcm9kdWN0X25hbWUYBSABKAkSEgoKdGV4dF9jb2xv",
            "chgGIAEoCRIQCghiZ19jb2xvchgHIAEoCRIRCglmb250X3NpemUYCCABKAES",
            "DwoHaXNfYm9sZBgJIAEoCBISCgppbWFnZV9wYXRoGAogASgJEhMKC2RldGFp",
            "bF90ZXh0GAwgASgJEhQKDGRldGFpbF9jb2xvchgNIAEoCRITCgtkZXRhaWxf",
            "c2l6ZRgOIAEoARITCgtkZXRhaWxfYm9sZBgPIAEoCBIjCgdwcm9kdWN0GAsg",
            "ASgLMhIudGljYXJpLnYxLlByb2R1Y3QSEgoKc29ydF9vcmRlchgQIAEoBUoE",
            "CBEQEiJMChVQb3NTZXNzaW9uTGlzdFJlcXVlc3QSEQoJZnJvbV9kYXRlGAEg",
            "ASgJEg8KB3RvX2RhdGUYAiABKAkSDwoHdXNlcl9pZBgDIAEoAyJJChZQb3NT",
            "ZXNzaW9uTGlzdFJlc3BvbnNlEi8KCHNlc3Npb25zGAEgAygLMh0udGljYXJp",
            "LnYxLlBvc1Nlc3Npb25MaXN0SXRlbSJpChJQb3NTZXNzaW9uTGlzdEl0ZW0S",
            "JgoHc2Vzc2lvbhgBIAEoCzIVLnRpY2FyaS52MS5Qb3NTZXNzaW9uEhgKEHBh",
            "eV9hY2NvdW50X25hbWUYAiABKAkSEQoJdXNlcl9uYW1lGAMgASgJIhoKGFBv",
            "c1Nlc3Npb25DdXJyZW50UmVxdWVzdCJDChlQb3NTZXNzaW9uQ3VycmVudFJl",
            "c3BvbnNlEiYKB3Nlc3Npb24YASABKAsyFS50aWNhcmkudjEuUG9zU2Vzc2lv",
            "biJDCh9Qb3NTZXNzaW9uUmVwb3J0UGRmV3JpdGVSZXF1ZXN0EhMKC3Nlc3Np",
            "b25fdWlkGAEgASgJEgsKA3BkZhgCIAEoDCIuCiBQb3NTZXNzaW9uUmVwb3J0",
            "UGRmV3JpdGVSZXNwb25zZRIKCgJvaxgBIAEoCCIxChpQb3NTZXNzaW9uUmVw",
            "b3J0UGRmUmVxdWVzdBITCgtzZXNzaW9uX3VpZBgBIAEoCSIqChtQb3NTZXNz",
            "aW9uUmVwb3J0UGRmUmVzcG9uc2USCwoDcGRmGAEgASgMIiEKElBvc1Nlc3Np",
            "b25aUmVxdWVzdBILCgN1aWQYASABKAkiPgoTUG9zU2Vzc2lvblpSZXNwb25z",
            "ZRInCgdzdW1tYXJ5GAEgASgLMhYudGljYXJpLnYxLlBvc1Nlc3Npb25aIvcC",
            "CgtQb3NTZXNzaW9uWhImCgdzZXNzaW9uGAEgASgLMhUudGljYXJpLnYxLlBv",
            "c1Nlc3Npb24SEwoLc2FsZXNfY291bnQYAiABKAMSFAoMcmV0dXJuX2NvdW50",
            "GAMgASgDEhMKC2dyb3NzX3NhbGVzGAQgASgJEhUKDXJldHVybnNfdG90YWwY",
            "BSABKAkSEQoJbmV0X3RvdGFsGAYgASgJEhIKCmNhc2hfdG90YWwYByABKAkS",
            "EgoKY2FyZF90b3RhbBgIIAEoCRISCgp3aXJlX3RvdGFsGAkgASgJEhUKDWV4",
            "cGVjdGVkX2Nhc2gYCiABKAkSMAoJbW92ZW1lbnRzGAsgAygLMh0udGljYXJp",
            "LnYxLlBvc1Nlc3Npb25Nb3ZlbWVudBIvCgZyZXBvcnQYDCABKAsyHy50aWNh",
            "cmkudjEuU2FsZXNTdW1tYXJ5UmVzcG9uc2USDwoHc3RhbXBlZBgNIAEoCBIP",
            "CgdoYXNfcGRmGA4gASgIIscCCgpQb3NTZXNzaW9uEgoKAmlkGAEgASgDEgsK",
            "A3VpZBgCIAEoCRIOCgZzdGF0dXMYAyABKAUSFgoOcGF5X2FjY291bnRfaWQY",
            "BCABKAMSEQoJb3BlbmVkX2F0GAUgASgJEhEKCW9wZW5lZF9ieRgGIAEoAxIV",
            "Cg1vcGVuaW5nX2Zsb2F0GAcgASgJEhYKCWNsb3NlZF9hdBgIIAEoCUgAiAEB",
            "EhUKDWV4cGVjdGVkX2Nhc2gYCSABKAkSFAoMY291bnRlZF9jYXNoGAogASgJ",
            "EhEKCWNhc2hfZGlmZhgLIAEoCRIQCghkb2Nfbm90ZRgMIAEoCRIUCgxvcGVu",
            "X2xpbmVfaWQYDSABKAMSFQoNY2xvc2VfbGluZV9pZBgOIAEoAxIWCg5kaWZm",
            "X2VudHJ5X3VpZBgPIAEoCUIMCgpfY2xvc2VkX2F0IlUKElBvc1Nlc3Npb25N",
            "b3ZlbWVudBISCgp0cmFuc190eXBlGAEgASgFEgwKBG5hbWUYAiABKAkSDQoF",
            "Y291bnQYAyABKAMSDgoGYW1vdW50GAQgASgJIhwKGlBvc1ByaWNlTGlzdE9w",
            "dGlvbnNSZXF1ZXN0IlQKElBvc1ByaWNlTGlzdE9wdGlvbhILCgN1aWQYASAB",
            "KAkSDAoEbmFtZRgCIAEoCRISCgpzb3J0X29yZGVyGAMgASgFEg8KB2VuZHNf",
            "YXQYBCABKAkiYQobUG9zUHJpY2VMaXN0T3B0aW9uc1Jlc3BvbnNlEi4KB29w",
            "dGlvbnMYASADKAsyHS50aWNhcmkudjEuUG9zUHJpY2VMaXN0T3B0aW9uEhIK",
            "CmNhbl9zZWxlY3QYAiABKAgiLwoVUG9zUHJpY2VCdW5kbGVSZXF1ZXN0EhYK",
            "DnByaWNlX2xpc3RfdWlkGAEgASgJIoYBChVQb3NQcmljZUJ1bmRsZVNlZ21l",
            "bnQSEgoKcHJvZHVjdF9pZBgBIAEoAxIUCgxtaW5fcXVhbnRpdHkYAiABKAkS",
            "DQoFcHJpY2UYAyABKAkSEgoKcHJpY2VfZXhjbBgEIAEoCRIQCgh2YXRfcmF0",
            "ZRgFIAEoCRIOCgZzb3VyY2UYBiABKAkiTAoVUG9zUHJpY2VCdW5kbGVNaXNz",
            "aW5nEhIKCnByb2R1Y3RfaWQYASABKAMSDgoGcmVhc29uGAIgASgJEg8KB21l",
            "c3NhZ2UYAyABKAkijQIKFlBvc1ByaWNlQnVuZGxlUmVzcG9uc2USFgoOcHJp",
            "Y2VfbGlzdF91aWQYASABKAkSFwoPcHJpY2VfbGlzdF9uYW1lGAIgASgJEhQK",
            "DGdlbmVyYXRlZF9hdBgDIAEoCRITCgt2YWxpZF91bnRpbBgEIAEoCRIPCgd2",
            "ZXJzaW9uGAUgASgJEg4KBnJlYXNvbhgGIAEoCRIPCgdtZXNzYWdlGAcgASgJ",
            "EjIKCHNlZ21lbnRzGAggAygLMiAudGljYXJpLnYxLlBvc1ByaWNlQnVuZGxl",
            "U2VnbWVudBIxCgdtaXNzaW5nGAkgAygLMiAudGljYXJpLnYxLlBvc1ByaWNl",
            "QnVuZGxlTWlzc2luZzKgFgoKUG9zU2VydmlzaRJvChdIaXpsaVR1c0thdGVn",
            "b3JpTGlzdGVsZRImLnRpY2FyaS52MS5RdWlja0tleUNhdGVnb3J5TGlzdFJl",
            "cXVlc3QaJy50aWNhcmkudjEuUXVpY2tLZXlDYXRlZ29yeUxpc3RSZXNwb25z",
            "ZSIDkAIBEmUKD0hpemxpVHVzTGlzdGVsZRIlLnRpY2FyaS52MS5RdWlja0tl",
            "eVByb2R1Y3RMaXN0UmVxdWVzdBomLnRpY2FyaS52MS5RdWlja0tleVByb2R1",
            "Y3RMaXN0UmVzcG9uc2UiA5ACARJYCgtPdHVydW1Ba3RpZhIjLnRpY2FyaS52",
            "MS5Qb3NTZXNzaW9uQ3VycmVudFJlcXVlc3QaJC50aWNhcmkudjEuUG9zU2Vz",
            "c2lvbkN1cnJlbnRSZXNwb25zZRJICgdPdHVydW1aEh0udGljYXJpLnYxLlBv",
            "c1Nlc3Npb25aUmVxdWVzdBoeLnRpY2FyaS52MS5Qb3NTZXNzaW9uWlJlc3Bv",
            "bnNlElkKDU90dXJ1bUxpc3RlbGUSIC50aWNhcmkudjEuUG9zU2Vzc2lvbkxp",
            "c3RSZXF1ZXN0GiEudGljYXJpLnYxLlBvc1Nlc3Npb25MaXN0UmVzcG9uc2Ui",
            "A5ACARJSCghPdHVydW1BYxIgLnRpY2FyaS52MS5Qb3NTZXNzaW9uT3BlblJl",
            "cXVlc3QaJC50aWNhcmkudjEuUG9zU2Vzc2lvbkN1cnJlbnRSZXNwb25zZRJQ",
            "CgtPdHVydW1LYXBhdBIhLnRpY2FyaS52MS5Qb3NTZXNzaW9uQ2xvc2VSZXF1",
            "ZXN0Gh4udGljYXJpLnYxLlBvc1Nlc3Npb25aUmVzcG9uc2USbwoUVmFyZGl5",
            "YVR1dGFuYWtQZGZZYXoSKi50aWNhcmkudjEuUG9zU2Vzc2lvblJlcG9ydFBk",
            "ZldyaXRlUmVxdWVzdBorLnRpY2FyaS52MS5Qb3NTZXNzaW9uUmVwb3J0UGRm",
            "V3JpdGVSZXNwb25zZRJnChFWYXJkaXlhVHV0YW5ha1BkZhIlLnRpY2FyaS52",
            "MS5Qb3NTZXNzaW9uUmVwb3J0UGRmUmVxdWVzdBomLnRpY2FyaS52MS5Qb3NT",
            "ZXNzaW9uUmVwb3J0UGRmUmVzcG9uc2UiA5ACARJsChdIaXpsaVR1c0thdGVn",
            "b3JpT2x1c3R1chIoLnRpY2FyaS52MS5RdWlja0tleUNhdGVnb3J5Q3JlYXRl",
            "UmVxdWVzdBonLnRpY2FyaS52MS5RdWlja0tleUNhdGVnb3J5U2F2ZVJlc3Bv",
            "bnNlEm0KGEhpemxpVHVzS2F0ZWdvcmlHdW5jZWxsZRIoLnRpY2FyaS52MS5R",
            "dWlja0tleUNhdGVnb3J5VXBkYXRlUmVxdWVzdBonLnRpY2FyaS52MS5RdWlj",
            "a0tleUNhdGVnb3J5U2F2ZVJlc3BvbnNlEmoKE0hpemxpVHVzS2F0ZWdvcmlT",
            "aWwSKC50aWNhcmkudjEuUXVpY2tLZXlDYXRlZ29yeURlbGV0ZVJlcXVlc3Qa",
            "KS50aWNhcmkudjEuUXVpY2tLZXlDYXRlZ29yeURlbGV0ZVJlc3BvbnNlEmIK",
            "D0hpemxpVHVzT2x1c3R1chInLnRpY2FyaS52MS5RdWlja0tleVByb2R1Y3RD",
            "cmVhdGVSZXF1ZXN0GiYudGljYXJpLnYxLlF1aWNrS2V5UHJvZHVjdFNhdmVS",
            "ZXNwb25zZRJjChBIaXpsaVR1c0d1bmNlbGxlEicudGljYXJpLnYxLlF1aWNr",
            "S2V5UHJvZHVjdFVwZGF0ZVJlcXVlc3QaJi50aWNhcmkudjEuUXVpY2tLZXlQ",
            "cm9kdWN0U2F2ZVJlc3BvbnNlEmAKC0hpemxpVHVzU2lsEicudGljYXJpLnYx",
            "LlF1aWNrS2V5UHJvZHVjdERlbGV0ZVJlcXVlc3QaKC50aWNhcmkudjEuUXVp",
            "Y2tLZXlQcm9kdWN0RGVsZXRlUmVzcG9uc2USZQoOSGl6bGlUdXNTaXJhbGES",
            "KC50aWNhcmkudjEuUXVpY2tLZXlQcm9kdWN0UmVvcmRlclJlcXVlc3QaKS50",
            "aWNhcmkudjEuUXVpY2tLZXlQcm9kdWN0UmVvcmRlclJlc3BvbnNlEmoKFEhp",
            "emxpVHVzUGFsZXRMaXN0ZWxlEiUudGljYXJpLnYxLlF1aWNrS2V5UGFsZXR0",
            "ZUxpc3RSZXF1ZXN0GiYudGljYXJpLnYxLlF1aWNrS2V5UGFsZXR0ZUxpc3RS",
            "ZXNwb25zZSIDkAIBEmcKFEhpemxpVHVzUGFsZXRPbHVzdHVyEicudGljYXJp",
            "LnYxLlF1aWNrS2V5UGFsZXR0ZUNyZWF0ZVJlcXVlc3QaJi50aWNhcmkudjEu",
            "UXVpY2tLZXlQYWxldHRlU2F2ZVJlc3BvbnNlEmgKFUhpemxpVHVzUGFsZXRH",
            "dW5jZWxsZRInLnRpY2FyaS52MS5RdWlja0tleVBhbGV0dGVVcGRhdGVSZXF1",
            "ZXN0GiYudGljYXJpLnYxLlF1aWNrS2V5UGFsZXR0ZVNhdmVSZXNwb25zZRJl",
            "ChBIaXpsaVR1c1BhbGV0U2lsEicudGljYXJpLnYxLlF1aWNrS2V5UGFsZXR0",
            "ZURlbGV0ZVJlcXVlc3QaKC50aWNhcmkudjEuUXVpY2tLZXlQYWxldHRlRGVs",
            "ZXRlUmVzcG9uc2USegoaSGl6bGlUdXNWYXJzYXlpbGFuUGFsZXRPa3USLC50",
            "aWNhcmkudjEuUXVpY2tLZXlEZWZhdWx0UGFsZXR0ZVJlYWRSZXF1ZXN0Giku",
            "dGljYXJpLnYxLlF1aWNrS2V5RGVmYXVsdFBhbGV0dGVSZXNwb25zZSIDkAIB",
            "EnYKGkhpemxpVHVzVmFyc2F5aWxhblBhbGV0WWF6Ei0udGljYXJpLnYxLlF1",
            "aWNrS2V5RGVmYXVsdFBhbGV0dGVXcml0ZVJlcXVlc3QaKS50aWNhcmkudjEu",
            "UXVpY2tLZXlEZWZhdWx0UGFsZXR0ZVJlc3BvbnNlEmAKFVNlcGV0U2F0aXJJ",
            "cHRhbEtheWRldBIiLnRpY2FyaS52MS5Qb3NMaW5lVm9pZFdyaXRlUmVxdWVz",
            "dBojLnRpY2FyaS52MS5Qb3NMaW5lVm9pZFdyaXRlUmVzcG9uc2USYwoRSXB0",
            "YWxTZWJlcExpc3RlbGUSIy50aWNhcmkudjEuUG9zVm9pZFJlYXNvbkxpc3RS",
            "ZXF1ZXN0GiQudGljYXJpLnYxLlBvc1ZvaWRSZWFzb25MaXN0UmVzcG9uc2Ui",
            "A5ACARJbCgxJcHRhbEF5YXJPa3USIy50aWNhcmkudjEuUG9zVm9pZFNldHRp",
            "bmdHZXRSZXF1ZXN0GiEudGljYXJpLnYxLlBvc1ZvaWRTZXR0aW5nUmVzcG9u",
            "c2UiA5ACARJXCgxJcHRhbEF5YXJZYXoSJC50aWNhcmkudjEuUG9zVm9pZFNl",
            "dHRpbmdTYXZlUmVxdWVzdBohLnRpY2FyaS52MS5Qb3NWb2lkU2V0dGluZ1Jl",
            "c3BvbnNlEm0KF0ZpeWF0TGlzdGVzaVNlY2VuZWtsZXJpEiUudGljYXJpLnYx",
            "LlBvc1ByaWNlTGlzdE9wdGlvbnNSZXF1ZXN0GiYudGljYXJpLnYxLlBvc1By",
            "aWNlTGlzdE9wdGlvbnNSZXNwb25zZSIDkAIBEloKDkZpeWF0RGVtZXRpT2t1",
            "EiAudGljYXJpLnYxLlBvc1ByaWNlQnVuZGxlUmVxdWVzdBohLnRpY2FyaS52",
            "MS5Qb3NQcmljZUJ1bmRsZVJlc3BvbnNlIgOQAgFCSlovdGljYXJpY29yZS1h",
            "cGkvcG9ydHMvZ3JwYy9wYi90aWNhcmkvdjE7dGljYXJpdjGqAhZUaWNhcmlD",
            "b3JlLlNvemxlc21lLlYxYgZwcm90bzM="));
      // FromGeneratedCode parses the bytes, resolves imports against the two dependency
      // descriptors passed in, and attaches CLR metadata. The outer GeneratedClrTypeInfo has null
      // enum and extension lists, so only the nested message array is used. That array is paired
      // with the descriptor's messages by position, so its order must match the schema exactly.
      // Inserting a class out of order would bind it to the wrong descriptor. Within each entry,
      // property names are matched to fields by index. For example, PosLineVoidInput lists nine
      // names, so its message must have nine fields, with the first accessed through ClientUid.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::ZalvoTro.Sozlesme.V1.RaporReflection.Descriptor, global::ZalvoTro.Sozlesme.V1.UrunReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.PosLineVoidInput), global::ZalvoTro.Sozlesme.V1.PosLineVoidInput.Parser, new[]{ "ClientUid", "ProductId", "ProductName", "Kind", "Quantity", "Amount", "ReasonCode", "ReasonNote", "OccurredAt" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.PosLineVoidWriteRequest), global::ZalvoTro.Sozlesme.V1.PosLineVoidWriteRequest.Parser, new[]{ "Items" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.PosLineVoidResult), global::ZalvoTro.Sozlesme.V1.PosLineVoidResult.Parser, new[]{ "ClientUid", "Uid", "Duplicate" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.PosLineVoidWriteResponse), global::ZalvoTro.Sozlesme.V1.PosLineVoidWriteResponse.Parser, new[]{ "Results", "Notified" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.PosVoidReasonListRequest), global::ZalvoTro.Sozlesme.V1.PosVoidReasonListRequest.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.PosVoidReason), global::ZalvoTro.Sozlesme.V1.PosVoidReason.Parser, new[]{ "Code", "Label", "NoteRequired" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.PosVoidReasonListResponse), global::ZalvoTro.Sozlesme.V1.PosVoidReasonListResponse.Parser, new[]{ "Reasons" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.PosVoidSetting), global::ZalvoTro.Sozlesme.V1.PosVoidSetting.Parser, new[]{ "NotifyChannels", "NotifyThreshold", "NotifyEmail", "NotifyDailyCap", "SummaryHour", "Approval", "ApprovalThreshold", "VoidWindowMinutes" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.PosVoidSettingGetRequest), global::ZalvoTro.Sozlesme.V1.PosVoidSettingGetRequest.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.PosVoidSettingSaveRequest), global::ZalvoTro.Sozlesme.V1.PosVoidSettingSaveRequest.Parser, new[]{ "Setting" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.PosVoidSettingResponse), global::ZalvoTro.Sozlesme.V1.PosVoidSettingResponse.Parser, new[]{ "Setting" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.QuickKeyPalette), global::ZalvoTro.Sozlesme.V1.QuickKeyPalette.Parser, new[]{ "Id", "Uid", "Name" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.QuickKeyPaletteListRequest), global::ZalvoTro.Sozlesme.V1.QuickKeyPaletteListRequest.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.QuickKeyPaletteListResponse), global::ZalvoTro.Sozlesme.V1.QuickKeyPaletteListResponse.Parser, new[]{ "Palettes" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.QuickKeyPaletteCreateRequest), global::ZalvoTro.Sozlesme.V1.QuickKeyPaletteCreateRequest.Parser, new[]{ "Name" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.QuickKeyPaletteUpdateRequest), global::ZalvoTro.Sozlesme.V1.QuickKeyPaletteUpdateRequest.Parser, new[]{ "Uid", "Name" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.QuickKeyPaletteSaveResponse), global::ZalvoTro.Sozlesme.V1.QuickKeyPaletteSaveResponse.Parser, new[]{ "Palette" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.QuickKeyPaletteDeleteRequest), global::ZalvoTro.Sozlesme.V1.QuickKeyPaletteDeleteRequest.Parser, new[]{ "Uid" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.QuickKeyPaletteDeleteResponse), global::ZalvoTro.Sozlesme.V1.QuickKeyPaletteDeleteResponse.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.QuickKeyDefaultPaletteReadRequest), global::ZalvoTro.Sozlesme.V1.QuickKeyDefaultPaletteReadRequest.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.QuickKeyDefaultPaletteWriteRequest), global::ZalvoTro.Sozlesme.V1.QuickKeyDefaultPaletteWriteRequest.Parser, new[]{ "PaletteId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.QuickKeyDefaultPaletteResponse), global::ZalvoTro.Sozlesme.V1.QuickKeyDefaultPaletteResponse.Parser, new[]{ "PaletteId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.PosSessionOpenRequest), global::ZalvoTro.Sozlesme.V1.PosSessionOpenRequest.Parser, new[]{ "PayAccountId", "OpeningFloat", "Note" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.PosSessionCloseRequest), global::ZalvoTro.Sozlesme.V1.PosSessionCloseRequest.Parser, new[]{ "Uid", "CountedCash", "Note" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.QuickKeyCategoryInput), global::ZalvoTro.Sozlesme.V1.QuickKeyCategoryInput.Parser, new[]{ "Name", "TextColor", "BgColor", "FontSize", "IsBold", "ImagePath", "PaletteId", "LayoutJson" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.QuickKeyCategoryCreateRequest), global::ZalvoTro.Sozlesme.V1.QuickKeyCategoryCreateRequest.Parser, new[]{ "Input" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.QuickKeyCategoryUpdateRequest), global::ZalvoTro.Sozlesme.V1.QuickKeyCategoryUpdateRequest.Parser, new[]{ "Uid", "Input" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.QuickKeyProductUpdateRequest), global::ZalvoTro.Sozlesme.V1.QuickKeyProductUpdateRequest.Parser, new[]{ "Uid", "Input" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.QuickKeyCategorySaveResponse), global::ZalvoTro.Sozlesme.V1.QuickKeyCategorySaveResponse.Parser, new[]{ "Category" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.QuickKeyCategoryDeleteRequest), global::ZalvoTro.Sozlesme.V1.QuickKeyCategoryDeleteRequest.Parser, new[]{ "Uid" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.QuickKeyCategoryDeleteResponse), global::ZalvoTro.Sozlesme.V1.QuickKeyCategoryDeleteResponse.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.QuickKeyProductInput), global::ZalvoTro.Sozlesme.V1.QuickKeyProductInput.Parser, new[]{ "CategoryId", "ProductId", "ProductName", "TextColor", "BgColor", "FontSize", "IsBold", "ImagePath", "DetailText", "DetailColor", "DetailSize", "DetailBold" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.QuickKeyProductCreateRequest), global::ZalvoTro.Sozlesme.V1.QuickKeyProductCreateRequest.Parser, new[]{ "Input" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.QuickKeyProductSaveResponse), global::ZalvoTro.Sozlesme.V1.QuickKeyProductSaveResponse.Parser, new[]{ "Assignment" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.QuickKeyProductDeleteRequest), global::ZalvoTro.Sozlesme.V1.QuickKeyProductDeleteRequest.Parser, new[]{ "Uid" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.QuickKeyProductDeleteResponse), global::ZalvoTro.Sozlesme.V1.QuickKeyProductDeleteResponse.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.QuickKeyProductReorderRequest), global::ZalvoTro.Sozlesme.V1.QuickKeyProductReorderRequest.Parser, new[]{ "CategoryId", "Uids" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.QuickKeyProductReorderResponse), global::ZalvoTro.Sozlesme.V1.QuickKeyProductReorderResponse.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.QuickKeyCategoryListRequest), global::ZalvoTro.Sozlesme.V1.QuickKeyCategoryListRequest.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.QuickKeyCategoryListResponse), global::ZalvoTro.Sozlesme.V1.QuickKeyCategoryListResponse.Parser, new[]{ "Categories" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.QuickKeyCategory), global::ZalvoTro.Sozlesme.V1.QuickKeyCategory.Parser, new[]{ "Id", "Uid", "Name", "TextColor", "BgColor", "FontSize", "IsBold", "ImagePath", "PaletteId", "LayoutJson" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.QuickKeyProductListRequest), global::ZalvoTro.Sozlesme.V1.QuickKeyProductListRequest.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.QuickKeyProductListResponse), global::ZalvoTro.Sozlesme.V1.QuickKeyProductListResponse.Parser, new[]{ "Assignments" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.QuickKeyProduct), global::ZalvoTro.Sozlesme.V1.QuickKeyProduct.Parser, new[]{ "Id", "Uid", "CategoryId", "ProductId", "ProductName", "TextColor", "BgColor", "FontSize", "IsBold", "ImagePath", "DetailText", "DetailColor", "DetailSize", "DetailBold", "Product", "SortOrder" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.PosSessionListRequest), global::ZalvoTro.Sozlesme.V1.PosSessionListRequest.Parser, new[]{ "FromDate", "ToDate", "UserId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.PosSessionListResponse), global::ZalvoTro.Sozlesme.V1.PosSessionListResponse.Parser, new[]{ "Sessions" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.PosSessionListItem), global::ZalvoTro.Sozlesme.V1.PosSessionListItem.Parser, new[]{ "Session", "PayAccountName", "UserName" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.PosSessionCurrentRequest), global::ZalvoTro.Sozlesme.V1.PosSessionCurrentRequest.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.PosSessionCurrentResponse), global::ZalvoTro.Sozlesme.V1.PosSessionCurrentResponse.Parser, new[]{ "Session" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.PosSessionReportPdfWriteRequest), global::ZalvoTro.Sozlesme.V1.PosSessionReportPdfWriteRequest.Parser, new[]{ "SessionUid", "Pdf" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.PosSessionReportPdfWriteResponse), global::ZalvoTro.Sozlesme.V1.PosSessionReportPdfWriteResponse.Parser, new[]{ "Ok" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.PosSessionReportPdfRequest), global::ZalvoTro.Sozlesme.V1.PosSessionReportPdfRequest.Parser, new[]{ "SessionUid" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.PosSessionReportPdfResponse), global::ZalvoTro.Sozlesme.V1.PosSessionReportPdfResponse.Parser, new[]{ "Pdf" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.PosSessionZRequest), global::ZalvoTro.Sozlesme.V1.PosSessionZRequest.Parser, new[]{ "Uid" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.PosSessionZResponse), global::ZalvoTro.Sozlesme.V1.PosSessionZResponse.Parser, new[]{ "Summary" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.PosSessionZ), global::ZalvoTro.Sozlesme.V1.PosSessionZ.Parser, new[]{ "Session", "SalesCount", "ReturnCount", "GrossSales", "ReturnsTotal", "NetTotal", "CashTotal", "CardTotal", "WireTotal", "ExpectedCash", "Movements", "Report", "Stamped", "HasPdf" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.PosSession), global::ZalvoTro.Sozlesme.V1.PosSession.Parser, new[]{ "Id", "Uid", "Status", "PayAccountId", "OpenedAt", "OpenedBy", "OpeningFloat", "ClosedAt", "ExpectedCash", "CountedCash", "CashDiff", "DocNote", "OpenLineId", "CloseLineId", "DiffEntryUid" }, new[]{ "ClosedAt" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.PosSessionMovement), global::ZalvoTro.Sozlesme.V1.PosSessionMovement.Parser, new[]{ "TransType", "Name", "Count", "Amount" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.PosPriceListOptionsRequest), global::ZalvoTro.Sozlesme.V1.PosPriceListOptionsRequest.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.PosPriceListOption), global::ZalvoTro.Sozlesme.V1.PosPriceListOption.Parser, new[]{ "Uid", "Name", "SortOrder", "EndsAt" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.PosPriceListOptionsResponse), global::ZalvoTro.Sozlesme.V1.PosPriceListOptionsResponse.Parser, new[]{ "Options", "CanSelect" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.PosPriceBundleRequest), global::ZalvoTro.Sozlesme.V1.PosPriceBundleRequest.Parser, new[]{ "PriceListUid" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.PosPriceBundleSegment), global::ZalvoTro.Sozlesme.V1.PosPriceBundleSegment.Parser, new[]{ "ProductId", "MinQuantity", "Price", "PriceExcl", "VatRate", "Source" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.PosPriceBundleMissing), global::ZalvoTro.Sozlesme.V1.PosPriceBundleMissing.Parser, new[]{ "ProductId", "Reason", "Message" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalvoTro.Sozlesme.V1.PosPriceBundleResponse), global::ZalvoTro.Sozlesme.V1.PosPriceBundleResponse.Parser, new[]{ "PriceListUid", "PriceListName", "GeneratedAt", "ValidUntil", "Version", "Reason", "Message", "Segments", "Missing" }, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
