using System;

namespace NorsaVio.Uygulama.Satis;

/// <summary>Bir POS ödemesine yapılan ara iptal kaydı.</summary>
public sealed record PosIptali(
    string Ad,
    PosIptalTuru Tur,
    decimal Miktar,
    decimal Tutar,
    DateTimeOffset An,
    string ClientUid = "");
