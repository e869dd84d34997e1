<%@ Page Language="C#" %>
<%@ Register TagPrefix="net" Namespace="UNT_VelriFen" Assembly="PrireVo" %>
<script runat="server">
void Giris_Click(object sender, EventArgs e)
{
    var yapi = new PrireVo.TNetWebStructure { CariIsimGosterilsin = true };
    if (yapi.Kontrol((NetOpenX.Kernel)Application["Kernel"], (NetOpenX.Sirket)Application["Sirket"], Kullanici.Text, Sifre.Text))
        Sonuc.Text = Server.HtmlEncode("Hoş geldiniz, " + yapi.AdiSoyadi + (yapi.CariIsimGoster() ? " (" + yapi.CariIsim + ")" : ""));
    else
        Sonuc.Text = Server.HtmlEncode(yapi.HataMesaj);
}
</script>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8"><title>Sipariş portalı</title></head>
<body>
<form id="NetForm" runat="server">
  <p>Kullanıcı (kullanıcı veya kullanıcı@cari): <asp:TextBox id="Kullanici" runat="server" /></p>
  <p>Şifre: <asp:TextBox id="Sifre" TextMode="Password" runat="server" /></p>
  <p><asp:Button id="Giris" Text="Giriş" OnClick="Giris_Click" runat="server" /> <asp:Label id="Sonuc" runat="server" /></p>
  <p>Stok: <asp:TextBox id="StokKodu" runat="server" />
    <net:TVelriFen id="StokRehber" runat="server" SQL_From="STSABIT" FormCaption="Stoklar" DataKeyField="STOK_KODU"
        InfoColIndex="1" ReturnBox="StokKodu">
      <Columns>
        <net:TVelriFenCol FieldName="STOK_KODU" Caption="Stok Kodu" />
        <net:TVelriFenCol FieldName="STOK_ADI" Caption="Stok Adı" />
      </Columns>
    </net:TVelriFen></p>
</form>
</body>
</html>
