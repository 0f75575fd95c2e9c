/*
 * Defines two protobuf message classes for the seller revenue summary, each holding flat fields
 * that can read, write, compare, clone and merge themselves in the protobuf binary format. Data
 * comes in through Parser or MergeFrom(CodedInputStream), which call InternalMergeFrom to assign
 * each recognised tag to its property. Data goes out through WriteTo, which calls InternalWriteTo,
 * and CalculateSize must give the exact byte count that writing produces. Fields left at their
 * default (empty string or zero) are never written, hashed or merged, so empty and unset cannot be
 * told apart. Tags the class does not recognise are kept in _unknownFields and written back out
 * unchanged.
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
  /// Satıcı şahsi ciro özeti — vardiya bölümü (aktif/kapalı).
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class SalesSummaryShift : pb::IMessage<SalesSummaryShift>
      , pb::IBufferMessage
  {
    /// <summary>
    /// The factory lambda creates a fresh SalesSummaryShift for every parse, so parsed messages
    /// never share state. The parser itself is static and readonly and is shared by all callers.
    /// </summary>
    private static readonly pb::MessageParser<SalesSummaryShift> _parser = new pb::MessageParser<SalesSummaryShift>(() => new SalesSummaryShift());
    /// <summary>
    /// Holds wire fields whose tags this class does not recognise. It stays null until the first
    /// such field arrives, which is why every use below checks for null or goes through
    /// UnknownFieldSet's static helpers.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<SalesSummaryShift> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Finds the schema by position 17 in the RaporReflection descriptor's message list, so it
      // depends on the order of messages there.
      get { return global::ZalvoTro.Sozlesme.V1.RaporReflection.Descriptor.MessageTypes[17]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SalesSummaryShift() {
      // Runs the partial hook so another part of this partial class can add setup. If no part
      // implements OnConstruction, the call has no effect.
      OnConstruction();
    }

    partial void OnConstruction();

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SalesSummaryShift(SalesSummaryShift other) : this() {
      uid_ = other.uid_;
      cashier_ = other.cashier_;
      accountName_ = other.accountName_;
      openedAt_ = other.openedAt_;
      closedAt_ = other.closedAt_;
      status_ = other.status_;
      openingFloat_ = other.openingFloat_;
      expectedCash_ = other.expectedCash_;
      countedCash_ = other.countedCash_;
      difference_ = other.difference_;
      // Gives the copy its own unknown-field set, so later merges into the copy leave the source's
      // set untouched.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SalesSummaryShift Clone() {
      // Goes through the copy constructor, so the result compares Equal to this instance until
      // either one is changed.
      return new SalesSummaryShift(this);
    }

    /// <summary>Field number for the "uid" field.</summary>
    public const int UidFieldNumber = 1;
    /// <summary>
    /// Every string field starts as "" rather than null, so the Length checks in hashing, writing
    /// and merging never meet a null.
    /// </summary>
    private string uid_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Uid {
      get { return uid_; }
      set {
        // CheckNotNull throws ArgumentNullException on null, which keeps the never-null rule. To
        // clear a field, assign "" instead.
        uid_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "cashier" field.</summary>
    public const int CashierFieldNumber = 2;
    private string cashier_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Cashier {
      get { return cashier_; }
      set {
        cashier_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "account_name" field.</summary>
    public const int AccountNameFieldNumber = 3;
    private string accountName_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string AccountName {
      get { return accountName_; }
      set {
        accountName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "opened_at" field.</summary>
    public const int OpenedAtFieldNumber = 4;
    private string openedAt_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string OpenedAt {
      get { return openedAt_; }
      set {
        openedAt_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "closed_at" field.</summary>
    public const int ClosedAtFieldNumber = 5;
    private string closedAt_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string ClosedAt {
      get { return closedAt_; }
      set {
        closedAt_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "status" field.</summary>
    public const int StatusFieldNumber = 6;
    /// <summary>
    /// Status is a plain int with no range check. Zero is its default and counts as unset
    /// everywhere below.
    /// </summary>
    private int status_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int Status {
      get { return status_; }
      set {
        status_ = value;
      }
    }

    /// <summary>Field number for the "opening_float" field.</summary>
    public const int OpeningFloatFieldNumber = 7;
    private string openingFloat_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string OpeningFloat {
      get { return openingFloat_; }
      set {
        openingFloat_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "expected_cash" field.</summary>
    public const int ExpectedCashFieldNumber = 8;
    /// <summary>
    /// Cash amounts are held as text and are never parsed or compared as numbers here. Equals
    /// compares them as ordinal strings, so "10.0" and "10.00" count as different values.
    /// </summary>
    private string expectedCash_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string ExpectedCash {
      get { return expectedCash_; }
      set {
        expectedCash_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "counted_cash" field.</summary>
    public const int CountedCashFieldNumber = 9;
    private string countedCash_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string CountedCash {
      get { return countedCash_; }
      set {
        countedCash_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "difference" field.</summary>
    public const int DifferenceFieldNumber = 10;
    /// <summary>
    /// Stored exactly as given. Nothing in this class works it out from ExpectedCash and
    /// CountedCash or checks it against them.
    /// </summary>
    private string difference_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Difference {
      get { return difference_; }
      set {
        difference_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // The as cast yields null for any object that is not a SalesSummaryShift, and the typed
      // overload returns false for null.
      return Equals(other as SalesSummaryShift);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(SalesSummaryShift other) {
      // Checks null first, then identity as a shortcut, then each field in field-number order,
      // returning false at the first mismatch.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Uid != other.Uid) return false;
      if (Cashier != other.Cashier) return false;
      if (AccountName != other.AccountName) return false;
      if (OpenedAt != other.OpenedAt) return false;
      if (ClosedAt != other.ClosedAt) return false;
      if (Status != other.Status) return false;
      if (OpeningFloat != other.OpeningFloat) return false;
      if (ExpectedCash != other.ExpectedCash) return false;
      if (CountedCash != other.CountedCash) return false;
      if (Difference != other.Difference) return false;
      // Unknown fields take part, so two messages with the same known fields but different
      // unrecognised data are not equal. The static object.Equals handles the case where either
      // set is null.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and XORs in only the non-default fields. Equal messages skip the same fields,
      // which keeps the hash consistent with Equals. String hashes are randomised per process in
      // .NET, so the result must not be stored or sent.
      int hash = 1;
      if (Uid.Length != 0) hash ^= Uid.GetHashCode();
      if (Cashier.Length != 0) hash ^= Cashier.GetHashCode();
      if (AccountName.Length != 0) hash ^= AccountName.GetHashCode();
      if (OpenedAt.Length != 0) hash ^= OpenedAt.GetHashCode();
      if (ClosedAt.Length != 0) hash ^= ClosedAt.GetHashCode();
      if (Status != 0) hash ^= Status.GetHashCode();
      if (OpeningFloat.Length != 0) hash ^= OpeningFloat.GetHashCode();
      if (ExpectedCash.Length != 0) hash ^= ExpectedCash.GetHashCode();
      if (CountedCash.Length != 0) hash ^= CountedCash.GetHashCode();
      if (Difference.Length != 0) hash ^= Difference.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Renders the message as JSON text. The DebuggerDisplay attribute on the class shows this
      // string in the debugger.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Hands the message to the stream, which calls back into InternalWriteTo below.
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Each non-default field is written as a tag followed by its value, in field-number order.
      // The tag is field number shifted left by three, OR wire type. For example, Uid is 1<<3 | 2
      // (length-delimited) = 10.
      if (Uid.Length != 0) {
        output.WriteRawTag(10);
        output.WriteString(Uid);
      }
      if (Cashier.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(Cashier);
      }
      if (AccountName.Length != 0) {
        output.WriteRawTag(26);
        output.WriteString(AccountName);
      }
      if (OpenedAt.Length != 0) {
        output.WriteRawTag(34);
        output.WriteString(OpenedAt);
      }
      if (ClosedAt.Length != 0) {
        output.WriteRawTag(42);
        output.WriteString(ClosedAt);
      }
      if (Status != 0) {
        // Status uses wire type 0 (varint), so its tag is 6<<3 | 0 = 48. A negative int32 is
        // sign-extended and takes ten bytes on the wire.
        output.WriteRawTag(48);
        output.WriteInt32(Status);
      }
      if (OpeningFloat.Length != 0) {
        output.WriteRawTag(58);
        output.WriteString(OpeningFloat);
      }
      if (ExpectedCash.Length != 0) {
        output.WriteRawTag(66);
        output.WriteString(ExpectedCash);
      }
      if (CountedCash.Length != 0) {
        output.WriteRawTag(74);
        output.WriteString(CountedCash);
      }
      if (Difference.Length != 0) {
        output.WriteRawTag(82);
        output.WriteString(Difference);
      }
      // Unknown fields are written after the known ones, so data from fields this class does not
      // recognise survives a read-then-write round trip.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Mirrors InternalWriteTo condition by condition. If a field is written there but not
      // counted here, or the reverse, the computed size will not match the bytes written.
      int size = 0;
      if (Uid.Length != 0) {
        // The 1 is the tag byte, since field numbers up to 15 fit in one tag byte.
        // ComputeStringSize adds the length prefix and the UTF-8 bytes. For example, Uid "ab"
        // gives 1 + 1 + 2 = 4.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Uid);
      }
      if (Cashier.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Cashier);
      }
      if (AccountName.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(AccountName);
      }
      if (OpenedAt.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(OpenedAt);
      }
      if (ClosedAt.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ClosedAt);
      }
      if (Status != 0) {
        // Status 5 gives 1 + 1 = 2 bytes, while Status -1 gives 1 + 10 = 11 bytes because of sign
        // extension.
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Status);
      }
      if (OpeningFloat.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(OpeningFloat);
      }
      if (ExpectedCash.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ExpectedCash);
      }
      if (CountedCash.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(CountedCash);
      }
      if (Difference.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Difference);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(SalesSummaryShift other) {
      // Merging from null leaves this message unchanged.
      if (other == null) {
        return;
      }
      // Only non-default values overwrite, so a merge can never clear a field. Merging an empty
      // Uid over "A" keeps "A", and Status 0 from other keeps the current Status.
      if (other.Uid.Length != 0) {
        Uid = other.Uid;
      }
      if (other.Cashier.Length != 0) {
        Cashier = other.Cashier;
      }
      if (other.AccountName.Length != 0) {
        AccountName = other.AccountName;
      }
      if (other.OpenedAt.Length != 0) {
        OpenedAt = other.OpenedAt;
      }
      if (other.ClosedAt.Length != 0) {
        ClosedAt = other.ClosedAt;
      }
      if (other.Status != 0) {
        Status = other.Status;
      }
      if (other.OpeningFloat.Length != 0) {
        OpeningFloat = other.OpeningFloat;
      }
      if (other.ExpectedCash.Length != 0) {
        ExpectedCash = other.ExpectedCash;
      }
      if (other.CountedCash.Length != 0) {
        CountedCash = other.CountedCash;
      }
      if (other.Difference.Length != 0) {
        Difference = other.Difference;
      }
      // Unknown fields from other are added to this message's set, which is created if it was
      // null.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Reads into this existing instance, so any field already set and absent from the input
      // keeps its value.
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      // Reads tags until ReadTag returns 0, which marks the end of the input.
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      // Wire type 4 marks the end of a group. This message has no groups, so the loop stops there
      // and returns what it has read so far.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Any tag not listed goes to the unknown-field set. This includes a known field number
            // sent with an unexpected wire type; for example, field 1 sent as a varint has tag
            // 1<<3 | 0 = 8 and lands here.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          // If the same tag appears twice, the later value overwrites the earlier one, so the last
          // occurrence wins.
          case 10: {
            Uid = input.ReadString();
            break;
          }
          case 18: {
            Cashier = input.ReadString();
            break;
          }
          case 26: {
            AccountName = input.ReadString();
            break;
          }
          case 34: {
            OpenedAt = input.ReadString();
            break;
          }
          case 42: {
            ClosedAt = input.ReadString();
            break;
          }
          case 48: {
            // Read as a varint, matching the wire type in tag 48.
            Status = input.ReadInt32();
            break;
          }
          case 58: {
            OpeningFloat = input.ReadString();
            break;
          }
          case 66: {
            ExpectedCash = input.ReadString();
            break;
          }
          case 74: {
            CountedCash = input.ReadString();
            break;
          }
          case 82: {
            Difference = input.ReadString();
            break;
          }
        }
      }
    }
  }

  /// <summary>
  /// Satıcı şahsi ciro özeti — zaman kovası.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class SalesSummaryBucket : pb::IMessage<SalesSummaryBucket>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Same per-parse factory pattern as the shift message, so parsed buckets never share state.
    /// </summary>
    private static readonly pb::MessageParser<SalesSummaryBucket> _parser = new pb::MessageParser<SalesSummaryBucket>(() => new SalesSummaryBucket());
    /// <summary>
    /// Stays null until an unrecognised tag is read; all later uses check for null or go through
    /// UnknownFieldSet's helpers.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<SalesSummaryBucket> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Position 18 in the RaporReflection message list, right after SalesSummaryShift at 17. It
      // depends on the order of messages there.
      get { return global::ZalvoTro.Sozlesme.V1.RaporReflection.Descriptor.MessageTypes[18]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SalesSummaryBucket() {
      OnConstruction();
    }

    partial void OnConstruction();

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SalesSummaryBucket(SalesSummaryBucket other) : this() {
      // Copies by reference, which is enough for the immutable string and long fields, and clones
      // the unknown fields so the copy can be merged into on its own.
      bucket_ = other.bucket_;
      revenue_ = other.revenue_;
      salesCount_ = other.salesCount_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SalesSummaryBucket Clone() {
      return new SalesSummaryBucket(this);
    }

    /// <summary>Field number for the "bucket" field.</summary>
    public const int BucketFieldNumber = 1;
    /// <summary>
    /// Held as free text. Nothing in this class parses it or checks its format.
    /// </summary>
    private string bucket_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Bucket {
      get { return bucket_; }
      set {
        // Null throws, as in the shift message. Assign "" to clear the field.
        bucket_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "revenue" field.</summary>
    public const int RevenueFieldNumber = 2;
    /// <summary>
    /// Held as text like the shift's cash amounts, and compared as an ordinal string in Equals.
    /// </summary>
    private string revenue_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Revenue {
      get { return revenue_; }
      set {
        revenue_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "sales_count" field.</summary>
    public const int SalesCountFieldNumber = 3;
    /// <summary>
    /// A long with no range check, so negative counts are stored and sent as they are. Zero counts
    /// as unset.
    /// </summary>
    private long salesCount_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long SalesCount {
      get { return salesCount_; }
      set {
        salesCount_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as SalesSummaryBucket);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(SalesSummaryBucket other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Compares fields in field-number order and returns false at the first mismatch. Revenue
      // text must match exactly.
      if (Bucket != other.Bucket) return false;
      if (Revenue != other.Revenue) return false;
      if (SalesCount != other.SalesCount) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Same XOR scheme as the shift message. A zero SalesCount is skipped so the hash stays
      // consistent with Equals.
      int hash = 1;
      if (Bucket.Length != 0) hash ^= Bucket.GetHashCode();
      if (Revenue.Length != 0) hash ^= Revenue.GetHashCode();
      if (SalesCount != 0L) hash ^= SalesCount.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Bucket uses tag 1<<3 | 2 = 10 and Revenue uses 2<<3 | 2 = 18, both length-delimited. Empty
      // strings are not written at all.
      if (Bucket.Length != 0) {
        output.WriteRawTag(10);
        output.WriteString(Bucket);
      }
      if (Revenue.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(Revenue);
      }
      if (SalesCount != 0L) {
        // SalesCount uses tag 3<<3 | 0 = 24, a varint. A negative count takes ten bytes.
        output.WriteRawTag(24);
        output.WriteInt64(SalesCount);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Must follow InternalWriteTo condition by condition, or the size will not match the written
      // bytes.
      int size = 0;
      if (Bucket.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Bucket);
      }
      if (Revenue.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Revenue);
      }
      if (SalesCount != 0L) {
        // SalesCount 300 needs nine bits, so its varint is two bytes, giving 1 + 2 = 3. A count of
        // 100 fits in one byte, giving 2.
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(SalesCount);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(SalesSummaryBucket other) {
      // Merging from null leaves this bucket unchanged.
      if (other == null) {
        return;
      }
      if (other.Bucket.Length != 0) {
        Bucket = other.Bucket;
      }
      if (other.Revenue.Length != 0) {
        Revenue = other.Revenue;
      }
      // A zero count in other never overwrites, so a bucket cannot be reset to zero by merging.
      if (other.SalesCount != 0L) {
        SalesCount = other.SalesCount;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Reads into this existing instance, so fields absent from the input keep their current
      // values.
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // Loops until ReadTag returns 0 at the end of the input.
      while ((tag = input.ReadTag()) != 0) {
      // Stops at an end-group tag and keeps what has been read so far.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Unrecognised tags are kept so they can be written back out. This includes field 3
            // sent length-delimited, which has tag 3<<3 | 2 = 26.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          // A repeated tag overwrites the earlier value, so the last occurrence wins.
          case 10: {
            Bucket = input.ReadString();
            break;
          }
          case 18: {
            Revenue = input.ReadString();
            break;
          }
          case 24: {
            // Read as a varint, matching tag 24.
            SalesCount = input.ReadInt64();
            break;
          }
        }
      }
    }
  }

  #endregion
}

#endregion Designer generated code
