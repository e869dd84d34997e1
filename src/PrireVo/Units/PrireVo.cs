/*
 * Static helpers for a NetOpenX-based web ordering module: fixed constants set in the static
 * constructor, SQL fragments that change with the database type configured under AppSettings
 * "VTTipi", and readers that fill ArrayLists of TIsimKod code/name pairs from lookup tables. Most
 * readers follow the same pattern: Ac with a SQL string, step with EOF/SonrakiK, then Kapat, so a
 * record set passed in is left closed and can be reused by the next call. String values enter SQL
 * through Trnk, which doubles apostrophes and wraps the value in quotes. The order helpers copy an
 * order into a TNetSipSablon stored serialized in ENETSEPET, or recompute the order's line prices.
 */
#pragma warning disable 1591, 0219, 0162

using System;
using System.Collections;
using System.Configuration;
using CommonQuery;
using NetOpenX;
using Netsis.Siparis;
using System.Diagnostics;
using System.Web.UI.WebControls;
using System.Web.UI;
using System.Web;
using System.IO;

namespace PrireVo.Units
{
    /// <summary>
    /// Only static members appear here, so all shared state is the readonly fields assigned once in
    /// the static constructor.
    /// </summary>
    public sealed class PrireVo
    {
        public static readonly string NOXPWD;
        public static readonly string DALRARO_CSS;
        public static readonly string CUSTOM_CSS;
        public static readonly string NETSIS_TAG;
        public static readonly string NRP_DIZIN;
        public static readonly string RESIM_DIZIN;
        public static readonly string PORTLET_DIZIN;
        /// <summary>
        /// Passed as the module number to Srkt.MesajGetir in DildenGetir.
        /// </summary>
        public static readonly short DALRARO_MODULNO;
        public static readonly short SIFRE_ANAHTAR;
        /// <summary>
        /// Used by GrafikDegerDoldur as the key under which the chart title is stored beside the
        /// data points.
        /// </summary>
        public static readonly string GRAFIK_BASLIK_DEGER;
        /// <summary>
        /// Month names for month numbers 1 to 12, held at indexes 0 to 11; FormatMonthKey subtracts
        /// 1 before indexing.
        /// </summary>
        public static readonly string[] AYLAR;
        public static readonly string[] NETJOB_IMAGES;
        public static readonly string NDER_DIZIN;

        /// <summary>
        /// Runs once before the class is first used, so every readonly field is set before any
        /// helper reads it.
        /// </summary>
        static PrireVo()
        {
            NOXPWD = "NOXIKS_";
            DALRARO_CSS = "<LINK REL=StyleSheet HREF=\"../css/dalraro.css\" TYPE=\"text/css\">";
            CUSTOM_CSS = "<LINK REL=StyleSheet HREF=\"../css/custom.css\" TYPE=\"text/css\">";
            NETSIS_TAG = "NETSİS HER YERDE - ALTADOR.NET";
            NRP_DIZIN = "..\\KullanıcıRaporları\\";
            RESIM_DIZIN = "..\\Resim\\";
            PORTLET_DIZIN = "Portlets";
            DALRARO_MODULNO = 44;
            SIFRE_ANAHTAR = 1912;
            GRAFIK_BASLIK_DEGER = "-9999999";
            AYLAR = new string[] { "Ocak", "Şubat", "Mart", "Nisan", "Mayıs", "Haziran", "Temmuz", "Ağustos", "Eylül", "Ekim", "Kasım", "Aralık" };
            NETJOB_IMAGES = new string[] { "info.gif", "alarm.gif", "warning.gif" };
            NDER_DIZIN = "..\\NDERRaporları\\";
        }

        /// <summary>
        /// Copies the order header and every line into a new template, then replaces the user's
        /// basket row for the configured branch. Any earlier ENETSEPET row for that SubeKodu and
        /// user is deleted, and one new row is inserted whose Sablon column holds the template
        /// serialized by SaveObjectToViewState. RetrieveObjectFromViewState turns that text back
        /// into an object. The finally block frees the template and the line object whether or not
        /// a query step throws.
        /// </summary>
        public static void SepeteEkle(int KullaniciNo, NetOpenX.Fatura Siparis, CommonQuery.INetCommonQuery Tmpq)
        {
            TNetSipSablon Sablon = null;
            TNetSipKalem Kalem = null;
            try
            {
                Sablon = new TNetSipSablon();
                Sablon.CariKod = Siparis.Ust().CariKod;
                Sablon.KosulKodu = Siparis.Ust().KOSULKODU;
                Sablon.OzelKod1 = Siparis.Ust().KOD1;
                Sablon.OzelKod2 = Siparis.Ust().KOD2;
                Sablon.TeslimCari = Siparis.Ust().CARI_KOD2;
                Sablon.Aciklama = Siparis.Ust().Aciklama;
                // Runs from 0 to KalemAdedi-1, so an order with no lines stores a template that
                // has only header values.
                for (int i = 0; i <= Siparis.KalemAdedi - 1; i++)
                {
                    Kalem = new TNetSipKalem();
                    Kalem.StokKod = Siparis.get_Kalem(i).StokKodu;
                    Kalem.DepoKodu = Siparis.get_Kalem(i).DEPO_KODU;
                    Kalem.Plasiyer = Siparis.get_Kalem(i).Plasiyer_Kodu;
                    Kalem.RefKod = Siparis.get_Kalem(i).ReferansKodu;
                    Kalem.TesCari = Siparis.get_Kalem(i).STra_CARI_KOD;
                    Kalem.EkAlan = Siparis.get_Kalem(i).Ekalan;
                    Kalem.YapKod = Siparis.get_Kalem(i).YapKod;
                    Kalem.EkAlan1 = Siparis.get_Kalem(i).Ekalan1;
                    // Each line is created fresh and handed to the template, so the Kalem variable
                    // afterwards refers only to the last line.
                    Sablon.KalemEkle(Kalem);
                }
                // Deleting first keeps at most one basket row per branch and user. Convert.ToInt32
                // gives 0 for a missing SubeKodu setting and throws FormatException for a
                // non-numeric one, and it does so before anything is deleted.
                Tmpq.Execute("DELETE FROM ENETSEPET WHERE SUBE_KODU=" + System.Convert.ToInt32(ConfigurationSettings.AppSettings["SubeKodu"]).ToString() + " AND KULLANICI_NO=" + KullaniciNo.ToString());
                Tmpq.TableName = "ENETSEPET";
                Tmpq.MasterFields.Text = "SUBE_KODU";
                Tmpq.MasterFields.Add("KULLANICI_NO");
                // The always-false condition opens an empty result that carries the table's
                // columns, so Insert adds a new row without loading existing baskets.
                Tmpq.SQLText = "SELECT * FROM ENETSEPET WHERE 1=2";
                Tmpq.Open();
                Tmpq.Insert();
                Tmpq.FieldByName("KULLANICI_NO").AsInteger = KullaniciNo;
                Tmpq.FieldByName("SUBE_KODU").AsInteger = System.Convert.ToInt32(ConfigurationSettings.AppSettings["SubeKodu"]);
                Tmpq.FieldByName("Sablon").AsString = SaveObjectToViewState(Sablon);
                Tmpq.Post();
            }
            finally
            {
                if (Sablon != null)
                {
                    Sablon.Free();
                }
                if (Kalem != null)
                {
                    Kalem.Free();
                }
            }
        }

