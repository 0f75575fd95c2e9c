/*
 * Declares two immutable records: a user name with a last-login time, and a numbered entry holding
 * text and an update time.
 */
using Microsoft.Data.Sqlite;

namespace NorsaVio.Uygulama.Depo;

public sealed record OnbellekKullanicisi(string KullaniciAdi, DateTimeOffset SonGiris);
public sealed record AcikSepetKaydi(int Sira, DateTimeOffset Guncelleme, string Sepet);
