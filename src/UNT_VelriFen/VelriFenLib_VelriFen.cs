/*
 * Provides a lookup button for web forms that opens a modal grid page and writes the chosen record
 * back into a form field. TVelriFenCol describes one column, and TNetCollection holds them in
 * order. On each load, TVelriFen builds a SELECT from the visible columns and SQL_From, adding an
 * optional session-based stock or account restriction and a row limit suited to the database type.
 * It packs that query with caption, key field and columns into a Hashtable, serializes it, and
 * embeds it in the onClick script that opens NetRehberGrid.aspx.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Borland.Vcl.Units;
using NetOpenX;
using DelphiSystem = Borland.Delphi.Units.System;

namespace UNT_VelriFen {
        #region Classes
        /// <summary>
        /// One result column: FieldName enters the select list when Visible is true, and the whole
        /// column travels to the dialog inside the serialized collection.
        /// </summary>
        [Serializable]
        [System.Web.UI.ToolboxData("<{0}:TVelriFenCol runat=server></{0}:TVelriFenCol>")]
        public class TVelriFenCol {
            // Field declarations
            string FFieldName;
            string FCaption;
            System.Data.DbType FFieldType;
            NetOpenX.TNDSTip FDecimal;
            bool FVisible;

            // Constructor
            public TVelriFenCol() {
                // Sets the same defaults the DefaultValue attributes declare.
                FieldName = "";
                Caption = "";
                FieldType = System.Data.DbType.String;
                Decimal = NetOpenX.TNDSTip.Miktar;
                Visible = true;
            }

            // Properties
            [System.ComponentModel.Bindable(true)]
            [System.ComponentModel.DefaultValue("")]
            [System.ComponentModel.Browsable(true)]
            public string FieldName { get { return FFieldName; } set { FFieldName = value; } }

            [System.ComponentModel.Bindable(true)]
            [System.ComponentModel.DefaultValue("")]
            [System.ComponentModel.Browsable(true)]
            public string Caption { get { return FCaption; } set { FCaption = value; } }

            [System.ComponentModel.Bindable(true)]
            [System.ComponentModel.DefaultValue(System.Data.DbType.String)]
            [System.ComponentModel.Browsable(true)]
            public System.Data.DbType FieldType { get { return FFieldType; } set { FFieldType = value; } }

            [System.ComponentModel.Bindable(true)]
            [System.ComponentModel.DefaultValue(NetOpenX.TNDSTip.Miktar)]
            [System.ComponentModel.Browsable(true)]
            public NetOpenX.TNDSTip Decimal { get { return FDecimal; } set { FDecimal = value; } }

            [System.ComponentModel.Bindable(true)]
            [System.ComponentModel.DefaultValue(true)]
            [System.ComponentModel.Browsable(true)]
            public bool Visible { get { return FVisible; } set { FVisible = value; } }

        } // TVelriFenCol(class)
        [Serializable]
        [System.Web.UI.ToolboxData("<{0}:TNetCollection runat=server></{0}:TNetCollection>")]
        public class TNetCollection : System.Collections.CollectionBase {
            // Protected methods 
            TVelriFenCol GetItem(int Index) {
                TVelriFenCol Result;
                // 'as' yields null for an entry that is not a TVelriFenCol; an index out of range
                // throws from the underlying list.
                Result = List[Index] as TVelriFenCol;
                return Result;
            }

            int GetCount() {
                int Result;
                Result = List.Count;
                return Result;
            }


            // Public methods 
            public void Add( TVelriFenCol NewItem) {
                // No duplicate check; the order of adding is the column order in BuildSQL.
                List.Add(NewItem);
            }

            // Properties 
            [System.ComponentModel.Browsable(false)]
            public TVelriFenCol this[int Index] {
                get {
                    TVelriFenCol Result = GetItem(Index);
                    return Result;
                }
            }


            [System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    int Result = GetCount();
                    return Result;
                }
            }

        } // TNetCollection(class)
        /// <summary>
        /// RenderContents writes nothing, so only the image button itself renders; its behaviour
        /// comes from the click script built in OnLoad.
        /// </summary>
        [System.Web.UI.ToolboxData("<{0}:TVelriFen runat=server></{0}:TVelriFen>")]
        public class TVelriFen : System.Web.UI.WebControls.ImageButton, System.ICloneable {
            // Field declarations
            string FReturnBox;
            TNetCollection FColumns;
            string FSQL_From;
            string FFormCaption;
            int FInfoColIndex;
            int FFetchCount;
            string FDataKeyField;
            System.Collections.Hashtable FValues;

            // Constructor
            public TVelriFen() { 

                // Columns start empty, and FFetchCount stays 0 until OnLoad sets it.
                FColumns = new TNetCollection();
                this.ImageUrl = PrireVo.Units.PrireVo.RESIM_DIZIN+"rehber.BMP";
                FInfoColIndex = 0;
                FDataKeyField = "";
                }

            // Destructor
            public override void Dispose() {
                // FreeAndNil needs an object ref, so the collection goes through a local and is
                // copied back as null. base.Dispose runs in finally even if freeing throws.
                try {
                    if( FColumns != null) {
                        object ColumnsObj = FColumns;
                        SysUtils.FreeAndNil(ref ColumnsObj);
                        FColumns = ColumnsObj as TNetCollection;
                    }
                }
                finally {
                    base.Dispose();
                }
            }

            // Private methods 
            String BuildSQL() {
                // Joins visible FieldNames with commas in collection order; for example, A
                // visible, B hidden and C visible give "A,C". With no visible columns the result
                // is empty.
                String Result;
                int I;
                Result = "";
                for(I = 0; I <= Columns.Count-1; I++) {
                    if(Columns[I].Visible) {
                        if(!SysUtils.Trim(Result).Equals("")) {
                            Result +=",";
                        }
                        Result +=Columns[I].FieldName;
                    }
                }
                return Result;
            }

            /// <summary>
            /// Needs Page.Session["StokCariKisit"] as a Hashtable; a missing key inside it counts
            /// as no restriction, since Convert.ToString(null) gives "". Example for MSSQL with
            /// FetchCount 250, columns STOK_KODU and STOK_ADI, and SQL_From "STSABIT" with an empty
            /// STOKKISIT: "Select TOP 250 STOK_KODU,STOK_ADI FROM  STSABIT" plus CRLF.
            /// </summary>
            String GetSQL_Full() {
                String Result = null;
                NetOpenX.TVTTipi VT;
                String Kisit;

                VT = PrireVo.Units.PrireVo.VTTipi();
                Kisit = "";
                // The match is case-insensitive on SQL_From. The stock condition from the session
                // is wrapped in a STOK_KODU IN subquery over STOKANA.
                if( DelphiSystem.Pos("STSABIT", SysUtils.UpperCase(SysUtils.Trim(FSQL_From))) > 0 && !Convert.ToString(((Hashtable) Page.Session["StokCariKisit"])[ "STOKKISIT"]).Equals("") ) {
                    Kisit = "STOK_KODU IN (SELECT STOK_KODU FROM STOKANA WHERE ";
                    Kisit +=Convert.ToString(((Hashtable) Page.Session["StokCariKisit"])[ "STOKKISIT"])+")";
                }
                //CARİ SEÇİLİYOR
                if(DelphiSystem.Pos("CASABIT", SysUtils.UpperCase(SysUtils.Trim(FSQL_From))) > 0 || DelphiSystem.Pos("FATTESCARIREHBER", SysUtils.UpperCase(SysUtils.Trim(FSQL_From))) > 0 ) {
                    // An account restriction replaces any stock restriction set above instead of
                    // being combined with it.
                    if( !Convert.ToString(((Hashtable) Page.Session["StokCariKisit"])[ "CARIKISIT"]).Equals("") ) {
                        Kisit = "CARI_KOD IN (SELECT CARI_KOD FROM CARIANA WHERE ";
                        Kisit +=Convert.ToString(((Hashtable) Page.Session["StokCariKisit"])[ "CARIKISIT"])+")";
                    }
                }
                // MSSQL limits rows here with TOP, while Oracle and DB2 add their limit at the
                // end. For any other type Result stays null, so the text starts with the column
                // list.
                switch( VT) {
                    case TVTTipi.vtMSSQL:
                        Result = "Select TOP "+FFetchCount.ToString()+" ";
                        break;
                    case TVTTipi.vtORACLE:
                    case TVTTipi.vtDB2:
                        Result = "Select ";
                        break;
                    default:
                        break;
                }
                Result +=BuildSQL();
                // FROM is added only when SQL_From lacks "FROM ", so SQL_From may be a bare table
                // name or a full FROM clause.
                if(DelphiSystem.Pos("FROM ", SysUtils.UpperCase(SysUtils.Trim(FSQL_From))) == 0) {
                    Result +=" FROM ";
                }
                Result = Result+" "+SysUtils.Trim(FSQL_From)+"\r\n";
                if(SysUtils.Trim(Kisit).Length > 0) {
                    // The search for "WHERE " covers the whole text built so far, column list
                    // included.
                    if(DelphiSystem.Pos("WHERE ", SysUtils.UpperCase(Result)) == 0) {
                        Result = Result+" WHERE "+Kisit;
                    }
                    else {
                        Result = Result+" AND "+Kisit;
                    }
                }
                switch( VT) {
                    // For 250 rows this appends " ROWNUM <= 250", joined by AND or starting a
                    // WHERE clause.
                    case TVTTipi.vtORACLE:
                        if( DelphiSystem.Pos("WHERE ", SysUtils.UpperCase(Result)) == 0) {
                            Result = Result+"Where ";
                        }
                        else {
                            Result = Result+" AND ";
                        }
                        Result = Result+" ROWNUM <= "+FFetchCount.ToString();
                        break;
                    case TVTTipi.vtDB2:
                        // DB2 gets FETCH FIRST n ROWS ONLY plus an OPTIMIZE FOR hint with the same
                        // n.
                        Result = Result+"\r\n"+"FETCH FIRST "+FFetchCount.ToString()+"\r\n"+"ROWS ONLY OPTIMIZE FOR "+FFetchCount.ToString()+" ROWS";
                        break;
                    default:
                        break;
                }
                return Result;
            }


            // Protected methods 
            protected override void RenderContents( System.Web.UI.HtmlTextWriter Output) {
            }


            /// <summary>
            /// The row limit is set first because SQL_Full, read when FValues is filled, uses
            /// FFetchCount. REHKAYSAY from Application["DalraRoParams"] wins, a missing key gives
            /// 250, and zero or less is ignored by SetFetchCount.
            /// </summary>
            protected override void OnLoad( System.EventArgs e) {
                base.OnLoad(e);
                if(((Hashtable) Page.Application["DalraRoParams"])[ "REHKAYSAY"] != null) {
                    FetchCount = Convert.ToInt32(((Hashtable) Page.Application["DalraRoParams"])[ "REHKAYSAY"]);
                }
                else {
                    FetchCount = 250;
                }
                FValues = new Hashtable();
                FValues.Add("SQL", SQL_Full);
                FValues.Add("FormCap", FormCaption);
                FValues.Add("DataKeyFld", DataKeyField);
                FValues.Add("InfoColIndex", InfoColIndex);
                FValues.Add("Columns", FColumns);
                String Script;
                String Degerler=  PrireVo.Units.PrireVo.SaveObjectToViewState(FValues);
                // Opens NetRehberGrid.aspx modally with the serialized values and expects an array
                // back. Item 0 goes to the value and item 1 to the title of the ReturnBox element
                // in form NetForm; returning false cancels the button's own submit.
                Script = "ColValues="+PrireVo.Units.PrireVo.Trnk(Degerler)+
                    ";var Degerler=window.showModalDialog("+PrireVo.Units.PrireVo.Trnk("../lib/NetRehberGrid.aspx")
                    +",ColValues,'resizable:yes; center:yes;'); "+
                    "window.document.forms[\"NetForm\"].elements[\""+FReturnBox+
                    "\"].value = Degerler[0]; "+
                    "window.document.forms[\"NetForm\"].elements[\""+FReturnBox+
                    "\"].title = Degerler[1];return false;";
                Attributes.Add( "onClick", Script);
                Attributes.Add( "returnbox", FReturnBox);
                }

            /// <summary>
            /// Zero and negative values are ignored, keeping the previous count.
            /// </summary>
            public  void SetFetchCount( [In] int Value) {
                if ( Value > 0 ) {
                    FFetchCount = Value;
                }
            }

            // Public methods 
            public object Clone() {
                // MemberwiseClone is shallow, so the copy shares the Columns collection and
                // FValues with the original.
                object Result;
                Result = this.MemberwiseClone();
                return Result;
            }


            // Properties
            [System.ComponentModel.Browsable(false)]
            public String SQL_Full { get { return GetSQL_Full(); } }

            /// <summary>
            /// Trimmed and appended after the select list, and searched for STSABIT, CASABIT and
            /// FATTESCARIREHBER to choose a session restriction.
            /// </summary>
            [System.ComponentModel.Category("Netsis")]
            [System.ComponentModel.Bindable(true)]
            [System.ComponentModel.DefaultValue("")]
            [System.ComponentModel.Browsable(true)]
            public string SQL_From { get { return FSQL_From; } set { FSQL_From = value; } }

            [System.ComponentModel.Category("Netsis")]
            [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
            [System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
            [System.ComponentModel.Bindable(true)]
            [System.ComponentModel.Browsable(true)]
            public TNetCollection Columns { get { return FColumns; } set { FColumns = value; } }

            [System.ComponentModel.Category("Netsis")]
            [System.ComponentModel.Bindable(true)]
            [System.ComponentModel.DefaultValue("")]
            [System.ComponentModel.Browsable(true)]
            public string FormCaption { get { return FFormCaption; } set { FFormCaption = value; } }

            [System.ComponentModel.Category("Netsis")]
            [System.ComponentModel.Bindable(true)]
            [System.ComponentModel.DefaultValue("")]
            [System.ComponentModel.Browsable(true)]
            public string ReturnBox { get { return FReturnBox; } set { FReturnBox = value; } }

            [System.ComponentModel.Category("Netsis")]
            [System.ComponentModel.Bindable(true)]
            [System.ComponentModel.DefaultValue((byte)0)]
            [System.ComponentModel.Browsable(true)]
            public int InfoColIndex { get { return FInfoColIndex; } set { FInfoColIndex = value; } }

            /// <summary>
            /// OnLoad overwrites this on every load unless the configured value is zero or less.
            /// </summary>
            [System.ComponentModel.Category("Netsis")]
            [System.ComponentModel.Bindable(true)]
            [System.ComponentModel.DefaultValue((byte)250)]
            [System.ComponentModel.Browsable(true)]
            public int FetchCount { get { return FFetchCount; } set { SetFetchCount(value); } }

            [System.ComponentModel.Category("Netsis")]
            [System.ComponentModel.Bindable(true)]
            [System.ComponentModel.DefaultValue("")]
            [System.ComponentModel.Browsable(true)]
            public string DataKeyField { get { return FDataKeyField; } set { FDataKeyField = value; } }
        } // TVelriFen(class)
        #endregion
}