        public static void FiyatHesapla(NetOpenX.Fatura Siparis, NetOpenX.Sirket Srkt, NetOpenX.SirketParametreler SirketParams)
        {
            string KosulKod = Siparis.Ust().KOSULKODU;
            try
            {
                for (int i = 0; i <= Siparis.KalemAdedi - 1; i++)
                {
                    if (Borland.Delphi.Units.System.StrComp(KosulKod, "") != 0)
                    {
                        if (BetekMi(Srkt))
                        {
                            // With the BETEK parameter, the header condition is switched to this
                            // line's own condition before the line is computed.
                            Siparis.Ust().KOSULKODU = Siparis.get_Kalem(i).Stra_KosulK;
                        }
                        Siparis.KosulKalemHesapla(i);
                    }
                    else if (SirketParams.OzelFiyatSistemi)
                    {
                        Siparis.FiyatKalemHesapla(i);
                    }
                    else
                    {
                        Siparis.HesaplamalariYap();
                    }
                }
            }
            finally
            {
                // Runs even when a calculation throws, so the caller always gets back the header
                // condition it passed in.
                Siparis.Ust().KOSULKODU = KosulKod;
            }
        }

        /// <summary>
        /// Returns every STOKDP warehouse as Kod = DEPO_KODU and Ad = DEPO_ISMI, in the order the
        /// database returns them.
        /// </summary>
        public static System.Collections.ArrayList DepolariAl(NetOpenX.NetRS RS)
        {
            System.Collections.ArrayList Result = new System.Collections.ArrayList();
            RS.Ac("SELECT DEPO_KODU, DEPO_ISMI FROM STOKDP");
            while (!RS.EOF)
            {
                // TIsimKod is used without new and then has its fields assigned, which C# allows
                // only for a struct, so each Add stores a separate boxed copy.
                TIsimKod Isim;
                Isim.Kod = RS.FieldByName("DEPO_KODU").AsString;
                Isim.Ad = RS.FieldByName("DEPO_ISMI").AsString;
                Result.Add(Isim);
                RS.SonrakiK();
            }
            RS.Kapat();
            return Result;
        }

        /// <summary>
        /// Same read pattern as DepolariAl, over the CARIPLASIYER code and description columns.
        /// </summary>
        public static System.Collections.ArrayList PlasiyerAl(NetOpenX.NetRS RS)
        {
            System.Collections.ArrayList Result = new System.Collections.ArrayList();
            RS.Ac("SELECT PLASIYER_KODU, PLASIYER_ACIKLAMA FROM CARIPLASIYER");
            while (!RS.EOF)
            {
                TIsimKod Isim;
                Isim.Kod = RS.FieldByName("PLASIYER_KODU").AsString;
                Isim.Ad = RS.FieldByName("PLASIYER_ACIKLAMA").AsString;
                Result.Add(Isim);
                RS.SonrakiK();
            }
            RS.Kapat();
            return Result;
        }

        /// <summary>
        /// Appending the char gives the table name directly, for example Tip '2' reads table
        /// OZELKOD2; each row becomes an OZELKOD/ACIKLAMA pair.
        /// </summary>
        public static System.Collections.ArrayList OzelKodAl(NetOpenX.NetRS RS, char Tip)
        {
            System.Collections.ArrayList Result = new System.Collections.ArrayList();
            RS.Ac("SELECT OZELKOD, ACIKLAMA FROM OZELKOD" + Tip);
            while (!RS.EOF)
            {
                TIsimKod Isim;
                Isim.Kod = RS.FieldByName("OZELKOD").AsString;
                Isim.Ad = RS.FieldByName("ACIKLAMA").AsString;
                Result.Add(Isim);
                RS.SonrakiK();
            }
            RS.Kapat();
            return Result;
        }

