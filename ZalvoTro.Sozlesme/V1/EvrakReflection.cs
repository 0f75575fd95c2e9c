/*
 * Exposes one shared protobuf file descriptor through a static read-only property backed by a
 * private field.
 */
#pragma warning disable 0414, 1591, 8981
#region Designer generated code

using pbr = global::Google.Protobuf.Reflection;

namespace ZalvoTro.Sozlesme.V1 {
  public static partial class EvrakReflection
  {
    private static pbr::FileDescriptor descriptor;

    public static pbr::FileDescriptor Descriptor
    {
      // Returns the field as stored, building nothing here.
      get { return descriptor; }
    }
  }
}
#endregion
