/*
 * The gRPC errors the services answer with. AlanDenetimi gathers field violations of one request
 * and throws them together as InvalidArgument, with a google.rpc.Status carrying one
 * FieldViolationDetail in the grpc-status-details-bin trailer, which is where the program reads
 * them. Yok and Var give NotFound and AlreadyExists with a Turkish message.
 */
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using ZalvoTro.Sozlesme.V1;

namespace ZalvoTroSunucu;

public static class Hata
{
    public static RpcException Yok(string ne) => new(new Status(StatusCode.NotFound, $"{ne} bulunamadı."));

    public static RpcException Var(string ne) => new(new Status(StatusCode.AlreadyExists, $"{ne} zaten var."));
}

/// <summary>Bir isteğin alan ihlallerini toplar; <see cref="Denetle"/> varsa fırlatır.</summary>
public sealed class AlanDenetimi
{
    public const string Zorunlu = "REQUIRED";
    public const string Gecersiz = "INVALID";

    private readonly FieldViolationDetail _detay = new();

    public AlanDenetimi Ekle(string alan, string kod, string mesaj)
    {
        _detay.Violations.Add(new FieldViolation { Field = alan, Code = kod, Message = mesaj });
        return this;
    }

    /// <summary>Boş ya da yalnız boşluk olan değer zorunlu alan ihlalidir.</summary>
    public AlanDenetimi Dolu(string alan, string? deger) =>
        string.IsNullOrWhiteSpace(deger) ? Ekle(alan, Zorunlu, $"{alan} zorunlu.") : this;

    public AlanDenetimi Var(string alan, bool var) => var ? this : Ekle(alan, Zorunlu, $"{alan} zorunlu.");

    public void Denetle()
    {
        if (_detay.Violations.Count == 0) return;
        var durum = new Google.Rpc.Status
        {
            Code = (int)StatusCode.InvalidArgument,
            Message = string.Join(" ", _detay.Violations.Select(v => v.Message)),
            Details = { Any.Pack(_detay) },
        };
        throw durum.ToRpcException();
    }
}