        /// <summary>
        /// Same read pattern over TBLREFERANS, pairing ENTEG_REF_KOD with ENTEG_ISIM.
        /// </summary>
        public static System.Collections.ArrayList RefKodAl(NetOpenX.NetRS RS)
        {
            System.Collections.ArrayList Result = new System.Collections.ArrayList();
            RS.Ac("SELECT ENTEG_REF_KOD, ENTEG_ISIM FROM TBLREFERANS");
            while (!RS.EOF)
            {
                TIsimKod Isim;
                Isim.Kod = RS.FieldByName("ENTEG_REF_KOD").AsString;
                Isim.Ad = RS.FieldByName("ENTEG_ISIM").AsString;
                Result.Add(Isim);
                RS.SonrakiK();
            }
            RS.Kapat();
            return Result;
        }

        /// <summary>
        /// Reads only the first SFATUPRM row and returns ACIKLAR1 to ACIKLAR16 as 16 strings, where
        /// index 0 holds ACIKLAR1. An empty table gives an empty list.
        /// </summary>
        public static System.Collections.ArrayList EkAciklarAl(NetOpenX.NetRS RS)
        {
            System.Collections.ArrayList Result = new System.Collections.ArrayList();
            RS.Ac("SELECT * FROM SFATUPRM");
            if (!RS.EOF)
            {
                for (int i = 1; i <= 16; i++)
                {
                    Result.Add(RS.FieldByName("ACIKLAR" + System.Convert.ToString(i)).AsString);
                }
            }
            RS.Kapat();
            return Result;
        }

        /// <summary>
        /// Lists conditions that are not closed (KAPATILMIS 'H'), have started by today and have no
        /// end date or end today or later. It opens its own record set from Krnl and Srkt. Kisit is
        /// appended as raw SQL, so it must be empty or begin with its own " AND". When
        /// SADECE_CARI_KOSUL is set, only CariKosul is queried. The DISTINCT includes the start
        /// date, so one code can come back in several rows.
        /// </summary>
        public static System.Collections.ArrayList KosullariAl(NetOpenX.Kernel Krnl, NetOpenX.Sirket Srkt, string Kisit, string CariKosul)
        {
            System.Collections.ArrayList Result = new System.Collections.ArrayList();
            NetOpenX.NetRS RS = Krnl.yeniNetRS(Srkt);
            string Sql = "SELECT DISTINCT BASLANGICTARIHI, KOSULMAS.KOSUL_KOD,KOSULMAS.ACIKLAMA FROM KOSULMAS, KOSDETAY " +
              " WHERE KOSULMAS.KOSUL_KOD=KOSDETAY.KOSUL_KOD AND KOSDETAY.BASLANGICTARIHI <= " + dbToday() +
              " AND ((BITISTARIHI IS NULL) OR (BITISTARIHI >= " + dbToday() + ")) " +
              " AND KAPATILMIS=" + Trnk("H") + Kisit;
            if (SadeceCariKosulunuGetir(Srkt))
            {
                Sql += " AND KOSULMAS.KOSUL_KOD=" + Trnk(CariKosul);
            }
            Sql += " ORDER BY KOSULMAS.KOSUL_KOD, BASLANGICTARIHI Desc";
            RS.Ac(Sql);
            // Ordering by code and then start date descending puts each code's rows together, so
            // comparing with the previous code keeps one entry per code. Example: rows (K1, later
            // date), (K1, earlier date), (K2) give the list K1, K2. A row with an empty KOSUL_KOD
            // matches this empty starting value and is not added.
            string OldKosulKod = "";
            while (!RS.EOF)
            {
                if (Borland.Delphi.Units.System.StrComp(OldKosulKod, RS.FieldByName("KOSUL_KOD").AsString) != 0)
                {
                    TIsimKod Isim;
                    Isim.Kod = RS.FieldByName("KOSUL_KOD").AsString;
                    Isim.Ad = RS.FieldByName("ACIKLAMA").AsString;
                    Result.Add(Isim);
                    OldKosulKod = RS.FieldByName("KOSUL_KOD").AsString;
                }
                RS.SonrakiK();
            }
            RS.Kapat();
            return Result;
        }

        /// <summary>
        /// Converts an entered quantity into the order quantity by dividing by the ratio, for
        /// example 12 / 4 = 3. A zero ratio gives Infinity, or NaN when the quantity is also 0, and
        /// either throws OverflowException instead of being returned.
        /// </summary>
        public static double SiparisMiktari(double GirilenMik, double Oran)
        {
            double Result = GirilenMik / Oran;
            if (double.IsInfinity(Result) || double.IsNaN(Result))
            {
                throw new System.OverflowException();
            }
            return Result;
        }

        /// <summary>
        /// Inverse of SiparisMiktari: 3 * 4 = 12. A product that overflows to Infinity, or a NaN
        /// input, throws OverflowException.
        /// </summary>
        public static double GirilenMiktar(double SistemMik, double Oran)
        {
            double Result = SistemMik * Oran;
            if (double.IsInfinity(Result) || double.IsNaN(Result))
            {
                throw new System.OverflowException();
            }
            return Result;
        }

        /// <summary>
        /// Returns C_YEDEK3 from the first SFATUPRM row, or "" when the table is empty. It creates
        /// its own record set and closes it in finally even if the query fails.
        /// </summary>
        public static string SatirAciklamaVar(NetOpenX.Kernel Krnl, NetOpenX.Sirket Srkt)
        {
            string Result = "";
            NetOpenX.NetRS RS = Krnl.yeniNetRS(Srkt);
            try
            {
                RS.Ac("SELECT C_YEDEK3 FROM SFATUPRM");
                if (!RS.EOF)
                {
                    Result = RS.FieldByName("C_YEDEK3").AsString;
                }
            }
            finally
            {
                if (RS != null)
                {
                    RS.Kapat();
                    RS = null;
                }
            }
            return Result;
        }

