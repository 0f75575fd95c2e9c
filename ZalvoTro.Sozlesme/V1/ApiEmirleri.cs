/*
 * Defines two protobuf messages for a sales profit report: a request that carries filters and
 * paging, and a response that carries repeated profit lines plus summary values. Each class keeps
 * its values in private backing fields, and equality, hashing, size calculation, writing and
 * merging all treat a default value (an empty string or zero) as unset, so defaults are never
 * written and never overwrite anything on merge. Writing goes from WriteTo to InternalWriteTo, and
 * reading goes from Parser or MergeFrom to InternalMergeFrom. CalculateSize must count exactly the
 * bytes that InternalWriteTo emits.
 */
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;

namespace ZalvoTro.Sozlesme.V1;

/// <summary>Kar satirlari raporu talebi.</summary>
[DebuggerDisplay("{ToString(),nq}")]
public sealed class ProfitLineRequest : IMessage<ProfitLineRequest>, IEquatable<ProfitLineRequest>, IDeepCloneable<ProfitLineRequest>, IBufferMessage
{
    /// <summary>
    /// Each field number fixes a wire tag, computed as field number times 8 plus the wire type:
    /// FromDate (field 1, length-delimited type 2) gives tag 10, and Limit (field 8, varint type 0)
    /// gives tag 64. Renumbering a field breaks compatibility with any peer that already uses the
    /// old number.
    /// </summary>
    public const int FromDateFieldNumber = 1;
    public const int ToDateFieldNumber = 2;
    public const int ProductIdFieldNumber = 3;
    public const int StockStoreIdFieldNumber = 4;
    public const int DirectionFieldNumber = 5;
    public const int CostBasisFieldNumber = 6;
    public const int SearchFieldNumber = 7;
    public const int LimitFieldNumber = 8;
    public const int OffsetFieldNumber = 9;

    /// <summary>
    /// The parser builds a fresh empty instance through this factory for every parse, then fills it
    /// through InternalMergeFrom.
    /// </summary>
    private static readonly MessageParser<ProfitLineRequest> _parser = new(() => new ProfitLineRequest());

    /// <summary>
    /// Stores fields that arrive with tags this class does not handle, so they survive a parse and
    /// a rewrite. It stays null until such a field arrives, and every member checks it for null
    /// before using it.
    /// </summary>
    private UnknownFieldSet _unknownFields;
    /// <summary>
    /// The strings start empty rather than null because the setters reject null and the other
    /// members call Length on them without a null check.
    /// </summary>
    private string fromDate_ = "";
    private string toDate_ = "";
    private long productId_;
    private long stockStoreId_;
    private int direction_;
    private int costBasis_;
    private string search_ = "";
    private int limit_;
    private int offset_;

    public static MessageParser<ProfitLineRequest> Parser => _parser;

    /// <summary>
    /// Looked up by position 3 in RaporReflection.Descriptor.MessageTypes; ToString's JSON
    /// formatting works through this descriptor.
    /// </summary>
    public static MessageDescriptor Descriptor => RaporReflection.Descriptor.MessageTypes[3];

    MessageDescriptor IMessage.Descriptor => Descriptor;

    public ProfitLineRequest()
    {
    }

