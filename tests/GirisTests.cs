/*
 * Tests sign-in and access checks against a SQLite company built by TestDb. Portal seeds four
 * KULLANP users with passwords and decimal counts. Giris runs TNetWebStructure.Kontrol and asserts
 * its boolean result. The facts then read back the fields Kontrol fills, the text it leaves in
 * HataMesaj, and what AdminKontrol does to a textbox that holds a customer code. Further facts
 * check FormKontrol's session match and HakKontrol's SQL checks for each kind, and that
 * WriteToEventLog writes an error to the Netsis event log.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Web.UI.WebControls;
using NetOpenX;
using PrireVo;
using Xunit;
using P = PrireVo.Units.PrireVo;

public class GirisTests
{
    static Sirket Portal()
    {
        Sirket srkt = TestDb.Yeni(
            "INSERT INTO KULLANP VALUES (3, 10, 'NOXIKS_ayse', 'Ayşe Kaya@C1', 'H', '2026-12-01 10:00'), " +
            "(3, 11, 'NOXIKS_ali', 'Ali Veli', 'H', '2026-12-02 11:00'), (4, 12, 'NOXIKS_veli', 'Veli Can', 'E', ''), (3, 13, 'NOXIKS_can', 'Can Er@C1', 'E', '')",
            "INSERT INTO CASABIT VALUES ('C1', 'Acar Ltd', 'K1')",
            "INSERT INTO CARIANA VALUES ('C1'), ('C2')");
        // Passwords are keyed by the bare user name, the part before any "@customer", as the
        // stub's KullaniciKontrol looks them up.
        srkt.Sifreler["ayse"] = "s1";
        srkt.Sifreler["ali"] = "s2";
        srkt.Sifreler["veli"] = "s3";
        srkt.Sifreler["can"] = "s4";
        // These come back from Kontrol as the shorts TutarOndalik 2 and MiktarOndalik 3.
        srkt.Ondaliklar[TNDSTip.nds_FIYAT] = 2;
        srkt.Ondaliklar[TNDSTip.nds_MIKTAR] = 3;
        return srkt;
    }

    static TNetWebStructure Giris(Sirket srkt, string kullanici, string sifre, bool beklenen = true)
    {
        // The flag is set for every login, yet CariIsimGoster is later true for the customer user
        // and false for the internal user ali, so the flag alone does not decide it.
        var yapi = new TNetWebStructure { CariIsimGosterilsin = true };
        Assert.Equal(beklenen, yapi.Kontrol(TestDb.Kernel, srkt, kullanici, sifre));
        return yapi;
    }

    /// <summary>What AdminKontrol leaves in a textbox that held another customer's code.</summary>
    static TextBox AdminKontrolSonrasi(TNetWebStructure yapi)
    {
        // "C2" is a customer other than ayse's C1, so the test can see whether AdminKontrol
        // overwrites the box.
        var kutu = new TextBox { Text = "C2" };
        yapi.AdminKontrol(ref kutu);
        return kutu;
    }

    [Fact]
    public void LoginFillsTheUserAndLocksACustomerUserToTheCustomer()
    {
        // The quote and angle brackets are dropped: "ay'se@<C1>" signs in as ayse with CariKodu
        // "C1". AdiSoyadi lacks the "@C1" her KULLANP row carries, and CariIsim "Acar Ltd" is read
        // from CASABIT for C1.
        TNetWebStructure yapi = Giris(Portal(), "ay'se@<C1>", "s1");
        Assert.Equal(new object[] { 10, "H", "2026-12-01 10:00", (short)2, (short)3, "Acar Ltd", "Ayşe Kaya", "C1", "ayse", "0" },
            new object[] { yapi.KullaniciNo, yapi.AdminMi, yapi.EnSonGirisTar, yapi.TutarOndalik, yapi.MiktarOndalik,
                yapi.CariIsim, yapi.AdiSoyadi, yapi.CariKodu, yapi.DuzKullaniciAdi, yapi.SifreDegistirmeli });
        Assert.Equal(new[] { false, true }, new[] { yapi.IcKullaniciMi(), yapi.CariIsimGoster() });
        TextBox kutu = AdminKontrolSonrasi(yapi);
        Assert.Equal(new object[] { false, "C1" }, new object[] { kutu.Enabled, kutu.Text });
        // can's row carries 'E' where ayse's carries 'H', the value read back as AdminMi, and then
        // the box is left enabled.
        Assert.True(AdminKontrolSonrasi(Giris(Portal(), "can@C1", "s4")).Enabled);

        // A name without "@customer" signs in as an internal user, and the box keeps "C2" and
        // stays enabled.
        TNetWebStructure ic = Giris(Portal(), "ali", "s2");
        Assert.Equal(11, ic.KullaniciNo);
        Assert.Equal(new[] { true, false }, new[] { ic.IcKullaniciMi(), ic.CariIsimGoster() });
        kutu = AdminKontrolSonrasi(ic);
        Assert.Equal(new object[] { true, "C2" }, new object[] { kutu.Enabled, kutu.Text });
    }

    [Fact]
    public void FailedLoginsSayWhy()
    {
        Sirket srkt = Portal();
        Assert.Equal("Hatalı kullanıcı adı formatı.", Giris(srkt, "", "s1", false).HataMesaj);
        Assert.Equal("Hatalı kullanıcı adı formatı.", Giris(srkt, "@C1", "s1", false).HataMesaj);
        // "yok" has no password and "veli" has one, yet both get the same message.
        Assert.Equal("Hatalı kullanıcı adı veya şifre.", Giris(srkt, "yok", "s1", false).HataMesaj);
        Assert.Equal("Hatalı kullanıcı adı veya şifre.", Giris(srkt, "veli", "s3", false).HataMesaj);
        // ayse's row is tied to C1, and signing in without the customer part is refused with its
        // own message.
        Assert.Equal("Hatalı kullanıcı adı.", Giris(srkt, "ayse", "s1", false).HataMesaj);
        Assert.Equal("Geçersiz Şifre", Giris(srkt, "ayse@C1", "yanlış", false).HataMesaj);
        // The password goes only after the wrong-password check, so the host's lrGecersizKullanici
        // answer gives "Geçersiz Kullanıcı".
        srkt.Sifreler.Remove("ayse");
        Assert.Equal("Geçersiz Kullanıcı", Giris(srkt, "ayse@C1", "s1", false).HataMesaj);
    }

    [Fact]
    public void EachHostAnswerGivesItsMessage()
    {
        Sirket srkt = Portal();
        // Indexed by TNXLoginResult value: index 4 is lrHesapGecersiz and 7 is lrSifreDegismeli.
        // Indexes 10 and 11 share one message, and the nulls at 0, 2 and 3 are not checked here.
        var mesajlar = new[] { null, "Veritabanı ile ilgili bir sorun oluştu.", null, null, "Hesap geçersiz durumda.",
            "Hesap bloklanmış durumda.", "Blocking", "Şifre Değişikliği yapmanız gerekiyor.", "Null Password.", "Blocked of Change.",
            "Kullanıcı kart girişi zorunlu olduğundan DalraRo.NET uygulamasına giriş yapılamayacak.",
            "Kullanıcı kart girişi zorunlu olduğundan DalraRo.NET uygulamasına giriş yapılamayacak." };
        for (int cevap = 4; cevap < mesajlar.Length; cevap++)
        {
            srkt.HesapDurumlari["ali"] = (TNXLoginResult)cevap;
            TNetWebStructure yapi = Giris(srkt, "ali", "s2", false);
            Assert.Equal(mesajlar[cevap], yapi.HataMesaj);
            // Only lrSifreDegismeli keeps the user number (11) and sets SifreDegistirmeli to "1".
            // Kontrol still returns false for it.
            Assert.Equal(cevap == 7 ? 11 : 0, yapi.KullaniciNo);
            Assert.Equal(cevap == 7 ? "1" : "0", yapi.SifreDegistirmeli);
        }
        srkt.HesapDurumlari["ali"] = (TNXLoginResult)1;
        Assert.Equal(mesajlar[1], Giris(srkt, "ali", "s2", false).HataMesaj);
    }

    [Fact]
    public void SessionAndAccessChecks()
    {
        var kullanicilar = new Hashtable { { "ayse", "sid1" } };
        // The Hashtable maps user to session id; a matching id passes, another id fails, and a
        // user missing from the table throws.
        Assert.True(P.FormKontrol(kullanicilar, "sid1", "ayse"));
        Assert.False(P.FormKontrol(kullanicilar, "sid2", "ayse"));
        Assert.Contains("Session Uyumsuzluğu", Assert.ThrowsAny<Exception>(() => P.FormKontrol(kullanicilar, "sid1", "yok")).Message);

        Sirket srkt = Portal();
        NetRS rs = TestDb.RS(srkt);
        TNetWebStructure cari = Giris(srkt, "ayse@C1", "s1");
        // Kind 0 tests CARI_KOD for a customer user: her C1 matches LIKE 'C%', and 'C2' fails. The
        // "--<" form passes even though it names C2.
        Assert.True(P.HakKontrol(cari, rs, 0, "CARI_KOD LIKE 'C%'"));
        Assert.False(P.HakKontrol(cari, rs, 0, "CARI_KOD='C2'"));
        Assert.True(P.HakKontrol(cari, rs, 0, "--<CARI_KOD='C2'"));
        // Kind 1 checks KULLANICI_NO, which passes only for ayse's number 10.
        Assert.True(P.HakKontrol(cari, rs, 1, "KULLANICI_NO=10"));
        Assert.False(P.HakKontrol(cari, rs, 1, "KULLANICI_NO=11"));
        // Kind 2 returns true even for text that is not valid SQL.
        Assert.True(P.HakKontrol(cari, rs, 2, "HATALI SQL"));
        TNetWebStructure ic = Giris(srkt, "ali", "s2");
        // For the internal user the check passes for C2, a CARIANA row, and fails for C9, which
        // has none.
        Assert.True(P.HakKontrol(ic, rs, 0, "CARI_KOD='C2'"));
        Assert.False(P.HakKontrol(ic, rs, 0, "CARI_KOD='C9'"));
    }

    [Fact]
    public void ErrorsGoToTheNetsisLog()
    {
        // A fresh folder for Mono's local event log store makes Entries[0] the entry just written.
        string klasor = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + klasor);
        P.WriteToEventLog("Sepet yazılamadı");
        EventLogEntry kayit = new EventLog("Netsis").Entries[0];
        Assert.Equal(new object[] { "DALRARO", "Sepet yazılamadı", EventLogEntryType.Error, 2005L },
            new object[] { kayit.Source, kayit.Message, kayit.EntryType, kayit.InstanceId });
    }
}