        /// <summary>
        /// Creates the "DALRARO" source under the "Netsis" log the first time it is needed, which
        /// requires administrative rights on the machine. Every message is written as an Error
        /// entry with event ID 2005.
        /// </summary>
        public static void WriteToEventLog(string Msg)
        {
            if (!EventLog.SourceExists("DALRARO"))
            {
                EventLog.CreateEventSource("DALRARO", "Netsis");
            }
            EventLog.WriteEntry("DALRARO", Msg, EventLogEntryType.Error, 2005);
        }

        /// <summary>
        /// Rebuilds the drop-down list. Item 0 is a prompt, "Yeni Şablon" or "Şablon Seçiniz", and
        /// then come the user's template names from SablonlariAl. Template i therefore sits at list
        /// index i+1. Only the name is added, so each item's value equals its text.
        /// </summary>
        public static void SablonlariListeyeEkle(NetOpenX.NetRS RS, string Kullanici, ref DropDownList cmb, bool YeniSablonEklensin = true)
        {
            cmb.Items.Clear();
            if (YeniSablonEklensin)
            {
                cmb.Items.Add("Yeni Şablon");
            }
            else
            {
                cmb.Items.Add("Şablon Seçiniz");
            }
            ArrayList SablonList = SablonlariAl(RS, Kullanici);
            for (int i = 0; i <= SablonList.Count - 1; i++)
            {
                TIsimKod Isim = (TIsimKod)SablonList[i];
                cmb.Items.Add(Isim.Ad);
            }
        }

        /// <summary>
        /// Sets the Literal to an image tag unless the trimmed path is "NULL"; in that case the
        /// Literal keeps its earlier text. A null path throws NullReferenceException at Trim.
        /// </summary>
        public static void ResimGoster(ref Literal img, string path)
        {
            if (Borland.Delphi.Units.System.StrComp(path.Trim(), "NULL") != 0)
            {
                img.Text = "<img src=\"" + path + "\" border=0 align=middle>";
            }
        }

        /// <summary>
        /// Fills both ref parameters with the company's decimal-place settings for prices and
        /// quantities for the given user, narrowed to short.
        /// </summary>
        public static void NDSDegerleriAl(NetOpenX.Sirket Srkt, int KulNo, ref short TutarOndalik, ref short MiktarOndalik)
        {
            TutarOndalik = (short)Srkt.getirNDS(KulNo, 1, 1, TNDSTip.nds_FIYAT);
            MiktarOndalik = (short)Srkt.getirNDS(KulNo, 1, 1, TNDSTip.nds_MIKTAR);
        }

        public static void showNetMesaj(Page P, string Mesaj)
        {
            // JavaScriptStringEncode with true escapes the message and adds surrounding double
            // quotes, so any text becomes one JavaScript string literal. The script is registered
            // under the fixed key "Mesaj", so a page registers only one such block.
            P.RegisterClientScriptBlock("Mesaj", "<SCRIPT>alert(" + HttpUtility.JavaScriptStringEncode(Mesaj, true) + ");</SCRIPT>");
        }

        /// <summary>
        /// Builds an extra WHERE clause limiting a field to the stock codes (Tip 0, from STOKKISIT)
        /// or account codes (any other Tip, from CARIKISIT) allowed by a restriction held in HT. No
        /// clause is built when the key is missing or its value starts with "--&lt;". Example: "S",
        /// "STOK_KODU", 0 and STOKKISIT "GRUP_KODU='A'" give " AND (S.STOK_KODU IN(SELECT STOK_KODU
        /// FROM STOKANA WHERE GRUP_KODU='A'" + CRLF + "))".
        /// </summary>
        public static string KulKisitCumle(string TabloAdi, [System.Runtime.InteropServices.In] string SahaAdi, [System.Runtime.InteropServices.In] byte Tip, Hashtable HT)
        {
            string Result = "";
            // An empty table name leaves the field unqualified; otherwise a dot is added so the
            // field reads as Table.Field.
            if (Borland.Delphi.Units.System.StrComp(TabloAdi, "") != 0)
            {
                TabloAdi = TabloAdi + ".";
            }
            if (Tip == 0)
            {
                if (HT["STOKKISIT"] != null && Borland.Delphi.Units.System.StrComp(Borland.Delphi.Units.System.Copy(HT["STOKKISIT"].ToString(), 1, 3), "--<") != 0)
                {
                    // The line break before the closing parentheses keeps them in effect even if
                    // the restriction text ends with a SQL line comment.
                    Result = Result + " AND (" + TabloAdi + SahaAdi + " IN(SELECT STOK_KODU FROM STOKANA WHERE " + HT["STOKKISIT"].ToString() + "\r\n";
                    Result = Result + "))";
                }
            }
            else if (HT["CARIKISIT"] != null && Borland.Delphi.Units.System.StrComp(Borland.Delphi.Units.System.Copy(HT["CARIKISIT"].ToString(), 1, 3), "--<") != 0)
            {
                Result = Result + " AND (" + TabloAdi + SahaAdi + " IN(SELECT CARI_KOD FROM CARIANA WHERE " + HT["CARIKISIT"].ToString() + "\r\n";
                Result = Result + "))";
            }
            return Result;
        }

        /// <summary>
        /// Serializes with LosFormatter into a string that can be stored in a text column; obj must
        /// be a type LosFormatter can serialize.
        /// </summary>
        public static string SaveObjectToViewState(object obj)
        {
            System.Web.UI.LosFormatter formatter = new System.Web.UI.LosFormatter();
            System.IO.StringWriter writer = new System.IO.StringWriter();
            formatter.Serialize(writer, obj);
            string Result = writer.ToString();
            return Result;
        }