    /// <summary>
    /// Copies every value by assignment, which is fine for strings because they are immutable, and
    /// clones the unknown-field set so the two instances do not share it.
    /// </summary>
    public ProfitLineRequest(ProfitLineRequest other) : this()
    {
        fromDate_ = other.fromDate_;
        toDate_ = other.toDate_;
        productId_ = other.productId_;
        stockStoreId_ = other.stockStoreId_;
        direction_ = other.direction_;
        costBasis_ = other.costBasis_;
        search_ = other.search_;
        limit_ = other.limit_;
        offset_ = other.offset_;
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    public ProfitLineRequest Clone() => new ProfitLineRequest(this);

    public string FromDate
    {
        get => fromDate_;
        // CheckNotNull throws on null. To clear a string field, assign an empty string, which also
        // leaves the field off the wire. The text itself is not checked here, so any date format
        // passes through.
        set => fromDate_ = ProtoPreconditions.CheckNotNull(value, "value");
    }

    public string ToDate
    {
        get => toDate_;
        set => toDate_ = ProtoPreconditions.CheckNotNull(value, "value");
    }

    /// <summary>
    /// Zero means unset, so a request for id 0 is indistinguishable from a request with no product
    /// filter: it is neither written nor merged.
    /// </summary>
    public long ProductId
    {
        get => productId_;
        set => productId_ = value;
    }

    public long StockStoreId
    {
        get => stockStoreId_;
        set => stockStoreId_ = value;
    }

    /// <summary>
    /// Any int is accepted and carried unchanged. Zero is the unset value for both Direction and
    /// CostBasis.
    /// </summary>
    public int Direction
    {
        get => direction_;
        set => direction_ = value;
    }

    public int CostBasis
    {
        get => costBasis_;
        set => costBasis_ = value;
    }

    public string Search
    {
        get => search_;
        set => search_ = ProtoPreconditions.CheckNotNull(value, "value");
    }

    /// <summary>
    /// Limit and Offset are not range-checked here. A negative value is encoded as a ten-byte int32
    /// varint, and zero is treated as absent.
    /// </summary>
    public int Limit
    {
        get => limit_;
        set => limit_ = value;
    }

    public int Offset
    {
        get => offset_;
        set => offset_ = value;
    }

    public override bool Equals(object other) => Equals(other as ProfitLineRequest);

    /// <summary>
    /// Compares every field by value plus the unknown fields, with strings compared by ordinal ==.
    /// Two instances that differ only in unknown fields are not equal.
    /// </summary>
    public bool Equals(ProfitLineRequest other)
    {
        if (other is null) return false;
        if (ReferenceEquals(other, this)) return true;
        return FromDate == other.FromDate
            && ToDate == other.ToDate
            && ProductId == other.ProductId
            && StockStoreId == other.StockStoreId
            && Direction == other.Direction
            && CostBasis == other.CostBasis
            && Search == other.Search
            && Limit == other.Limit
            && Offset == other.Offset
            && object.Equals(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Starts at 1 and XORs in only the fields that are not at their default, so unset fields add
    /// nothing. This keeps the hash in step with Equals, because equal instances have the same set
    /// of non-default values.
    /// </summary>
    public override int GetHashCode()
    {
        int hash = 1;
        if (FromDate.Length != 0) hash ^= FromDate.GetHashCode();
        if (ToDate.Length != 0) hash ^= ToDate.GetHashCode();
        if (ProductId != 0L) hash ^= ProductId.GetHashCode();
        if (StockStoreId != 0L) hash ^= StockStoreId.GetHashCode();
        if (Direction != 0) hash ^= Direction.GetHashCode();
        if (CostBasis != 0) hash ^= CostBasis.GetHashCode();
        if (Search.Length != 0) hash ^= Search.GetHashCode();
        if (Limit != 0) hash ^= Limit.GetHashCode();
        if (Offset != 0) hash ^= Offset.GetHashCode();
        if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
        return hash;
    }

    public override string ToString() => JsonFormatter.ToDiagnosticString(this);

    /// <summary>
    /// WriteRawMessage routes to InternalWriteTo through the IBufferMessage interface.
    /// </summary>
    public void WriteTo(CodedOutputStream output) => output.WriteRawMessage(this);

    /// <summary>
    /// Writes fields in ascending field-number order, each as its tag followed by its value, and
    /// skips defaults. For example, Search "ab" produces tag 58, then a length byte of 2, then the
    /// two characters. Unknown fields are appended last.
    /// </summary>
    void IBufferMessage.InternalWriteTo(ref WriteContext output)
    {
        if (FromDate.Length != 0)
        {
            output.WriteRawTag(10);
            output.WriteString(FromDate);
        }
        if (ToDate.Length != 0)
        {
            output.WriteRawTag(18);
            output.WriteString(ToDate);
        }
        if (ProductId != 0L)
        {
            output.WriteRawTag(24);
            output.WriteInt64(ProductId);
        }
        if (StockStoreId != 0L)
        {
            output.WriteRawTag(32);
            output.WriteInt64(StockStoreId);
        }
        if (Direction != 0)
        {
            output.WriteRawTag(40);
            output.WriteInt32(Direction);
        }
        if (CostBasis != 0)
        {
            output.WriteRawTag(48);
            output.WriteInt32(CostBasis);
        }
        if (Search.Length != 0)
        {
            output.WriteRawTag(58);
            output.WriteString(Search);
        }
        if (Limit != 0)
        {
            output.WriteRawTag(64);
            output.WriteInt32(Limit);
        }
        if (Offset != 0)
        {
            output.WriteRawTag(72);
            output.WriteInt32(Offset);
        }
        _unknownFields?.WriteTo(ref output);
    }

    /// <summary>
    /// Every present field costs one tag byte, since all tags here are below 128, plus its payload;
    /// ComputeStringSize already includes the length prefix. For example, Limit 50 costs 1 + 1 = 2
    /// bytes and Limit 300 costs 1 + 2 = 3 bytes.
    /// </summary>
    public int CalculateSize()
    {
        int size = 0;
        if (FromDate.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(FromDate);
        if (ToDate.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(ToDate);
        if (ProductId != 0L) size += 1 + CodedOutputStream.ComputeInt64Size(ProductId);
        if (StockStoreId != 0L) size += 1 + CodedOutputStream.ComputeInt64Size(StockStoreId);
        if (Direction != 0) size += 1 + CodedOutputStream.ComputeInt32Size(Direction);
        if (CostBasis != 0) size += 1 + CodedOutputStream.ComputeInt32Size(CostBasis);
        if (Search.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(Search);
        if (Limit != 0) size += 1 + CodedOutputStream.ComputeInt32Size(Limit);
        if (Offset != 0) size += 1 + CodedOutputStream.ComputeInt32Size(Offset);
        if (_unknownFields != null) size += _unknownFields.CalculateSize();
        return size;
    }

    /// <summary>
    /// Fields that are non-default in other overwrite this instance's values, and default ones
    /// leave it unchanged, so a merge can never reset a field to empty or zero. Unknown fields from
    /// both sides are combined.
    /// </summary>
    public void MergeFrom(ProfitLineRequest other)
    {
        if (other == null) return;
        if (other.FromDate.Length != 0) FromDate = other.FromDate;
        if (other.ToDate.Length != 0) ToDate = other.ToDate;
        if (other.ProductId != 0L) ProductId = other.ProductId;
        if (other.StockStoreId != 0L) StockStoreId = other.StockStoreId;
        if (other.Direction != 0) Direction = other.Direction;
        if (other.CostBasis != 0) CostBasis = other.CostBasis;
        if (other.Search.Length != 0) Search = other.Search;
        if (other.Limit != 0) Limit = other.Limit;
        if (other.Offset != 0) Offset = other.Offset;
        _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(CodedInputStream input) => input.ReadRawMessage(this);

    /// <summary>
    /// ReadTag returns 0 at the end of the input, which ends the loop. If a field appears twice,
    /// the later value wins. A tag whose field number matches but whose wire type differs, such as
    /// 11 instead of 10, falls to the default branch and is kept as an unknown field.
    /// </summary>
    void IBufferMessage.InternalMergeFrom(ref ParseContext input)
    {
        uint tag;
        while ((tag = input.ReadTag()) != 0)
        {
            // Wire type 4 marks an end-group tag, so reading stops here and control returns to the
            // caller that opened the group.
            if ((tag & 7) == 4) return;
            switch (tag)
            {
                case 10: FromDate = input.ReadString(); break;
                case 18: ToDate = input.ReadString(); break;
                case 24: ProductId = input.ReadInt64(); break;
                case 32: StockStoreId = input.ReadInt64(); break;
                case 40: Direction = input.ReadInt32(); break;
                case 48: CostBasis = input.ReadInt32(); break;
                case 58: Search = input.ReadString(); break;
                case 64: Limit = input.ReadInt32(); break;
                case 72: Offset = input.ReadInt32(); break;
                default: _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input); break;
            }
        }
    }
}

/// <summary>Kar satirlari raporu cevabi.</summary>
[DebuggerDisplay("{ToString(),nq}")]
public sealed class ProfitLineResponse : IMessage<ProfitLineResponse>, IEquatable<ProfitLineResponse>, IDeepCloneable<ProfitLineResponse>, IBufferMessage
{
    /// <summary>
    /// Lines uses tag 10 (field 1, length-delimited), which matches the 10u passed to LinesCodec.
    /// Each scalar tag follows the same field-number-times-8 rule.
    /// </summary>
    public const int LinesFieldNumber = 1;
    public const int TotalFieldNumber = 2;
    public const int TotalSalesFieldNumber = 3;
    public const int TotalCostFieldNumber = 4;
    public const int TotalProfitFieldNumber = 5;
    public const int TotalProfitPctFieldNumber = 6;
    public const int UncostedCountFieldNumber = 7;
    public const int CostBasisFieldNumber = 8;

    private static readonly MessageParser<ProfitLineResponse> _parser = new(() => new ProfitLineResponse());
    /// <summary>
    /// Writes each list element under its own tag 10 with a length prefix and reads it back through
    /// ProfitLine.Parser. Writing, size calculation and parsing of Lines all depend on this one
    /// codec.
    /// </summary>
    private static readonly FieldCodec<ProfitLine> LinesCodec = FieldCodec.ForMessage(10u, ProfitLine.Parser);

    private UnknownFieldSet _unknownFields;
    /// <summary>
    /// The list is created once and never replaced. Lines hands out this same instance, so callers
    /// add or remove lines in place.
    /// </summary>
    private readonly RepeatedField<ProfitLine> lines_ = new RepeatedField<ProfitLine>();
    private long total_;
    /// <summary>
    /// The totals and the margin are carried as text, so this class neither parses, rounds nor
    /// validates them; whatever the sender puts in arrives unchanged.
    /// </summary>
    private string totalSales_ = "";
    private string totalCost_ = "";
    private string totalProfit_ = "";
    private string totalProfitPct_ = "";
    private long uncostedCount_;
    private int costBasis_;

    public static MessageParser<ProfitLineResponse> Parser => _parser;

    public static MessageDescriptor Descriptor => RaporReflection.Descriptor.MessageTypes[4];

    MessageDescriptor IMessage.Descriptor => Descriptor;

    public ProfitLineResponse()
    {
    }

    /// <summary>
    /// Clones the lines list so the copy can be changed without affecting the source. The scalars
    /// and strings are copied by assignment.
    /// </summary>
    public ProfitLineResponse(ProfitLineResponse other) : this()
    {
        lines_ = other.lines_.Clone();
        total_ = other.total_;
        totalSales_ = other.totalSales_;
        totalCost_ = other.totalCost_;
        totalProfit_ = other.totalProfit_;
        totalProfitPct_ = other.totalProfitPct_;
        uncostedCount_ = other.uncostedCount_;
        costBasis_ = other.costBasis_;
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    public ProfitLineResponse Clone() => new ProfitLineResponse(this);

    public RepeatedField<ProfitLine> Lines => lines_;

    public long Total
    {
        get => total_;
        set => total_ = value;
    }

    public string TotalSales
    {
        get => totalSales_;
        set => totalSales_ = ProtoPreconditions.CheckNotNull(value, "value");
    }

    public string TotalCost
    {
        get => totalCost_;
        set => totalCost_ = ProtoPreconditions.CheckNotNull(value, "value");
    }

    public string TotalProfit
    {
        get => totalProfit_;
        set => totalProfit_ = ProtoPreconditions.CheckNotNull(value, "value");
    }

    public string TotalProfitPct
    {
        get => totalProfitPct_;
        set => totalProfitPct_ = ProtoPreconditions.CheckNotNull(value, "value");
    }

    public long UncostedCount
    {
        get => uncostedCount_;
        set => uncostedCount_ = value;
    }

    public int CostBasis
    {
        get => costBasis_;
        set => costBasis_ = value;
    }

    public override bool Equals(object other) => Equals(other as ProfitLineResponse);

    /// <summary>
    /// Lines are compared element by element in order, so the same lines in a different order make
    /// two responses unequal.
    /// </summary>
    public bool Equals(ProfitLineResponse other)
    {
        if (other is null) return false;
        if (ReferenceEquals(other, this)) return true;
        return lines_.Equals(other.lines_)
            && Total == other.Total
            && TotalSales == other.TotalSales
            && TotalCost == other.TotalCost
            && TotalProfit == other.TotalProfit
            && TotalProfitPct == other.TotalProfitPct
            && UncostedCount == other.UncostedCount
            && CostBasis == other.CostBasis
            && object.Equals(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// The lines hash is always mixed in, even for an empty list, unlike the scalars, which are
    /// added only when they are not at their default.
    /// </summary>
    public override int GetHashCode()
    {
        int hash = 1;
        hash ^= lines_.GetHashCode();
        if (Total != 0L) hash ^= Total.GetHashCode();
        if (TotalSales.Length != 0) hash ^= TotalSales.GetHashCode();
        if (TotalCost.Length != 0) hash ^= TotalCost.GetHashCode();
        if (TotalProfit.Length != 0) hash ^= TotalProfit.GetHashCode();
        if (TotalProfitPct.Length != 0) hash ^= TotalProfitPct.GetHashCode();
        if (UncostedCount != 0L) hash ^= UncostedCount.GetHashCode();
        if (CostBasis != 0) hash ^= CostBasis.GetHashCode();
        if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
        return hash;
    }

    public override string ToString() => JsonFormatter.ToDiagnosticString(this);

    public void WriteTo(CodedOutputStream output) => output.WriteRawMessage(this);

    /// <summary>
    /// Each element of Lines is written first with its own tag; an empty list writes nothing. The
    /// scalars and unknown fields follow in field-number order.
    /// </summary>
    void IBufferMessage.InternalWriteTo(ref WriteContext output)
    {
        lines_.WriteTo(ref output, LinesCodec);
        if (Total != 0L)
        {
            output.WriteRawTag(16);
            output.WriteInt64(Total);
        }
        if (TotalSales.Length != 0)
        {
            output.WriteRawTag(26);
            output.WriteString(TotalSales);
        }
        if (TotalCost.Length != 0)
        {
            output.WriteRawTag(34);
            output.WriteString(TotalCost);
        }
        if (TotalProfit.Length != 0)
        {
            output.WriteRawTag(42);
            output.WriteString(TotalProfit);
        }
        if (TotalProfitPct.Length != 0)
        {
            output.WriteRawTag(50);
            output.WriteString(TotalProfitPct);
        }
        if (UncostedCount != 0L)
        {
            output.WriteRawTag(56);
            output.WriteInt64(UncostedCount);
        }
        if (CostBasis != 0)
        {
            output.WriteRawTag(64);
            output.WriteInt32(CostBasis);
        }
        _unknownFields?.WriteTo(ref output);
    }

    /// <summary>
    /// Each line contributes its tag byte, its length prefix and its body, as computed by
    /// LinesCodec. For example, UncostedCount 5 adds 1 + 1 = 2 bytes.
    /// </summary>
    public int CalculateSize()
    {
        int size = 0;
        size += lines_.CalculateSize(LinesCodec);
        if (Total != 0L) size += 1 + CodedOutputStream.ComputeInt64Size(Total);
        if (TotalSales.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(TotalSales);
        if (TotalCost.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(TotalCost);
        if (TotalProfit.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(TotalProfit);
        if (TotalProfitPct.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(TotalProfitPct);
        if (UncostedCount != 0L) size += 1 + CodedOutputStream.ComputeInt64Size(UncostedCount);
        if (CostBasis != 0) size += 1 + CodedOutputStream.ComputeInt32Size(CostBasis);
        if (_unknownFields != null) size += _unknownFields.CalculateSize();
        return size;
    }

    /// <summary>
    /// Lines are appended rather than replaced, so merging a response with 3 lines into one with 2
    /// leaves 5. Scalars are overwritten only by non-default values.
    /// </summary>
    public void MergeFrom(ProfitLineResponse other)
    {
        if (other == null) return;
        lines_.Add(other.lines_);
        if (other.Total != 0L) Total = other.Total;
        if (other.TotalSales.Length != 0) TotalSales = other.TotalSales;
        if (other.TotalCost.Length != 0) TotalCost = other.TotalCost;
        if (other.TotalProfit.Length != 0) TotalProfit = other.TotalProfit;
        if (other.TotalProfitPct.Length != 0) TotalProfitPct = other.TotalProfitPct;
        if (other.UncostedCount != 0L) UncostedCount = other.UncostedCount;
        if (other.CostBasis != 0) CostBasis = other.CostBasis;
        _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(CodedInputStream input) => input.ReadRawMessage(this);

    void IBufferMessage.InternalMergeFrom(ref ParseContext input)
    {
        uint tag;
        while ((tag = input.ReadTag()) != 0)
        {
            if ((tag & 7) == 4) return;
            switch (tag)
            {
                // Every occurrence of tag 10 adds elements, so lines spread across the input
                // accumulate instead of replacing one another.
                case 10: lines_.AddEntriesFrom(ref input, LinesCodec); break;
                case 16: Total = input.ReadInt64(); break;
                case 26: TotalSales = input.ReadString(); break;
                case 34: TotalCost = input.ReadString(); break;
                case 42: TotalProfit = input.ReadString(); break;
                case 50: TotalProfitPct = input.ReadString(); break;
                case 56: UncostedCount = input.ReadInt64(); break;
                case 64: CostBasis = input.ReadInt32(); break;
                default: _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input); break;
            }
        }
    }
}
