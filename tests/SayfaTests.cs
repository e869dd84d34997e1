/*
 * Site writes a throwaway web folder and starts a PageHost on it once for the whole class through
 * IClassFixture. The folder holds a web.config choosing MSSQL with in-process session state, and a
 * page whose Page_Load fills Application["DalraRoParams"] and Session["StokCariKisit"] before two
 * TVelriFen controls render. The tests fetch the rendered HTML through PageHost.Get and pull out
 * each onClick attribute. They then turn its ColValues string back into a Hashtable and check the
 * SQL, captions and return-box script built from those application and session values.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Web.UI.WebControls;
using UNT_VelriFen;
using Xunit;
using P = PrireVo.Units.PrireVo;

/// <summary>A site with a page as the portal's: its Page_Load sets the parameters and restriction the control reads.</summary>
public class Site
{
    /// <summary>
    /// Host is the PageHost that CreateApplicationHost returned from the ASP.NET application
    /// domain, so calls on it cross domains through a MarshalByRefObject proxy.
    /// </summary>
    public readonly PageHost Host;

    public Site()
    {
        // A new GUID-named folder for each fixture keeps one run from reusing another run's page
        // or bin copies.
        string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        Directory.CreateDirectory(dir);
        // VTTipi is MSSQL here, so the expected lookup SQL uses the TOP n form. InProc session
        // state lets Page_Load write to Session.
        File.WriteAllText(Path.Combine(dir, "web.config"), "<configuration><appSettings><add key=\"VTTipi\" value=\"MSSQL\"/>"
            + "</appSettings><system.web><sessionState mode=\"InProc\"/></system.web></configuration>");
        // The query parameter n becomes REHKAYSAY, which lets a second request vary the row limit.
        // GIZLI is a hidden column, so it is absent from the SELECT list but still counted among
        // the serialized columns.
        File.WriteAllText(Path.Combine(dir, "Rehber.aspx"), @"<%@ Page Language=""C#"" %>
<%@ Register TagPrefix=""net"" Namespace=""UNT_VelriFen"" Assembly=""PrireVo"" %>
<script runat=""server"">
void Page_Load(object sender, EventArgs e) {
    Application[""DalraRoParams""] = new System.Collections.Hashtable { { ""REHKAYSAY"", Request.QueryString[""n""] } };
    Session[""StokCariKisit""] = new System.Collections.Hashtable { { ""STOKKISIT"", ""STOK_KODU LIKE 'A%'"" }, { ""CARIKISIT"", ""CARI_KOD='C1'"" } };
    PrireVo.Units.PrireVo.showNetMesaj(this, ""Stok 'A1'\nbulunamadı"");
}
</script>
<form id=""NetForm"" runat=""server""><asp:TextBox id=""StokKodu"" runat=""server""/>
<net:TVelriFen id=""Rehber"" runat=""server"" SQL_From=""STSABIT"" FormCaption=""Stoklar"" DataKeyField=""STOK_KODU"" InfoColIndex=""1"" ReturnBox=""StokKodu"">
<Columns><net:TVelriFenCol FieldName=""STOK_KODU"" Caption=""Kod""/><net:TVelriFenCol FieldName=""GIZLI"" Visible=""false""/><net:TVelriFenCol FieldName=""STOK_ADI"" Caption=""Ad""/></Columns>
</net:TVelriFen><net:TVelriFen id=""Cari"" runat=""server"" SQL_From=""CASABIT""><Columns><net:TVelriFenCol FieldName=""CARI_KOD""/></Columns></net:TVelriFen></form>");
        Host = PageHost.Start(dir);
    }
}

public class SayfaTests : IClassFixture<Site>
{
    readonly Site site;
    public SayfaTests(Site site) { this.site = site; }

    [Fact]
    public void PageHelpers()
    {
        var resim = new Literal();
        // A padded " NULL " is expected to leave the literal empty, while a real path yields an
        // img tag.
        P.ResimGoster(ref resim, " NULL ");
        Assert.Equal("", resim.Text);
        P.ResimGoster(ref resim, "../Resim/a.gif");
        Assert.Equal("<img src=\"../Resim/a.gif\" border=0 align=middle>", resim.Text);

        Assert.Contains("<SCRIPT>alert(\"Stok \\u0027A1\\u0027\\nbulunamadı\");</SCRIPT>", site.Host.Get("Rehber.aspx"));
    }

    /// <summary>The lookup each button's onclick carries, and its onclick.</summary>
    static Hashtable[] Rehberler(string sayfa, out string ilkOnclick)
    {
        // Each onClick value is captured up to the next double quote, then HTML-decoded so that
        // any entity-encoded single quotes are literal before the ColValues pattern is matched.
        var onclickler = Regex.Matches(sayfa, "onClick=\"([^\"]*)\"").Cast<Match>()
            .Select(m => WebUtility.HtmlDecode(m.Groups[1].Value)).ToArray();
        // The first onClick belongs to the Rehber control, because it comes before Cari in the
        // page.
        ilkOnclick = onclickler[0];
        // Each onclick must begin with ColValues='...'. Without a match, Groups[1].Value is "" and
        // that empty text is what gets retrieved.
        return onclickler.Select(o => (Hashtable)P.RetrieveObjectFromViewState(Regex.Match(o, "^ColValues='([^']*)';").Groups[1].Value)).ToArray();
    }

    [Fact]
    public void LookupButtonCarriesTheSerializedLookup()
    {
        string onclick;
        Hashtable[] rehberler = Rehberler(site.Host.Get("Rehber.aspx"), out onclick);
        Hashtable degerler = rehberler[0];
        // With no n in the request, the limit is TOP 250. Only the visible columns are selected,
        // and STOKKISIT from the session becomes an IN subquery on STOKANA.
        Assert.Equal("Select TOP 250 STOK_KODU,STOK_ADI FROM  STSABIT\r\n WHERE STOK_KODU IN (SELECT STOK_KODU FROM STOKANA WHERE STOK_KODU LIKE 'A%')",
            degerler["SQL"]);
        // InfoColIndex comes back as a boxed int 1, so the comparison array holds 1 and not "1".
        Assert.Equal(new object[] { "Stoklar", "STOK_KODU", 1 }, new[] { degerler["FormCap"], degerler["DataKeyFld"], degerler["InfoColIndex"] });
        var kolonlar = (TNetCollection)degerler["Columns"];
        // All three columns are serialized, hidden GIZLI included, so index 2 is STOK_ADI with
        // caption "Ad".
        Assert.Equal(3, kolonlar.Count);
        Assert.Equal("Ad", kolonlar[2].Caption);
        Assert.Contains("elements[\"StokKodu\"].value = Degerler[0];", onclick);
        // The second control takes its restriction from CARIKISIT and filters against CARIANA.
        Assert.Equal("Select TOP 250 CARI_KOD FROM  CASABIT\r\n WHERE CARI_KOD IN (SELECT CARI_KOD FROM CARIANA WHERE CARI_KOD='C1')", rehberler[1]["SQL"]);
        // A second request with n=40 shows REHKAYSAY replacing the 250 limit.
        Assert.StartsWith("Select TOP 40 ", Rehberler(site.Host.Get("Rehber.aspx", "n=40"), out onclick)[0]["SQL"].ToString());
    }
}
