// Stand-in for NetOpenX, the ERP's API, which is a host program and is not rebuilt here. A company
// (Sirket) is one SQLite database file, run through Mono.Data.Sqlite; what the host itself would answer
// (flags, special parameters, decimals, messages, passwords, currencies) is state its caller fills in.
// The price engine only records what it was asked; the licence check always refuses.
using System;
using System.Collections.Generic;
using System.Linq;
using Mono.Data.Sqlite;

namespace NetOpenX
{
    public enum TVTTipi { vtMSSQL, vtORACLE, vtDB2, Mssql = vtMSSQL, Oracle = vtORACLE, AS400 = vtDB2 }

    public enum TNDSTip { nds_FIYAT, nds_MIKTAR, Miktar = nds_MIKTAR }

    public enum TOkumaTipi { oku_ILK, oku_ESIT, oku_SONRAKI }

    public enum TFaturaTip { ftSSip }

    public enum TNXLoginResult
    {
        lrBasarili, lrVeritabaniHatasi, lrGecersizKullanici, lrGecersizSifre, lrHesapGecersiz, lrHesapBloklu,
        lrBlocking, lrSifreDegismeli, lrBosSifre, lrDegisimBloklu, lrKartGirisi, lrKartGirisiZorunlu
    }

    public class Kernel
    {
        public Sirket yeniSirket(string veritabaniDosyasi) { return new Sirket(veritabaniDosyasi); }
        public NetRS yeniNetRS(Sirket srkt) { return new NetRS(srkt); }
        public SirketParametreler yeniParametre(Sirket srkt) { return srkt.Parametreler; }
        public Fatura yeniFatura(Sirket srkt, TFaturaTip tip) { return new Fatura(srkt); }
        public Doviz yeniDoviz(Sirket srkt) { return new Doviz(srkt); }
        public NetsisCOMLibrary.ICore yeniNetsisCore(Sirket srkt) { return new NetsisCOMLibrary.NetsisCore(); }

        /// <summary>The host's own encoding is not rebuilt: the text comes back as it was given.</summary>
        public string NOXIKS(string s, bool b) { return s; }

        /// <summary>Licence check of an add-on module: always refused.</summary>
        public bool get_EkModulVar(int modul) { return false; }
    }

    public class Sirket
    {
        public readonly SirketParametreler Parametreler = new SirketParametreler();
        public readonly FatParametre FatParametreleri = new FatParametre();
        public readonly HashSet<(string Modul, string Parametre)> OzelParametreler = new HashSet<(string, string)>();
        public readonly Dictionary<TNDSTip, int> Ondaliklar = new Dictionary<TNDSTip, int>();
        public readonly Dictionary<(int Modul, int Numara), string> Mesajlar = new Dictionary<(int, int), string>();
        public readonly Dictionary<string, string> Sifreler = new Dictionary<string, string>();
        /// <summary>What sign-in answers for a user whose password is right, when not plain success.</summary>
        public readonly Dictionary<string, TNXLoginResult> HesapDurumlari = new Dictionary<string, TNXLoginResult>();
        public readonly SortedDictionary<int, string> Dovizler = new SortedDictionary<int, string>();
        readonly string connectionString;

        /// <summary>
        /// GETDATE is registered once for every connection the process opens, so SQL written for
        /// SQL Server runs; it gives local time as text, not SQL Server's datetime value.
        /// </summary>
        static Sirket() { SqliteFunction.RegisterFunction(typeof(GetDateFunction)); }

        public Sirket(string veritabaniDosyasi)
        {
            connectionString = "Data Source=" + veritabaniDosyasi;
        }

        internal SqliteConnection Baglan()
        {
            var connection = new SqliteConnection(connectionString);
            connection.Open();
            return connection;
        }

        public bool OzelParametreVarmi(string modul, string parametre)
        {
            return OzelParametreler.Contains((modul, parametre));
        }

        public int getirNDS(int kullaniciNo, int a, int b, TNDSTip tip)
        {
            int ondalik;
            return Ondaliklar.TryGetValue(tip, out ondalik) ? ondalik : 0;
        }

        public string MesajGetir(int modul, int numara)
        {
            string mesaj;
            return Mesajlar.TryGetValue((modul, numara), out mesaj) ? mesaj : "";
        }

        public TNXLoginResult KullaniciKontrol(string kullanici, string sifre)
        {
            string dogru;
            if (!Sifreler.TryGetValue(kullanici ?? "", out dogru)) return TNXLoginResult.lrGecersizKullanici;
            if (dogru != sifre) return TNXLoginResult.lrGecersizSifre;
            TNXLoginResult durum;
            return HesapDurumlari.TryGetValue(kullanici, out durum) ? durum : TNXLoginResult.lrBasarili;
        }

        [SqliteFunction(Name = "GETDATE", Arguments = 0, FuncType = FunctionType.Scalar)]
        class GetDateFunction : SqliteFunction
        {
            public override object Invoke(object[] args) { return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"); }
        }
    }

