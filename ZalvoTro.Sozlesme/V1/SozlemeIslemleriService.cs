/*
 * Defines a unary gRPC service for a shopping basket with six calls: read the basket, create it,
 * update it, add an item, save an item count and delete an item count. Marshallers turn each
 * request and response type into bytes with ToByteArray and back with the type's static Parser.
 * Each Method descriptor ties two of those marshallers to the service name and a call name. A
 * server derives from the nested base class, overrides the calls it serves, and registers through
 * BindService. Every call except the read answers with BasketSaveResponse, so callers handle one
 * result shape for all five writes.
 */
#pragma warning disable 0414, 1591, 8981
#region Designer generated code

using grpc = global::Grpc.Core;

namespace ZalvoTro.Sozlesme.V1 {
  /// <summary>
  /// Sözleşme İşlemleri Servisi
  /// Tüm CRUD metodları bu kontrat üzerinden uygulanır
  /// </summary>
  public static partial class SozlemeIslemleriService
  {
    /// <summary>
    /// Forms the first half of every request path. For example, the add-item call travels as
    /// /ZalvoTro.Sozlesme.V1.SozlemeIslemleriService/AddItemToBasket, so this string must stay
    /// identical on client and server.
    /// </summary>
    static readonly string __ServiceName = "ZalvoTro.Sozlesme.V1.SozlemeIslemleriService";

    /// <summary>
    /// Serializer shared by all six marshallers. It writes the whole message into a new byte array
    /// on each call.
    /// </summary>
    static byte[] __Helper_SerializeMessage(global::Google.Protobuf.IMessage message)
    {
      return global::Google.Protobuf.MessageExtensions.ToByteArray(message);
    }

    /// <summary>
    /// Turns EmptyRequest into bytes and back. The basket read is the only call that uses it.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS0618:Type or member is obsolete")]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.EmptyRequest> __Marshaller_ZalvoTro_Contracts_V1_EmptyRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, global::ZalvoTro.Sozlesme.V1.EmptyRequest.Parser.ParseFrom);
    /// <summary>
    /// Read response marshaller. Parsing yields a BasketGetResponse whose Basket property stays
    /// null when the server sent no basket field.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS0618:Type or member is obsolete")]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.BasketGetResponse> __Marshaller_ZalvoTro_Sozlesme_V1_BasketGetResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, global::ZalvoTro.Sozlesme.V1.BasketGetResponse.Parser.ParseFrom);
    /// <summary>
    /// Both the create call and the save-item-count call use this marshaller, because both take
    /// BasketCreateRequest.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS0618:Type or member is obsolete")]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.BasketCreateRequest> __Marshaller_ZalvoTro_Sozlesme_V1_BasketCreateRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, global::ZalvoTro.Sozlesme.V1.BasketCreateRequest.Parser.ParseFrom);
    /// <summary>
    /// Only the update call uses this marshaller, since it is the only call whose request carries a
    /// uid.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS0618:Type or member is obsolete")]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.BasketUpdateRequest> __Marshaller_ZalvoTro_Sozlesme_V1_BasketUpdateRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, global::ZalvoTro.Sozlesme.V1.BasketUpdateRequest.Parser.ParseFrom);
    /// <summary>
    /// One response marshaller serves all five write calls: create, update, add-item, save-count
    /// and delete-count all return BasketSaveResponse.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS0618:Type or member is obsolete")]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.BasketSaveResponse> __Marshaller_ZalvoTro_Sozlesme_V1_BasketSaveResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, global::ZalvoTro.Sozlesme.V1.BasketSaveResponse.Parser.ParseFrom);
    /// <summary>
    /// Both the add-item call and the delete-item-count call use this marshaller, because both take
    /// BasketAddToBasketRequest.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS0618:Type or member is obsolete")]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.BasketAddToBasketRequest> __Marshaller_ZalvoTro_Sozlesme_V1_BasketAddToBasketRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, global::ZalvoTro.Sozlesme.V1.BasketAddToBasketRequest.Parser.ParseFrom);

