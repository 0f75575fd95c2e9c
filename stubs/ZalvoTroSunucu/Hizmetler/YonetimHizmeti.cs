/*
 * YonetimServisi: the firm's administration. Users (a manager creates, updates, deletes them and
 * resets their passwords; a created user logs in with the identity service) and the catalogue of
 * the permission codes a role-3 user may be given; the stores; VAT departments, which only a
 * manager may save (an empty uid creates one, another uid updates it; changing the rate of a saved
 * one may need approval), listed with how many product cards use each, and their mappings to
 * fiscal register departments; document, report and label templates, one default per kind; each
 * user's label print list, whose rows are read from the product cards; the price lists' formulas
 * per payment term; the audit log the data changes leave; and the error reports the program sends,
 * kept once per kind of error with a count.
 */
using System.Globalization;
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using ZalvoTro.Sozlesme.V1;

namespace ZalvoTroSunucu.Hizmetler;

public sealed class YonetimHizmeti(Depo depo) : YonetimServisi.YonetimServisiBase
{
    /// <summary>Etiket şablonlarının evrak türü (programın EtiketIslemleri.SablonTuru).</summary>
    public const string EtiketTuru = "label";

    // ---------- Kullanıcılar ----------

    public override Task<UserListResponse> KullaniciListele(UserListRequest request, ServerCallContext context)
    {
        Yetki.Yonetici(context);
        return Task.FromResult(depo.Oku(v => new UserListResponse { Users = { v.Kullanicilar.Select(k => k.Kart.Clone()) } }));
    }

    public override Task<UserSaveResponse> KullaniciOlustur(UserCreateRequest request, ServerCallContext context)
    {
        var cagiran = Yetki.Yonetici(context).Kullanici;
        var denetim = new AlanDenetimi().Dolu("username", request.Username).Dolu("password", request.Password).Dolu("full_name", request.FullName);
        SifreDenetle(denetim, "password", request.Password);
        RolDenetle(denetim, request.RoleType);
        denetim.Denetle();
        return Task.FromResult(depo.Yaz(v =>
        {
            var ad = request.Username.Trim();
            if (v.Kullanicilar.Any(k => string.Equals(k.Kart.Username, ad, StringComparison.OrdinalIgnoreCase)))
                throw Hata.Var($"'{ad}' kullanıcısı");
            MagazaDenetle(v, request.StoreId);
            var kart = new ManagedUser
            {
                Id = v.YeniId("kullanici"),
                Uid = Guid.NewGuid().ToString(),
                TenantId = 1,
                Username = ad,
                FullName = request.FullName.Trim(),
                RoleType = request.RoleType,
                Permissions = request.Permissions.Length > 0 ? request.Permissions : "[]",
                ReasonPermissions = request.ReasonPermissions.Length > 0 ? request.ReasonPermissions : "[]",
                DataJson = request.DataJson,
                Status = true,
                CreatedAt = Timestamp.FromDateTime(DateTime.UtcNow),
            };
            // A user created without a store belongs to the creating manager's store.
            var magaza = request.StoreId != 0 ? request.StoreId : cagiran.HasStoreId ? cagiran.StoreId : 0;
            if (magaza != 0) kart.StoreId = magaza;
            if (request.Email.Trim().Length > 0) kart.Email = request.Email.Trim();
            if (request.PartnerId != 0) kart.PartnerId = request.PartnerId;
            if (request.MobileDeviceId.Length > 0) kart.MobileDeviceId = request.MobileDeviceId;
            if (request.DefaultPayAccountId != 0) kart.DefaultPayAccountId = request.DefaultPayAccountId;
            v.Kullanicilar.Add(new KullaniciKaydi { Kart = kart, SifreOzeti = Depo.SifreOzeti(request.Password) });
            Denetim.Yaz(v, context, Denetim.Ekleme, Denetim.Kullanici, kart.Uid, null, kart);
            return new UserSaveResponse { User = kart.Clone() };
        }));
    }

