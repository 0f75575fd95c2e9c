/*
 * Builds, once per process, the Protocol Buffers file descriptor for the payment contract's 27
 * message types and publishes it through Descriptor. A static constructor joins an embedded base64
 * text and decodes it into descriptor bytes. It then passes those bytes to Google.Protobuf's
 * FileDescriptor.FromGeneratedCode, together with one entry per message class that pairs a
 * descriptor message with its C# type, parser and property names. The only shared state is the
 * static descriptor field, written by that constructor and only read afterwards. The runtime runs
 * the constructor before the first access to Descriptor, so callers need no explicit
 * initialisation call.
 */
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace ZalvoTro.Sozlesme.V1;

/// <summary>
/// Ödeme sözleşmesinin (odeme.proto) yansıma bilgileri.
/// </summary>
public static class OdemeReflection
{
    /// <summary>
    /// Holds the finished descriptor for the rest of the process. It is assigned only inside the
    /// static constructor below and read only through Descriptor, so every caller sees the same
    /// instance. It is not declared readonly, but nothing shown writes to it again. Because the
    /// runtime finishes the static constructor before any static member is used, code outside this
    /// class never sees it before assignment. If building the descriptor throws, the field is never
    /// set and the class stays unusable.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Entry point for reflection over the payment messages. From the returned FileDescriptor,
    /// Google.Protobuf exposes the message descriptors, for example through MessageTypes in the
    /// same order as the entries registered below, and each message's fields. JSON formatting,
    /// field lookup by name and other descriptor-driven code rely on these. Reading this property
    /// triggers the static constructor on first use. That first access pays the cost of decoding
    /// and building the descriptor, and later accesses only return the stored reference.
    /// </summary>
    public static pbr::FileDescriptor Descriptor
    {
        // Returns the stored reference without copying it or building anything on demand. If the
        // static constructor failed, this getter is never reached. The runtime throws
        // TypeInitializationException at the access instead. It keeps throwing that exception on
        // every later access in the same process, because a type whose static constructor failed
        // is not initialised again, so a broken descriptor cannot be repaired without restarting
        // the process.
        get { return descriptor; }
    }