    /// <summary>
    /// Parameterless read call: an EmptyRequest goes in and a BasketGetResponse comes back. This is
    /// the only call here that does not return BasketSaveResponse.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS0618:Type or member is obsolete")]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.EmptyRequest, global::ZalvoTro.Sozlesme.V1.BasketGetResponse> __Method_BasketGet = new grpc::Method<global::ZalvoTro.Sozlesme.V1.EmptyRequest, global::ZalvoTro.Sozlesme.V1.BasketGetResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "BasketGet",
        __Marshaller_ZalvoTro_Contracts_V1_EmptyRequest,
        __Marshaller_ZalvoTro_Sozlesme_V1_BasketGetResponse);

    /// <summary>
    /// Create call: it sends a BasketCreateRequest, whose only field is a BasketInput, and gets the
    /// saved basket back.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS0618:Type or member is obsolete")]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.BasketCreateRequest, global::ZalvoTro.Sozlesme.V1.BasketSaveResponse> __Method_BasketCreate = new grpc::Method<global::ZalvoTro.Sozlesme.V1.BasketCreateRequest, global::ZalvoTro.Sozlesme.V1.BasketSaveResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "BasketCreate",
        __Marshaller_ZalvoTro_Sozlesme_V1_BasketCreateRequest,
        __Marshaller_ZalvoTro_Sozlesme_V1_BasketSaveResponse);

    /// <summary>
    /// Update call: its BasketUpdateRequest carries the basket's uid beside the new input, unlike
    /// the create request.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS0618:Type or member is obsolete")]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.BasketUpdateRequest, global::ZalvoTro.Sozlesme.V1.BasketSaveResponse> __Method_BasketUpdate = new grpc::Method<global::ZalvoTro.Sozlesme.V1.BasketUpdateRequest, global::ZalvoTro.Sozlesme.V1.BasketSaveResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "BasketUpdate",
        __Marshaller_ZalvoTro_Sozlesme_V1_BasketUpdateRequest,
        __Marshaller_ZalvoTro_Sozlesme_V1_BasketSaveResponse);

    /// <summary>
    /// Add-item call. The quoted call name AddItemToBasket, not the request type's name, is what
    /// appears in the request path.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS0618:Type or member is obsolete")]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.BasketAddToBasketRequest, global::ZalvoTro.Sozlesme.V1.BasketSaveResponse> __Method_AddItemToBasket = new grpc::Method<global::ZalvoTro.Sozlesme.V1.BasketAddToBasketRequest, global::ZalvoTro.Sozlesme.V1.BasketSaveResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "AddItemToBasket",
        __Marshaller_ZalvoTro_Sozlesme_V1_BasketAddToBasketRequest,
        __Marshaller_ZalvoTro_Sozlesme_V1_BasketSaveResponse);

    /// <summary>
    /// SaveItemCount takes BasketCreateRequest, the same type as create, so its request holds only
    /// a BasketInput and no uid.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS0618:Type or member is obsolete")]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.BasketCreateRequest, global::ZalvoTro.Sozlesme.V1.BasketSaveResponse> __Method_SaveItemCount = new grpc::Method<global::ZalvoTro.Sozlesme.V1.BasketCreateRequest, global::ZalvoTro.Sozlesme.V1.BasketSaveResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "SaveItemCount",
        __Marshaller_ZalvoTro_Sozlesme_V1_BasketCreateRequest,
        __Marshaller_ZalvoTro_Sozlesme_V1_BasketSaveResponse);

    /// <summary>
    /// DeleteItemCount takes BasketAddToBasketRequest, the same type as add-item, and answers with
    /// a BasketSaveResponse like the other writes.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS0618:Type or member is obsolete")]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.BasketAddToBasketRequest, global::ZalvoTro.Sozlesme.V1.BasketSaveResponse> __Method_DeleteItemCount = new grpc::Method<global::ZalvoTro.Sozlesme.V1.BasketAddToBasketRequest, global::ZalvoTro.Sozlesme.V1.BasketSaveResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "DeleteItemCount",
        __Marshaller_ZalvoTro_Sozlesme_V1_BasketAddToBasketRequest,
        __Marshaller_ZalvoTro_Sozlesme_V1_BasketSaveResponse);

    /// <summary>Service descriptor</summary>
    public static global::Google.Protobuf.Reflection.ServiceDescriptor Descriptor
    {
      // Picks the service at position 2 of the shared file descriptor, while the contract service
      // reads position 0. The index has to follow the order of service declarations in that
      // descriptor.
      get { return global::ZalvoTro.Sozlesme.V1.TaslakReflection.Descriptor.Services[2]; }
    }

    /// <summary>Base class for server-side implementations of SozlemeIslemleriService</summary>
    [grpc::BindServiceMethod(typeof(SozlemeIslemleriService), "BindService")]
    public abstract partial class SozlemeIslemleriServiceBase
    {
      /// <summary>Get_All</summary>
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS1591")]
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS3001")]
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS3002")]
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS3003")]
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS3003")]
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS8618")]
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS8603")]
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS8625")]
      public virtual global::System.Threading.Tasks.Task<global::ZalvoTro.Sozlesme.V1.BasketGetResponse> BasketGet(global::ZalvoTro.Sozlesme.V1.EmptyRequest request, grpc::ServerCallContext context)
      {
        // Default read handler. Until a subclass overrides it, every read fails with status
        // Unimplemented and an empty detail string.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>Insert_</summary>
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS1591")]
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS3001")]
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS3002")]
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS3003")]
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS3003")]
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS8618")]
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS8603")]
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS8625")]
      public virtual global::System.Threading.Tasks.Task<global::ZalvoTro.Sozlesme.V1.BasketSaveResponse> BasketCreate(global::ZalvoTro.Sozlesme.V1.BasketCreateRequest request, grpc::ServerCallContext context)
      {
        // Default create handler. It throws the same Unimplemented status, so the client gets an
        // RpcException rather than a basket.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>Update_</summary>
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS1591")]
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS3001")]
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS3002")]
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS3003")]
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS3003")]
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS8618")]
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS8603")]
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS8625")]
      public virtual global::System.Threading.Tasks.Task<global::ZalvoTro.Sozlesme.V1.BasketSaveResponse> BasketUpdate(global::ZalvoTro.Sozlesme.V1.BasketUpdateRequest request, grpc::ServerCallContext context)
      {
        // Update stays unimplemented unless overridden. Overriding create does not cover it,
        // although both return BasketSaveResponse.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>AddToBasket_</summary>
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS1591")]
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS3001")]
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS3002")]
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS3003")]
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS3003")]
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS8618")]
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS8603")]
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS8625")]
      public virtual global::System.Threading.Tasks.Task<global::ZalvoTro.Sozlesme.V1.BasketSaveResponse> AddItemToBasket(global::ZalvoTro.Sozlesme.V1.BasketAddToBasketRequest request, grpc::ServerCallContext context)
      {
        // The add-item default fails with Unimplemented. An override receives a
        // BasketAddToBasketRequest and returns the resulting basket.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>SaveItemCount</summary>
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS1591")]
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS3001")]
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS3002")]
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS3003")]
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS3003")]
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS8618")]
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS8603")]
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS8625")]
      public virtual global::System.Threading.Tasks.Task<global::ZalvoTro.Sozlesme.V1.BasketSaveResponse> SaveItemCount(global::ZalvoTro.Sozlesme.V1.BasketCreateRequest request, grpc::ServerCallContext context)
      {
        // The save-count default fails with Unimplemented. An override receives the create request
        // type, not a dedicated count request.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>DeleteItemCount</summary>
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS1591")]
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS3001")]
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS3002")]
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS3003")]
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS3003")]
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS8618")]
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS8603")]
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS8625")]
      public virtual global::System.Threading.Tasks.Task<global::ZalvoTro.Sozlesme.V1.BasketSaveResponse> DeleteItemCount(global::ZalvoTro.Sozlesme.V1.BasketAddToBasketRequest request, grpc::ServerCallContext context)
      {
        // The delete-count default fails with Unimplemented. An override receives the add-item
        // request type.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

    }

    /// <summary>Creates service definition that can be registered with a server</summary>
    /// <param name="serviceImpl">An object implementing the server-side handling logic.</param>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS0618:Type or member is obsolete")]
    public static grpc::ServerServiceDefinition BindService(SozlemeIslemleriServiceBase serviceImpl)
    {
      // Takes a delegate from serviceImpl for each of the six calls and freezes the pairs into a
      // definition; a null serviceImpl throws here. Calls that a subclass did not override still
      // bind, to the throwing defaults above.
      return grpc::ServerServiceDefinition.CreateBuilder()
          .AddMethod(__Method_BasketGet, serviceImpl.BasketGet)
          .AddMethod(__Method_BasketCreate, serviceImpl.BasketCreate)
          .AddMethod(__Method_BasketUpdate, serviceImpl.BasketUpdate)
          .AddMethod(__Method_AddItemToBasket, serviceImpl.AddItemToBasket)
          .AddMethod(__Method_SaveItemCount, serviceImpl.SaveItemCount)
          .AddMethod(__Method_DeleteItemCount, serviceImpl.DeleteItemCount).Build();
    }

    /// <summary>Register service method with a service binder with or without implementation. Useful when customizing the service binding logic.
    /// Note: this method is part of an experimental API that can change or be removed without any prior notice.</summary>
    /// <param name="serviceBinder">Service methods will be bound by calling <c>AddMethod</c> on this object.</param>
    /// <param name="serviceImpl">An object implementing the server-side handling logic.</param>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS0618:Type or member is obsolete")]
    public static void BindService(grpc::ServiceBinderBase serviceBinder, SozlemeIslemleriServiceBase serviceImpl)
    {
      // Hands the same six pairs of descriptor and handler to a binder supplied by the caller, in
      // the order listed. The binder then decides how each one is registered.
      serviceBinder.AddMethod(__Method_BasketGet, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::ZalvoTro.Sozlesme.V1.EmptyRequest, global::ZalvoTro.Sozlesme.V1.BasketGetResponse>(serviceImpl.BasketGet));
      serviceBinder.AddMethod(__Method_BasketCreate, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::ZalvoTro.Sozlesme.V1.BasketCreateRequest, global::ZalvoTro.Sozlesme.V1.BasketSaveResponse>(serviceImpl.BasketCreate));
      serviceBinder.AddMethod(__Method_BasketUpdate, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::ZalvoTro.Sozlesme.V1.BasketUpdateRequest, global::ZalvoTro.Sozlesme.V1.BasketSaveResponse>(serviceImpl.BasketUpdate));
      serviceBinder.AddMethod(__Method_AddItemToBasket, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::ZalvoTro.Sozlesme.V1.BasketAddToBasketRequest, global::ZalvoTro.Sozlesme.V1.BasketSaveResponse>(serviceImpl.AddItemToBasket));
      serviceBinder.AddMethod(__Method_SaveItemCount, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::ZalvoTro.Sozlesme.V1.BasketCreateRequest, global::ZalvoTro.Sozlesme.V1.BasketSaveResponse>(serviceImpl.SaveItemCount));
      serviceBinder.AddMethod(__Method_DeleteItemCount, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::ZalvoTro.Sozlesme.V1.BasketAddToBasketRequest, global::ZalvoTro.Sozlesme.V1.BasketSaveResponse>(serviceImpl.DeleteItemCount));
    }
  }
}
#endregion