        /// <summary>
        /// Reverses SaveObjectToViewState; SepeteEkle stores its templates in this form.
        /// </summary>
        public static object RetrieveObjectFromViewState(string viewstate)
        {
            System.Web.UI.LosFormatter formatter = new System.Web.UI.LosFormatter();
            object Result = formatter.Deserialize(viewstate);
            return Result;
        }

        /// <summary>
        /// Returns the current-date expression for the configured database. VTTipi only ever
        /// returns Mssql, Oracle or AS400, so one branch always sets Result.
        /// </summary>
        public static string dbToday()
        {
            TVTTipi VtTip;
            string Result = null;
            VtTip = VTTipi();
            if (VtTip == TVTTipi.Mssql)
            {
                Result = "GETDATE()";
            }
            else if (VtTip == TVTTipi.Oracle)
            {
                Result = "SYSDATE";
            }
            else if (VtTip == TVTTipi.AS400)
            {
                Result = "CURRENT TIMESTAMP";
            }
            return Result;
        }

        /// <summary>
        /// Maps each currency's Sira, as a string, to its ISIM. It positions on the first record
        /// and reads the current one, adds it, then adds records until oku_SONRAKI returns false. A
        /// repeated Sira makes Hashtable.Add throw ArgumentException, and Hashtable does not keep
        /// reading order.
        /// </summary>
        public static System.Collections.Hashtable DovizleriAl(NetOpenX.Doviz FNetDoviz)
        {
            Hashtable Result = new Hashtable();
            FNetDoviz.kayitOku(TOkumaTipi.oku_ILK, "");
            FNetDoviz.kayitOku(TOkumaTipi.oku_ESIT, "");
            Result.Add(FNetDoviz.Sira.ToString(), FNetDoviz.ISIM);
            while (FNetDoviz.kayitOku(TOkumaTipi.oku_SONRAKI, ""))
            {
                Result.Add(FNetDoviz.Sira.ToString(), FNetDoviz.ISIM);
            }
            return Result;
        }

        /// <summary>
        /// Returns the ENETSIPSABLON templates saved by the given user, as SIRA and ADI pairs.
        /// </summary>
        public static System.Collections.ArrayList SablonlariAl(NetOpenX.NetRS RS, string Kullanici)
        {
            ArrayList Result = new ArrayList();
            RS.Ac("SELECT SIRA, ADI FROM ENETSIPSABLON WHERE KAYITYAPANKUL=" + Trnk(Kullanici));
            while (!RS.EOF)
            {
                TIsimKod Isim;
                Isim.Kod = RS.FieldByName("SIRA").AsString;
                Isim.Ad = RS.FieldByName("ADI").AsString;
                Result.Add(Isim);
                RS.SonrakiK();
            }
            RS.Kapat();
            return Result;
        }

        /// <summary>
        /// Reads the "VTTipi" setting on every call and compares it upper-cased, so "oracle" and
        /// "Oracle" both give Oracle. Any value that is not recognised falls back to Mssql.
        /// </summary>
        public static TVTTipi VTTipi()
        {
            TVTTipi Result = TVTTipi.Mssql;
            if (Borland.Delphi.Units.System.StrComp(Borland.Vcl.Units.SysUtils.UpperCase(ConfigurationSettings.AppSettings["VTTipi"]), "MSSQL") == 0)
            {
                Result = TVTTipi.Mssql;
            }
            else if (Borland.Delphi.Units.System.StrComp(Borland.Vcl.Units.SysUtils.UpperCase(ConfigurationSettings.AppSettings["VTTipi"]), "ORACLE") == 0)
            {
                Result = TVTTipi.Oracle;
            }
            else if (Borland.Delphi.Units.System.StrComp(Borland.Vcl.Units.SysUtils.UpperCase(ConfigurationSettings.AppSettings["VTTipi"]), "AS400") == 0)
            {
                Result = TVTTipi.AS400;
            }
            return Result;
        }

        /// <summary>
        /// Doubles each apostrophe so the text can sit inside a SQL string literal: O'Neil becomes
        /// O''Neil. Pos returns 0 when there is none, and the text is then returned as it is. The
        /// loop counts from 1, so it indexes the string with Cont1 - 1.
        /// </summary>
        public static string Quote([System.Runtime.InteropServices.In] string St)
        {
            int Cont1;
            string Result = "";
            if (Borland.Delphi.Units.System.Pos("'", St) == 0)
            {
                Result = St;
            }
            else
            {
                for (Cont1 = 1; Cont1 <= St.Length; Cont1++)
                {
                    if (St[Cont1 - 1] == '\'')
                    {
                        Result = Result + "'" + "'";
                    }
                    else
                    {
                        Result = Result + St[Cont1 - 1];
                    }
                }
            }
            return Result;
        }

        /// <summary>
        /// Adds the outer quotes after escaping: O'Neil becomes 'O''Neil'.
        /// </summary>
        public static string Trnk([System.Runtime.InteropServices.In] string St)
        {
            string Result = "'" + Quote(St) + "'";
            return Result;
        }

        /// <summary>
        /// Returns only the null-replacement function name, with a leading space, for the
        /// configured database; the caller appends the argument list.
        /// </summary>
        public static string NetDBNull()
        {
            TVTTipi VtTip;
            string Result = null;
            VtTip = VTTipi();
            if (VtTip == TVTTipi.Mssql)
            {
                Result = " IsNull";
            }
            else if (VtTip == TVTTipi.Oracle)
            {
                Result = " NVL";
            }
            else if (VtTip == TVTTipi.AS400)
            {
                Result = " IFNULL";
            }
            return Result;
        }

