using System;
using System.CodeDom.Compiler;
using System.Reflection;
using System.Threading;
using Google.Protobuf;
using Google.Protobuf.Reflection;
using Grpc.Core;

namespace ZalvoTro.Sozlesme.V1;

/// <summary>Stok sayım servisinin gRPC tanımı ve istemcisi.</summary>
public static partial class SayimServisi
{
    private static readonly string __ServiceName = "ticari.v1.SayimServisi";

    [GeneratedCode("grpc_csharp_plugin", null)]
    private static void __Helper_SerializeMessage(IMessage message, SerializationContext context)
    {
        if (message is IBufferMessage)
        {
            context.SetPayloadLength(message.CalculateSize());
            message.WriteTo(context.GetBufferWriter());
            context.Complete();
            return;
        }
        context.Complete(message.ToByteArray());
    }

    [GeneratedCode("grpc_csharp_plugin", null)]
    private static T __Helper_DeserializeMessage<T>(DeserializationContext context, MessageParser<T> parser)
        where T : IMessage<T>
    {
        if (__Helper_MessageCache<T>.IsBufferMessage)
            return parser.ParseFrom(context.PayloadAsReadOnlySequence());
        return parser.ParseFrom(context.PayloadAsNewBuffer());
    }

    [GeneratedCode("grpc_csharp_plugin", null)]
    private static class __Helper_MessageCache<T>
    {
        public static readonly bool IsBufferMessage =
            typeof(IBufferMessage).GetTypeInfo().IsAssignableFrom(typeof(T));
    }

