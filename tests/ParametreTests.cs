/*
 * Tests how portal and company parameters are read and how TNetParameterLoader fills an
 * HttpApplicationState. The first fact covers the single readers: the PRGENETPRM table as a
 * Hashtable, the DALRARO special parameters, the add-on licence check, which the stub always
 * refuses, messages of module 44 and the decimal counts. The second loads three times into one
 * application state with changed flags. It shows which lists each flag adds and that a reload
 * removes what an earlier load left.
 */
using System.Collections;
using System.Web;
using NetOpenX;
using PrireVo;
using Xunit;
using P = PrireVo.Units.PrireVo;

public class ParametreTests
{
    [Fact]
    public void PortalAndCompanyParameters()
    {
        Sirket srkt = TestDb.Yeni("INSERT INTO PRGENETPRM VALUES ('REHKAYSAY', '40'), ('DEPOKULLAN', 'E')");
        Hashtable prm = P.DalraRoParamsAl(TestDb.Kernel, srkt);
        Assert.Equal(2, prm.Count);
        Assert.Equal("40", prm["REHKAYSAY"]);

        // With no special parameters only the condition display is on; adding each DALRARO
        // parameter flips its reader.
        Assert.True(P.DalraRoteKosulGoster(srkt));
        Assert.False(P.SadeceCariKosulunuGetir(srkt));
        Assert.False(P.BetekMi(srkt));
        srkt.OzelParametreler.Add(("DALRARO", "KOSUL_GOSTERME"));
        srkt.OzelParametreler.Add(("DALRARO", "SADECE_CARI_KOSUL"));
        srkt.OzelParametreler.Add(("DALRARO", "BETEK"));
        Assert.False(P.DalraRoteKosulGoster(srkt));
        Assert.True(P.SadeceCariKosulunuGetir(srkt));
        Assert.True(P.BetekMi(srkt));

        Assert.False(P.PortalVarMi(TestDb.Kernel));

        // Only module 44 is read, so the entry under 45 with the same number is ignored.
        srkt.Mesajlar[(44, 12)] = "Sepet boş";
        srkt.Mesajlar[(45, 12)] = "başka modül";
        Assert.Equal("Sepet boş", P.DildenGetir(srkt, 12));

        srkt.Ondaliklar[TNDSTip.nds_FIYAT] = 2;
        srkt.Ondaliklar[TNDSTip.nds_MIKTAR] = 3;
        short tutar = 0, miktar = 0;
        P.NDSDegerleriAl(srkt, 1, ref tutar, ref miktar);
        Assert.Equal(new short[] { 2, 3 }, new[] { tutar, miktar });
    }

    /// <summary>
    /// Application keys whose presence depends on flags; Eksikler returns those still null after a
    /// load.
    /// </summary>
    static readonly string[] Listeler = { "Plasiyerler", "OzelKod1ler", "OzelKod2ler", "EkAcikBasliklar", "GrupKodlari",
        "GrupKoduBaslik", "Kod1", "Kod1Baslik", "Kod5", "Kod5Baslik", "RefKodlar", "Depolar" };

    static string[] Eksikler(HttpApplicationState app)
    {
        return System.Array.FindAll(Listeler, ad => app[ad] == null);
    }

    [Fact]
    public void LoaderAddsListsByTheirFlagsAndAReloadReplacesEveryEntry()
    {
        // The first load has every flag on except FatParametreleri.OzelKod2, so OzelKod2ler is the
        // only list missing. No STKOD2 row means no Kod2 entry either.
        Sirket srkt = TestDb.Yeni("INSERT INTO PRGENETPRM VALUES ('STGRUPKODU', 'Grup'), ('STKOD1', 'Renk'), ('STKOD5', 'Beden'), " +
            "('REFKODKULLAN', 'E'), ('DEPOKULLAN', 'E')", "INSERT INTO STOKDP VALUES (1, 'Merkez')", "INSERT INTO STOKKOD5 VALUES ('XL', 'Büyük')");
        // This second company supplies the invoice parameters, asserted below as FatParams.
        Sirket fatPrmSrkt = TestDb.Kernel.yeniSirket(":memory:");
        srkt.Dovizler.Add(0, "TL");
        srkt.Parametreler.Plasiyer = srkt.Parametreler.Referans = srkt.Parametreler.LOKALDEPO = true;
        fatPrmSrkt.FatParametreleri.OzelKod1 = fatPrmSrkt.FatParametreleri.SatisEkSorgu = true;
        // Made as ASP.NET makes it: an HttpContext here would take the appSettings away from the other tests.
        var app = (HttpApplicationState)System.Activator.CreateInstance(typeof(HttpApplicationState), true);
        var yukleyici = new TNetParameterLoader { App = app };

        yukleyici.ParametreleriYukle(TestDb.Kernel, srkt, fatPrmSrkt);
        Assert.Equal(new[] { "OzelKod2ler" }, Eksikler(app));
        Assert.Same(srkt.Parametreler, app["SirketParams"]);
        Assert.Same(fatPrmSrkt.FatParametreleri, app["FatParams"]);
        Assert.NotNull(app["NetsisCore"]);
        Assert.Equal("TL", ((Hashtable)app["DovizIsimleri"])["0"]);
        Assert.Equal("Beden", app["Kod5Baslik"]);
        Assert.Equal(new object[] { "(Hepsi)", "Büyük" }, ((ArrayList)app["Kod5"]).ToArray());
        Assert.Null(app["Kod2"]);

        // A new loader on the same state, with salesman, OzelKod1 and SatisEkSorgu off, and
        // PRGENETPRM cut to two rows. Lists from the first load disappear, and REFKODKULLAN 'e' in
        // lower case does not bring RefKodlar back.
        var yeni = new TNetParameterLoader { App = app };
        srkt.Parametreler.Plasiyer = false;
        fatPrmSrkt.FatParametreleri.OzelKod1 = fatPrmSrkt.FatParametreleri.SatisEkSorgu = false;
        new CommonQuery.NetCommonQuery(srkt).Execute("DELETE FROM PRGENETPRM; INSERT INTO PRGENETPRM VALUES ('REFKODKULLAN', 'e'), ('DEPOKULLAN', 'E')");
        yeni.ParametreleriYukle(TestDb.Kernel, srkt, fatPrmSrkt);
        Assert.Equal(new[] { "Plasiyerler", "OzelKod1ler", "OzelKod2ler", "EkAcikBasliklar", "GrupKodlari", "GrupKoduBaslik",
            "Kod1", "Kod1Baslik", "Kod5", "Kod5Baslik", "RefKodlar" }, Eksikler(app));
        Assert.Equal(2, ((Hashtable)app["DalraRoParams"]).Count);
        // The entry count shows that nothing from the first load survives beyond what this load
        // adds.
        Assert.Equal(6, app.Count);

        // DEPOKULLAN is still 'E', yet turning LOKALDEPO off drops Depolar, so both are needed.
        srkt.Parametreler.LOKALDEPO = false;
        yeni.ParametreleriYukle(TestDb.Kernel, srkt, fatPrmSrkt);
        Assert.Null(app["Depolar"]);
    }
}
