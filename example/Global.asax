<%@ Application Language="C#" %>
<script runat="server">
// Plays the portal host's part: opens the company on the stand-in NetOpenX, fills what the host would
// answer, and loads the application parameters.
void Application_Start(object sender, EventArgs e)
{
    var kernel = new NetOpenX.Kernel();
    NetOpenX.Sirket sirket = kernel.yeniSirket(Server.MapPath(ConfigurationManager.AppSettings["Veritabani"]));
    sirket.Parametreler.Plasiyer = true;
    sirket.Parametreler.LOKALDEPO = true;
    sirket.FatParametreleri.OzelKod1 = true;
    sirket.Ondaliklar[NetOpenX.TNDSTip.nds_FIYAT] = 2;
    sirket.Ondaliklar[NetOpenX.TNDSTip.nds_MIKTAR] = 3;
    sirket.Sifreler["demo"] = "demo123";
    sirket.Dovizler.Add(0, "TL");
    sirket.Dovizler.Add(1, "USD");
    sirket.Dovizler.Add(2, "EUR");
    Application["Kernel"] = kernel;
    Application["Sirket"] = sirket;
    new PrireVo.TNetParameterLoader { App = Application }.ParametreleriYukle(kernel, sirket, sirket);
}

void Session_Start(object sender, EventArgs e)
{
    Session["StokCariKisit"] = new Hashtable { { "STOKKISIT", "" }, { "CARIKISIT", "" } };
}
</script>