    private static Marshaller<T> Olustur<T>(MessageParser<T> parser) where T : class, IMessage<T>
        => Marshallers.Create<T>(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, parser));

    private static readonly Marshaller<StockCountListRequest> __Marshaller_ticari_v1_StockCountListRequest = Olustur(StockCountListRequest.Parser);
    private static readonly Marshaller<StockCountListResponse> __Marshaller_ticari_v1_StockCountListResponse = Olustur(StockCountListResponse.Parser);
    private static readonly Marshaller<StockCountGetRequest> __Marshaller_ticari_v1_StockCountGetRequest = Olustur(StockCountGetRequest.Parser);
    private static readonly Marshaller<StockCountGetResponse> __Marshaller_ticari_v1_StockCountGetResponse = Olustur(StockCountGetResponse.Parser);
    private static readonly Marshaller<StockCountScanListRequest> __Marshaller_ticari_v1_StockCountScanListRequest = Olustur(StockCountScanListRequest.Parser);
    private static readonly Marshaller<StockCountScanListResponse> __Marshaller_ticari_v1_StockCountScanListResponse = Olustur(StockCountScanListResponse.Parser);
    private static readonly Marshaller<StockCountSerialListRequest> __Marshaller_ticari_v1_StockCountSerialListRequest = Olustur(StockCountSerialListRequest.Parser);
    private static readonly Marshaller<StockCountSerialListResponse> __Marshaller_ticari_v1_StockCountSerialListResponse = Olustur(StockCountSerialListResponse.Parser);
    private static readonly Marshaller<StockCountReasonListRequest> __Marshaller_ticari_v1_StockCountReasonListRequest = Olustur(StockCountReasonListRequest.Parser);
    private static readonly Marshaller<StockCountReasonListResponse> __Marshaller_ticari_v1_StockCountReasonListResponse = Olustur(StockCountReasonListResponse.Parser);
    private static readonly Marshaller<InventoryListRequest> __Marshaller_ticari_v1_InventoryListRequest = Olustur(InventoryListRequest.Parser);
    private static readonly Marshaller<InventoryListResponse> __Marshaller_ticari_v1_InventoryListResponse = Olustur(InventoryListResponse.Parser);
    private static readonly Marshaller<RollForwardRequest> __Marshaller_ticari_v1_RollForwardRequest = Olustur(RollForwardRequest.Parser);
    private static readonly Marshaller<RollForwardResponse> __Marshaller_ticari_v1_RollForwardResponse = Olustur(RollForwardResponse.Parser);
    private static readonly Marshaller<StockCountCreateRequest> __Marshaller_ticari_v1_StockCountCreateRequest = Olustur(StockCountCreateRequest.Parser);
    private static readonly Marshaller<StockCountUidRequest> __Marshaller_ticari_v1_StockCountUidRequest = Olustur(StockCountUidRequest.Parser);
    private static readonly Marshaller<StockCountEntryRequest> __Marshaller_ticari_v1_StockCountEntryRequest = Olustur(StockCountEntryRequest.Parser);
    private static readonly Marshaller<StockCountEntryResponse> __Marshaller_ticari_v1_StockCountEntryResponse = Olustur(StockCountEntryResponse.Parser);
    private static readonly Marshaller<StockCountScanCancelRequest> __Marshaller_ticari_v1_StockCountScanCancelRequest = Olustur(StockCountScanCancelRequest.Parser);
    private static readonly Marshaller<StockCountScanCancelResponse> __Marshaller_ticari_v1_StockCountScanCancelResponse = Olustur(StockCountScanCancelResponse.Parser);
    private static readonly Marshaller<StockCountSetLineRequest> __Marshaller_ticari_v1_StockCountSetLineRequest = Olustur(StockCountSetLineRequest.Parser);

    private static Method<TIstek, TCevap> Tekli<TIstek, TCevap>(string ad, Marshaller<TIstek> istek, Marshaller<TCevap> cevap)
        where TIstek : class where TCevap : class
        => new Method<TIstek, TCevap>(MethodType.Unary, __ServiceName, ad, istek, cevap);

    private static readonly Method<StockCountListRequest, StockCountListResponse> __Method_Listele =
        Tekli("Listele", __Marshaller_ticari_v1_StockCountListRequest, __Marshaller_ticari_v1_StockCountListResponse);
    private static readonly Method<StockCountGetRequest, StockCountGetResponse> __Method_Getir =
        Tekli("Getir", __Marshaller_ticari_v1_StockCountGetRequest, __Marshaller_ticari_v1_StockCountGetResponse);
    private static readonly Method<StockCountScanListRequest, StockCountScanListResponse> __Method_OkutmaListele =
        Tekli("OkutmaListele", __Marshaller_ticari_v1_StockCountScanListRequest, __Marshaller_ticari_v1_StockCountScanListResponse);
    private static readonly Method<StockCountSerialListRequest, StockCountSerialListResponse> __Method_SeriListele =
        Tekli("SeriListele", __Marshaller_ticari_v1_StockCountSerialListRequest, __Marshaller_ticari_v1_StockCountSerialListResponse);
    private static readonly Method<StockCountReasonListRequest, StockCountReasonListResponse> __Method_SebepListele =
        Tekli("SebepListele", __Marshaller_ticari_v1_StockCountReasonListRequest, __Marshaller_ticari_v1_StockCountReasonListResponse);
    private static readonly Method<InventoryListRequest, InventoryListResponse> __Method_EnvanterListesiGetir =
        Tekli("EnvanterListesiGetir", __Marshaller_ticari_v1_InventoryListRequest, __Marshaller_ticari_v1_InventoryListResponse);
    private static readonly Method<RollForwardRequest, RollForwardResponse> __Method_RollForwardGetir =
        Tekli("RollForwardGetir", __Marshaller_ticari_v1_RollForwardRequest, __Marshaller_ticari_v1_RollForwardResponse);
    private static readonly Method<StockCountCreateRequest, StockCountGetResponse> __Method_Olustur =
        Tekli("Olustur", __Marshaller_ticari_v1_StockCountCreateRequest, __Marshaller_ticari_v1_StockCountGetResponse);
    private static readonly Method<StockCountUidRequest, StockCountGetResponse> __Method_Baslat =
        Tekli("Baslat", __Marshaller_ticari_v1_StockCountUidRequest, __Marshaller_ticari_v1_StockCountGetResponse);
    private static readonly Method<StockCountEntryRequest, StockCountEntryResponse> __Method_Okut =
        Tekli("Okut", __Marshaller_ticari_v1_StockCountEntryRequest, __Marshaller_ticari_v1_StockCountEntryResponse);
    private static readonly Method<StockCountScanCancelRequest, StockCountScanCancelResponse> __Method_OkutmaGeriAl =
        Tekli("OkutmaGeriAl", __Marshaller_ticari_v1_StockCountScanCancelRequest, __Marshaller_ticari_v1_StockCountScanCancelResponse);
    private static readonly Method<StockCountUidRequest, StockCountGetResponse> __Method_Incele =
        Tekli("Incele", __Marshaller_ticari_v1_StockCountUidRequest, __Marshaller_ticari_v1_StockCountGetResponse);
    private static readonly Method<StockCountUidRequest, StockCountGetResponse> __Method_YenidenAc =
        Tekli("YenidenAc", __Marshaller_ticari_v1_StockCountUidRequest, __Marshaller_ticari_v1_StockCountGetResponse);
    private static readonly Method<StockCountSetLineRequest, StockCountGetResponse> __Method_SatirDuzelt =
        Tekli("SatirDuzelt", __Marshaller_ticari_v1_StockCountSetLineRequest, __Marshaller_ticari_v1_StockCountGetResponse);
    private static readonly Method<StockCountUidRequest, StockCountGetResponse> __Method_Onayla =
        Tekli("Onayla", __Marshaller_ticari_v1_StockCountUidRequest, __Marshaller_ticari_v1_StockCountGetResponse);
    private static readonly Method<StockCountUidRequest, StockCountGetResponse> __Method_Iptal =
        Tekli("Iptal", __Marshaller_ticari_v1_StockCountUidRequest, __Marshaller_ticari_v1_StockCountGetResponse);

    public static ServiceDescriptor Descriptor => SayimReflection.Descriptor.Services[0];

    /// <summary>Sayım servisinin istemcisi.</summary>
    public class SayimServisiClient : ClientBase<SayimServisiClient>
    {
        public SayimServisiClient(ChannelBase channel) : base(channel) { }

        public SayimServisiClient(CallInvoker callInvoker) : base(callInvoker) { }

        protected SayimServisiClient() { }

        protected SayimServisiClient(ClientBaseConfiguration configuration) : base(configuration) { }

        private static CallOptions Secenek(Metadata headers, DateTime? deadline, CancellationToken cancellationToken)
            => new CallOptions(headers, deadline, cancellationToken);

        public virtual StockCountListResponse Listele(StockCountListRequest request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            => Listele(request, Secenek(headers, deadline, cancellationToken));
        public virtual StockCountListResponse Listele(StockCountListRequest request, CallOptions options)
            => CallInvoker.BlockingUnaryCall(__Method_Listele, null, options, request);
        public virtual AsyncUnaryCall<StockCountListResponse> ListeleAsync(StockCountListRequest request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            => ListeleAsync(request, Secenek(headers, deadline, cancellationToken));
        public virtual AsyncUnaryCall<StockCountListResponse> ListeleAsync(StockCountListRequest request, CallOptions options)
            => CallInvoker.AsyncUnaryCall(__Method_Listele, null, options, request);

        public virtual StockCountGetResponse Getir(StockCountGetRequest request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            => Getir(request, Secenek(headers, deadline, cancellationToken));
        public virtual StockCountGetResponse Getir(StockCountGetRequest request, CallOptions options)
            => CallInvoker.BlockingUnaryCall(__Method_Getir, null, options, request);
        public virtual AsyncUnaryCall<StockCountGetResponse> GetirAsync(StockCountGetRequest request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            => GetirAsync(request, Secenek(headers, deadline, cancellationToken));
        public virtual AsyncUnaryCall<StockCountGetResponse> GetirAsync(StockCountGetRequest request, CallOptions options)
            => CallInvoker.AsyncUnaryCall(__Method_Getir, null, options, request);

        public virtual StockCountScanListResponse OkutmaListele(StockCountScanListRequest request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            => OkutmaListele(request, Secenek(headers, deadline, cancellationToken));
        public virtual StockCountScanListResponse OkutmaListele(StockCountScanListRequest request, CallOptions options)
            => CallInvoker.BlockingUnaryCall(__Method_OkutmaListele, null, options, request);
        public virtual AsyncUnaryCall<StockCountScanListResponse> OkutmaListeleAsync(StockCountScanListRequest request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            => OkutmaListeleAsync(request, Secenek(headers, deadline, cancellationToken));
        public virtual AsyncUnaryCall<StockCountScanListResponse> OkutmaListeleAsync(StockCountScanListRequest request, CallOptions options)
            => CallInvoker.AsyncUnaryCall(__Method_OkutmaListele, null, options, request);

        public virtual StockCountSerialListResponse SeriListele(StockCountSerialListRequest request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            => SeriListele(request, Secenek(headers, deadline, cancellationToken));
        public virtual StockCountSerialListResponse SeriListele(StockCountSerialListRequest request, CallOptions options)
            => CallInvoker.BlockingUnaryCall(__Method_SeriListele, null, options, request);
        public virtual AsyncUnaryCall<StockCountSerialListResponse> SeriListeleAsync(StockCountSerialListRequest request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            => SeriListeleAsync(request, Secenek(headers, deadline, cancellationToken));
        public virtual AsyncUnaryCall<StockCountSerialListResponse> SeriListeleAsync(StockCountSerialListRequest request, CallOptions options)
            => CallInvoker.AsyncUnaryCall(__Method_SeriListele, null, options, request);

        public virtual StockCountReasonListResponse SebepListele(StockCountReasonListRequest request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            => SebepListele(request, Secenek(headers, deadline, cancellationToken));
        public virtual StockCountReasonListResponse SebepListele(StockCountReasonListRequest request, CallOptions options)
            => CallInvoker.BlockingUnaryCall(__Method_SebepListele, null, options, request);
        public virtual AsyncUnaryCall<StockCountReasonListResponse> SebepListeleAsync(StockCountReasonListRequest request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            => SebepListeleAsync(request, Secenek(headers, deadline, cancellationToken));
        public virtual AsyncUnaryCall<StockCountReasonListResponse> SebepListeleAsync(StockCountReasonListRequest request, CallOptions options)
            => CallInvoker.AsyncUnaryCall(__Method_SebepListele, null, options, request);

        public virtual InventoryListResponse EnvanterListesiGetir(InventoryListRequest request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            => EnvanterListesiGetir(request, Secenek(headers, deadline, cancellationToken));
        public virtual InventoryListResponse EnvanterListesiGetir(InventoryListRequest request, CallOptions options)
            => CallInvoker.BlockingUnaryCall(__Method_EnvanterListesiGetir, null, options, request);
        public virtual AsyncUnaryCall<InventoryListResponse> EnvanterListesiGetirAsync(InventoryListRequest request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            => EnvanterListesiGetirAsync(request, Secenek(headers, deadline, cancellationToken));
        public virtual AsyncUnaryCall<InventoryListResponse> EnvanterListesiGetirAsync(InventoryListRequest request, CallOptions options)
            => CallInvoker.AsyncUnaryCall(__Method_EnvanterListesiGetir, null, options, request);

        public virtual RollForwardResponse RollForwardGetir(RollForwardRequest request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            => RollForwardGetir(request, Secenek(headers, deadline, cancellationToken));
        public virtual RollForwardResponse RollForwardGetir(RollForwardRequest request, CallOptions options)
            => CallInvoker.BlockingUnaryCall(__Method_RollForwardGetir, null, options, request);
        public virtual AsyncUnaryCall<RollForwardResponse> RollForwardGetirAsync(RollForwardRequest request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            => RollForwardGetirAsync(request, Secenek(headers, deadline, cancellationToken));
        public virtual AsyncUnaryCall<RollForwardResponse> RollForwardGetirAsync(RollForwardRequest request, CallOptions options)
            => CallInvoker.AsyncUnaryCall(__Method_RollForwardGetir, null, options, request);

        public virtual StockCountGetResponse Olustur(StockCountCreateRequest request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            => Olustur(request, Secenek(headers, deadline, cancellationToken));
        public virtual StockCountGetResponse Olustur(StockCountCreateRequest request, CallOptions options)
            => CallInvoker.BlockingUnaryCall(__Method_Olustur, null, options, request);
        public virtual AsyncUnaryCall<StockCountGetResponse> OlusturAsync(StockCountCreateRequest request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            => OlusturAsync(request, Secenek(headers, deadline, cancellationToken));
        public virtual AsyncUnaryCall<StockCountGetResponse> OlusturAsync(StockCountCreateRequest request, CallOptions options)
            => CallInvoker.AsyncUnaryCall(__Method_Olustur, null, options, request);

        public virtual StockCountGetResponse Baslat(StockCountUidRequest request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            => Baslat(request, Secenek(headers, deadline, cancellationToken));
        public virtual StockCountGetResponse Baslat(StockCountUidRequest request, CallOptions options)
            => CallInvoker.BlockingUnaryCall(__Method_Baslat, null, options, request);
        public virtual AsyncUnaryCall<StockCountGetResponse> BaslatAsync(StockCountUidRequest request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            => BaslatAsync(request, Secenek(headers, deadline, cancellationToken));
        public virtual AsyncUnaryCall<StockCountGetResponse> BaslatAsync(StockCountUidRequest request, CallOptions options)
            => CallInvoker.AsyncUnaryCall(__Method_Baslat, null, options, request);

        public virtual StockCountEntryResponse Okut(StockCountEntryRequest request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            => Okut(request, Secenek(headers, deadline, cancellationToken));
        public virtual StockCountEntryResponse Okut(StockCountEntryRequest request, CallOptions options)
            => CallInvoker.BlockingUnaryCall(__Method_Okut, null, options, request);
        public virtual AsyncUnaryCall<StockCountEntryResponse> OkutAsync(StockCountEntryRequest request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            => OkutAsync(request, Secenek(headers, deadline, cancellationToken));
        public virtual AsyncUnaryCall<StockCountEntryResponse> OkutAsync(StockCountEntryRequest request, CallOptions options)
            => CallInvoker.AsyncUnaryCall(__Method_Okut, null, options, request);

        public virtual StockCountScanCancelResponse OkutmaGeriAl(StockCountScanCancelRequest request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            => OkutmaGeriAl(request, Secenek(headers, deadline, cancellationToken));
        public virtual StockCountScanCancelResponse OkutmaGeriAl(StockCountScanCancelRequest request, CallOptions options)
            => CallInvoker.BlockingUnaryCall(__Method_OkutmaGeriAl, null, options, request);
        public virtual AsyncUnaryCall<StockCountScanCancelResponse> OkutmaGeriAlAsync(StockCountScanCancelRequest request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            => OkutmaGeriAlAsync(request, Secenek(headers, deadline, cancellationToken));
        public virtual AsyncUnaryCall<StockCountScanCancelResponse> OkutmaGeriAlAsync(StockCountScanCancelRequest request, CallOptions options)
            => CallInvoker.AsyncUnaryCall(__Method_OkutmaGeriAl, null, options, request);

        public virtual StockCountGetResponse Incele(StockCountUidRequest request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            => Incele(request, Secenek(headers, deadline, cancellationToken));
        public virtual StockCountGetResponse Incele(StockCountUidRequest request, CallOptions options)
            => CallInvoker.BlockingUnaryCall(__Method_Incele, null, options, request);
        public virtual AsyncUnaryCall<StockCountGetResponse> InceleAsync(StockCountUidRequest request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            => InceleAsync(request, Secenek(headers, deadline, cancellationToken));
        public virtual AsyncUnaryCall<StockCountGetResponse> InceleAsync(StockCountUidRequest request, CallOptions options)
            => CallInvoker.AsyncUnaryCall(__Method_Incele, null, options, request);

        public virtual StockCountGetResponse YenidenAc(StockCountUidRequest request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            => YenidenAc(request, Secenek(headers, deadline, cancellationToken));
        public virtual StockCountGetResponse YenidenAc(StockCountUidRequest request, CallOptions options)
            => CallInvoker.BlockingUnaryCall(__Method_YenidenAc, null, options, request);
        public virtual AsyncUnaryCall<StockCountGetResponse> YenidenAcAsync(StockCountUidRequest request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            => YenidenAcAsync(request, Secenek(headers, deadline, cancellationToken));
        public virtual AsyncUnaryCall<StockCountGetResponse> YenidenAcAsync(StockCountUidRequest request, CallOptions options)
            => CallInvoker.AsyncUnaryCall(__Method_YenidenAc, null, options, request);

        public virtual StockCountGetResponse SatirDuzelt(StockCountSetLineRequest request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            => SatirDuzelt(request, Secenek(headers, deadline, cancellationToken));
        public virtual StockCountGetResponse SatirDuzelt(StockCountSetLineRequest request, CallOptions options)
            => CallInvoker.BlockingUnaryCall(__Method_SatirDuzelt, null, options, request);
        public virtual AsyncUnaryCall<StockCountGetResponse> SatirDuzeltAsync(StockCountSetLineRequest request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            => SatirDuzeltAsync(request, Secenek(headers, deadline, cancellationToken));
        public virtual AsyncUnaryCall<StockCountGetResponse> SatirDuzeltAsync(StockCountSetLineRequest request, CallOptions options)
            => CallInvoker.AsyncUnaryCall(__Method_SatirDuzelt, null, options, request);

        public virtual StockCountGetResponse Onayla(StockCountUidRequest request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            => Onayla(request, Secenek(headers, deadline, cancellationToken));
        public virtual StockCountGetResponse Onayla(StockCountUidRequest request, CallOptions options)
            => CallInvoker.BlockingUnaryCall(__Method_Onayla, null, options, request);
        public virtual AsyncUnaryCall<StockCountGetResponse> OnaylaAsync(StockCountUidRequest request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            => OnaylaAsync(request, Secenek(headers, deadline, cancellationToken));
        public virtual AsyncUnaryCall<StockCountGetResponse> OnaylaAsync(StockCountUidRequest request, CallOptions options)
            => CallInvoker.AsyncUnaryCall(__Method_Onayla, null, options, request);

        public virtual StockCountGetResponse Iptal(StockCountUidRequest request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            => Iptal(request, Secenek(headers, deadline, cancellationToken));
        public virtual StockCountGetResponse Iptal(StockCountUidRequest request, CallOptions options)
            => CallInvoker.BlockingUnaryCall(__Method_Iptal, null, options, request);
        public virtual AsyncUnaryCall<StockCountGetResponse> IptalAsync(StockCountUidRequest request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            => IptalAsync(request, Secenek(headers, deadline, cancellationToken));
        public virtual AsyncUnaryCall<StockCountGetResponse> IptalAsync(StockCountUidRequest request, CallOptions options)
            => CallInvoker.AsyncUnaryCall(__Method_Iptal, null, options, request);

        protected override SayimServisiClient NewInstance(ClientBaseConfiguration configuration)
            => new SayimServisiClient(configuration);
    }
}
