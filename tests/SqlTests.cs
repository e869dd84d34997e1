/*
 * Tests P's static helpers: quantity conversion, quoting, user restriction clauses, chart values,
 * and the SQL fragments that depend on VTTipi. VTTipi comes from appSettings, so TestDb.VTTipiIle
 * runs SqlParcalari in a new AppDomain with its own config for each database type, and
 * SqlParcalari leaves its strings as domain data "r".
 */
using System;
using System.Collections;
using System.Linq;
using NetOpenX;
using UNT_VelriFen;
using Xunit;
using P = PrireVo.Units.PrireVo;

public class SqlTests
{
    [Fact]
    public void QuantityConversionAndOverflow()
    {
        // 10 with a factor of 4 gives 2.5 (division), and 2.5 with 4 gives back 10
        // (multiplication).
        Assert.Equal(2.5, P.SiparisMiktari(10, 4));
        Assert.Equal(10, P.GirilenMiktar(2.5, 4));
        // A zero factor must raise OverflowException, even for 0 over 0, where plain double
        // division would give NaN.
        Assert.Throws<OverflowException>(() => P.SiparisMiktari(1, 0));
        Assert.Throws<OverflowException>(() => P.SiparisMiktari(0, 0));
        // MaxValue times 2 would be infinity as a double, and is expected to raise
        // OverflowException instead.
        Assert.Throws<OverflowException>(() => P.GirilenMiktar(double.MaxValue, 2));
    }

    /// <summary>Every database-type dependent piece of SQL, made under the current appSettings.</summary>
    static void SqlParcalari()
    {
        // SQL_From already holds a WHERE clause, so each database type must fit the 40-row limit
        // after that condition.
        var rehber = new TVelriFen { SQL_From = "STOKDP WHERE DEPO_KODU > 0", FetchCount = 40 };
        rehber.Columns.Add(new TVelriFenCol { FieldName = "DEPO_KODU" });
        rehber.Columns.Add(new TVelriFenCol { FieldName = "GIZLI", Visible = false });
        rehber.Columns.Add(new TVelriFenCol { FieldName = "DEPO_ISMI" });
        // The results are plain strings because GetData hands them back across the domain boundary
        // under the key "r".
        AppDomain.CurrentDomain.SetData("r", new[] { P.VTTipi().ToString(), P.dbToday(), P.NetDBNull(),
            P.DBTableName("DB", "T"), P.Month("TARIH"), rehber.SQL_Full });
    }

    [Fact]
    public void SqlFollowsTheConfiguredDatabaseType()
    {
        // An empty VTTipi falls back to vtMSSQL, and lowercase "mssql" on the next line gives the
        // same result.
        Assert.Equal(new[] { "vtMSSQL", "GETDATE()", " IsNull", "DB..T", "MONTH(TARIH)",
            "Select TOP 40 DEPO_KODU,DEPO_ISMI FROM  STOKDP WHERE DEPO_KODU > 0\r\n" }, TestDb.VTTipiIle("", SqlParcalari));
        Assert.Equal("vtMSSQL", TestDb.VTTipiIle("mssql", SqlParcalari)[0]);
        // On Oracle the limit becomes AND ROWNUM <= 40 after the existing WHERE, with SYSDATE, NVL
        // and a single dot in table names.
        Assert.Equal(new[] { "vtORACLE", "SYSDATE", " NVL", "DB.T", "TO_CHAR(TARIH, 'MM')",
            "Select DEPO_KODU,DEPO_ISMI FROM  STOKDP WHERE DEPO_KODU > 0\r\n AND  ROWNUM <= 40" }, TestDb.VTTipiIle("Oracle", SqlParcalari));
        // "AS400" maps to vtDB2, which limits rows with FETCH FIRST and OPTIMIZE FOR.
        Assert.Equal(new[] { "vtDB2", "CURRENT TIMESTAMP", " IFNULL", "DB.T", "TO_CHAR(TARIH, 'MM')",
            "Select DEPO_KODU,DEPO_ISMI FROM  STOKDP WHERE DEPO_KODU > 0\r\n\r\nFETCH FIRST 40\r\nROWS ONLY OPTIMIZE FOR 40 ROWS" },
            TestDb.VTTipiIle("AS400", SqlParcalari));
    }

    [Fact]
    public void QuotingAndRestrictionClauses()
    {
        // Trnk wraps the text in single quotes and doubles each inner quote, while Quote leaves
        // "abc" unchanged.
        Assert.Equal("'O''Neil''s'", P.Trnk("O'Neil's"));
        Assert.Equal("abc", P.Quote("abc"));
        var kisit = new Hashtable { { "STOKKISIT", "STOK_KODU LIKE 'A%'" }, { "CARIKISIT", "--< hepsi" } };
        // Index 0 picks STOKKISIT and STOKANA, and prefix K qualifies the outer field as
        // K.STOK_KODU. A CARIKISIT of "--< hepsi" gives no clause.
        Assert.Equal(" AND (K.STOK_KODU IN(SELECT STOK_KODU FROM STOKANA WHERE STOK_KODU LIKE 'A%'\r\n))",
            P.KulKisitCumle("K", "STOK_KODU", 0, kisit));
        Assert.Equal("", P.KulKisitCumle("K", "CARI_KOD", 1, kisit));
        kisit["CARIKISIT"] = "CARI_KOD='C1'";
        // With an empty prefix the field stays bare, and index 1 filters through CARIANA.
        Assert.Equal(" AND (CARI_KOD IN(SELECT CARI_KOD FROM CARIANA WHERE CARI_KOD='C1'\r\n))", P.KulKisitCumle("", "CARI_KOD", 1, kisit));
        // A missing restriction key gives "".
        Assert.Equal("", P.KulKisitCumle("K", "STOK_KODU", 0, new Hashtable()));
    }

    [Fact]
    public void ChartValuesWithMonthKeysAndTitle()
    {
        Sirket srkt = TestDb.Yeni("INSERT INTO STOKDP VALUES (3, '150'), (12, '75')");
        // Passing true turns month numbers into keys, 3 to "03-Mart" and 12 to "12-Aralık". The
        // title sits under "-9999999", so the count is 2 rows plus 1.
        SortedList degerler = P.GrafikDegerDoldur(TestDb.RS(srkt), "SELECT DEPO_KODU, DEPO_ISMI FROM STOKDP", "DEPO_KODU", "DEPO_ISMI", "Satışlar", true);
        Assert.Equal(3, degerler.Count);
        Assert.Equal(new object[] { "Satışlar", "150", "75" }, new[] { degerler["-9999999"], degerler["03-Mart"], degerler["12-Aralık"] });
        // Without the flag, the raw key field values (150, 75) are the keys and the other field
        // supplies the values.
        degerler = P.GrafikDegerDoldur(TestDb.RS(srkt), "SELECT DEPO_KODU, DEPO_ISMI FROM STOKDP", "DEPO_ISMI", "DEPO_KODU", "Başlık");
        Assert.Equal(new object[] { "Başlık", "3", "12" }, new[] { degerler["-9999999"], degerler["150"], degerler["75"] });
    }
}
