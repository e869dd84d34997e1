/*
 * Checks a web login against the KULLANP user table and the company's user check, then keeps the
 * user's details for later page code. Kontrol cleans the typed name and splits it with Parcala
 * into a user name and an optional account code after '@'. It then looks the user up for the
 * configured branch, compares the stored account code, and maps the result code of
 * Srkt.KullaniciKontrol to a message. IcKullaniciMi, CariIsimGoster and AdminKontrol read the
 * fields Kontrol fills, so they only give meaningful answers after it has run.
 */
using System;
using System.Configuration;
using System.Runtime.InteropServices;
using Borland.Vcl.Units;
using NetOpenX;
using DelphiSystem = Borland.Delphi.Units.System;

namespace PrireVo {
        #region Classes
        /// <summary>
        /// Holds one login's state. Apart from FCariIsimGosterilsin, FTutarOndalik and
        /// FMiktarOndalik, which have setters, every field is written only by Kontrol.
        /// </summary>
        public class TNetWebStructure {
            // Field declarations
            internal string FKullaniciAdi;
            /// <summary>
            /// Account code typed after '@'. It is set to "" when there is no '@', and it stays
            /// null if parsing never succeeded; both mark an internal user.
            /// </summary>
            internal string FCariKodu;
            internal string FAdiSoyadi;
            /// <summary>
            /// Copied from column YEDEK2. AdminKontrol treats only the exact value "E" as admin.
            /// </summary>
            internal string FAdminMi;
            internal int FKullaniciNo;
            internal string FEnSonGirisTar;
            internal string FHataMesaj;
            /// <summary>
            /// Reset to "0" right after the user query runs, and set to "1" only for result code 7.
            /// </summary>
            internal string FSifreDegistirmeli;
            /// <summary>
            /// Name and password as typed, kept before FKullaniciAdi is replaced by its transformed
            /// form; this name is what Srkt.KullaniciKontrol receives.
            /// </summary>
            internal string FDuzKullaniciAdi;
            internal string FDuzSifre;
            internal short FTutarOndalik;
            internal short FMiktarOndalik;
            internal string FCariIsim;
            internal bool FCariIsimGosterilsin;

