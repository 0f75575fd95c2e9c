/*
 * Defines a unary gRPC service for commercial contract records with four calls: get, create,
 * update and delete. Each request and response type gets a marshaller that turns a message into
 * bytes with ToByteArray and back with the type's static Parser. Each call pairs two of those
 * marshallers with the service name and a call name in a Method descriptor. A server derives from
 * the nested base class, overrides the calls it serves, and registers through one of the
 * BindService overloads, which link every descriptor to the matching override. The descriptor
 * strings must match the peer's exactly, because together they form the request path.
 */
#pragma warning disable 0414, 1591, 8981
#region Designer generated code

using grpc = global::Grpc.Core;

namespace ZalvoTro.Sozlesme.V1 {
  /// <summary>
  /// KDV Kanıt - Ticari Contract gRPC Servisi
  /// </summary>
  public static partial class ContractEntityService
  {
    /// <summary>
    /// gRPC builds each request path as /service/method from this name and the call name. For
    /// example, the get call travels as
    /// /ZalvoTro.Sozlesme.V1.ContractEntityService/TicariContractGet. Changing this string alone
    /// breaks the match with the peer.
    /// </summary>
    static readonly string __ServiceName = "ZalvoTro.Sozlesme.V1.ContractEntityService";

    /// <summary>
    /// Shared serializer for every marshaller below. It writes the complete message into a fresh
    /// byte array on each outgoing call, so no buffer is shared between calls.
    /// </summary>
    static byte[] __Helper_SerializeMessage(global::Google.Protobuf.IMessage message)
    {
      return global::Google.Protobuf.MessageExtensions.ToByteArray(message);
    }

    /// <summary>
    /// Marshaller for the get call's empty request. Deserializing goes through EmptyRequest.Parser,
    /// so every incoming payload becomes a new EmptyRequest instance.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS0618:Type or member is obsolete")]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.EmptyRequest> __Marshaller_ZalvoTro_Contracts_V1_EmptyRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, global::ZalvoTro.Sozlesme.V1.EmptyRequest.Parser.ParseFrom);
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS0618:Type or member is obsolete")]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.TicariContractGetResponse> __Marshaller_ZalvoTro_Contracts_V1_TicariContractGetResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, global::ZalvoTro.Sozlesme.V1.TicariContractGetResponse.Parser.ParseFrom);
    /// <summary>
    /// Only the create call uses this marshaller.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS0618:Type or member is obsolete")]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.TicariContractCreateRequest> __Marshaller_ZalvoTro_Contracts_V1_TicariContractCreateRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, global::ZalvoTro.Sozlesme.V1.TicariContractCreateRequest.Parser.ParseFrom);
    /// <summary>
    /// Both the update call and the delete call use this marshaller, because both take
    /// TicariContractUpdateRequest.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS0618:Type or member is obsolete")]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.TicariContractUpdateRequest> __Marshaller_ZalvoTro_Contracts_V1_TicariContractUpdateRequest = grpc::Marshallers.Create(__Helper_SerializeMessage, global::ZalvoTro.Sozlesme.V1.TicariContractUpdateRequest.Parser.ParseFrom);
    /// <summary>
    /// Create and update both answer with TicariContractSaveResponse, so they share this one
    /// response marshaller.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS0618:Type or member is obsolete")]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.TicariContractSaveResponse> __Marshaller_ZalvoTro_Contracts_V1_TicariContractSaveResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, global::ZalvoTro.Sozlesme.V1.TicariContractSaveResponse.Parser.ParseFrom);
    /// <summary>
    /// Delete has its own response marshaller, but its request goes through the update request
    /// marshaller declared above.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS0618:Type or member is obsolete")]
    static readonly grpc::Marshaller<global::ZalvoTro.Sozlesme.V1.TicariContractDeleteResponse> __Marshaller_ZalvoTro_Contracts_V1_TicariContractDeleteResponse = grpc::Marshallers.Create(__Helper_SerializeMessage, global::ZalvoTro.Sozlesme.V1.TicariContractDeleteResponse.Parser.ParseFrom);

