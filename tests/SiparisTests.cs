/*
 * Drives P.SepeteEkle and P.FiyatHesapla against orders of type ftSSip, each on a fresh TestDb
 * database. One test checks that the basket row for the matching branch and user in ENETSEPET is
 * replaced by a serialized TNetSipSablon mirroring the order's header and line fields. The other
 * reads fatura.Hesaplamalar to see which pricing call each line got as the parameters change
 * between runs.
 */
using System.Collections.Generic;
using CommonQuery;
using Netsis.Siparis;
using NetOpenX;
using Xunit;
using P = PrireVo.Units.PrireVo;

public class SiparisTests
{
    /// <summary>
    /// Each string in kalemKosullari adds one line whose Stra_KosulK is that string, so the number
    /// of lines equals the number of strings.
    /// </summary>
    static Fatura Siparis(Sirket srkt, string kosulKodu, params string[] kalemKosullari)
    {
        Fatura fatura = TestDb.Kernel.yeniFatura(srkt, TFaturaTip.ftSSip);
        fatura.Ust().KOSULKODU = kosulKodu;
        foreach (string kosul in kalemKosullari) fatura.KalemEkle().Stra_KosulK = kosul;
        return fatura;
    }

    [Fact]
    public void SepeteEkleReplacesTheUsersBasketRowWithTheSerializedTemplate()
    {
        // The row keyed 3/7 is the one expected to change. Rows 4/7 and 3/8 each share one key
        // with it and must survive untouched.
        Sirket srkt = TestDb.Yeni("INSERT INTO ENETSEPET VALUES (3, 7, 'eski'), (4, 7, 'başka şube'), (3, 8, 'başka kullanıcı')");
        Fatura fatura = Siparis(srkt, "K1");
        FatUst ust = fatura.Ust();
        // The header fields are expected to map this way: KOD1 and KOD2 to OzelKod1 and OzelKod2,
        // and CARI_KOD2 to TeslimCari.
        ust.CariKod = "C1"; ust.KOD1 = "O1"; ust.KOD2 = "O2"; ust.CARI_KOD2 = "T1"; ust.Aciklama = "not";
        FatKalem kalem = fatura.KalemEkle();
        kalem.StokKodu = "S1"; kalem.DEPO_KODU = 5; kalem.Plasiyer_Kodu = "P1"; kalem.ReferansKodu = "R1";
        kalem.STra_CARI_KOD = "T2"; kalem.Ekalan = "E"; kalem.YapKod = "Y1"; kalem.Ekalan1 = "E1";
        fatura.KalemEkle().StokKodu = "S2";

        // 7 is the user number, the KULLANICI_NO shared by rows 3/7 and 4/7, of which only 3/7 may
        // change.
        P.SepeteEkle(7, fatura, new NetCommonQuery(srkt));

        NetRS rs = TestDb.RS(srkt);
        // ORDER BY fixes the row order so the list can be compared as a sequence.
        rs.Ac("SELECT SUBE_KODU, KULLANICI_NO, SABLON FROM ENETSEPET ORDER BY SUBE_KODU, KULLANICI_NO");
        var satirlar = new List<string>();
        string sablonMetni = null;
        for (; !rs.EOF; rs.SonrakiK())
        {
            satirlar.Add(rs.FieldByName("SUBE_KODU").AsString + "/" + rs.FieldByName("KULLANICI_NO").AsString);
            if (satirlar[satirlar.Count - 1] == "3/7") sablonMetni = rs.FieldByName("SABLON").AsString;
        }
        // Exactly three rows means the old 3/7 row was replaced, not joined by a second 3/7.
        Assert.Equal(new[] { "3/7", "3/8", "4/7" }, satirlar);
        var sablon = (TNetSipSablon)P.RetrieveObjectFromViewState(sablonMetni);
        Assert.Equal(new[] { "C1", "K1", "O1", "O2", "T1", "not" },
            new[] { sablon.CariKod, sablon.KosulKodu, sablon.OzelKod1, sablon.OzelKod2, sablon.TeslimCari, sablon.Aciklama });
        Assert.Equal(2, sablon.KalemSayisi);
        TNetSipKalem geri = sablon.KalemAl(0);
        // The expected line mapping is DEPO_KODU to DepoKodu, Plasiyer_Kodu to Plasiyer,
        // ReferansKodu to RefKod, STra_CARI_KOD to TesCari, and Ekalan and Ekalan1 to EkAlan and
        // EkAlan1.
        Assert.Equal(new object[] { "S1", 5, "P1", "R1", "T2", "E", "Y1", "E1" },
            new object[] { geri.StokKod, geri.DepoKodu, geri.Plasiyer, geri.RefKod, geri.TesCari, geri.EkAlan, geri.YapKod, geri.EkAlan1 });
        Assert.Equal("S2", sablon.KalemAl(1).StokKod);
    }

    /// <summary>Prices an order of two lines; the header condition must be what it was before.</summary>
    static List<string> Hesapla(Sirket srkt, string kosulKodu, string ilkKalemKosulu = "L0")
    {
        Fatura fatura = Siparis(srkt, kosulKodu, ilkKalemKosulu, "L1");
        P.FiyatHesapla(fatura, srkt, srkt.Parametreler);
        // FiyatHesapla may set the header condition while pricing the lines, but it must leave it
        // as it found it.
        Assert.Equal(kosulKodu, fatura.Ust().KOSULKODU);
        return fatura.Hesaplamalar;
    }

    [Fact]
    public void FiyatHesaplaPricesEachLineByConditionSpecialPriceOrFullCalculation()
    {
        Sirket srkt = TestDb.Yeni();
        // With OzelFiyatSistemi off and an empty header condition, each line gets HesaplamalariYap
        // with an empty argument.
        Assert.Equal(new[] { "HesaplamalariYap ", "HesaplamalariYap " }, Hesapla(srkt, ""));
        srkt.Parametreler.OzelFiyatSistemi = true;
        // With the special price system on and no header condition, each line is priced by
        // FiyatKalemHesapla with its index.
        Assert.Equal(new[] { "FiyatKalemHesapla 0 ", "FiyatKalemHesapla 1 " }, Hesapla(srkt, ""));
        // A header condition wins over the special price system, and K1 is passed for every line.
        Assert.Equal(new[] { "KosulKalemHesapla 0 K1", "KosulKalemHesapla 1 K1" }, Hesapla(srkt, "K1"));
        // The DALRARO/BETEK parameter makes each line use its own Stra_KosulK. On the last run an
        // empty line condition is passed as empty rather than falling back to K1.
        srkt.OzelParametreler.Add(("DALRARO", "BETEK"));
        Assert.Equal(new[] { "KosulKalemHesapla 0 L0", "KosulKalemHesapla 1 L1" }, Hesapla(srkt, "K1"));
        Assert.Equal(new[] { "KosulKalemHesapla 0 ", "KosulKalemHesapla 1 L1" }, Hesapla(srkt, "K1", ""));
    }
}