            // Public methods
            public bool Kontrol(NetOpenX.Kernel Krnl, NetOpenX.Sirket Srkt, String NetKullanici, String NetSifre) {
                // Returns true only for result code 0. Code 7 returns false but still loads the
                // user details. Every failure, including any exception from the lookup, leaves its
                // reason in FHataMesaj instead of throwing.
                bool Result=false;
                NetRS RS;
                TNXLoginResult Res;
                String KayitliCariKodu = "";
                // Strips every single quote and angle bracket from the typed name before parsing;
                // the password is not altered.
                NetKullanici = SysUtils.StringReplace(NetKullanici,"'","",Borland.Vcl.TReplaceFlags.rfReplaceAll);
                NetKullanici = SysUtils.StringReplace(NetKullanici,"<","",Borland.Vcl.TReplaceFlags.rfReplaceAll);
                NetKullanici = SysUtils.StringReplace(NetKullanici,">","",Borland.Vcl.TReplaceFlags.rfReplaceAll);
                // False means the name was empty or had nothing before '@', which is reported at
                // the end as a format error.
                if( Parcala(NetKullanici, ref FKullaniciAdi, ref FCariKodu) ) {
                    try {
                        FDuzKullaniciAdi = FKullaniciAdi;
                        FDuzSifre = NetSifre;
                        // From here KullaniciAdi returns this transformed value, not the typed
                        // name, and KULLANICI_ISIM is matched against it.
                        FKullaniciAdi = Krnl.NOXIKS( PrireVo.Units.PrireVo.NOXPWD+FKullaniciAdi, true);
                        RS = Krnl.yeniNetRS(Srkt);
                        String Sql = "SELECT * FROM KULLANP WHERE SUBE_KODU="+ConfigurationSettings.AppSettings["SubeKodu"]+" AND KULLANICI_ISIM="+PrireVo.Units.PrireVo.Trnk(FKullaniciAdi);
                        RS.Ac( Sql);
                        Result = false;
                        FSifreDegistirmeli = "0";
                        if( !RS.EOF) {
                            // ISIM_SOYAD is split like a login, so a stored "name@code" yields the
                            // full name and the account code the user is bound to. If it has no
                            // '@' the stored code is "", and if it is empty both refs keep their
                            // values.
                            Parcala(RS.FieldByName("ISIM_SOYAD").AsString, ref FAdiSoyadi, ref KayitliCariKodu);
                            // Null counts as empty on both sides. An internal login passes only
                            // when the stored code is empty too, and an account login must match
                            // the stored code exactly, case included.
                            if( (FCariKodu ?? "").Equals(KayitliCariKodu ?? "") ) {
                                Res=  Srkt.KullaniciKontrol(FDuzKullaniciAdi, FDuzSifre);
                                // The enum is compared as its numeric code. Values outside 0 to 11
                                // fall to default, leaving Result false and FHataMesaj untouched.
                                switch( Convert.ToInt16(Res)) {
                                    case 0:
                                        Result = true;
                                        break;
                                    case 1:
                                        FHataMesaj = "Veritabanı ile ilgili bir sorun oluştu.";
                                        break;
                                    case 2:
                                        FHataMesaj = "Geçersiz Kullanıcı";
                                        break;
                                    case 3:
                                        FHataMesaj = "Geçersiz Şifre";
                                        break;
                                    case 4:
                                        FHataMesaj = "Hesap geçersiz durumda.";
                                        break;
                                    case 5:
                                        FHataMesaj = "Hesap bloklanmış durumda.";
                                        break;
                                    case 6:
                                        FHataMesaj = "Blocking";
                                        break;
                                    case 7:
                                        FHataMesaj = "Şifre Değişikliği yapmanız gerekiyor.";
                                        // The only non-zero code that lets the detail loading
                                        // below run.
                                        FSifreDegistirmeli = "1";
                                        break;
                                    case 8:
                                        FHataMesaj = "Null Password.";
                                        break;
                                    case 9:
                                        FHataMesaj = "Blocked of Change.";
                                        break;
                                    case 10:
                                        FHataMesaj = "Kullanıcı kart girişi zorunlu olduğundan DalraRo.NET uygulamasına giriş yapılamayacak.";
                                        break;
                                    case 11:
                                        FHataMesaj = "Kullanıcı kart girişi zorunlu olduğundan DalraRo.NET uygulamasına giriş yapılamayacak.";
                                        break;
                                    default:
                                        break;
                                }
                                // Reads from the same KULLANP row. NDSDegerleriAl fills both
                                // decimal counts by reference, and CariIsimGetir gets the open
                                // record set and the typed account code.
                                if( Result || FSifreDegistirmeli.Equals("1") ) {
                                    FKullaniciNo = RS.FieldByName("KULLANICI_NO").AsInteger;
                                    FAdminMi = RS.FieldByName("YEDEK2").AsString;
                                    FEnSonGirisTar = RS.FieldByName("ENSON_LOGINSAAT").AsString;
                                    PrireVo.Units.PrireVo.NDSDegerleriAl(Srkt, FKullaniciNo, ref FTutarOndalik, ref FMiktarOndalik);
                                    FCariIsim = PrireVo.Units.PrireVo.CariIsimGetir(RS, FCariKodu);
                                }
                            }
                            else {
                                FHataMesaj = "Hatalı kullanıcı adı.";
                                Result = false;
                            }
                        }
                        else {
                            FHataMesaj = "Hatalı kullanıcı adı veya şifre.";
                            Result = false;
                        }
                    }
                    catch ( Exception Hata) {
                        FHataMesaj = Hata.Message;
                        Result = false;
                    }
                }
                else {
                    FHataMesaj = "Hatalı kullanıcı adı formatı.";
                    Result = false;
                }
                return Result;
            }