        /// <summary>
        /// Qualifies a table with its database name. On MSSQL the double dot uses the default
        /// schema, so ("DB1", "STSABIT") gives "DB1..STSABIT"; Oracle and AS400 give "DB1.STSABIT".
        /// </summary>
        public static string DBTableName(string DBName, string TableName)
        {
            TVTTipi VtTip;
            string Result = null;
            VtTip = VTTipi();
            if (VtTip == TVTTipi.Mssql)
            {
                Result = DBName + ".." + TableName;
            }
            else if (VtTip == TVTTipi.Oracle)
            {
                Result = DBName + "." + TableName;
            }
            else if (VtTip == TVTTipi.AS400)
            {
                Result = DBName + "." + TableName;
            }
            return Result;
        }

        /// <summary>
        /// Loads every PRGENETPRM row into a Hashtable of ANAHTAR to DEGER strings, using its own
        /// record set. A repeated ANAHTAR makes Add throw.
        /// </summary>
        public static System.Collections.Hashtable DalraRoParamsAl(NetOpenX.Kernel Krnl, NetOpenX.Sirket Srkt)
        {
            Hashtable Result = new Hashtable();
            NetOpenX.NetRS RS = Krnl.yeniNetRS(Srkt);
            RS.Ac("SELECT ANAHTAR, DEGER FROM PRGENETPRM");
            RS.IlkK();
            while (!RS.EOF)
            {
                Result.Add(RS.FieldByName("ANAHTAR").AsString, RS.FieldByName("DEGER").AsString);
                RS.SonrakiK();
            }
            RS.Kapat();
            return Result;
        }

        /// <summary>
        /// Conditions are shown unless the KOSUL_GOSTERME company parameter exists.
        /// </summary>
        public static bool DalraRoteKosulGoster(NetOpenX.Sirket Srkt)
        {
            bool Result = !Srkt.OzelParametreVarmi("DALRARO", "KOSUL_GOSTERME");
            return Result;
        }

        /// <summary>
        /// When true, KosullariAl narrows its query to the account's own condition code.
        /// </summary>
        public static bool SadeceCariKosulunuGetir(NetOpenX.Sirket Srkt)
        {
            bool Result = Srkt.OzelParametreVarmi("DALRARO", "SADECE_CARI_KOSUL");
            return Result;
        }

        /// <summary>
        /// Returns the account's default condition code from CASABIT, or "" when the account is not
        /// found.
        /// </summary>
        public static string CariDefaultKosul(NetOpenX.NetRS RS, string CariKodu)
        {
            string Result = "";
            RS.Ac("SELECT KOSULKODU FROM CASABIT WHERE CARI_KOD=" + Trnk(CariKodu));
            if (!RS.EOF)
            {
                Result = RS.FieldByName("KOSULKODU").AsString;
            }
            RS.Kapat();
            return Result;
        }

        /// <summary>
        /// Returns the account name from CASABIT, or "" when the account is not found.
        /// </summary>
        public static string CariIsimGetir(NetOpenX.NetRS RS, string CariKodu)
        {
            string Result = "";
            RS.Ac("SELECT CARI_ISIM FROM CASABIT WHERE CARI_KOD=" + Trnk(CariKodu));
            if (!RS.EOF)
            {
                Result = RS.FieldByName("CARI_ISIM").AsString;
            }
            RS.Kapat();
            return Result;
        }

        /// <summary>
        /// Fetches message number DilNum of module DALRARO_MODULNO from the company.
        /// </summary>
        public static string DildenGetir(NetOpenX.Sirket Srkt, int DilNum)
        {
            string Result = Srkt.MesajGetir(DALRARO_MODULNO, DilNum);
            return Result;
        }

        /// <summary>
        /// Turns a month number into a sortable label: "3" becomes "03-Mart" and "12" becomes
        /// "12-Aralık". The zero padding makes string keys sort in month order, "03" before "10". A
        /// value that is empty, non-numeric or outside 1 to 12 throws.
        /// </summary>
        internal static string FormatMonthKey(string Key)
        {
            string Result;
            if ((Key ?? "").Length == 1)
            {
                Result = "0" + Key;
            }
            else
            {
                Result = Key;
            }
            Result = Result + "-" + AYLAR[System.Convert.ToInt16(Key) - 1];
            return Result;
        }

        /// <summary>
        /// Runs SQL and returns KeyField to ValueField pairs, as strings, in a SortedList. When
        /// AyMi is set, keys pass through FormatMonthKey. The title is added last under
        /// GRAFIK_BASLIK_DEGER. A repeated key, including a data key equal to that constant, makes
        /// Add throw.
        /// </summary>
        public static System.Collections.SortedList GrafikDegerDoldur(NetOpenX.NetRS rsReport, string SQL, string KeyField, string ValueField, string Baslik, bool AyMi = false)
        {
            rsReport.Ac(SQL);
            SortedList Result = new SortedList();
            while (!rsReport.EOF)
            {
                if (AyMi)
                {
                    Result.Add(FormatMonthKey(rsReport.FieldByName(KeyField).AsString), rsReport.FieldByName(ValueField).AsString);
                }
                else
                {
                    Result.Add(rsReport.FieldByName(KeyField).AsString, rsReport.FieldByName(ValueField).AsString);
                }
                rsReport.SonrakiK();
            }
            rsReport.Kapat();
            Result.Add(GRAFIK_BASLIK_DEGER, Baslik);
            return Result;
        }