    public override Task<UserSaveResponse> KullaniciGuncelle(UserUpdateRequest request, ServerCallContext context)
    {
        Yetki.Yonetici(context);
        var denetim = new AlanDenetimi();
        if (request.HasUsername) denetim.Dolu("username", request.Username);
        if (request.HasFullName) denetim.Dolu("full_name", request.FullName);
        RolDenetle(denetim, request.RoleType);
        denetim.Denetle();
        return Task.FromResult(depo.Yaz(v =>
        {
            var k = KullaniciBul(v, request.Uid);
            if (request.HasUsername && v.Kullanicilar.Any(x => x != k
                    && string.Equals(x.Kart.Username, request.Username.Trim(), StringComparison.OrdinalIgnoreCase)))
                throw Hata.Var($"'{request.Username.Trim()}' kullanıcısı");
            if (request.HasStoreId) MagazaDenetle(v, request.StoreId);
            var kart = k.Kart;
            var eski = kart.Clone();
            if (request.HasUsername) kart.Username = request.Username.Trim();
            if (request.HasFullName) kart.FullName = request.FullName.Trim();
            if (request.HasEmail)
            {
                if (request.Email.Trim().Length > 0) kart.Email = request.Email.Trim();
                else kart.ClearEmail();
            }
            kart.Status = request.Status;
            kart.RoleType = request.RoleType;
            if (request.HasPermissions) kart.Permissions = request.Permissions;
            if (request.HasReasonPermissions) kart.ReasonPermissions = request.ReasonPermissions;
            if (request.HasMobileDeviceId)
            {
                if (request.MobileDeviceId.Length > 0) kart.MobileDeviceId = request.MobileDeviceId;
                else kart.ClearMobileDeviceId();
            }
            if (request.HasStoreId)
            {
                if (request.StoreId != 0) kart.StoreId = request.StoreId;
                else kart.ClearStoreId();
            }
            if (request.HasDefaultPayAccountId)
            {
                if (request.DefaultPayAccountId != 0) kart.DefaultPayAccountId = request.DefaultPayAccountId;
                else kart.ClearDefaultPayAccountId();
            }
            if (request.HasPartnerId)
            {
                if (request.PartnerId != 0) kart.PartnerId = request.PartnerId;
                else kart.ClearPartnerId();
            }
            if (request.HasDataJson) kart.DataJson = request.DataJson;
            kart.UpdatedAt = Timestamp.FromDateTime(DateTime.UtcNow);
            Denetim.Yaz(v, context, Denetim.Guncelleme, Denetim.Kullanici, kart.Uid, eski, kart);
            return new UserSaveResponse { User = kart.Clone() };
        }));
    }

    /// <summary>Silinen kullanıcının açık jetonları da geçersizdir: kimlik denetimi kartını bulamaz.</summary>
    public override Task<YonetimBosYanit> KullaniciSil(YonetimUidRequest request, ServerCallContext context)
    {
        Yetki.Yonetici(context);
        return Task.FromResult(depo.Yaz(v =>
        {
            var k = KullaniciBul(v, request.Uid);
            v.Kullanicilar.Remove(k);
            v.EtiketListeleri.RemoveAll(e => e.KullaniciId == k.Kart.Id);
            Denetim.Yaz(v, context, Denetim.Silme, Denetim.Kullanici, k.Kart.Uid, k.Kart, null);
            return new YonetimBosYanit();
        }));
    }

    /// <summary>Yöneticinin verdiği şifre geçicidir: kullanıcı ilk girişte değiştirir.</summary>
    public override Task<YonetimBosYanit> KullaniciSifreSifirla(UserPasswordResetRequest request, ServerCallContext context)
    {
        Yetki.Yonetici(context);
        var denetim = new AlanDenetimi().Dolu("new_password", request.NewPassword);
        SifreDenetle(denetim, "new_password", request.NewPassword);
        denetim.Denetle();
        return Task.FromResult(depo.Yaz(v =>
        {
            var k = KullaniciBul(v, request.Uid);
            var eski = k.Kart.Clone();
            k.SifreOzeti = Depo.SifreOzeti(request.NewPassword);
            k.SifreDegismeli = true;
            k.Kart.PasswordChangedAt = Timestamp.FromDateTime(DateTime.UtcNow);
            Denetim.Yaz(v, context, Denetim.Guncelleme, Denetim.Kullanici, k.Kart.Uid, eski, k.Kart);
            return new YonetimBosYanit();
        }));
    }

    private static KullaniciKaydi KullaniciBul(Veri v, string uid) =>
        v.Kullanicilar.FirstOrDefault(k => k.Kart.Uid == uid) ?? throw Hata.Yok("Kullanıcı");

    private static void SifreDenetle(AlanDenetimi denetim, string alan, string sifre)
    {
        if (sifre.Length is > 0 and < KimlikHizmeti.SifreEnAz)
            denetim.Ekle(alan, AlanDenetimi.Gecersiz, $"Şifre en az {KimlikHizmeti.SifreEnAz} karakter olmalı.");
    }

    /// <summary>Roller: 1 patron, 2 yönetici, 3 satış.</summary>
    private static void RolDenetle(AlanDenetimi denetim, int rol)
    {
        if (rol is < 1 or > 3) denetim.Ekle("role_type", AlanDenetimi.Gecersiz, "Rol 1, 2 ya da 3 olmalı.");
    }

    private static void MagazaDenetle(Veri v, long magazaId)
    {
        if (magazaId != 0 && v.Magazalar.All(m => m.Id != magazaId))
            new AlanDenetimi().Ekle("store_id", AlanDenetimi.Gecersiz, "Mağaza bulunamadı.").Denetle();
    }