    /// <summary>
    /// Unary get call: exactly one EmptyRequest goes in and exactly one TicariContractGetResponse
    /// comes out. The quoted call name is the second half of the request path.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS0618:Type or member is obsolete")]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.EmptyRequest, global::ZalvoTro.Sozlesme.V1.TicariContractGetResponse> __Method_TicariContractGet = new grpc::Method<global::ZalvoTro.Sozlesme.V1.EmptyRequest, global::ZalvoTro.Sozlesme.V1.TicariContractGetResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "TicariContractGet",
        __Marshaller_ZalvoTro_Contracts_V1_EmptyRequest,
        __Marshaller_ZalvoTro_Contracts_V1_TicariContractGetResponse);

    /// <summary>
    /// Create call: a TicariContractCreateRequest goes in and a TicariContractSaveResponse comes
    /// back.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS0618:Type or member is obsolete")]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.TicariContractCreateRequest, global::ZalvoTro.Sozlesme.V1.TicariContractSaveResponse> __Method_TicariContractCreate = new grpc::Method<global::ZalvoTro.Sozlesme.V1.TicariContractCreateRequest, global::ZalvoTro.Sozlesme.V1.TicariContractSaveResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "TicariContractCreate",
        __Marshaller_ZalvoTro_Contracts_V1_TicariContractCreateRequest,
        __Marshaller_ZalvoTro_Contracts_V1_TicariContractSaveResponse);

    /// <summary>
    /// Update call: it returns the same response type as create, so callers can handle both results
    /// alike.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS0618:Type or member is obsolete")]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.TicariContractUpdateRequest, global::ZalvoTro.Sozlesme.V1.TicariContractSaveResponse> __Method_TicariContractUpdate = new grpc::Method<global::ZalvoTro.Sozlesme.V1.TicariContractUpdateRequest, global::ZalvoTro.Sozlesme.V1.TicariContractSaveResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "TicariContractUpdate",
        __Marshaller_ZalvoTro_Contracts_V1_TicariContractUpdateRequest,
        __Marshaller_ZalvoTro_Contracts_V1_TicariContractSaveResponse);

    /// <summary>
    /// Delete takes TicariContractUpdateRequest, the same request type as update, and answers with
    /// TicariContractDeleteResponse. A caller therefore fills an update request to invoke it.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS0618:Type or member is obsolete")]
    static readonly grpc::Method<global::ZalvoTro.Sozlesme.V1.TicariContractUpdateRequest, global::ZalvoTro.Sozlesme.V1.TicariContractDeleteResponse> __Method_TicariContractDelete = new grpc::Method<global::ZalvoTro.Sozlesme.V1.TicariContractUpdateRequest, global::ZalvoTro.Sozlesme.V1.TicariContractDeleteResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "TicariContractDelete",
        __Marshaller_ZalvoTro_Contracts_V1_TicariContractUpdateRequest,
        __Marshaller_ZalvoTro_Contracts_V1_TicariContractDeleteResponse);

    /// <summary>Service descriptor</summary>
    public static global::Google.Protobuf.Reflection.ServiceDescriptor Descriptor
    {
      // Looks up the first service, by position, in the file-level descriptor held by
      // TaslakReflection. The index follows the order in which services are declared there, so
      // reordering them makes this property describe a different service.
      get { return global::ZalvoTro.Sozlesme.V1.TaslakReflection.Descriptor.Services[0]; }
    }

    /// <summary>Base class for server-side implementations of ContractEntityService</summary>
    [grpc::BindServiceMethod(typeof(ContractEntityService), "BindService")]
    public abstract partial class ContractEntityServiceBase
    {
      /// <summary>
      /// KDV Kanıt - Ticari Contract gRPC Servisi
      /// </summary>
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS1591")]
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS3001")]
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS3002")]
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS3003")]
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS3003")]
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS8618")]
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS8603")]
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS8625")]
      public virtual global::System.Threading.Tasks.Task<global::ZalvoTro.Sozlesme.V1.TicariContractGetResponse> TicariContractGet(global::ZalvoTro.Sozlesme.V1.EmptyRequest request, grpc::ServerCallContext context)
      {
        // Runs for any call a subclass leaves alone. The client gets status Unimplemented with an
        // empty detail string instead of a result.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Yeni bir ticari contract oluşturur
      /// </summary>
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS1591")]
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS3001")]
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS3002")]
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS3003")]
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS3003")]
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS8618")]
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS8603")]
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS8625")]
      public virtual global::System.Threading.Tasks.Task<global::ZalvoTro.Sozlesme.V1.TicariContractSaveResponse> TicariContractCreate(global::ZalvoTro.Sozlesme.V1.TicariContractCreateRequest request, grpc::ServerCallContext context)
      {
        // Create also fails with Unimplemented unless overridden. An override returns its result
        // as a TicariContractSaveResponse.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Mevcut bir ticari contract'ı günceller
      /// </summary>
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS1591")]
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS3001")]
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS3002")]
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS3003")]
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS3003")]
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS8618")]
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS8603")]
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS8625")]
      public virtual global::System.Threading.Tasks.Task<global::ZalvoTro.Sozlesme.V1.TicariContractSaveResponse> TicariContractUpdate(global::ZalvoTro.Sozlesme.V1.TicariContractUpdateRequest request, grpc::ServerCallContext context)
      {
        // Same default for update. Overriding create does not cover this call, even though both
        // return the same response type.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Mevcut bir ticari contract'ı siler
      /// </summary>
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS1591")]
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS3001")]
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS3002")]
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS3003")]
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS3003")]
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS8618")]
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS8603")]
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS8625")]
      public virtual global::System.Threading.Tasks.Task<global::ZalvoTro.Sozlesme.V1.TicariContractDeleteResponse> TicariContractDelete(global::ZalvoTro.Sozlesme.V1.TicariContractUpdateRequest request, grpc::ServerCallContext context)
      {
        // Same default for delete. An override receives the update request type and must answer
        // with a TicariContractDeleteResponse.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }
    }

    /// <summary>Creates service definition that can be registered with a server</summary>
    /// <param name="serviceImpl">An object implementing the server-side handling logic.</param>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS0618:Type or member is obsolete")]
    public static grpc::ServerServiceDefinition BindService(ContractEntityServiceBase serviceImpl)
    {
      // Takes a delegate from serviceImpl for each of the four calls and freezes the pairs into a
      // definition. A null serviceImpl throws here. Replacing the object afterwards does not
      // affect the definition, which keeps the delegates it captured.
      return grpc::ServerServiceDefinition.CreateBuilder()
          .AddMethod(__Method_TicariContractGet, serviceImpl.TicariContractGet)
          .AddMethod(__Method_TicariContractCreate, serviceImpl.TicariContractCreate)
          .AddMethod(__Method_TicariContractUpdate, serviceImpl.TicariContractUpdate)
          .AddMethod(__Method_TicariContractDelete, serviceImpl.TicariContractDelete).Build();
    }

    /// <summary>Register service method with a service binder with or without implementation. Useful when customizing the service binding logic.
    /// Note: this method is part of an experimental API that can change or be removed without any prior notice.</summary>
    /// <param name="serviceBinder">Service methods will be bound by calling <c>AddMethod</c> on this object.</param>
    /// <param name="serviceImpl">An object implementing the server-side handling logic.</param>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Generated code", "CS0618:Type or member is obsolete")]
    public static void BindService(grpc::ServiceBinderBase serviceBinder, ContractEntityServiceBase serviceImpl)
    {
      // Hands the same four pairs of descriptor and handler to a binder supplied by the caller
      // instead of building a definition. The binder decides what each registration does, which
      // lets hosting code apply its own binding steps.
      serviceBinder.AddMethod(__Method_TicariContractGet, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::ZalvoTro.Sozlesme.V1.EmptyRequest, global::ZalvoTro.Sozlesme.V1.TicariContractGetResponse>(serviceImpl.TicariContractGet));
      serviceBinder.AddMethod(__Method_TicariContractCreate, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::ZalvoTro.Sozlesme.V1.TicariContractCreateRequest, global::ZalvoTro.Sozlesme.V1.TicariContractSaveResponse>(serviceImpl.TicariContractCreate));
      serviceBinder.AddMethod(__Method_TicariContractUpdate, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::ZalvoTro.Sozlesme.V1.TicariContractUpdateRequest, global::ZalvoTro.Sozlesme.V1.TicariContractSaveResponse>(serviceImpl.TicariContractUpdate));
      serviceBinder.AddMethod(__Method_TicariContractDelete, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::ZalvoTro.Sozlesme.V1.TicariContractUpdateRequest, global::ZalvoTro.Sozlesme.V1.TicariContractDeleteResponse>(serviceImpl.TicariContractDelete));
    }
  }
}
#endregion
