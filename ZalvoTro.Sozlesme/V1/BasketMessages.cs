/*
 * Defines four protobuf message classes for the basket calls: a read response and a save response
 * that each wrap one Basket, a create request that wraps one BasketInput, and an update request
 * that puts a string uid before its BasketInput. Each class follows the same cycle: a static
 * parser creates an empty instance and fills it from the wire tag by tag. CalculateSize and
 * InternalWriteTo emit only fields that are set, and any unrecognized tag is kept in
 * _unknownFields and written back out unchanged. Clone deep-copies nested messages, and MergeFrom
 * merges nested messages rather than replacing them. Equals and GetHashCode cover every field plus
 * the kept unknown fields.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace ZalvoTro.Sozlesme.V1 {

  /// <summary>
  /// Response to the basket read call. Basket in field 1 is its only field and is null when the
  /// server sent none. The debugger shows the message through ToString.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
  public sealed class BasketGetResponse : pb::IMessage<BasketGetResponse>, pb::IBufferMessage
  {
    /// <summary>
    /// Static parser shared by all callers. Each parse starts from a fresh empty BasketGetResponse,
    /// so parsed messages never share state.
    /// </summary>
    private static readonly pb::MessageParser<BasketGetResponse> _parser = new pb::MessageParser<BasketGetResponse>(() => new BasketGetResponse());
    /// <summary>
    /// Parsing stores tags this class does not recognize here and re-emits them on write, so extra
    /// fields from a newer peer survive a read-modify-send round trip. It stays null until the
    /// first unknown tag arrives.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<BasketGetResponse> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Descriptor at position 3 in the shared file descriptor's message list. The index must
      // follow the declaration order there.
      get { return global::ZalvoTro.Sozlesme.V1.TaslakReflection.Descriptor.MessageTypes[3]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public BasketGetResponse() {
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public BasketGetResponse(BasketGetResponse other) : this() {
      // Deep copy: the nested Basket is cloned, so editing the copy's basket never alters the
      // original. A null basket stays null.
      basket_ = other.basket_ != null ? other.basket_.Clone() : null;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public BasketGetResponse Clone() {
      return new BasketGetResponse(this);
    }

    /// <summary>Field number for the "basket" field.</summary>
    public const int BasketFieldNumber = 1;
    /// <summary>
    /// Null means the field is absent. The setter accepts null without a check, unlike the string
    /// field of the update request.
    /// </summary>
    private global::ZalvoTro.Sozlesme.V1.Basket basket_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::ZalvoTro.Sozlesme.V1.Basket Basket {
      get { return basket_; }
      set {
        basket_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // Any object that is not a BasketGetResponse, including null, becomes null through the
      // as-cast and so compares unequal.
      return Equals(other as BasketGetResponse);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(BasketGetResponse other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Baskets compare by value through Basket's own Equals, so two responses holding equal but
      // separate baskets are equal.
      if (!object.Equals(Basket, other.Basket)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and XORs in each present part. An absent basket adds nothing, which keeps
      // equal messages at equal hashes.
      int hash = 1;
      if (basket_ != null) hash ^= Basket.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Renders the message as JSON for logs and for the debugger display declared on the class.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // WriteRawMessage routes back into InternalWriteTo below through the IBufferMessage
      // interface.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (basket_ != null) {
        // Raw tag 10 is field number 1 shifted left by three (8) plus wire type 2 for
        // length-delimited data. WriteMessage then writes the basket's length followed by its
        // bytes.
        output.WriteRawTag(10);
        output.WriteMessage(Basket);
      }
      if (_unknownFields != null) {
        // Unknown fields go out after the known ones, exactly as they were read.
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (basket_ != null) {
        // Counts one byte for tag 10 plus the basket's length prefix and body: a 5-byte basket
        // costs 1 + 1 + 5 = 7 bytes. This must agree with InternalWriteTo, which writes the same
        // field under the same null check.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Basket);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(BasketGetResponse other) {
      // Merging from null leaves this message unchanged.
      if (other == null) {
        return;
      }
      if (other.basket_ != null) {
        // A basket coming from other is merged into the existing one instead of replacing it, so
        // fields set only on this side stay. When this side has no basket yet, an empty one is
        // created first to merge into.
        if (basket_ == null) {
          Basket = new global::ZalvoTro.Sozlesme.V1.Basket();
        }
        Basket.MergeFrom(other.Basket);
      }
      // Unknown fields from both messages are combined rather than overwritten.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Reads into this instance on top of its current contents, so parsing into a message that
      // already has fields merges rather than resets.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
        // Wire type 4 marks the end of a group. Returning here hands control back when this
        // message was read as a group.
        if ((tag & 7) == 4) {
          return;
        }
        switch(tag) {
          default:
            // Any tag other than 10, including field 1 sent with another wire type, is kept as
            // unknown instead of being rejected.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // If field 1 occurs more than once, each occurrence merges into the same Basket, as
            // protobuf requires for message fields.
            if (basket_ == null) {
              Basket = new global::ZalvoTro.Sozlesme.V1.Basket();
            }
            input.ReadMessage(Basket);
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// Request for the create and save-item-count calls. It carries a single BasketInput in field 1,
  /// which is null when absent.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
  public sealed class BasketCreateRequest : pb::IMessage<BasketCreateRequest>, pb::IBufferMessage
  {
    private static readonly pb::MessageParser<BasketCreateRequest> _parser = new pb::MessageParser<BasketCreateRequest>(() => new BasketCreateRequest());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<BasketCreateRequest> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Descriptor at position 4 in the shared file descriptor's message list, right after the
      // read response.
      get { return global::ZalvoTro.Sozlesme.V1.TaslakReflection.Descriptor.MessageTypes[4]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public BasketCreateRequest() {
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public BasketCreateRequest(BasketCreateRequest other) : this() {
      // The nested input is cloned, so the copy can be edited without touching the request it came
      // from.
      input_ = other.input_ != null ? other.input_.Clone() : null;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public BasketCreateRequest Clone() {
      return new BasketCreateRequest(this);
    }

    /// <summary>Field number for the "input" field.</summary>
    public const int InputFieldNumber = 1;
    /// <summary>
    /// Null means no input was set. Serialization then writes nothing for field 1, and an empty
    /// request encodes to zero bytes.
    /// </summary>
    private global::ZalvoTro.Sozlesme.V1.BasketInput input_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::ZalvoTro.Sozlesme.V1.BasketInput Input {
      get { return input_; }
      set {
        input_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as BasketCreateRequest);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(BasketCreateRequest other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Inputs compare through BasketInput's own Equals, so separate but equal inputs make equal
      // requests.
      if (!object.Equals(Input, other.Input)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // An absent input contributes nothing to the hash, matching the null case in Equals.
      if (input_ != null) hash ^= Input.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (input_ != null) {
        // Field 1 with wire type 2 gives tag 10, the same tag value as the basket field of the
        // response messages.
        output.WriteRawTag(10);
        output.WriteMessage(Input);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (input_ != null) {
        // One tag byte plus the input's length prefix and body. An empty BasketInput still costs 1
        // + 1 + 0 = 2 bytes, because a present but empty message is written.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Input);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(BasketCreateRequest other) {
      if (other == null) {
        return;
      }
      if (other.input_ != null) {
        // Input from other is merged field by field into this input, which is created first if
        // missing.
        if (input_ == null) {
          Input = new global::ZalvoTro.Sozlesme.V1.BasketInput();
        }
        Input.MergeFrom(other.Input);
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        // Wire type 4 ends a group, so parsing stops here without consuming further fields.
        if ((tag & 7) == 4) {
          return;
        }
        switch(tag) {
          default:
            // Unrecognized tags are kept verbatim so they can be written back out later.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // Repeated field-1 data merges into one BasketInput rather than replacing it.
            if (input_ == null) {
              Input = new global::ZalvoTro.Sozlesme.V1.BasketInput();
            }
            input.ReadMessage(Input);
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// Request for the update call: the basket's uid as a string in field 1 and the new BasketInput
  /// in field 2.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
  public sealed class BasketUpdateRequest : pb::IMessage<BasketUpdateRequest>, pb::IBufferMessage
  {
    private static readonly pb::MessageParser<BasketUpdateRequest> _parser = new pb::MessageParser<BasketUpdateRequest>(() => new BasketUpdateRequest());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<BasketUpdateRequest> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Descriptor at position 5 in the shared file descriptor's message list.
      get { return global::ZalvoTro.Sozlesme.V1.TaslakReflection.Descriptor.MessageTypes[5]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public BasketUpdateRequest() {
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public BasketUpdateRequest(BasketUpdateRequest other) : this() {
      // Strings are immutable, so sharing the reference is enough; only the nested input needs a
      // real clone.
      uid_ = other.uid_;
      input_ = other.input_ != null ? other.input_.Clone() : null;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public BasketUpdateRequest Clone() {
      return new BasketUpdateRequest(this);
    }

    /// <summary>Field number for the "uid" field.</summary>
    public const int UidFieldNumber = 1;
    /// <summary>
    /// Starts as an empty string, never null, which stands for an unset uid and keeps the Length
    /// checks below from throwing.
    /// </summary>
    private string uid_ = "";
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Uid {
      get { return uid_; }
      set {
        // Rejects null: CheckNotNull throws ArgumentNullException, so clearing the uid means
        // assigning an empty string.
        uid_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "input" field.</summary>
    public const int InputFieldNumber = 2;
    private global::ZalvoTro.Sozlesme.V1.BasketInput input_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::ZalvoTro.Sozlesme.V1.BasketInput Input {
      get { return input_; }
      set {
        input_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as BasketUpdateRequest);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(BasketUpdateRequest other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Uids compare with ordinal string equality, so letter case matters.
      if (Uid != other.Uid) return false;
      if (!object.Equals(Input, other.Input)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // An empty uid is left out of the hash, in line with it never being written to the wire.
      if (Uid.Length != 0) hash ^= Uid.GetHashCode();
      if (input_ != null) hash ^= Input.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // An empty uid is never written, so a receiver cannot tell it from a missing one; both parse
      // as an empty string.
      if (Uid.Length != 0) {
        output.WriteRawTag(10);
        output.WriteString(Uid);
      }
      if (input_ != null) {
        // Raw tag 18 is field number 2 shifted left by three (16) plus wire type 2.
        output.WriteRawTag(18);
        output.WriteMessage(Input);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (Uid.Length != 0) {
        // A 10-character ASCII uid costs 1 tag byte + 1 length byte + 10 = 12 bytes. Non-ASCII
        // characters take more than one UTF-8 byte each.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Uid);
      }
      if (input_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Input);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(BasketUpdateRequest other) {
      if (other == null) {
        return;
      }
      // Only a non-empty uid overwrites, so merging a message with an empty uid keeps this
      // message's uid.
      if (other.Uid.Length != 0) {
        Uid = other.Uid;
      }
      // Input merges into the existing BasketInput, creating one if this side had none.
      if (other.input_ != null) {
        if (input_ == null) {
          Input = new global::ZalvoTro.Sozlesme.V1.BasketInput();
        }
        Input.MergeFrom(other.Input);
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        // An end-group tag stops parsing of this message here.
        if ((tag & 7) == 4) {
          return;
        }
        switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // If field 1 appears twice, the later uid overwrites the earlier one, unlike Input,
            // which merges.
            Uid = input.ReadString();
            break;
          }
          case 18: {
            // Field 2 data merges into the existing input, so it can arrive split over several
            // occurrences.
            if (input_ == null) {
              Input = new global::ZalvoTro.Sozlesme.V1.BasketInput();
            }
            input.ReadMessage(Input);
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// Response to every basket write call. Like the read response, it holds a single Basket in field
  /// 1, which is null when none was sent.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
  public sealed class BasketSaveResponse : pb::IMessage<BasketSaveResponse>, pb::IBufferMessage
  {
    private static readonly pb::MessageParser<BasketSaveResponse> _parser = new pb::MessageParser<BasketSaveResponse>(() => new BasketSaveResponse());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<BasketSaveResponse> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Descriptor at position 6 in the shared file descriptor's message list.
      get { return global::ZalvoTro.Sozlesme.V1.TaslakReflection.Descriptor.MessageTypes[6]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public BasketSaveResponse() {
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public BasketSaveResponse(BasketSaveResponse other) : this() {
      // Cloning copies the basket deeply and the unknown fields too, so the copy re-serializes to
      // the same bytes.
      basket_ = other.basket_ != null ? other.basket_.Clone() : null;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public BasketSaveResponse Clone() {
      return new BasketSaveResponse(this);
    }

    /// <summary>Field number for the "basket" field.</summary>
    public const int BasketFieldNumber = 1;
    /// <summary>
    /// Null means absent. Reading Basket on a parsed response without field 1 returns null, not an
    /// empty basket.
    /// </summary>
    private global::ZalvoTro.Sozlesme.V1.Basket basket_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::ZalvoTro.Sozlesme.V1.Basket Basket {
      get { return basket_; }
      set {
        basket_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as BasketSaveResponse);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(BasketSaveResponse other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Two responses are equal only when both baskets are equal or both absent, and their unknown
      // fields match.
      if (!object.Equals(Basket, other.Basket)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // The hash XORs the basket's hash onto 1 when present, so an empty response hashes to 1
      // unless it holds unknown fields.
      if (basket_ != null) hash ^= Basket.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (basket_ != null) {
        // Tag 10 followed by the basket's length and bytes, written only when a basket is set.
        output.WriteRawTag(10);
        output.WriteMessage(Basket);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (basket_ != null) {
        // Must agree with InternalWriteTo above. A basket written with a 2-byte length prefix, for
        // instance 200 bytes long, costs 1 + 2 + 200 = 203 bytes.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Basket);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(BasketSaveResponse other) {
      if (other == null) {
        return;
      }
      if (other.basket_ != null) {
        // Basket data from other is merged into this response's basket, which is created first
        // when absent.
        if (basket_ == null) {
          Basket = new global::ZalvoTro.Sozlesme.V1.Basket();
        }
        Basket.MergeFrom(other.Basket);
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Parses on top of the current contents, merging rather than resetting.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        // Wire type 4 ends a group and returns control to the enclosing reader.
        if ((tag & 7) == 4) {
          return;
        }
        switch(tag) {
          default:
            // Unknown tags, including field 1 with an unexpected wire type, are kept for
            // re-emission instead of failing the parse.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // Several occurrences of field 1 all merge into one Basket instance.
            if (basket_ == null) {
              Basket = new global::ZalvoTro.Sozlesme.V1.Basket();
            }
            input.ReadMessage(Basket);
            break;
          }
        }
      }
    }

  }

}

#endregion Designer generated code