    /// <summary>
    /// Rol 3 kullanıcısına verilebilecek yetki kodları; bu sunucunun ve programın denetlediği
    /// kodlardır. Gerekçe sorulabilenler kasada satır silme ve fiş iptalidir.
    /// </summary>
    private static readonly (string Kategori, (string Kod, string Ad)[] Kalemler)[] YetkiKatalogu =
    [
        ("Satış ve belgeler",
        [
            ("invoice.read", "Belgeleri görme"), ("invoice.write", "Belge kesme ve düzeltme"),
            ("invoice.delete", "Belge silme ve iptal"), ("draft.write", "Askıya alma"),
            ("einvoice.read", "E-belgeleri görme"), ("einvoice.send", "E-belge gönderme"),
        ]),
        ("Kasa",
        [
            ("pos.delete", "Sepetten satır silme"), ("pos.void", "Fiş iptali"),
            ("pos.price_list.select", "Fiyat listesi seçme"), ("pos.session", "Vardiya açma ve kapama"),
            ("pos.setup", "Kasa kurulumu"),
        ]),
        ("Ürün ve katalog",
        [
            ("product.read", "Ürünleri görme"), ("product.write", "Ürün kaydetme"), ("product.delete", "Ürün silme"),
            ("product.price", "Fiyat değiştirme"), ("product.cost", "Maliyeti görme"),
            ("catalog.write", "Kategori ve katalog düzenleme"), ("file.write", "Dosya yükleme"),
            ("import.write", "Dosyadan aktarım"),
        ]),
        ("Cari",
        [
            ("partner.read", "Carileri görme"), ("partner.write", "Cari kaydetme"),
            ("partner.delete", "Cari silme"), ("partner.balance", "Cari bakiyesini görme"),
        ]),
        ("Ödeme ve hesaplar",
        [
            ("payment.read", "Ödemeleri görme"), ("payment.write", "Tahsilat ve ödeme"),
            ("payment.delete", "Ödeme silme"), ("payment.transfer", "Virman"),
            ("account.write", "Kasa ve banka hesabı tanımlama"),
        ]),
        ("Stok",
        [
            ("stock.read", "Stoku görme"), ("stock.write", "Stok fişi kesme"),
            ("stock.delete", "Stok fişi silme"), ("stock.count", "Sayım"),
        ]),
        ("Raporlar", [("report.read", "Raporları görme"), ("report.save", "Rapor kaydetme")]),
        ("Sipariş, teklif ve irsaliye",
        [
            ("order.read", "Siparişleri görme"), ("order.write", "Sipariş kaydetme"), ("order.delete", "Sipariş silme"),
            ("offer.read", "Teklifleri görme"), ("offer.write", "Teklif kaydetme"), ("offer.delete", "Teklif silme"),
            ("despatch.read", "İrsaliyeleri görme"), ("despatch.write", "İrsaliye kaydetme"),
            ("despatch.delete", "İrsaliye silme"),
        ]),
        ("Çek ve senet", [("check.read", "Çek ve senetleri görme"), ("check.write", "Çek ve senet kaydetme"), ("check.void", "Çek ve senet iptali")]),
        ("Muhasebe", [("ledger.read", "Muhasebe kayıtlarını görme"), ("ledger.write", "Muhasebe kaydı")]),
        ("Kanallar ve entegrasyon",
        [
            ("channel.read", "Satış kanallarını görme"), ("channel.write", "Satış kanalı düzenleme"),
            ("integration.catalog.read", "Entegrasyon kataloğunu görme"), ("integration.catalog.sync", "Entegrasyon eşitleme"),
            ("webhook.write", "Web kancası tanımlama"), ("change.read", "Değişiklik kayıtlarını görme"),
            ("appointment.write", "Randevu kaydetme"), ("ai.use", "Yapay zekâ kullanımı"),
        ]),
    ];

    public override Task<PermissionCatalogResponse> YetkiKatalogListele(PermissionCatalogRequest request, ServerCallContext context)
    {
        Yetki.Yonetici(context);
        return Task.FromResult(new PermissionCatalogResponse
        {
            Categories =
            {
                YetkiKatalogu.Select(k => new PermissionCategory
                {
                    Category = k.Kategori,
                    Items =
                    {
                        k.Kalemler.Select(i => new PermissionItem
                        {
                            Code = i.Kod, Label = i.Ad, ReasonCapable = i.Kod is "pos.delete" or "pos.void",
                        }),
                    },
                }),
            },
        });
    }

    // ---------- Mağazalar ----------

    /// <summary>Buradaki her kayıt bir mağazadır; yaprak, altında mağaza olmayandır.</summary>
    public override Task<StoreListResponse> MagazaListele(StoreListRequest request, ServerCallContext context) =>
        Task.FromResult(depo.Oku(v => new StoreListResponse
        {
            Stores =
            {
                v.Magazalar.Select(m =>
                {
                    var kopya = m.Clone();
                    kopya.IsLeaf = v.Magazalar.All(x => x.ParentId != m.Id);
                    kopya.ParentName = v.Magazalar.FirstOrDefault(x => x.Id == m.ParentId)?.StoreName ?? "";
                    return kopya;
                }).Where(m => !request.OnlyLeaves || m.IsLeaf),
            },
        }));

    // ---------- KDV departmanları ----------

    public override Task<VatDepartmentListResponse> KdvDepartmanListele(VatDepartmentListRequest request, ServerCallContext context) =>
        Task.FromResult(depo.Oku(v => new VatDepartmentListResponse
        {
            Departments =
            {
                v.KdvDepartmanlari.Select(d =>
                {
                    var kopya = d.Clone();
                    kopya.UsageCount = v.Urunler.Count(p => p.HasVatDepartment && p.VatDepartment == d.Id);
                    return kopya;
                }),
            },
        }));

