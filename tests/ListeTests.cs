/*
 * Tests the list lookups of PrireVo.Units.PrireVo against small SQLite companies from TestDb. Each
 * fact seeds only the rows it needs, calls the lookups through a NetRS, a Doviz or the kernel and
 * company, and compares what comes back. Most lookups return an ArrayList of TIsimKod, which
 * Ciftler flattens to "Kod=Ad" strings so a whole list is compared in one assertion. Others return
 * Hashtables, plain ArrayLists, a filled DropDownList or single values, empty or zero when nothing
 * matches.
 */
using System.Collections;
using System.Linq;
using System.Web.UI.WebControls;
using NetOpenX;
using PrireVo;
using Xunit;
using P = PrireVo.Units.PrireVo;

public class ListeTests
{
    /// <summary>
    /// Every element is cast to TIsimKod, so a list holding anything else throws
    /// InvalidCastException here.
    /// </summary>
    static string[] Ciftler(ArrayList liste)
    {
        return liste.Cast<TIsimKod>().Select(i => i.Kod + "=" + i.Ad).ToArray();
    }

    [Fact]
    public void CodeListsComeFromTheirTables()
    {
        Sirket srkt = TestDb.Yeni(
            "INSERT INTO STOKDP VALUES (1, 'Merkez'), (2, 'Şube')",
            "INSERT INTO CARIPLASIYER VALUES ('P1', 'Ali')",
            "INSERT INTO OZELKOD1 VALUES ('A', 'Birinci')",
            "INSERT INTO OZELKOD2 VALUES ('B', 'İkinci')",
            "INSERT INTO TBLREFERANS VALUES ('R1', 'Ref')",
            "INSERT INTO ENETSIPSABLON VALUES (1, 'Haftalık', 'ayse'), (2, 'Başkası', 'veli')");
        NetRS rs = TestDb.RS(srkt);
        Assert.Equal(new[] { "1=Merkez", "2=Şube" }, Ciftler(P.DepolariAl(rs)));
        Assert.Equal(new[] { "P1=Ali" }, Ciftler(P.PlasiyerAl(rs)));
        Assert.Equal(new[] { "A=Birinci" }, Ciftler(P.OzelKodAl(rs, '1')));
        Assert.Equal(new[] { "B=İkinci" }, Ciftler(P.OzelKodAl(rs, '2')));
        Assert.Equal(new[] { "R1=Ref" }, Ciftler(P.RefKodAl(rs)));
        // Only templates whose third column is the given user come back, so veli's is left out.
        Assert.Equal(new[] { "1=Haftalık" }, Ciftler(P.SablonlariAl(rs, "ayse")));
    }

    [Fact]
    public void ExtraDescriptionHeadingsAndCurrencies()
    {
        // Only ACIKLAR1 and ACIKLAR16 are set; the other fourteen headings come back as "", and
        // the list still has all 16.
        Sirket srkt = TestDb.Yeni("INSERT INTO SFATUPRM (ACIKLAR1, ACIKLAR16) VALUES ('Bir', 'OnAltı')");
        var basliklar = P.EkAciklarAl(TestDb.RS(srkt));
        Assert.Equal(16, basliklar.Count);
        Assert.Equal("Bir", basliklar[0]);
        Assert.Equal("", basliklar[1]);
        Assert.Equal("OnAltı", basliklar[15]);

        // Added out of order as 2, 0, 1; the Hashtable is keyed by each currency's number as a
        // string.
        srkt.Dovizler.Add(2, "EUR");
        srkt.Dovizler.Add(0, "TL");
        srkt.Dovizler.Add(1, "USD");
        Hashtable dovizler = P.DovizleriAl(TestDb.Kernel.yeniDoviz(srkt));
        Assert.Equal(3, dovizler.Count);
        Assert.Equal(new[] { "TL", "USD", "EUR" }, new[] { dovizler["0"], dovizler["1"], dovizler["2"] });
    }

    [Fact]
    public void StockSearchValuesStartWithAllWhenTheGroupTableHasRows()
    {
        Sirket srkt = TestDb.Yeni("INSERT INTO STOKKOD3 VALUES ('G1', 'Boya'), ('G2', 'Fırça')");
        // "(Hepsi)" leads the group names, but only when the group table has rows: STGRUP is
        // empty, so GRUP_KODU gives an empty list.
        Assert.Equal(new object[] { "(Hepsi)", "Boya", "Fırça" }, P.StAramaDegerleriAl(TestDb.Kernel, srkt, "KOD_3").ToArray());
        Assert.Empty(P.StAramaDegerleriAl(TestDb.Kernel, srkt, "GRUP_KODU"));
        // Each search field maps to its table, and a field outside these six gives "".
        Assert.Equal(new[] { "STGRUP", "STOKKOD1", "STOKKOD2", "STOKKOD3", "STOKKOD4", "STOKKOD5", "" },
            new[] { "GRUP_KODU", "KOD_1", "KOD_2", "KOD_3", "KOD_4", "KOD_5", "X" }.Select(P.StAramaTabloDegeriAl));
    }

    [Fact]
    public void TemplatesGoIntoTheDropDownAfterTheFirstItem()
    {
        // The old "eski" item is replaced. The second call again leaves three items, so the list
        // is rebuilt, not appended to. Only its first item's text changes with the last argument.
        Sirket srkt = TestDb.Yeni("INSERT INTO ENETSIPSABLON VALUES (1, 'Haftalık', 'ayse'), (2, 'Aylık', 'ayse')");
        var cmb = new DropDownList();
        cmb.Items.Add("eski");
        P.SablonlariListeyeEkle(TestDb.RS(srkt), "ayse", ref cmb);
        Assert.Equal(new[] { "Yeni Şablon", "Haftalık", "Aylık" }, cmb.Items.Cast<ListItem>().Select(i => i.Text));
        P.SablonlariListeyeEkle(TestDb.RS(srkt), "ayse", ref cmb, false);
        Assert.Equal("Şablon Seçiniz", cmb.Items[0].Text);
        Assert.Equal(3, cmb.Items.Count);
    }

