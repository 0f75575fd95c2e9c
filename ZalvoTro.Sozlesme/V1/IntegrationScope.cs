/*
 * Holds the scope of one connection (its uid, its name, the channels it may use, its permission
 * strings and its limits) as a protobuf message. WriteTo hands off to InternalWriteTo, and
 * CalculateSize must count exactly the bytes that method writes. Parsing through Parser or
 * MergeFrom(CodedInputStream) ends in InternalMergeFrom. Both strings default to empty and are
 * left off the wire when empty, while the three lists are appended to, not replaced, on every
 * merge or parse. Fields this type doesn't know are kept in _unknownFields so they survive a read
 * followed by a rewrite.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace ZalvoTro.Sozlesme.V1 {

  #region Messages
  /// <summary>
  /// Bağlantıya açık izin/kanal/limit sınırı.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class IntegrationScope : pb::IMessage<IntegrationScope>
      , pb::IBufferMessage
  {
    /// <summary>
    /// One shared parser for the type; its factory gives every parse a fresh, empty instance to
    /// fill.
    /// </summary>
    private static readonly pb::MessageParser<IntegrationScope> _parser = new pb::MessageParser<IntegrationScope>(() => new IntegrationScope());
    /// <summary>
    /// Stays null until parsing or merging meets a field number outside 1 to 5, so every user
    /// checks it for null first.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<IntegrationScope> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Picks this type's descriptor by its position in the file-level message list, so the index
      // has to match that list's order.
      get { return global::ZalvoTro.Sozlesme.V1.TanimReflection.Descriptor.MessageTypes[71]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public IntegrationScope() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public IntegrationScope(IntegrationScope other) : this() {
      // Strings are immutable, so sharing them is enough; the lists below are cloned so that
      // editing the copy's lists leaves the original's untouched.
      connectionUid_ = other.connectionUid_;
      connectionName_ = other.connectionName_;
      channels_ = other.channels_.Clone();
      permissions_ = other.permissions_.Clone();
      limits_ = other.limits_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public IntegrationScope Clone() {
      return new IntegrationScope(this);
    }

    /// <summary>Field number for the "connection_uid" field.</summary>
    public const int ConnectionUidFieldNumber = 1;
    /// <summary>
    /// Starts as empty, not null, and the setter rejects null with ArgumentNullException, so the
    /// Length checks elsewhere never see null.
    /// </summary>
    private string connectionUid_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string ConnectionUid {
      get { return connectionUid_; }
      set {
        connectionUid_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "connection_name" field.</summary>
    public const int ConnectionNameFieldNumber = 2;
    private string connectionName_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string ConnectionName {
      get { return connectionName_; }
      set {
        connectionName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "channels" field.</summary>
    public const int ChannelsFieldNumber = 3;
    /// <summary>
    /// Tag 26 is field 3 shifted left by three bits, combined with wire type 2 (length-delimited):
    /// (3&lt;&lt;3)|2 = 26. Each channel is written as its own tagged entry.
    /// </summary>
    private static readonly pb::FieldCodec<global::ZalvoTro.Sozlesme.V1.IntegrationScopeChannel> _repeated_channels_codec
        = pb::FieldCodec.ForMessage(26, global::ZalvoTro.Sozlesme.V1.IntegrationScopeChannel.Parser);
    /// <summary>
    /// Read-only with a getter only, so callers change the list's contents but can never swap in
    /// another list.
    /// </summary>
    private readonly pbc::RepeatedField<global::ZalvoTro.Sozlesme.V1.IntegrationScopeChannel> channels_ = new pbc::RepeatedField<global::ZalvoTro.Sozlesme.V1.IntegrationScopeChannel>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::ZalvoTro.Sozlesme.V1.IntegrationScopeChannel> Channels {
      get { return channels_; }
    }

    /// <summary>Field number for the "permissions" field.</summary>
    public const int PermissionsFieldNumber = 4;
    /// <summary>
    /// Tag 34 = (4&lt;&lt;3)|2; each permission string goes out as a separate length-delimited
    /// entry.
    /// </summary>
    private static readonly pb::FieldCodec<string> _repeated_permissions_codec
        = pb::FieldCodec.ForString(34);
    private readonly pbc::RepeatedField<string> permissions_ = new pbc::RepeatedField<string>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<string> Permissions {
      get { return permissions_; }
    }

    /// <summary>Field number for the "limits" field.</summary>
    public const int LimitsFieldNumber = 5;
    /// <summary>
    /// Tag 42 = (5&lt;&lt;3)|2, for the limit messages.
    /// </summary>
    private static readonly pb::FieldCodec<global::ZalvoTro.Sozlesme.V1.IntegrationScopeLimit> _repeated_limits_codec
        = pb::FieldCodec.ForMessage(42, global::ZalvoTro.Sozlesme.V1.IntegrationScopeLimit.Parser);
    private readonly pbc::RepeatedField<global::ZalvoTro.Sozlesme.V1.IntegrationScopeLimit> limits_ = new pbc::RepeatedField<global::ZalvoTro.Sozlesme.V1.IntegrationScopeLimit>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::ZalvoTro.Sozlesme.V1.IntegrationScopeLimit> Limits {
      get { return limits_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as IntegrationScope);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(IntegrationScope other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // The lists are compared element by element, so order matters: permissions ["a","b"] and
      // ["b","a"] are unequal. Differing unknown fields also make two messages unequal.
      if (ConnectionUid != other.ConnectionUid) return false;
      if (ConnectionName != other.ConnectionName) return false;
      if(!channels_.Equals(other.channels_)) return false;
      if(!permissions_.Equals(other.permissions_)) return false;
      if(!limits_.Equals(other.limits_)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // The parts are combined by XOR, and every part that Equals compares feeds in, so equal
      // messages give equal hashes. Empty strings add nothing.
      int hash = 1;
      if (ConnectionUid.Length != 0) hash ^= ConnectionUid.GetHashCode();
      if (ConnectionName.Length != 0) hash ^= ConnectionName.GetHashCode();
      hash ^= channels_.GetHashCode();
      hash ^= permissions_.GetHashCode();
      hash ^= limits_.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Renders the message as JSON text, which the DebuggerDisplay attribute also shows.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Empty strings are skipped, because a reader that finds no field 1 leaves the value at its
      // empty default anyway. Tag 10 = (1<<3)|2.
      if (ConnectionUid.Length != 0) {
        output.WriteRawTag(10);
        output.WriteString(ConnectionUid);
      }
      if (ConnectionName.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(ConnectionName);
      }
      // Lists are written after the strings, in field-number order. An empty list writes nothing.
      channels_.WriteTo(ref output, _repeated_channels_codec);
      permissions_.WriteTo(ref output, _repeated_permissions_codec);
      limits_.WriteTo(ref output, _repeated_limits_codec);
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (ConnectionUid.Length != 0) {
        // The tag takes one byte because 10 and 18 are below 128. ComputeStringSize adds the
        // length prefix and the UTF-8 bytes, so "abc" costs 1+1+3 = 5. This must stay in step with
        // InternalWriteTo.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ConnectionUid);
      }
      if (ConnectionName.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ConnectionName);
      }
      size += channels_.CalculateSize(_repeated_channels_codec);
      size += permissions_.CalculateSize(_repeated_permissions_codec);
      size += limits_.CalculateSize(_repeated_limits_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(IntegrationScope other) {
      // Merging null changes nothing.
      if (other == null) {
        return;
      }
      // An empty string in other never clears a value here. Merging {uid "A"} into {uid "B", name
      // "N"} gives uid "A" and name "N".
      if (other.ConnectionUid.Length != 0) {
        ConnectionUid = other.ConnectionUid;
      }
      if (other.ConnectionName.Length != 0) {
        ConnectionName = other.ConnectionName;
      }
      // Lists are appended, not replaced, and duplicates are kept: ["x"] merged with ["x","y"]
      // gives ["x","x","y"].
      channels_.Add(other.channels_);
      permissions_.Add(other.permissions_);
      limits_.Add(other.limits_);
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
        // Wire type 4 marks the end of a group, so when this message is read inside a group,
        // reading stops there.
        if ((tag & 7) == 4) {
          // Abort on any end group tag.
          return;
        }
        switch(tag) {
          default:
            // Unrecognised tags are stored rather than dropped, so that WriteTo can emit them
            // again.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // If field 1 appears more than once, the last value wins.
            ConnectionUid = input.ReadString();
            break;
          }
          case 18: {
            ConnectionName = input.ReadString();
            break;
          }
          case 26: {
            // Appends to the existing list, so parsing into a non-empty instance adds to its
            // entries instead of replacing them.
            channels_.AddEntriesFrom(ref input, _repeated_channels_codec);
            break;
          }
          case 34: {
            permissions_.AddEntriesFrom(ref input, _repeated_permissions_codec);
            break;
          }
          case 42: {
            limits_.AddEntriesFrom(ref input, _repeated_limits_codec);
            break;
          }
        }
      }
    }

  }

  #endregion

}

#endregion Designer generated code