    public override Task<VatDepartmentOkcListResponse> KdvDepartmanOkcListele(VatDepartmentOkcListRequest request, ServerCallContext context) =>
        Task.FromResult(depo.Oku(v => new VatDepartmentOkcListResponse { Mappings = { v.KdvOkcEslemeleri.Select(e => e.Clone()) } }));

    public override Task<VatDepartmentSaveResponse> KdvDepartmanKaydet(VatDepartmentSaveRequest request, ServerCallContext context)
    {
        Yetki.Yonetici(context);
        var denetim = new AlanDenetimi().Dolu("vat_name", request.VatName);
        if (request.VatRate is < 0 or > 100)
            denetim.Ekle("vat_rate", AlanDenetimi.Gecersiz, "KDV oranı 0 ile 100 arasında olmalı.");
        denetim.Denetle();
        return Task.FromResult(depo.Yaz(v =>
        {
            var d = request.Uid.Length == 0 ? null
                : v.KdvDepartmanlari.FirstOrDefault(x => x.Uid == request.Uid) ?? throw Hata.Yok("KDV departmanı");
            if (d is not null && d.VatRate != request.VatRate) Onay.Iste(v, context, Onay.KdvOraniDegisikligi);
            var eski = d?.Clone();
            if (d is null)
            {
                d = new VatDepartment { Id = v.YeniId("kdv_departman"), Uid = Guid.NewGuid().ToString(), Status = true };
                v.KdvDepartmanlari.Add(d);
            }
            d.VatName = request.VatName.Trim();
            d.VatRate = request.VatRate;
            if (request.VatCode.Trim().Length > 0) d.VatCode = request.VatCode.Trim();
            else d.ClearVatCode();
            if (request.HasStatus) d.Status = request.Status;
            Denetim.Yaz(v, context, eski is null ? Denetim.Ekleme : Denetim.Guncelleme, "VatDepartment", d.Uid, eski, d);
            return new VatDepartmentSaveResponse { Department = d.Clone() };
        }));
    }

    /// <summary>Departman, kullanan ürün olsa da silinir; yazarkasa eşlemeleri onunla gider.</summary>
    public override Task<YonetimBosYanit> KdvDepartmanSil(YonetimUidRequest request, ServerCallContext context)
    {
        Yetki.Yonetici(context);
        return Task.FromResult(depo.Yaz(v =>
        {
            var d = v.KdvDepartmanlari.FirstOrDefault(x => x.Uid == request.Uid) ?? throw Hata.Yok("KDV departmanı");
            v.KdvDepartmanlari.Remove(d);
            v.KdvOkcEslemeleri.RemoveAll(e => e.VatDepartmentId == d.Id);
            Denetim.Yaz(v, context, Denetim.Silme, "VatDepartment", d.Uid, d, null);
            return new YonetimBosYanit();
        }));
    }

