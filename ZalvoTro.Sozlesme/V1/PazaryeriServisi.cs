#pragma warning disable 0414, 1591, 8981, 0612, 618
#region Designer generated code

using grpc = global::Grpc.Core;
using sccgeac = global::System.CodeDom.Compiler.GeneratedCodeAttribute;

namespace ZalvoTro.Sozlesme.V1 {
  public static partial class PazaryeriServisi
  {
    static readonly string __ServiceName = "ticari.v1.PazaryeriServisi";

    [sccgeac("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.CardListRequest> __Marshaller_ticari_v1_CardListRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, x => __Helper_DeserializeMessage(x, global::ZalvoTro.Sozlesme.V1.CardListRequest.Parser));
    [sccgeac("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.PartnerListResponse> __Marshaller_ticari_v1_PartnerListResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, x => __Helper_DeserializeMessage(x, global::ZalvoTro.Sozlesme.V1.PartnerListResponse.Parser));
    [sccgeac("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.CardGetRequest> __Marshaller_ticari_v1_CardGetRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, x => __Helper_DeserializeMessage(x, global::ZalvoTro.Sozlesme.V1.CardGetRequest.Parser));
    [sccgeac("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.PartnerGetResponse> __Marshaller_ticari_v1_PartnerGetResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, x => __Helper_DeserializeMessage(x, global::ZalvoTro.Sozlesme.V1.PartnerGetResponse.Parser));
    [sccgeac("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.MarketplaceCardCreateRequest> __Marshaller_ticari_v1_MarketplaceCardCreateRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, x => __Helper_DeserializeMessage(x, global::ZalvoTro.Sozlesme.V1.MarketplaceCardCreateRequest.Parser));
    [sccgeac("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.PartnerSaveResponse> __Marshaller_ticari_v1_PartnerSaveResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, x => __Helper_DeserializeMessage(x, global::ZalvoTro.Sozlesme.V1.PartnerSaveResponse.Parser));
    [sccgeac("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.MarketplaceCardUpdateRequest> __Marshaller_ticari_v1_MarketplaceCardUpdateRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, x => __Helper_DeserializeMessage(x, global::ZalvoTro.Sozlesme.V1.MarketplaceCardUpdateRequest.Parser));
    [sccgeac("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.CardDeleteRequest> __Marshaller_ticari_v1_CardDeleteRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, x => __Helper_DeserializeMessage(x, global::ZalvoTro.Sozlesme.V1.CardDeleteRequest.Parser));
    [sccgeac("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.CardDeleteResponse> __Marshaller_ticari_v1_CardDeleteResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, x => __Helper_DeserializeMessage(x, global::ZalvoTro.Sozlesme.V1.CardDeleteResponse.Parser));
    [sccgeac("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.MarketplaceCardImportRequest> __Marshaller_ticari_v1_MarketplaceCardImportRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, x => __Helper_DeserializeMessage(x, global::ZalvoTro.Sozlesme.V1.MarketplaceCardImportRequest.Parser));
    [sccgeac("grpc_csharp_plugin", null)]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.CardImportResponse> __Marshaller_ticari_v1_CardImportResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, x => __Helper_DeserializeMessage(x, global::ZalvoTro.Sozlesme.V1.CardImportResponse.Parser));

    [sccgeac("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.CardListRequest, global::ZalvoTro.Sozlesme.V1.PartnerListResponse> __Method_Listele = new grpc::Method<global::ZalvoTro.Sozlesme.V1.CardListRequest, global::ZalvoTro.Sozlesme.V1.PartnerListResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "Listele",
        __Marshaller_ticari_v1_CardListRequest,
        __Marshaller_ticari_v1_PartnerListResponse);

    [sccgeac("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.CardGetRequest, global::ZalvoTro.Sozlesme.V1.PartnerGetResponse> __Method_Getir = new grpc::Method<global::ZalvoTro.Sozlesme.V1.CardGetRequest, global::ZalvoTro.Sozlesme.V1.PartnerGetResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "Getir",
        __Marshaller_ticari_v1_CardGetRequest,
        __Marshaller_ticari_v1_PartnerGetResponse);

    [sccgeac("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.MarketplaceCardCreateRequest, global::ZalvoTro.Sozlesme.V1.PartnerSaveResponse> __Method_Olustur = new grpc::Method<global::ZalvoTro.Sozlesme.V1.MarketplaceCardCreateRequest, global::ZalvoTro.Sozlesme.V1.PartnerSaveResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "Olustur",
        __Marshaller_ticari_v1_MarketplaceCardCreateRequest,
        __Marshaller_ticari_v1_PartnerSaveResponse);

    [sccgeac("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.MarketplaceCardUpdateRequest, global::ZalvoTro.Sozlesme.V1.PartnerSaveResponse> __Method_Guncelle = new grpc::Method<global::ZalvoTro.Sozlesme.V1.MarketplaceCardUpdateRequest, global::ZalvoTro.Sozlesme.V1.PartnerSaveResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "Guncelle",
        __Marshaller_ticari_v1_MarketplaceCardUpdateRequest,
        __Marshaller_ticari_v1_PartnerSaveResponse);

    [sccgeac("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.CardDeleteRequest, global::ZalvoTro.Sozlesme.V1.CardDeleteResponse> __Method_Sil = new grpc::Method<global::ZalvoTro.Sozlesme.V1.CardDeleteRequest, global::ZalvoTro.Sozlesme.V1.CardDeleteResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "Sil",
        __Marshaller_ticari_v1_CardDeleteRequest,
        __Marshaller_ticari_v1_CardDeleteResponse);

    [sccgeac("grpc_csharp_plugin", null)]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.MarketplaceCardImportRequest, global::ZalvoTro.Sozlesme.V1.CardImportResponse> __Method_TopluEkle = new grpc::Method<global::ZalvoTro.Sozlesme.V1.MarketplaceCardImportRequest, global::ZalvoTro.Sozlesme.V1.CardImportResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "TopluEkle",
        __Marshaller_ticari_v1_MarketplaceCardImportRequest,
        __Marshaller_ticari_v1_CardImportResponse);

    /// <summary>Service descriptor</summary>
    public static global::Google.Protobuf.Reflection.ServiceDescriptor Descriptor
    {
      get { return global::ZalvoTro.Sozlesme.V1.PazaryeriReflection.Descriptor.Services[0]; }
    }

    [sccgeac("grpc_csharp_plugin", null)]
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    static void __Helper_SerializeMessage(global::Google.Protobuf.IMessage message, grpc::SerializationContext context)
    {
      #if !GRPC_DISABLE_FAST_SERIALIZATION
      if (message is global::Google.Protobuf.IBufferMessage)
      {
        context.SetPayloadLength(message.CalculateSize());
        global::Google.Protobuf.MessageExtensions.WriteTo(message, context.GetBufferWriter());
        context.Complete();
        return;
      }
      #endif
      context.Complete(global::Google.Protobuf.MessageExtensions.ToByteArray(message));
    }

    [sccgeac("grpc_csharp_plugin", null)]
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    static T __Helper_DeserializeMessage<T>(grpc::DeserializationContext context, global::Google.Protobuf.MessageParser<T> parser) where T : global::Google.Protobuf.IMessage<T>
    {
      #if !GRPC_DISABLE_FAST_SERIALIZATION
      if (__Helper_MessageCache<T>.IsBufferMessage)
      {
        return parser.ParseFrom(context.PayloadAsReadOnlySequence());
      }
      #endif
      return parser.ParseFrom(context.PayloadAsNewBuffer());
    }

    #if !GRPC_DISABLE_FAST_SERIALIZATION
    [sccgeac("grpc_csharp_plugin", null)]
    static class __Helper_MessageCache<T>
    {
      public static readonly bool IsBufferMessage = global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(global::Google.Protobuf.IBufferMessage)).IsAssignableFrom(typeof(T));
    }
    #endif

    /// <summary>Client for PazaryeriServisi</summary>
    public class PazaryeriServisiClient : grpc::ClientBase<PazaryeriServisiClient>
    {
      /// <summary>Creates a new client for PazaryeriServisi</summary>
      /// <param name="channel">The channel to use to make remote calls.</param>
      [sccgeac("grpc_csharp_plugin", null)]
      public PazaryeriServisiClient(grpc::ChannelBase channel) : base(channel)
      {
      }
      /// <summary>Creates a new client for PazaryeriServisi that uses a custom <c>CallInvoker</c>.</summary>
      /// <param name="callInvoker">The callInvoker to use to make remote calls.</param>
      [sccgeac("grpc_csharp_plugin", null)]
      public PazaryeriServisiClient(grpc::CallInvoker callInvoker) : base(callInvoker)
      {
      }
      /// <summary>Protected parameterless constructor to allow creation of test doubles.</summary>
      [sccgeac("grpc_csharp_plugin", null)]
      protected PazaryeriServisiClient() : base()
      {
      }
      /// <summary>Protected constructor to allow creation of configured clients.</summary>
      /// <param name="configuration">The client configuration.</param>
      [sccgeac("grpc_csharp_plugin", null)]
      protected PazaryeriServisiClient(ClientBaseConfiguration configuration) : base(configuration)
      {
      }

      [sccgeac("grpc_csharp_plugin", null)]
      public virtual global::ZalvoTro.Sozlesme.V1.PartnerListResponse Listele(global::ZalvoTro.Sozlesme.V1.CardListRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return Listele(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      [sccgeac("grpc_csharp_plugin", null)]
      public virtual global::ZalvoTro.Sozlesme.V1.PartnerListResponse Listele(global::ZalvoTro.Sozlesme.V1.CardListRequest request, grpc::CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_Listele, null, options, request);
      }
      [sccgeac("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::ZalvoTro.Sozlesme.V1.PartnerListResponse> ListeleAsync(global::ZalvoTro.Sozlesme.V1.CardListRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return ListeleAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      [sccgeac("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::ZalvoTro.Sozlesme.V1.PartnerListResponse> ListeleAsync(global::ZalvoTro.Sozlesme.V1.CardListRequest request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_Listele, null, options, request);
      }
      [sccgeac("grpc_csharp_plugin", null)]
      public virtual global::ZalvoTro.Sozlesme.V1.PartnerGetResponse Getir(global::ZalvoTro.Sozlesme.V1.CardGetRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return Getir(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      [sccgeac("grpc_csharp_plugin", null)]
      public virtual global::ZalvoTro.Sozlesme.V1.PartnerGetResponse Getir(global::ZalvoTro.Sozlesme.V1.CardGetRequest request, grpc::CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_Getir, null, options, request);
      }
      [sccgeac("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::ZalvoTro.Sozlesme.V1.PartnerGetResponse> GetirAsync(global::ZalvoTro.Sozlesme.V1.CardGetRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return GetirAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      [sccgeac("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::ZalvoTro.Sozlesme.V1.PartnerGetResponse> GetirAsync(global::ZalvoTro.Sozlesme.V1.CardGetRequest request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_Getir, null, options, request);
      }
      [sccgeac("grpc_csharp_plugin", null)]
      public virtual global::ZalvoTro.Sozlesme.V1.PartnerSaveResponse Olustur(global::ZalvoTro.Sozlesme.V1.MarketplaceCardCreateRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return Olustur(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      [sccgeac("grpc_csharp_plugin", null)]
      public virtual global::ZalvoTro.Sozlesme.V1.PartnerSaveResponse Olustur(global::ZalvoTro.Sozlesme.V1.MarketplaceCardCreateRequest request, grpc::CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_Olustur, null, options, request);
      }
      [sccgeac("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::ZalvoTro.Sozlesme.V1.PartnerSaveResponse> OlusturAsync(global::ZalvoTro.Sozlesme.V1.MarketplaceCardCreateRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return OlusturAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      [sccgeac("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::ZalvoTro.Sozlesme.V1.PartnerSaveResponse> OlusturAsync(global::ZalvoTro.Sozlesme.V1.MarketplaceCardCreateRequest request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_Olustur, null, options, request);
      }
      [sccgeac("grpc_csharp_plugin", null)]
      public virtual global::ZalvoTro.Sozlesme.V1.PartnerSaveResponse Guncelle(global::ZalvoTro.Sozlesme.V1.MarketplaceCardUpdateRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return Guncelle(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      [sccgeac("grpc_csharp_plugin", null)]
      public virtual global::ZalvoTro.Sozlesme.V1.PartnerSaveResponse Guncelle(global::ZalvoTro.Sozlesme.V1.MarketplaceCardUpdateRequest request, grpc::CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_Guncelle, null, options, request);
      }
      [sccgeac("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::ZalvoTro.Sozlesme.V1.PartnerSaveResponse> GuncelleAsync(global::ZalvoTro.Sozlesme.V1.MarketplaceCardUpdateRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return GuncelleAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      [sccgeac("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::ZalvoTro.Sozlesme.V1.PartnerSaveResponse> GuncelleAsync(global::ZalvoTro.Sozlesme.V1.MarketplaceCardUpdateRequest request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_Guncelle, null, options, request);
      }
      [sccgeac("grpc_csharp_plugin", null)]
      public virtual global::ZalvoTro.Sozlesme.V1.CardDeleteResponse Sil(global::ZalvoTro.Sozlesme.V1.CardDeleteRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return Sil(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      [sccgeac("grpc_csharp_plugin", null)]
      public virtual global::ZalvoTro.Sozlesme.V1.CardDeleteResponse Sil(global::ZalvoTro.Sozlesme.V1.CardDeleteRequest request, grpc::CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_Sil, null, options, request);
      }
      [sccgeac("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::ZalvoTro.Sozlesme.V1.CardDeleteResponse> SilAsync(global::ZalvoTro.Sozlesme.V1.CardDeleteRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return SilAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      [sccgeac("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::ZalvoTro.Sozlesme.V1.CardDeleteResponse> SilAsync(global::ZalvoTro.Sozlesme.V1.CardDeleteRequest request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_Sil, null, options, request);
      }
      [sccgeac("grpc_csharp_plugin", null)]
      public virtual global::ZalvoTro.Sozlesme.V1.CardImportResponse TopluEkle(global::ZalvoTro.Sozlesme.V1.MarketplaceCardImportRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return TopluEkle(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      [sccgeac("grpc_csharp_plugin", null)]
      public virtual global::ZalvoTro.Sozlesme.V1.CardImportResponse TopluEkle(global::ZalvoTro.Sozlesme.V1.MarketplaceCardImportRequest request, grpc::CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_TopluEkle, null, options, request);
      }
      [sccgeac("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::ZalvoTro.Sozlesme.V1.CardImportResponse> TopluEkleAsync(global::ZalvoTro.Sozlesme.V1.MarketplaceCardImportRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return TopluEkleAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      [sccgeac("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::ZalvoTro.Sozlesme.V1.CardImportResponse> TopluEkleAsync(global::ZalvoTro.Sozlesme.V1.MarketplaceCardImportRequest request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_TopluEkle, null, options, request);
      }
      /// <summary>Creates a new instance of client from given <c>ClientBaseConfiguration</c>.</summary>
      [sccgeac("grpc_csharp_plugin", null)]
      protected override PazaryeriServisiClient NewInstance(ClientBaseConfiguration configuration)
      {
        return new PazaryeriServisiClient(configuration);
      }
    }

  }
}
#endregion
