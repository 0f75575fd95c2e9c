/*
 * Named values of contract fields that travel as plain int32 (PosSession.status,
 * AuditLogListRequest.scope, ProductCategoryListRequest.scope). They are constants, not enums, so
 * callers compare and assign them to those int fields directly and use them in patterns.
 */
namespace ZalvoTro.Sozlesme.V1;

/// <summary><see cref="PosSession.Status"/> değerleri: kasa vardiyası açık ya da kapalı.</summary>
public static class PosSessionStatus
{
    public const int Open = 1;
    public const int Closed = 2;
}

/// <summary><see cref="AuditLogListRequest.Scope"/> değerleri: ürün ya da kullanıcı denetim kayıtları.</summary>
public static class AuditScope
{
    public const int Product = 1;
    public const int User = 2;
}

/// <summary><see cref="ProductCategoryListRequest.Scope"/> değerleri; 0 bütün kategoriler.</summary>
public static class ProductCategoryScope
{
    public const int ProductCategoryScopeAll = 0;
}
