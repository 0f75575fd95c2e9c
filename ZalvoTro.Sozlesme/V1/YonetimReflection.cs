#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace ZalvoTro.Sozlesme.V1 {

  /// <summary>Holder for reflection information generated from ticari/v1/yonetim.proto</summary>
  public static partial class YonetimReflection {

    #region Descriptor
    /// <summary>File descriptor for ticari/v1/yonetim.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Returns the shared static field directly, with no lazy creation or copying.
      get { return descriptor; }
    }
    /// <summary>
    /// Single static instance backing Descriptor, shared by every caller in the process.
    /// </summary>
    private static pbr::FileDescriptor descriptor;
    #endregion
  }
}

#endregion Designer generated code