    /// <summary>Boş uid yeni eşleme açar; dolu uid o eşlemeyi günceller.</summary>
    public override Task<VatDepartmentOkcSaveResponse> KdvDepartmanOkcKaydet(VatDepartmentOkcSaveRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, "pos.setup");
        var denetim = new AlanDenetimi().Dolu("device_serial_no", request.DeviceSerialNo).Dolu("vat_departman_uid", request.VatDepartmanUid);
        if (request.OkcDepartmentNo < 1) denetim.Ekle("okc_department_no", AlanDenetimi.Gecersiz, "Kısım numarası 1 ya da büyük olmalı.");
        if (request.OkcVatRate is < 0 or > 100) denetim.Ekle("okc_vat_rate", AlanDenetimi.Gecersiz, "Kısım oranı 0 ile 100 arasında olmalı.");
        denetim.Denetle();
        return Task.FromResult(depo.Yaz(v =>
        {
            var d = v.KdvDepartmanlari.FirstOrDefault(x => x.Uid == request.VatDepartmanUid);
            if (d is null)
                new AlanDenetimi().Ekle("vat_departman_uid", AlanDenetimi.Gecersiz, "KDV departmanı bulunamadı.").Denetle();
            var e = request.Uid.Length == 0 ? null
                : v.KdvOkcEslemeleri.FirstOrDefault(x => x.Uid == request.Uid) ?? throw Hata.Yok("Yazarkasa kısım eşlemesi");
            var eski = e?.Clone();
            if (e is null)
            {
                e = new VatDepartmentOkc { Id = v.YeniId("kdv_okc"), Uid = Guid.NewGuid().ToString() };
                v.KdvOkcEslemeleri.Add(e);
            }
            e.DeviceType = request.DeviceType;
            e.DeviceSerialNo = request.DeviceSerialNo.Trim();
            e.VatDepartmentId = d!.Id;
            e.VatDepartmanUid = d.Uid;
            e.OkcDepartmentNo = request.OkcDepartmentNo;
            e.OkcVatRate = request.OkcVatRate;
            Denetim.Yaz(v, context, eski is null ? Denetim.Ekleme : Denetim.Guncelleme, "VatDepartmentOkc", e.Uid, eski, e);
            return new VatDepartmentOkcSaveResponse { Mapping = e.Clone() };
        }));
    }

    public override Task<YonetimBosYanit> KdvDepartmanOkcSil(YonetimUidRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, "pos.setup");
        return Task.FromResult(depo.Yaz(v =>
        {
            var e = v.KdvOkcEslemeleri.FirstOrDefault(x => x.Uid == request.Uid) ?? throw Hata.Yok("Yazarkasa kısım eşlemesi");
            v.KdvOkcEslemeleri.Remove(e);
            Denetim.Yaz(v, context, Denetim.Silme, "VatDepartmentOkc", e.Uid, e, null);
            return new YonetimBosYanit();
        }));
    }

    // ---------- Evrak, etiket ve rapor şablonları ----------

    public override Task<DocTemplateListResponse> EvrakSablonListele(DocTemplateListRequest request, ServerCallContext context) =>
        Task.FromResult(Sablonlar(request.Kind));

    public override Task<DocTemplateListResponse> EtiketSablonListele(LabelTemplateListRequest request, ServerCallContext context) =>
        Task.FromResult(Sablonlar(EtiketTuru));

    private DocTemplateListResponse Sablonlar(string tur) => depo.Oku(v => new DocTemplateListResponse
    {
        Templates = { v.EvrakSablonlari.Where(s => s.Tur == tur).Select(s => s.Sablon.Clone()) },
    });

    /// <summary>Türün ilk şablonu ya da varsayılan istenen şablon varsayılan olur.</summary>
    public override Task<DocTemplateSaveResponse> EvrakSablonOlustur(DocTemplateCreateRequest request, ServerCallContext context)
    {
        Yetki.Yonetici(context);
        var g = request.Input;
        new AlanDenetimi().Dolu("kind", request.Kind).Var("input", g is not null).Denetle();
        new AlanDenetimi().Dolu("input.name", g!.Name).Denetle();
        return Task.FromResult(depo.Yaz(v =>
        {
            var s = new DocTemplate { Id = v.YeniId("evrak_sablon"), Uid = Guid.NewGuid().ToString(), Name = g.Name.Trim(), Design = g.Design, UpdatedAt = Simdi() };
            var ilk = v.EvrakSablonlari.All(x => x.Tur != request.Kind);
            v.EvrakSablonlari.Add(new EvrakSablonKaydi { Tur = request.Kind, Sablon = s });
            if (g.IsDefault || ilk) EvrakVarsayilan(v, request.Kind, s);
            Denetim.Yaz(v, context, Denetim.Ekleme, "DocTemplate", s.Uid, null, s);
            return new DocTemplateSaveResponse { Template = s.Clone() };
        }));
    }

    /// <summary>Adı ve tasarımı yazar; varsayılan istenirse varsayılan da yapar.</summary>
    public override Task<DocTemplateSaveResponse> EvrakSablonGuncelle(DocTemplateUpdateRequest request, ServerCallContext context)
    {
        Yetki.Yonetici(context);
        var g = request.Input;
        new AlanDenetimi().Var("input", g is not null).Denetle();
        new AlanDenetimi().Dolu("input.name", g!.Name).Denetle();
        return Task.FromResult(depo.Yaz(v =>
        {
            var s = EvrakSablonu(v, request.Kind, request.Uid);
            var eski = s.Clone();
            s.Name = g.Name.Trim();
            s.Design = g.Design;
            s.UpdatedAt = Simdi();
            if (g.IsDefault) EvrakVarsayilan(v, request.Kind, s);
            Denetim.Yaz(v, context, Denetim.Guncelleme, "DocTemplate", s.Uid, eski, s);
            return new DocTemplateSaveResponse { Template = s.Clone() };
        }));
    }

    public override Task<YonetimBosYanit> EvrakSablonVarsayilanYap(DocTemplateRefRequest request, ServerCallContext context)
    {
        Yetki.Yonetici(context);
        return Task.FromResult(depo.Yaz(v =>
        {
            var s = EvrakSablonu(v, request.Kind, request.Uid);
            var eski = s.Clone();
            EvrakVarsayilan(v, request.Kind, s);
            Denetim.Yaz(v, context, Denetim.Guncelleme, "DocTemplate", s.Uid, eski, s);
            return new YonetimBosYanit();
        }));
    }

    public override Task<YonetimBosYanit> EvrakSablonSil(DocTemplateRefRequest request, ServerCallContext context)
    {
        Yetki.Yonetici(context);
        return Task.FromResult(depo.Yaz(v =>
        {
            var s = EvrakSablonu(v, request.Kind, request.Uid);
            v.EvrakSablonlari.RemoveAll(x => x.Sablon == s);
            Denetim.Yaz(v, context, Denetim.Silme, "DocTemplate", s.Uid, s, null);
            return new YonetimBosYanit();
        }));
    }

    private static DocTemplate EvrakSablonu(Veri v, string tur, string uid) =>
        v.EvrakSablonlari.FirstOrDefault(x => x.Tur == tur && x.Sablon.Uid == uid)?.Sablon ?? throw Hata.Yok("Şablon");

    private static void EvrakVarsayilan(Veri v, string tur, DocTemplate s)
    {
        foreach (var x in v.EvrakSablonlari.Where(x => x.Tur == tur)) x.Sablon.IsDefault = x.Sablon == s;
    }

    public override Task<ReportTemplateListResponse> RaporSablonListele(ReportTemplateListRequest request, ServerCallContext context) =>
        Task.FromResult(depo.Oku(v => new ReportTemplateListResponse
        {
            Templates =
            {
                v.RaporSablonlari.Where(s => request.ReportType.Length == 0 || s.ReportType == request.ReportType).Select(s => s.Clone()),
            },
        }));

    public override Task<ReportTemplateSaveResponse> RaporSablonOlustur(ReportTemplateCreateRequest request, ServerCallContext context)
    {
        Yetki.Yonetici(context);
        var g = RaporGirdisi(request.Input);
        return Task.FromResult(depo.Yaz(v =>
        {
            var s = new ReportTemplate
            {
                Id = v.YeniId("rapor_sablon"), Uid = Guid.NewGuid().ToString(), Name = g.Name.Trim(),
                ReportType = g.ReportType.Trim(), Html = g.Html, UpdatedAt = Simdi(),
            };
            var ilk = v.RaporSablonlari.All(x => x.ReportType != s.ReportType);
            v.RaporSablonlari.Add(s);
            if (g.IsDefault || ilk) RaporVarsayilan(v, s);
            Denetim.Yaz(v, context, Denetim.Ekleme, "ReportTemplate", s.Uid, null, s);
            return new ReportTemplateSaveResponse { Template = s.Clone() };
        }));
    }

    public override Task<ReportTemplateSaveResponse> RaporSablonGuncelle(ReportTemplateUpdateRequest request, ServerCallContext context)
    {
        Yetki.Yonetici(context);
        var g = RaporGirdisi(request.Input);
        return Task.FromResult(depo.Yaz(v =>
        {
            var s = RaporSablonu(v, request.Uid);
            var eski = s.Clone();
            s.Name = g.Name.Trim();
            s.ReportType = g.ReportType.Trim();
            s.Html = g.Html;
            s.UpdatedAt = Simdi();
            if (g.IsDefault) RaporVarsayilan(v, s);
            Denetim.Yaz(v, context, Denetim.Guncelleme, "ReportTemplate", s.Uid, eski, s);
            return new ReportTemplateSaveResponse { Template = s.Clone() };
        }));
    }

    public override Task<YonetimBosYanit> RaporSablonVarsayilanYap(YonetimUidRequest request, ServerCallContext context)
    {
        Yetki.Yonetici(context);
        return Task.FromResult(depo.Yaz(v =>
        {
            var s = RaporSablonu(v, request.Uid);
            var eski = s.Clone();
            RaporVarsayilan(v, s);
            Denetim.Yaz(v, context, Denetim.Guncelleme, "ReportTemplate", s.Uid, eski, s);
            return new YonetimBosYanit();
        }));
    }

    public override Task<YonetimBosYanit> RaporSablonSil(YonetimUidRequest request, ServerCallContext context)
    {
        Yetki.Yonetici(context);
        return Task.FromResult(depo.Yaz(v =>
        {
            var s = RaporSablonu(v, request.Uid);
            v.RaporSablonlari.Remove(s);
            Denetim.Yaz(v, context, Denetim.Silme, "ReportTemplate", s.Uid, s, null);
            return new YonetimBosYanit();
        }));
    }

    private static ReportTemplateInput RaporGirdisi(ReportTemplateInput? g)
    {
        new AlanDenetimi().Var("input", g is not null).Denetle();
        new AlanDenetimi().Dolu("input.name", g!.Name).Dolu("input.report_type", g.ReportType).Denetle();
        return g;
    }

    private static ReportTemplate RaporSablonu(Veri v, string uid) =>
        v.RaporSablonlari.FirstOrDefault(x => x.Uid == uid) ?? throw Hata.Yok("Rapor şablonu");

    private static void RaporVarsayilan(Veri v, ReportTemplate s)
    {
        foreach (var x in v.RaporSablonlari.Where(x => x.ReportType == s.ReportType)) x.IsDefault = x == s;
    }

    private static string Simdi() => DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture);

    // ---------- Etiket listesi (kullanıcı başına) ----------

    public override Task<LabelQueueResponse> EtiketListem(LabelQueueGetRequest request, ServerCallContext context)
    {
        var id = Yetki.Cagiran(context).Kullanici.Id;
        return Task.FromResult(depo.Oku(v => EtiketListesi(v, id)));
    }

    /// <summary>Listede olan ürünün adedi artar; olmayan sona eklenir. Adet en az 1'dir.</summary>
    public override Task<LabelQueueResponse> EtiketListemeEkle(LabelQueueAddRequest request, ServerCallContext context)
    {
        var id = Yetki.Cagiran(context).Kullanici.Id;
        return Task.FromResult(depo.Yaz(v =>
        {
            var denetim = new AlanDenetimi();
            foreach (var s in request.Lines.Where(s => v.Urunler.All(u => u.Id != s.ProductId)))
                denetim.Ekle("lines.product_id", AlanDenetimi.Gecersiz, $"{s.ProductId} numaralı ürün bulunamadı.");
            denetim.Denetle();
            foreach (var s in request.Lines)
            {
                var satir = v.EtiketListeleri.FirstOrDefault(e => e.KullaniciId == id && e.UrunId == s.ProductId);
                if (satir is not null) satir.Adet += Math.Max(1, s.Quantity);
                else v.EtiketListeleri.Add(new EtiketKaydi
                {
                    KullaniciId = id, UrunId = s.ProductId, Adet = Math.Max(1, s.Quantity),
                    Sira = v.EtiketListeleri.Where(e => e.KullaniciId == id).Select(e => e.Sira).DefaultIfEmpty().Max() + 1,
                });
            }
            return EtiketListesi(v, id);
        }));
    }

    public override Task<LabelQueueResponse> EtiketListemAdet(LabelQueueQuantityRequest request, ServerCallContext context)
    {
        var id = Yetki.Cagiran(context).Kullanici.Id;
        return Task.FromResult(depo.Yaz(v =>
        {
            var satir = v.EtiketListeleri.FirstOrDefault(e => e.KullaniciId == id && e.UrunId == request.ProductId)
                ?? throw Hata.Yok("Etiket listesindeki ürün");
            satir.Adet = Math.Max(1, request.Quantity);
            return EtiketListesi(v, id);
        }));
    }

    /// <summary>Kalan satırlar 1'den yeniden sıralanır.</summary>
    public override Task<LabelQueueResponse> EtiketListemdenSil(LabelQueueRemoveRequest request, ServerCallContext context)
    {
        var id = Yetki.Cagiran(context).Kullanici.Id;
        return Task.FromResult(depo.Yaz(v =>
        {
            v.EtiketListeleri.RemoveAll(e => e.KullaniciId == id && request.ProductIds.Contains(e.UrunId));
            var sira = 0;
            foreach (var e in v.EtiketListeleri.Where(e => e.KullaniciId == id).OrderBy(e => e.Sira)) e.Sira = ++sira;
            return EtiketListesi(v, id);
        }));
    }

    /// <summary>Satırlar ürün kartından okunur; kartı silinmiş ürün listede görünmez.</summary>
    private static LabelQueueResponse EtiketListesi(Veri v, long kullaniciId) => new()
    {
        Lines =
        {
            v.EtiketListeleri.Where(e => e.KullaniciId == kullaniciId).OrderBy(e => e.Sira)
                .Select(e => (e, Urun: v.Urunler.FirstOrDefault(u => u.Id == e.UrunId)))
                .Where(x => x.Urun is not null)
                .Select(x => new LabelQueueLine
                {
                    ProductId = x.e.UrunId,
                    Quantity = x.e.Adet,
                    SortOrder = x.e.Sira,
                    ProductCode = x.Urun!.Code,
                    ProductName = x.Urun.Name,
                    Unit = x.Urun.HasUnit && x.Urun.Unit.Length > 0 ? x.Urun.Unit : "Adet",
                    VatRate = x.Urun.HasVatRate ? x.Urun.VatRate : 0,
                    Barcode = x.Urun.HasBarcode ? x.Urun.Barcode : "",
                    SalePrice = x.Urun.SalePrice,
                }),
        },
    };

    // ---------- Fiyat listesinin ödeme koşulu formülleri ----------

    public override Task<PriceListTermListResponse> ListeOdemeKosuluListele(PriceListTermListRequest request, ServerCallContext context) =>
        Task.FromResult(depo.Oku(v =>
        {
            ListeBul(v, request.ListUid);
            return new PriceListTermListResponse
            {
                Terms = { v.OdemeKosullari.Where(k => k.Status).OrderBy(k => k.SortOrder).ThenBy(k => k.Id).Select(k => ListeKosulu(v, request.ListUid, k)) },
            };
        }));

    /// <summary>Boş formül, listenin o koşuldaki formülünü kaldırır; hesaplanamayan formül kaydedilmez.</summary>
    public override Task<PriceListTermSaveResponse> ListeOdemeKosuluKaydet(PriceListTermSaveRequest request, ServerCallContext context)
    {
        Yetki.Iste(context, "product.price");
        var formul = request.Formula.Trim();
        try { if (formul.Length > 0) Formul.Hesapla(formul, new Product { SalePrice = "100", PurchasePrice = "100", PurchaseCost = "100" }); }
        catch (Exception h) when (h is FormatException or ArithmeticException)
        {
            new AlanDenetimi().Ekle("formula", AlanDenetimi.Gecersiz, h.Message).Denetle();
        }
        return Task.FromResult(depo.Yaz(v =>
        {
            ListeBul(v, request.ListUid);
            var kosul = v.OdemeKosullari.FirstOrDefault(k => k.Uid == request.PaymentTermUid) ?? throw Hata.Yok("Ödeme koşulu");
            var kayit = v.ListeKosullari.FirstOrDefault(k => k.ListeUid == request.ListUid && k.KosulUid == kosul.Uid);
            var eski = ListeKosulu(v, request.ListUid, kosul);
            if (formul.Length == 0) v.ListeKosullari.RemoveAll(k => k == kayit);
            else if (kayit is null) v.ListeKosullari.Add(new ListeKosulKaydi { ListeUid = request.ListUid, KosulUid = kosul.Uid, Formul = formul });
            else kayit.Formul = formul;
            var yeni = ListeKosulu(v, request.ListUid, kosul);
            Denetim.Yaz(v, context, Denetim.Guncelleme, "PriceListTerm", request.ListUid, eski, yeni);
            return new PriceListTermSaveResponse { Term = yeni };
        }));
    }

    private static void ListeBul(Veri v, string uid)
    {
        if (v.FiyatListeleri.All(l => l.Uid != uid)) throw Hata.Yok("Fiyat listesi");
    }

    private static PriceListTerm ListeKosulu(Veri v, string listeUid, PaymentTerm k)
    {
        var formul = v.ListeKosullari.FirstOrDefault(x => x.ListeUid == listeUid && x.KosulUid == k.Uid)?.Formul ?? "";
        return new PriceListTerm
        {
            PaymentTermUid = k.Uid, PaymentTermId = k.Id, Code = k.Code, Name = k.Name, DueDays = k.DueDays,
            SortOrder = k.SortOrder, IsDefault = k.IsDefault, Formula = formul, Sample = Fiyatlama.Ornek(formul),
        };
    }

    // ---------- Denetim ve hata kayıtları ----------

    /// <summary>
    /// Kapsam 2 kullanıcı kayıtları, 1 diğerleri; arama varlık adında, kullanıcıda, kayıt uid'inde
    /// ve değişikliklerde aranır; tarihler yerel gün olarak dahildir. En yeni kayıt başta gelir.
    /// </summary>
    public override Task<AuditLogListResponse> DenetimKaydiListele(AuditLogListRequest request, ServerCallContext context)
    {
        Yetki.Yonetici(context);
        var (bas, bit) = (Gun(request.StartDate), Gun(request.EndDate));
        return Task.FromResult(depo.Oku(v => new AuditLogListResponse
        {
            Logs =
            {
                Sayfa.Al(v.DenetimKayitlari
                    .Where(l => request.Scope == 0 || l.RecordType == request.Scope)
                    .Where(l => request.RevType == 0 || l.RevType == request.RevType)
                    .Where(l => request.Actor.Length == 0 || l.Actor == request.Actor)
                    .Where(l => Metin.Icerir(request.Search, l.EntityName, l.UserName, l.RecordUid, l.ChangesJson))
                    .Where(l => Aralikta(l.CreatedAt, bas, bit))
                    .Reverse(), request.Page, request.PageSize).Select(l => l.Clone()),
            },
        }));
    }

    /// <summary>Aynı tür, ileti, modül ve adresteki hata bir kayıtta sayılır.</summary>
    public override Task<YonetimBosYanit> HataBildir(FrontendErrorReportRequest request, ServerCallContext context)
    {
        var k = Yetki.Cagiran(context).Kullanici;
        new AlanDenetimi().Dolu("exception_type", request.ExceptionType).Denetle();
        return Task.FromResult(depo.Yaz(v =>
        {
            var simdi = Timestamp.FromDateTime(DateTime.UtcNow);
            var h = v.HataKayitlari.FirstOrDefault(h => h.ExceptionType == request.ExceptionType
                && (h.HasMessage ? h.Message : "") == request.Message && (h.HasModule ? h.Module : "") == request.Module
                && (h.HasUrl ? h.Url : "") == request.Url);
            if (h is null)
            {
                h = new ErrorLog { Uid = Guid.NewGuid().ToString(), ExceptionType = request.ExceptionType, Status = "new", FirstSeen = simdi, Origin = "client" };
                if (request.Message.Length > 0) h.Message = request.Message;
                if (request.Module.Length > 0) h.Module = request.Module;
                if (request.Url.Length > 0) h.Url = request.Url;
                h.TenantCode = v.FirmaKodu;
                v.HataKayitlari.Add(h);
            }
            h.OccurrenceCount++;
            h.LastSeen = simdi;
            h.UserId = k.Id;
            h.UserName = k.HasUsername ? k.Username : k.FullName;
            if (request.StackTrace.Length > 0) h.StackTrace = request.StackTrace;
            if (request.ClientVersion.Length > 0) h.ClientVersion = request.ClientVersion;
            if (context.GetHttpContext().Connection.RemoteIpAddress is { } ip) h.Ip = ip.ToString();
            return new YonetimBosYanit();
        }));
    }

    private static DateOnly? Gun(string ham) =>
        DateOnly.TryParseExact(ham, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var g) ? g : null;

    private static bool Aralikta(Timestamp? an, DateOnly? bas, DateOnly? bit)
    {
        if (an is null) return bas is null && bit is null;
        var gun = DateOnly.FromDateTime(an.ToDateTime().ToLocalTime());
        return (bas is null || gun >= bas) && (bit is null || gun <= bit);
    }
}