        /// <summary>
        /// MSSQL's MONTH gives an unpadded number such as 3, while TO_CHAR with 'MM' gives 03.
        /// FormatMonthKey handles both forms.
        /// </summary>
        public static string Month(string SahaAdi)
        {
            string Result;
            if (VTTipi() == TVTTipi.Mssql)
            {
                Result = "MONTH(" + SahaAdi + ")";
            }
            else
            {
                Result = "TO_CHAR(" + SahaAdi + ", " + Trnk("MM") + ")";
            }
            return Result;
        }

        /// <summary>
        /// Returns the BILGI text for the stock code, or "" when there is none.
        /// </summary>
        public static string StokBilgiAl(NetOpenX.NetRS RS, string StokKodu)
        {
            RS.Ac("SELECT BILGI FROM TBLSTOKBIL WHERE STOK_KODU=" + Trnk(StokKodu));
            string Result = "";
            if (!RS.EOF)
            {
                Result = RS.FieldByName("BILGI").AsString;
            }
            RS.Kapat();
            return Result;
        }

        /// <summary>
        /// Returns the sale currency type of the stock item, or 0 when the item is not found.
        /// </summary>
        public static int StokFiatBirimiAl(NetOpenX.NetRS RS, string StokKodu)
        {
            RS.Ac("SELECT SAT_DOV_TIP FROM STSABIT WHERE STOK_KODU=" + Trnk(StokKodu));
            int Result = 0;
            if (!RS.EOF)
            {
                Result = RS.FieldByName("SAT_DOV_TIP").AsInteger;
            }
            RS.Kapat();
            return Result;
        }

        /// <summary>
        /// Returns the description for the YAPKOD code, or "" when there is none.
        /// </summary>
        public static string YapAciklamaAl(NetOpenX.NetRS RS, string YapKod)
        {
            string Result = "";
            RS.Ac("SELECT YAPACIK FROM ESNYAPMAS WHERE YAPKOD=" + Trnk(YapKod));
            if (!RS.EOF)
            {
                Result = RS.FieldByName("YAPACIK").AsString;
            }
            RS.Kapat();
            return Result;
        }

        /// <summary>
        /// When OLCU_BR4 has a value, it is the only entry added, with Kod "4". Otherwise each
        /// non-empty OLCU_BR1 to OLCU_BR5 is added with its number as Kod. Example: BR4 empty, BR1
        /// "ADET", BR2 empty, BR3 "KOLI" give ("1","ADET") and ("3","KOLI").
        /// </summary>
        internal static void AddUnitBrValues(ref NetQueryState State)
        {
            if (Borland.Delphi.Units.System.StrComp(State.RS.FieldByName("OLCU_BR4").AsString, "") != 0)
            {
                State.NetYapi.Ad = State.RS.FieldByName("OLCU_BR4").AsString;
                State.NetYapi.Kod = "4";
                State.Result.Add(State.NetYapi);
            }
            else
            {
                for (short i = 1; i <= 5; i++)
                {
                    if (Borland.Delphi.Units.System.StrComp(State.RS.FieldByName("OLCU_BR" + i.ToString()).AsString, "") != 0)
                    {
                        State.NetYapi.Ad = State.RS.FieldByName("OLCU_BR" + i.ToString()).AsString;
                        State.NetYapi.Kod = i.ToString();
                        State.Result.Add(State.NetYapi);
                    }
                }
            }
        }

        /// <summary>
        /// OLCU_BR4 and OLCU_BR5 come from STBIRIM rows referred to by STSABITEK.I_YEDEK1 and
        /// L_YEDEK1. The join needs a STSABITEK row, so a stock item without one gives an empty
        /// list. With sira -1 the list holds the entries built by AddUnitBrValues; otherwise it
        /// holds one plain string, the unit in column OLCU_BR&lt;sira&gt;.
        /// </summary>
        public static System.Collections.ArrayList OlcuBrAl(NetOpenX.NetRS RS, string StokKodu, short sira = -1)
        {
            NetQueryState State = default(NetQueryState);
            State.RS = RS;
            State.Result = new ArrayList();
            State.RS.Ac("SELECT OLCU_BR1,OLCU_BR2,OLCU_BR3,  CASE WHEN STSABITEK.I_YEDEK1 IS NOT NULL THEN (SELECT OLCUBIRIMI FROM STBIRIM WHERE STBIRIM.KOD = STSABITEK.STOK_KODU AND STBIRIM.INCKEYNO=STSABITEK.I_YEDEK1) END OLCU_BR4," +
              "  CASE WHEN STSABITEK.L_YEDEK1 IS NOT NULL THEN (SELECT OLCUBIRIMI FROM STBIRIM WHERE STBIRIM.KOD = STSABITEK.STOK_KODU AND STBIRIM.INCKEYNO=STSABITEK.L_YEDEK1) END OLCU_BR5 FROM STSABIT, " +
              " STSABITEK WHERE STSABIT.STOK_KODU = STSABITEK.STOK_KODU " +
              "\tAND STSABIT.STOK_KODU=" + Trnk(StokKodu));
            if (!State.RS.EOF)
            {
                if (sira == -1)
                {
                    AddUnitBrValues(ref State);
                }
                else
                {
                    State.Result.Add(State.RS.FieldByName("OLCU_BR" + System.Convert.ToString(sira)).AsString);
                }
            }
            State.RS.Kapat();
            return State.Result;
        }