            public bool Parcala(String Kullanici, ref String IlkBolum, ref String IkinciBolum) {
                bool Result;
                int P;

                Result=false;
                P = DelphiSystem.Pos("@", Kullanici);
                if( P != 0) {
                    IlkBolum = Kullanici.Substring(0, P-1);
                    IkinciBolum = Kullanici.Substring(P, Kullanici.Length -P);
                    if( !IlkBolum.Equals("") ) {
                        Result = true;
                    }
                }
                else {
                    if( !(Kullanici ?? "").Equals("") ) {
                        IlkBolum = Kullanici;
                        IkinciBolum = "";
                        Result = true;
                    }
                }
                return Result;
            }

            /// <summary>
            /// True when no account code was given, or before Kontrol has parsed a login, since
            /// null counts as empty.
            /// </summary>
            public bool IcKullaniciMi() {
                bool Result;
                Result = (FCariKodu ?? "").Equals("");
                return Result;
            }

            /// <summary>
            /// True only for an account user whose CariIsimGosterilsin flag is set.
            /// </summary>
            public bool CariIsimGoster() {
                bool Result;
                if(  IcKullaniciMi() || !CariIsimGosterilsin ) {
                    Result = false;
                }
                else {
                    Result = true;
                }
                return Result;
            }

            /// <summary>
            /// For a non-admin account user, disables the box and fills it with their own account
            /// code. A null admin flag counts as non-admin; internal users are left untouched.
            /// </summary>
            public  void AdminKontrol( ref System.Web.UI.WebControls.TextBox Ctrl) {
                if( !"E".Equals(FAdminMi) && !IcKullaniciMi() ) {
                    Ctrl.Enabled = false;
                    Ctrl.Text = FCariKodu;
                }
            }

            // Properties
            [System.ComponentModel.Browsable(false)]
            public String KullaniciAdi { get { return FKullaniciAdi; } }

            [System.ComponentModel.Browsable(false)]
            public String AdiSoyadi { get { return FAdiSoyadi; } }

            [System.ComponentModel.Browsable(false)]
            public String CariKodu { get { return FCariKodu; } }

            [System.ComponentModel.Browsable(false)]
            public String CariIsim { get { return FCariIsim; } }

            [System.ComponentModel.Browsable(false)]
            public bool CariIsimGosterilsin { get { return FCariIsimGosterilsin; } set { FCariIsimGosterilsin = value; } }

            [System.ComponentModel.Browsable(false)]
            public int KullaniciNo { get { return FKullaniciNo;    } }

            [System.ComponentModel.Browsable(false)]
            public String AdminMi { get { return FAdminMi;    } }

            [System.ComponentModel.Browsable(false)]
            public String EnSonGirisTar { get { return FEnSonGirisTar; } }
            [System.ComponentModel.Browsable(false)]
            public String HataMesaj { get { return FHataMesaj;    } }

            [System.ComponentModel.Browsable(false)]
            public String DuzKullaniciAdi { get { return FDuzKullaniciAdi; } }

            [System.ComponentModel.Browsable(false)]
            public String DuzSifre { get { return FDuzSifre;    } }

            /// <summary>
            /// "1" or "0" as set by Kontrol; null until Kontrol reaches the user query.
            /// </summary>
            [System.ComponentModel.Browsable(false)]
            public String SifreDegistirmeli { get { return FSifreDegistirmeli;    } }

            [System.ComponentModel.Browsable(false)]
            public short TutarOndalik { get { return FTutarOndalik;    } set { FTutarOndalik = value;    } }

            [System.ComponentModel.Browsable(false)]
            public short MiktarOndalik { get { return FMiktarOndalik;    } set { FMiktarOndalik = value;    } }
    } // TNetWebStructure(class)
    /// <summary>
    /// Pairs a key with a series of values. LayoutKind.Auto lets the runtime order the fields.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    public struct TMultipleBarGraph {
        public string Key;
        public double[] Values;
    }
    #endregion
}