    [Fact]
    public void ConditionsValidTodayOncePerCode()
    {
        // K1 has two current detail rows but must appear once. K2 is dated in range but carries
        // 'E'. K3 starts in two days, K4 ended two days ago, and K5 runs for two more days. K6 is
        // shut out only by the extra condition passed in.
        Sirket srkt = TestDb.Yeni(
            "INSERT INTO KOSULMAS VALUES ('K1', 'Açık', 'H'), ('K2', 'Kapalı', 'E'), ('K3', 'Gelecek', 'H'), ('K4', 'Bitmiş', 'H'), ('K5', 'Sürüyor', 'H'), ('K6', 'Kısıtlı', 'H')",
            "INSERT INTO KOSDETAY VALUES ('K1', date('now', '-10 days'), NULL), ('K1', date('now', '-5 days'), NULL), ('K2', date('now', '-5 days'), NULL), " +
            "('K3', date('now', '+2 days'), NULL), ('K4', date('now', '-10 days'), date('now', '-2 days')), ('K5', date('now', '-10 days'), date('now', '+2 days')), " +
            "('K6', date('now', '-10 days'), NULL)");
        // The third argument is SQL text with its own leading " AND"; the last argument is a
        // condition code.
        Assert.Equal(new[] { "K1=Açık", "K5=Sürüyor" }, Ciftler(P.KosullariAl(TestDb.Kernel, srkt, " AND KOSULMAS.KOSUL_KOD<>'K6'", "K5")));

        srkt.OzelParametreler.Add(("DALRARO", "SADECE_CARI_KOSUL"));
        // With the DALRARO/SADECE_CARI_KOSUL special parameter, only the code passed last is
        // returned.
        Assert.Equal(new[] { "K5=Sürüyor" }, Ciftler(P.KosullariAl(TestDb.Kernel, srkt, "", "K5")));
    }

    [Fact]
    public void UnitsOfMeasure()
    {
        Sirket srkt = TestDb.Yeni(
            "INSERT INTO STSABIT VALUES ('S1', 'Vida', 0, 'AD', '', 'KOLI'), ('S2', 'Somun', 0, 'AD', 'KG', NULL)",
            "INSERT INTO STSABITEK VALUES ('S1', NULL, 9), ('S2', 4, NULL)",
            "INSERT INTO STBIRIM VALUES ('S1', 9, 'PAKET'), ('S2', 4, 'PALET')");
        NetRS rs = TestDb.RS(srkt);
        // S1 gives units numbered 1, 3 and 5. Its empty second unit is skipped, and 5 is the
        // STBIRIM name found through STSABITEK's 9.
        Assert.Equal(new[] { "1=AD", "3=KOLI", "5=PAKET" }, Ciftler(P.OlcuBrAl(rs, "S1")));
        Assert.Equal(new[] { "4=PALET" }, Ciftler(P.OlcuBrAl(rs, "S2")));
        // With a third argument of 2 the lookup returns plain strings, here S2's "KG", instead of
        // TIsimKod items.
        Assert.Equal(new object[] { "KG" }, P.OlcuBrAl(rs, "S2", 2).ToArray());
        Assert.Empty(P.OlcuBrAl(rs, "YOK"));
    }

    [Fact]
    public void SingleValueLookupsGiveTheValueOrEmpty()
    {
        Sirket srkt = TestDb.Yeni(
            "INSERT INTO CASABIT VALUES ('C1', 'Acar Ltd', 'K1')",
            "INSERT INTO STSABIT (STOK_KODU, STOK_ADI, SAT_DOV_TIP) VALUES ('S1', 'Vida', 2)",
            "INSERT INTO TBLSTOKBIL VALUES ('S1', 'Paslanmaz')",
            "INSERT INTO ESNYAPMAS VALUES ('Y1', 'Kırmızı')",
            "INSERT INTO SFATUPRM (C_YEDEK3) VALUES ('E')");
        NetRS rs = TestDb.RS(srkt);
        Assert.Equal(new object[] { "K1", "Acar Ltd", "Paslanmaz", 2, "Kırmızı", "Vida", "E" }, new object[] {
            P.CariDefaultKosul(rs, "C1"), P.CariIsimGetir(rs, "C1"), P.StokBilgiAl(rs, "S1"), P.StokFiatBirimiAl(rs, "S1"),
            P.YapAciklamaAl(rs, "Y1"), P.StokAdiAl(rs, "S1"), P.SatirAciklamaVar(TestDb.Kernel, srkt) });
        // Unknown codes give "" or 0, and SatirAciklamaVar gives "" on a company with no SFATUPRM
        // row.
        Assert.Equal(new object[] { "", "", "", 0, "", "", "" }, new object[] {
            P.CariDefaultKosul(rs, "X"), P.CariIsimGetir(rs, "X"), P.StokBilgiAl(rs, "X"), P.StokFiatBirimiAl(rs, "X"),
            P.YapAciklamaAl(rs, "X"), P.StokAdiAl(rs, "X"), P.SatirAciklamaVar(TestDb.Kernel, TestDb.Yeni()) });
    }
}