        /// <summary>
        /// Maps a stock search column to its lookup table, for example "KOD_3" to "STOKKOD3". Any
        /// other column gives "".
        /// </summary>
        public static string StAramaTabloDegeriAl(string KriterKolon)
        {
            string Result = "";
            if (Borland.Delphi.Units.System.StrComp(KriterKolon, "GRUP_KODU") == 0)
            {
                Result = "STGRUP";
            }
            else if (Borland.Delphi.Units.System.StrComp(KriterKolon, "KOD_1") == 0)
            {
                Result = "STOKKOD1";
            }
            else if (Borland.Delphi.Units.System.StrComp(KriterKolon, "KOD_2") == 0)
            {
                Result = "STOKKOD2";
            }
            else if (Borland.Delphi.Units.System.StrComp(KriterKolon, "KOD_3") == 0)
            {
                Result = "STOKKOD3";
            }
            else if (Borland.Delphi.Units.System.StrComp(KriterKolon, "KOD_4") == 0)
            {
                Result = "STOKKOD4";
            }
            else if (Borland.Delphi.Units.System.StrComp(KriterKolon, "KOD_5") == 0)
            {
                Result = "STOKKOD5";
            }
            return Result;
        }

        /// <summary>
        /// Returns STOK_ADI for the stock code, or "" when the item is not found.
        /// </summary>
        public static string StokAdiAl(NetOpenX.NetRS RS, string StokKodu)
        {
            string Result = "";
            RS.Ac("SELECT STOK_ADI FROM STSABIT WHERE STOK_KODU=" + Trnk(StokKodu));
            RS.IlkK();
            if (!RS.EOF)
            {
                Result = RS.FieldByName("STOK_ADI").AsString;
            }
            RS.Kapat();
            return Result;
        }

        /// <summary>
        /// Returns the group names from the lookup table chosen by StAramaTabloDegeriAl. "(Hepsi)"
        /// is put first only when at least one row exists, so an empty table gives an empty list.
        /// </summary>
        public static System.Collections.ArrayList StAramaDegerleriAl(NetOpenX.Kernel Krnl, NetOpenX.Sirket Srkt, string KriterKolon)
        {
            ArrayList Result = new ArrayList();
            NetOpenX.NetRS RS = Krnl.yeniNetRS(Srkt);
            RS.Ac("SELECT GRUP_KOD, GRUP_ISIM FROM " + StAramaTabloDegeriAl(KriterKolon));
            RS.IlkK();
            if (!RS.EOF)
            {
                Result.Add("(Hepsi)");
            }
            while (!RS.EOF)
            {
                Result.Add(RS.FieldByName("GRUP_ISIM").AsString);
                RS.SonrakiK();
            }
            RS.Kapat();
            return Result;
        }

        public static bool BetekMi(NetOpenX.Sirket Srkt)
        {
            bool Result = Srkt.OzelParametreVarmi("DALRARO", "BETEK");
            return Result;
        }

        /// <summary>
        /// True only when SID equals the value stored for UserName. A user missing from the table
        /// makes ToString throw, and that error, or any other, is rethrown as an Exception whose
        /// message includes the SID.
        /// </summary>
        public static bool FormKontrol(Hashtable Users, string SID, string UserName)
        {
            bool Result = false;
            try
            {
                if (Borland.Delphi.Units.System.StrComp(SID, Users[UserName].ToString()) == 0)
                {
                    Result = true;
                }
            }
            catch (System.Exception Hata)
            {
                throw new System.Exception("Session Uyumsuzluğu <br>Session ID : " + SID + "<br>" + Hata.Message);
            }
            return Result;
        }

        public static bool PortalVarMi(NetOpenX.Kernel Krnl)
        {
            // Reports whether extra module 61 is present on the kernel.
            bool Result = Krnl.get_EkModulVar(61);
            return Result;
        }

        /// <summary>
        /// Returns false only when the restricted query finds no row. Type 0 checks CARIANA,
        /// limited to the user's own account unless the user is internal. Type 1 checks KULLANP by
        /// user name. Any other type returns true without a query. Example: external user C1 with
        /// KisitSQL "X=1" runs SELECT * FROM CARIANA WHERE CARI_KOD='C1' AND X=1.
        /// </summary>
        public static bool HakKontrol(TNetWebStructure NetWebStruc, NetOpenX.NetRS RS, short KisitTipi, string KisitSQL)
        {
            string KisitParam = null;
            bool Result = true;
            // A restriction starting with "--<" counts as no restriction, the same marker
            // KulKisitCumle skips.
            if (Borland.Delphi.Units.System.StrComp(Borland.Delphi.Units.System.Copy(KisitSQL, 1, 3), "--<") == 0)
            {
                KisitSQL = "";
            }
            string TabloAdi;
            switch (KisitTipi)
            {
                case 0:
                    TabloAdi = "CARIANA";
                    if (!NetWebStruc.IcKullaniciMi())
                    {
                        KisitParam = " CARI_KOD=" + Trnk(NetWebStruc.CariKodu);
                    }
                    break;
                case 1:
                    TabloAdi = "KULLANP";
                    KisitParam = " KULLANICI_ISIM=" + Trnk(NetWebStruc.KullaniciAdi);
                    break;
                default:
                    return Result;
            }
            string Sql = "SELECT * FROM " + TabloAdi;
            // The account or user condition comes first when present, and KisitSQL is then joined
            // with AND; otherwise KisitSQL alone forms the WHERE clause.
            if (Borland.Delphi.Units.System.StrComp(KisitParam, "") != 0)
            {
                Sql = Sql + " WHERE " + KisitParam;
                if (Borland.Delphi.Units.System.StrComp(KisitSQL, "") != 0)
                {
                    Sql = Sql + " AND " + KisitSQL;
                }
            }
            else if (Borland.Delphi.Units.System.StrComp(KisitSQL, "") != 0)
            {
                Sql = Sql + " WHERE " + KisitSQL;
            }
            RS.Ac(Sql);
            if (RS.EOF)
            {
                Result = false;
            }
            RS.Kapat();
            return Result;
        }
    }
}

#pragma warning restore 1591, 0219, 0162
