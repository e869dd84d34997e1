/*
 * Checks that a TNetSipSablon survives a round trip through SaveObjectToViewState and
 * RetrieveObjectFromViewState with its header strings, its TNetSipKalem lines and both kinds of
 * indexed description intact, and that descriptions put at scattered indexes are read back at
 * those same indexes.
 */
using Netsis.Siparis;
using Xunit;
using P = PrireVo.Units.PrireVo;

public class SablonTests
{
    [Fact]
    public void TemplateKeepsHeaderLinesAndDescriptionsThroughViewState()
    {
        var sablon = new TNetSipSablon { CariKod = "C1", KosulKodu = "K1", OzelKod1 = "O1", OzelKod2 = "O2", Aciklama = "A", TeslimCari = "T" };
        // A new template starts with zero lines, so the two KalemEkle calls below account for
        // exactly the count of 2 asserted after the round trip.
        Assert.Equal(0, sablon.KalemSayisi);
        var kalem = new TNetSipKalem { StokKod = "S1", Miktar = 2.5, DepoKodu = 3 };
        kalem.SatirAcikEkle(0, "satır");
        sablon.KalemEkle(kalem);
        sablon.KalemEkle(new TNetSipKalem { StokKod = "S2" });
        sablon.EkAcikEkle(0, "ek");

        // If the retrieved object is not a TNetSipSablon, the cast throws InvalidCastException
        // here, before any assert runs.
        var geri = (TNetSipSablon)P.RetrieveObjectFromViewState(P.SaveObjectToViewState(sablon));

        Assert.Equal(new[] { "C1", "K1", "O1", "O2", "A", "T" },
            new[] { geri.CariKod, geri.KosulKodu, geri.OzelKod1, geri.OzelKod2, geri.Aciklama, geri.TeslimCari });
        Assert.Equal(2, geri.KalemSayisi);
        Assert.Equal("S1", geri.KalemAl(0).StokKod);
        Assert.Equal(2.5, geri.KalemAl(0).Miktar);
        Assert.Equal(3, geri.KalemAl(0).DepoKodu);
        Assert.Equal("S2", geri.KalemAl(1).StokKod);
        Assert.Equal("satır", geri.KalemAl(0).SatirAcikAl(0));
        Assert.Equal("ek", geri.EkAcikAl(0));
    }

    [Fact]
    public void DescriptionsAreReadBackAtTheIndexTheyWerePutAt()
    {
        var sablon = new TNetSipSablon();
        // The indexes are put out of order and with gaps (5 before 2, nothing at 0 or 1). This
        // shows that storage is by index rather than by order of adding, and that an unset index
        // reads back as "" instead of throwing.
        sablon.EkAcikEkle(5, "altı");
        sablon.EkAcikEkle(2, "üç");
        var kalem = new TNetSipKalem();
        kalem.SatirAcikEkle(3, "dört");

        Assert.Equal("altı", sablon.EkAcikAl(5));
        Assert.Equal("üç", sablon.EkAcikAl(2));
        Assert.Equal("", sablon.EkAcikAl(0));
        Assert.Equal("dört", kalem.SatirAcikAl(3));
        Assert.Equal("", kalem.SatirAcikAl(1));
    }
}