    public class SirketParametreler
    {
        public bool Plasiyer { get; set; }
        public bool Referans { get; set; }
        public bool LOKALDEPO { get; set; }
        public bool OzelFiyatSistemi { get; set; }
    }

    public class FatParametre
    {
        public bool OzelKod1 { get; set; }
        public bool OzelKod2 { get; set; }
        public bool SatisEkSorgu { get; set; }
    }

    public class NetRS
    {
        readonly Sirket sirket;
        List<Dictionary<string, object>> satirlar = new List<Dictionary<string, object>>();
        int konum;

        internal NetRS(Sirket srkt) { sirket = srkt; }

        /// <summary>Runs the SQL on the company's database as it is given and stands on the first row.</summary>
        public void Ac(string sql)
        {
            satirlar = new List<Dictionary<string, object>>();
            using (var connection = sirket.Baglan())
            using (var command = new SqliteCommand(sql, connection))
            using (var reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    var satir = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                    for (int i = 0; i < reader.FieldCount; i++) satir[reader.GetName(i)] = reader.GetValue(i);
                    satirlar.Add(satir);
                }
            }
            konum = 0;
        }

        public bool EOF { get { return konum >= satirlar.Count; } }
        public void IlkK() { konum = 0; }
        public void SonrakiK() { konum++; }
        public void Kapat() { satirlar.Clear(); konum = 0; }

        public NetField FieldByName(string name)
        {
            if (EOF) throw new InvalidOperationException("No current record.");
            object value;
            if (!satirlar[konum].TryGetValue(name, out value)) throw new ArgumentException("Field not found: " + name);
            return new NetField(value);
        }
    }

    public class NetField
    {
        readonly object value;
        internal NetField(object value) { this.value = value; }
        public string AsString { get { return value == null || value is DBNull ? "" : Convert.ToString(value); } }
        public int AsInteger { get { return value == null || value is DBNull ? 0 : Convert.ToInt32(value); } }
    }

    public class FatUst
    {
        public string CariKod { get; set; }
        public string KOSULKODU { get; set; }
        public string KOD1 { get; set; }
        public string KOD2 { get; set; }
        public string CARI_KOD2 { get; set; }
        public string Aciklama { get; set; }
    }

    public class FatKalem
    {
        public string StokKodu { get; set; }
        public int DEPO_KODU { get; set; }
        public string Plasiyer_Kodu { get; set; }
        public string ReferansKodu { get; set; }
        public string STra_CARI_KOD { get; set; }
        public string Ekalan { get; set; }
        public string YapKod { get; set; }
        public string Ekalan1 { get; set; }
        public string Stra_KosulK { get; set; }
    }

    public class Fatura
    {
        readonly Sirket sirket;
        readonly FatUst ust = new FatUst();
        readonly List<FatKalem> kalemler = new List<FatKalem>();
        /// <summary>What the price engine was asked, in order: the calculation, the line, the header's KOSULKODU.</summary>
        public readonly List<string> Hesaplamalar = new List<string>();

        internal Fatura(Sirket srkt) { sirket = srkt; }

        public FatUst Ust() { return ust; }
        public int KalemAdedi { get { return kalemler.Count; } }
        public FatKalem get_Kalem(int i) { return kalemler[i]; }
        public FatParametre Parametreler() { return sirket.FatParametreleri; }

        public FatKalem KalemEkle()
        {
            var kalem = new FatKalem();
            kalemler.Add(kalem);
            return kalem;
        }

        public void KosulKalemHesapla(int i) { Hesaplamalar.Add("KosulKalemHesapla " + i + " " + ust.KOSULKODU); }
        public void FiyatKalemHesapla(int i) { Hesaplamalar.Add("FiyatKalemHesapla " + i + " " + ust.KOSULKODU); }
        public void HesaplamalariYap() { Hesaplamalar.Add("HesaplamalariYap " + ust.KOSULKODU); }
    }

    public class Doviz
    {
        readonly List<KeyValuePair<int, string>> dovizler;
        int konum = -1;

        internal Doviz(Sirket srkt) { dovizler = srkt.Dovizler.ToList(); }

        public bool kayitOku(TOkumaTipi tip, string anahtar)
        {
            if (tip == TOkumaTipi.oku_ILK) konum = 0;
            else if (tip == TOkumaTipi.oku_SONRAKI) konum++;
            else if (!string.IsNullOrEmpty(anahtar))
            {
                int bulunan = dovizler.FindIndex(d => d.Key.ToString() == anahtar);
                konum = bulunan >= 0 ? bulunan : dovizler.Count;
            }
            return konum >= 0 && konum < dovizler.Count;
        }

        public int Sira { get { return dovizler[konum].Key; } }
        public string ISIM { get { return dovizler[konum].Value; } }
    }
}

namespace NetsisCOMLibrary
{
    /// <summary>Stand-in for the ERP's core COM object: nothing in this library calls its members.</summary>
    public interface ICore { }

    public class NetsisCore : ICore { }
}