    /// <summary>
    /// Runs exactly once per process, and the runtime makes concurrent first accesses wait for it
    /// to finish, so no locking is written here. The two steps have a fixed order: the text must be
    /// fully joined and decoded before FromGeneratedCode can parse it, and descriptor is assigned
    /// only after building succeeds. Any failure along the way, such as a FormatException from the
    /// base64 decode or an exception from the library while binding the type entries, surfaces as a
    /// TypeInitializationException from whichever member first touched this class.
    /// </summary>
    static OdemeReflection()
    {
        // Holds the serialized descriptor as base64 text, split into fixed-width pieces only so
        // the literal stays readable in source. string.Concat rebuilds the single string before
        // decoding, so the split points carry no meaning. The text must stay byte-exact: changing,
        // dropping or reordering any piece changes the decoded bytes. Then either the base64
        // decode fails or the descriptor no longer matches the type entries registered below. The
        // encoded descriptor and that list of entries have to be changed together whenever a
        // message or field is added.
        string tanimVerisi = string.Concat(
            "ChV0aWNhcmkvdjEvb2RlbWUucHJvdG8SCXRpY2FyaS52MSIgChFQYXltZW50",
            "R2V0UmVxdWVzdBILCgN1aWQYASABKAkiPwoSUGF5bWVudEdldFJlc3BvbnNl",
            "EikKB3BheW1lbnQYASABKAsyGC50aWNhcmkudjEuUGF5bWVudERldGFpbCLw",
            "AgoNUGF5bWVudERldGFpbBILCgN1aWQYASABKAkSDwoHZG9jX251bRgCIAEo",
            "CRISCgppc3N1ZV9kYXRlGAMgASgJEhIKCnRyYW5zX3R5cGUYBCABKAUSEgoK",
            "cGFydG5lcl9pZBgFIAEoAxIUCgxwYXJ0bmVyX25hbWUYBiABKAkSFgoOcGF5",
            "X2FjY291bnRfaWQYByABKAMSDgoGYW1vdW50GAggASgJEhAKCGN1cl9jb2Rl",
            "GAkgASgFEhEKCWV4Y2hfcmF0ZRgKIAEoARITCgtkZXNjcmlwdGlvbhgLIAEo",
            "CRIZCgxwZXJzb25uZWxfaWQYDCABKANIAIgBARIVCg1wYXJ0bmVyX2xhYmVs",
            "GA0gASgJEhUKDWdlbmVyYWxfbGFiZWwYDiABKAkSHQoVcmVzcG9uc2liaWxp",
            "dHlfY2VudGVyGA8gASgJEhQKDHByb2plY3RfY29kZRgQIAEoCUIPCg1fcGVy",
            "c29ubmVsX2lkIqgCChRQYXltZW50VXBkYXRlUmVxdWVzdBILCgN1aWQYASAB",
            "KAkSEgoKaXNzdWVfZGF0ZRgCIAEoCRIWCg5wYXlfYWNjb3VudF9pZBgDIAEo",
            "AxIOCgZhbW91bnQYBCABKAkSEAoIY3VyX2NvZGUYBSABKAUSEQoJZXhjaF9y",
            "YXRlGAYgASgBEhMKC2Rlc2NyaXB0aW9uGAcgASgJEhkKDHBlcnNvbm5lbF9p",
            "ZBgIIAEoA0gAiAEBEhUKDXBhcnRuZXJfbGFiZWwYCSABKAkSFQoNZ2VuZXJh",
            "bF9sYWJlbBgKIAEoCRIdChVyZXNwb25zaWJpbGl0eV9jZW50ZXIYCyABKAkS",
            "FAoMcHJvamVjdF9jb2RlGAwgASgJQg8KDV9wZXJzb25uZWxfaWQiKAoVUGF5",
            "bWVudFVwZGF0ZVJlc3BvbnNlEg8KB2RvY19udW0YASABKAkiIwoUUGF5bWVu",
            "dERlbGV0ZVJlcXVlc3QSCwoDdWlkGAEgASgJIhcKFVBheW1lbnREZWxldGVS",
            "ZXNwb25zZSIwChtQYXlBY2NvdW50Vm91Y2hlckdldFJlcXVlc3QSEQoJdHJh",
            "bnNfdWlkGAEgASgJIlMKHFBheUFjY291bnRWb3VjaGVyR2V0UmVzcG9uc2US",
            "MwoHdm91Y2hlchgBIAEoCzIiLnRpY2FyaS52MS5QYXlBY2NvdW50Vm91Y2hl",
            "ckRldGFpbCK2AgoXUGF5QWNjb3VudFZvdWNoZXJEZXRhaWwSEQoJdHJhbnNf",
            "dWlkGAEgASgJEhAKCGVudHJ5X25vGAIgASgJEg8KB2RvY19udW0YAyABKAkS",
            "EgoKaXNzdWVfZGF0ZRgEIAEoCRIWCg5wYXlfYWNjb3VudF9pZBgFIAEoAxIU",
            "CgxhY2NvdW50X25hbWUYBiABKAkSDQoFZW50cnkYByABKAgSDgoGYW1vdW50",
            "GAggASgJEhAKCGN1cl9jb2RlGAkgASgFEhEKCWV4Y2hfcmF0ZRgKIAEoARIT",
            "CgtkZXNjcmlwdGlvbhgLIAEoCRIVCg1nZW5lcmFsX2xhYmVsGAwgASgJEh0K",
            "FXJlc3BvbnNpYmlsaXR5X2NlbnRlchgNIAEoCRIUCgxwcm9qZWN0X2NvZGUY",
            "DiABKAki7gEKHlBheUFjY291bnRWb3VjaGVyVXBkYXRlUmVxdWVzdBIRCgl0",
            "cmFuc191aWQYASABKAkSEgoKaXNzdWVfZGF0ZRgCIAEoCRIPCgdkb2NfbnVt",
            "GAMgASgJEg4KBmFtb3VudBgEIAEoCRIQCghjdXJfY29kZRgFIAEoBRIRCgll",
            "eGNoX3JhdGUYBiABKAESEwoLZGVzY3JpcHRpb24YByABKAkSFQoNZ2VuZXJh",
            "bF9sYWJlbBgIIAEoCRIdChVyZXNwb25zaWJpbGl0eV9jZW50ZXIYCSABKAkS",
            "FAoMcHJvamVjdF9jb2RlGAogASgJIjMKHlBheUFjY291bnRWb3VjaGVyRGVs",
            "ZXRlUmVxdWVzdBIRCgl0cmFuc191aWQYASABKAkiIQofUGF5QWNjb3VudFZv",
            "dWNoZXJEZWxldGVSZXNwb25zZSJFChVQYXltZW50Q2FwdHVyZVJlcXVlc3QS",
            "CwoDdWlkGAEgASgJEg4KBmFtb3VudBgCIAEoCRIPCgdzZW5hcnlvGAMgASgJ",
            "IkQKFFBheW1lbnRSZWZ1bmRSZXF1ZXN0EgsKA3VpZBgBIAEoCRIOCgZhbW91",
            "bnQYAiABKAkSDwoHc2VuYXJ5bxgDIAEoCSJEChZQYXltZW50U2Vzc2lvblJl",
            "c3BvbnNlEioKB3Nlc3Npb24YASABKAsyGS50aWNhcmkudjEuUGF5bWVudFNl",
            "c3Npb24inQMKDlBheW1lbnRTZXNzaW9uEgsKA3VpZBgBIAEoCRIVCg1wcm92",
            "aWRlcl9jb2RlGAIgASgJEhMKC2NoYW5uZWxfdWlkGAMgASgJEhAKCGNhcnRf",
            "dWlkGAQgASgJEhEKCW9yZGVyX3VpZBgFIAEoCRIOCgZzdGF0dXMYBiABKAUS",
            "FAoMc3RhdHVzX2xhYmVsGAcgASgJEg4KBmFtb3VudBgIIAEoCRIXCg9jYXB0",
            "dXJlZF9hbW91bnQYCSABKAkSFwoPcmVmdW5kZWRfYW1vdW50GAogASgJEhAK",
            "CGN1cl9jb2RlGAsgASgFEhQKDHJlZGlyZWN0X3VybBgMIAEoCRIUCgxwcm92",
            "aWRlcl9yZWYYDSABKAkSEwoLcGF5bWVudF91aWQYDiABKAkSEgoKZXJyb3Jf",
            "Y29kZRgPIAEoCRIVCg1lcnJvcl9tZXNzYWdlGBAgASgJEhIKCmNyZWF0ZWRf",
            "YXQYESABKAkSMwoMdHJhbnNhY3Rpb25zGBIgAygLMh0udGljYXJpLnYxLlBh",
            "eW1lbnRUcmFuc2FjdGlvbiKkAQoSUGF5bWVudFRyYW5zYWN0aW9uEgsKA3Vp",
            "ZBgBIAEoCRIMCgRraW5kGAIgASgFEg4KBnN0YXR1cxgDIAEoBRIOCgZhbW91",
            "bnQYBCABKAkSFAoMcHJvdmlkZXJfcmVmGAUgASgJEhIKCmVycm9yX2NvZGUY",
            "BiABKAkSFQoNZXJyb3JfbWVzc2FnZRgHIAEoCRISCgpjcmVhdGVkX2F0GAgg",
            "ASgJItoCChZQYXJ0bmVyVHJhbnNmZXJSZXF1ZXN0EhgKEGZyb21fcGFydG5l",
            "cl91aWQYASABKAkSFgoOdG9fcGFydG5lcl91aWQYAiABKAkSEgoKaXNzdWVf",
            "ZGF0ZRgDIAEoCRIQCghkdWVfZGF0ZRgEIAEoCRIPCgdkb2NfbnVtGAUgASgJ",
            "Eg4KBmFtb3VudBgGIAEoCRIQCghjdXJfY29kZRgHIAEoBRIRCglleGNoX3Jh",
            "dGUYCCABKAESEwoLZGVzY3JpcHRpb24YCSABKAkSGQoMcGVyc29ubmVsX2lk",
            "GAogASgDSACIAQESFQoNcGFydG5lcl9sYWJlbBgLIAEoCRIVCg1nZW5lcmFs",
            "X2xhYmVsGAwgASgJEh0KFXJlc3BvbnNpYmlsaXR5X2NlbnRlchgNIAEoCRIU",
            "Cgxwcm9qZWN0X2NvZGUYDiABKAlCDwoNX3BlcnNvbm5lbF9pZCI+ChRQYXlt",
            "ZW50Q3JlYXRlUmVxdWVzdBImCgVpbnB1dBgBIAEoCzIXLnRpY2FyaS52MS5Q",
            "YXltZW50SW5wdXQiNQoVUGF5bWVudENyZWF0ZVJlc3BvbnNlEgsKA3VpZBgB",
            "IAEoCRIPCgdkb2NfbnVtGAIgASgJItoCCgxQYXltZW50SW5wdXQSDwoHZG9j",
            "X251bRgBIAEoCRISCgppc3N1ZV9kYXRlGAIgASgJEhIKCnRyYW5zX3R5cGUY",
            "AyABKAUSEgoKcGFydG5lcl9pZBgEIAEoAxIWCg5wYXlfYWNjb3VudF9pZBgF",
            "IAEoAxIOCgZhbW91bnQYBiABKAkSEAoIY3VyX2NvZGUYByABKAUSEQoJZXhj",
            "aF9yYXRlGAggASgBEhMKC2Rlc2NyaXB0aW9uGAkgASgJEhkKDHBlcnNvbm5l",
            "bF9pZBgKIAEoA0gAiAEBEhUKDXBhcnRuZXJfbGFiZWwYCyABKAkSFQoNZ2Vu",
            "ZXJhbF9sYWJlbBgMIAEoCRIdChVyZXNwb25zaWJpbGl0eV9jZW50ZXIYDSAB",
            "KAkSFAoMcHJvamVjdF9jb2RlGA4gASgJEgwKBGRhdGEYDyABKAlCDwoNX3Bl",
            "cnNvbm5lbF9pZCK6AgocTWFya2V0cGxhY2VTZXR0bGVtZW50UmVxdWVzdBIT",
            "CgtjaGFubmVsX3VpZBgBIAEoCRISCgppc3N1ZV9kYXRlGAIgASgJEhMKC2Rl",
            "c2NyaXB0aW9uGAMgASgJEh0KFWNvbW1pc3Npb25fcHJvZHVjdF9pZBgEIAEo",
            "AxIZChFjb21taXNzaW9uX2Ftb3VudBgFIAEoCRIbChNjb21taXNzaW9uX3Zh",
            "dF9yYXRlGAYgASgJEhgKEG90aGVyX3Byb2R1Y3RfaWQYByABKAMSFAoMb3Ro",
            "ZXJfYW1vdW50GAggASgJEhYKDm90aGVyX3ZhdF9yYXRlGAkgASgJEhcKD3Bh",
            "eV9hY2NvdW50X3VpZBgKIAEoCRISCgpuZXRfYW1vdW50GAsgASgJEhAKCGN1",
            "cl9jb2RlGAwgASgFIosBCh1NYXJrZXRwbGFjZVNldHRsZW1lbnRSZXNwb25z",
            "ZRIbChNleHBlbnNlX2ludm9pY2VfdWlkGAEgASgJEh8KF2V4cGVuc2VfaW52",
            "b2ljZV9kb2NfbnVtGAIgASgJEhMKC3BheW1lbnRfdWlkGAMgASgJEhcKD3Bh",
            "eW1lbnRfZG9jX251bRgEIAEoCSL9AQoYUGF5QWNjb3VudFZvdWNoZXJSZXF1",
            "ZXN0EhcKD3BheV9hY2NvdW50X3VpZBgBIAEoCRINCgVlbnRyeRgCIAEoCBIS",
            "Cgppc3N1ZV9kYXRlGAMgASgJEg8KB2RvY19udW0YBCABKAkSDgoGYW1vdW50",
            "GAUgASgJEhAKCGN1cl9jb2RlGAYgASgFEhEKCWV4Y2hfcmF0ZRgHIAEoARIT",
            "CgtkZXNjcmlwdGlvbhgIIAEoCRIVCg1nZW5lcmFsX2xhYmVsGAkgASgJEh0K",
            "FXJlc3BvbnNpYmlsaXR5X2NlbnRlchgKIAEoCRIUCgxwcm9qZWN0X2NvZGUY",
            "CyABKAkikAIKGVBheUFjY291bnRUcmFuc2ZlclJlcXVlc3QSHAoUZnJvbV9w",
            "YXlfYWNjb3VudF91aWQYASABKAkSGgoSdG9fcGF5X2FjY291bnRfdWlkGAIg",
            "ASgJEhIKCmlzc3VlX2RhdGUYAyABKAkSDwoHZG9jX251bRgEIAEoCRIOCgZh",
            "bW91bnQYBSABKAkSEAoIY3VyX2NvZGUYBiABKAUSEQoJZXhjaF9yYXRlGAcg",
            "ASgBEhMKC2Rlc2NyaXB0aW9uGAggASgJEhUKDWdlbmVyYWxfbGFiZWwYCSAB",
            "KAkSHQoVcmVzcG9uc2liaWxpdHlfY2VudGVyGAogASgJEhQKDHByb2plY3Rf",
            "Y29kZRgLIAEoCSJnChlQYXlBY2NvdW50Vm91Y2hlclJlc3BvbnNlEhEKCWVu",
            "dHJ5X3VpZBgBIAEoCRIQCghlbnRyeV9ubxgCIAEoCRIPCgdkb2NfbnVtGAMg",
            "ASgJEhQKDGFtb3VudF9sb2NhbBgEIAEoCTKpBQoMT2RlbWVTZXJ2aXNpEkwK",
            "B09sdXN0dXISHy50aWNhcmkudjEuUGF5bWVudENyZWF0ZVJlcXVlc3QaIC50",
            "aWNhcmkudjEuUGF5bWVudENyZWF0ZVJlc3BvbnNlEmsKFlBhemFyeWVyaUhh",
            "a2VkaXNLYXlkZXQSJy50aWNhcmkudjEuTWFya2V0cGxhY2VTZXR0bGVtZW50",
            "UmVxdWVzdBooLnRpY2FyaS52MS5NYXJrZXRwbGFjZVNldHRsZW1lbnRSZXNw",
            "b25zZRJJCgVHZXRpchIcLnRpY2FyaS52MS5QYXltZW50R2V0UmVxdWVzdBod",
            "LnRpY2FyaS52MS5QYXltZW50R2V0UmVzcG9uc2UiA5ACARJNCghHdW5jZWxs",
            "ZRIfLnRpY2FyaS52MS5QYXltZW50VXBkYXRlUmVxdWVzdBogLnRpY2FyaS52",
            "MS5QYXltZW50VXBkYXRlUmVzcG9uc2USSAoDU2lsEh8udGljYXJpLnYxLlBh",
            "eW1lbnREZWxldGVSZXF1ZXN0GiAudGljYXJpLnYxLlBheW1lbnREZWxldGVS",
            "ZXNwb25zZRJVCgpDYXJpVmlybWFuEiEudGljYXJpLnYxLlBhcnRuZXJUcmFu",
            "c2ZlclJlcXVlc3QaJC50aWNhcmkudjEuUGF5QWNjb3VudFZvdWNoZXJSZXNw",
            "b25zZRJSCgtPZGVtZVRhaHNpbBIgLnRpY2FyaS52MS5QYXltZW50Q2FwdHVy",
            "ZVJlcXVlc3QaIS50aWNhcmkudjEuUGF5bWVudFNlc3Npb25SZXNwb25zZRJP",
            "CglPZGVtZUlhZGUSHy50aWNhcmkudjEuUGF5bWVudFJlZnVuZFJlcXVlc3Qa",
            "IS50aWNhcmkudjEuUGF5bWVudFNlc3Npb25SZXNwb25zZTLYAwoNRGVrb250",
            "U2VydmlzaRJUCgdPbHVzdHVyEiMudGljYXJpLnYxLlBheUFjY291bnRWb3Vj",
            "aGVyUmVxdWVzdBokLnRpY2FyaS52MS5QYXlBY2NvdW50Vm91Y2hlclJlc3Bv",
            "bnNlElwKA1NpbBIpLnRpY2FyaS52MS5QYXlBY2NvdW50Vm91Y2hlckRlbGV0",
            "ZVJlcXVlc3QaKi50aWNhcmkudjEuUGF5QWNjb3VudFZvdWNoZXJEZWxldGVS",
            "ZXNwb25zZRJdCgVHZXRpchImLnRpY2FyaS52MS5QYXlBY2NvdW50Vm91Y2hl",
            "ckdldFJlcXVlc3QaJy50aWNhcmkudjEuUGF5QWNjb3VudFZvdWNoZXJHZXRS",
            "ZXNwb25zZSIDkAIBEl4KCEd1bmNlbGxlEikudGljYXJpLnYxLlBheUFjY291",
            "bnRWb3VjaGVyVXBkYXRlUmVxdWVzdBonLnRpY2FyaS52MS5QYXlBY2NvdW50",
            "Vm91Y2hlckdldFJlc3BvbnNlElQKBlZpcm1hbhIkLnRpY2FyaS52MS5QYXlB",
            "Y2NvdW50VHJhbnNmZXJSZXF1ZXN0GiQudGljYXJpLnYxLlBheUFjY291bnRW",
            "b3VjaGVyUmVzcG9uc2VCSlovdGljYXJpY29yZS1hcGkvcG9ydHMvZ3JwYy9w",
            "Yi90aWNhcmkvdjE7dGljYXJpdjGqAhZUaWNhcmlDb3JlLlNvemxlc21lLlYx",
            "YgZwcm90bzM=");

        // Builds with no dependency files, so every message a field refers to must be defined in
        // these same bytes. The outer entry passes null for enums and extensions and lists 27
        // message entries, which the library matches to the encoded messages by position, so their
        // order must follow the descriptor. Each entry names the C# properties in field order;
        // PaymentDetail lists 16, so its message has 16 fields, the twelfth being PersonnelId. The
        // second array names oneofs, and PersonnelId is listed there in four types, so its
        // presence is tracked apart from its value. The two delete responses pass null because
        // they have no fields.
        descriptor = pbr::FileDescriptor.FromGeneratedCode(
            System.Convert.FromBase64String(tanimVerisi),
            new pbr::FileDescriptor[] { },
            new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[]
            {
                new pbr::GeneratedClrTypeInfo(typeof(PaymentGetRequest), PaymentGetRequest.Parser,
                    new[] { "Uid" }, null, null, null, null),
                new pbr::GeneratedClrTypeInfo(typeof(PaymentGetResponse), PaymentGetResponse.Parser,
                    new[] { "Payment" }, null, null, null, null),
                new pbr::GeneratedClrTypeInfo(typeof(PaymentDetail), PaymentDetail.Parser,
                    new[] { "Uid", "DocNum", "IssueDate", "TransType", "PartnerId", "PartnerName", "PayAccountId", "Amount", "CurCode", "ExchRate", "Description", "PersonnelId", "PartnerLabel", "GeneralLabel", "ResponsibilityCenter", "ProjectCode" },
                    new[] { "PersonnelId" }, null, null, null),
                new pbr::GeneratedClrTypeInfo(typeof(PaymentUpdateRequest), PaymentUpdateRequest.Parser,
                    new[] { "Uid", "IssueDate", "PayAccountId", "Amount", "CurCode", "ExchRate", "Description", "PersonnelId", "PartnerLabel", "GeneralLabel", "ResponsibilityCenter", "ProjectCode" },
                    new[] { "PersonnelId" }, null, null, null),
                new pbr::GeneratedClrTypeInfo(typeof(PaymentUpdateResponse), PaymentUpdateResponse.Parser,
                    new[] { "DocNum" }, null, null, null, null),
                new pbr::GeneratedClrTypeInfo(typeof(PaymentDeleteRequest), PaymentDeleteRequest.Parser,
                    new[] { "Uid" }, null, null, null, null),
                new pbr::GeneratedClrTypeInfo(typeof(PaymentDeleteResponse), PaymentDeleteResponse.Parser,
                    null, null, null, null, null),
                new pbr::GeneratedClrTypeInfo(typeof(PayAccountVoucherGetRequest), PayAccountVoucherGetRequest.Parser,
                    new[] { "TransUid" }, null, null, null, null),
                new pbr::GeneratedClrTypeInfo(typeof(PayAccountVoucherGetResponse), PayAccountVoucherGetResponse.Parser,
                    new[] { "Voucher" }, null, null, null, null),
                new pbr::GeneratedClrTypeInfo(typeof(PayAccountVoucherDetail), PayAccountVoucherDetail.Parser,
                    new[] { "TransUid", "EntryNo", "DocNum", "IssueDate", "PayAccountId", "AccountName", "Entry", "Amount", "CurCode", "ExchRate", "Description", "GeneralLabel", "ResponsibilityCenter", "ProjectCode" },
                    null, null, null, null),
                new pbr::GeneratedClrTypeInfo(typeof(PayAccountVoucherUpdateRequest), PayAccountVoucherUpdateRequest.Parser,
                    new[] { "TransUid", "IssueDate", "DocNum", "Amount", "CurCode", "ExchRate", "Description", "GeneralLabel", "ResponsibilityCenter", "ProjectCode" },
                    null, null, null, null),
                new pbr::GeneratedClrTypeInfo(typeof(PayAccountVoucherDeleteRequest), PayAccountVoucherDeleteRequest.Parser,
                    new[] { "TransUid" }, null, null, null, null),
                new pbr::GeneratedClrTypeInfo(typeof(PayAccountVoucherDeleteResponse), PayAccountVoucherDeleteResponse.Parser,
                    null, null, null, null, null),
                new pbr::GeneratedClrTypeInfo(typeof(PaymentCaptureRequest), PaymentCaptureRequest.Parser,
                    new[] { "Uid", "Amount", "Senaryo" }, null, null, null, null),
                new pbr::GeneratedClrTypeInfo(typeof(PaymentRefundRequest), PaymentRefundRequest.Parser,
                    new[] { "Uid", "Amount", "Senaryo" }, null, null, null, null),
                new pbr::GeneratedClrTypeInfo(typeof(PaymentSessionResponse), PaymentSessionResponse.Parser,
                    new[] { "Session" }, null, null, null, null),
                new pbr::GeneratedClrTypeInfo(typeof(PaymentSession), PaymentSession.Parser,
                    new[] { "Uid", "ProviderCode", "ChannelUid", "CartUid", "OrderUid", "Status", "StatusLabel", "Amount", "CapturedAmount", "RefundedAmount", "CurCode", "RedirectUrl", "ProviderRef", "PaymentUid", "ErrorCode", "ErrorMessage", "CreatedAt", "Transactions" },
                    null, null, null, null),
                new pbr::GeneratedClrTypeInfo(typeof(PaymentTransaction), PaymentTransaction.Parser,
                    new[] { "Uid", "Kind", "Status", "Amount", "ProviderRef", "ErrorCode", "ErrorMessage", "CreatedAt" },
                    null, null, null, null),
                new pbr::GeneratedClrTypeInfo(typeof(PartnerTransferRequest), PartnerTransferRequest.Parser,
                    new[] { "FromPartnerUid", "ToPartnerUid", "IssueDate", "DueDate", "DocNum", "Amount", "CurCode", "ExchRate", "Description", "PersonnelId", "PartnerLabel", "GeneralLabel", "ResponsibilityCenter", "ProjectCode" },
                    new[] { "PersonnelId" }, null, null, null),
                new pbr::GeneratedClrTypeInfo(typeof(PaymentCreateRequest), PaymentCreateRequest.Parser,
                    new[] { "Input" }, null, null, null, null),
                new pbr::GeneratedClrTypeInfo(typeof(PaymentCreateResponse), PaymentCreateResponse.Parser,
                    new[] { "Uid", "DocNum" }, null, null, null, null),
                new pbr::GeneratedClrTypeInfo(typeof(PaymentInput), PaymentInput.Parser,
                    new[] { "DocNum", "IssueDate", "TransType", "PartnerId", "PayAccountId", "Amount", "CurCode", "ExchRate", "Description", "PersonnelId", "PartnerLabel", "GeneralLabel", "ResponsibilityCenter", "ProjectCode", "Data" },
                    new[] { "PersonnelId" }, null, null, null),
                new pbr::GeneratedClrTypeInfo(typeof(MarketplaceSettlementRequest), MarketplaceSettlementRequest.Parser,
                    new[] { "ChannelUid", "IssueDate", "Description", "CommissionProductId", "CommissionAmount", "CommissionVatRate", "OtherProductId", "OtherAmount", "OtherVatRate", "PayAccountUid", "NetAmount", "CurCode" },
                    null, null, null, null),
                new pbr::GeneratedClrTypeInfo(typeof(MarketplaceSettlementResponse), MarketplaceSettlementResponse.Parser,
                    new[] { "ExpenseInvoiceUid", "ExpenseInvoiceDocNum", "PaymentUid", "PaymentDocNum" },
                    null, null, null, null),
                new pbr::GeneratedClrTypeInfo(typeof(PayAccountVoucherRequest), PayAccountVoucherRequest.Parser,
                    new[] { "PayAccountUid", "Entry", "IssueDate", "DocNum", "Amount", "CurCode", "ExchRate", "Description", "GeneralLabel", "ResponsibilityCenter", "ProjectCode" },
                    null, null, null, null),
                new pbr::GeneratedClrTypeInfo(typeof(PayAccountTransferRequest), PayAccountTransferRequest.Parser,
                    new[] { "FromPayAccountUid", "ToPayAccountUid", "IssueDate", "DocNum", "Amount", "CurCode", "ExchRate", "Description", "GeneralLabel", "ResponsibilityCenter", "ProjectCode" },
                    null, null, null, null),
                new pbr::GeneratedClrTypeInfo(typeof(PayAccountVoucherResponse), PayAccountVoucherResponse.Parser,
                    new[] { "EntryUid", "EntryNo", "DocNum", "AmountLocal" },
                    null, null, null, null)
            }));
    }
}
