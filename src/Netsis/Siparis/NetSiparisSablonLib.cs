/*
 * Holds an order template as plain in-memory data: TNetSipSablon carries header values and an
 * ordered list of TNetSipKalem lines, and each line carries its own values and indexed line
 * descriptions. Both collections are created only on the first add, so counts report zero before
 * that, while index reads need a prior add. Every property setter goes through an internal set
 * method that only assigns the field. Both classes are marked serializable, so the lists are
 * serialized along with the object.
 */
using System;
using System.Collections;
using System.ComponentModel;
using Borland.Delphi;

namespace Netsis.Siparis
{
	[Borland.Delphi.TUnitNameAttribute("Netsis.Siparis.Sablon")]
	[Serializable()]
	public class TNetSipSablon
	{
		internal String FCariKod;
		/// <summary>
		/// Lines in insertion order. The list is null until the first KalemEkle, which
		/// getKalemSayisi treats as zero lines.
		/// </summary>
		internal ArrayList FKalemler;
		internal String FKosulKodu;
		internal String FOzelKod1;
		internal String FOzelKod2;
		/// <summary>
		/// Sparse by index: slots never written hold null, which EkAcikAl turns into an empty
		/// string.
		/// </summary>
		internal ArrayList FEkAciklamalar;
		internal String FAciklama;
		internal String FTeslimCari;
		
		/// <summary>
		/// Counts lines without needing the list to exist, so a template with no lines reports 0
		/// rather than throwing.
		/// </summary>
		internal  int getKalemSayisi()
		{
			int result=0;
			if (FKalemler != null)
			{
				result = FKalemler.Count;
			}
			return result;
		}
		
		/// <summary>
		/// Like the other set methods, stores the value unchanged, with no trimming, checking or
		/// null handling.
		/// </summary>
		internal  void  setOzelKod1(String Value)
		{
			FOzelKod1 = Value;
			return;
		}
		
		internal  void  setOzelKod2(String Value)
		{
			FOzelKod2 = Value;
			return;
		}
		
		internal  void  setKosulKodu(String Value)
		{
			FKosulKodu = Value;
			return;
		}
		
		internal  void  setCariKod(string Value)
		{
			FCariKod = Value;
			return;
		}

		internal  void  setAciklama(string Value)
		{
			FAciklama = Value;
			return;
		}
		
		internal  void  setTeslimCari(String Value)
		{
			FTeslimCari = Value;
			return;
		}
		
		/// <summary>
		/// Appends at the end, so the new line's index equals KalemSayisi before the call. The list
		/// starts with capacity 10 but grows past it.
		/// </summary>
		public  void  KalemEkle(TNetSipKalem SipKalem)
		{
			if (FKalemler == null)
			{
				FKalemler = new ArrayList(10);
			}
			FKalemler.Add(SipKalem);
			return ;
		}
		
		/// <summary>
		/// Needs index in 0..KalemSayisi-1 after at least one KalemEkle, or the ArrayList indexer
		/// or the null list throws. The as cast yields null for a stored element that is not a
		/// TNetSipKalem, such as a null passed to KalemEkle.
		/// </summary>
		public  TNetSipKalem KalemAl(int index)
		{
			TNetSipKalem result = null;
			result = FKalemler[index] as TNetSipKalem;
			return result;
		}
		
		/// <summary>
		/// Puts Deger at index, for EkAcikAl to read back there. A position below it that was
		/// never set reads as "".
		/// </summary>
		public  void  EkAcikEkle(int index, String Deger)
		{
			if (FEkAciklamalar == null)
			{
				FEkAciklamalar = new ArrayList(16);
			}
			// Pads with nulls up to index. On an empty list, index 3 adds four nulls (Count 4),
			// then the next line replaces slot 3, leaving slots 0 to 2 null. A lower index just
			// overwrites, and a negative index skips the loop and throws on the assignment.
			while (FEkAciklamalar.Count <= index)
			{
				FEkAciklamalar.Add(null);
			}
			FEkAciklamalar[index] = Deger;
			return ;
		}
		
		public  String EkAcikAl(int index)
		{
			String result = "";
			// Convert.ToString gives "" for a null slot. The index must be below the list's Count,
			// and the list must exist from a prior EkAcikEkle, or the read throws.
			result = Convert.ToString(FEkAciklamalar[index]);
			return result;
		}
		
		/// <summary>
		/// Browsable(false) keeps these properties out of the designer's property grid.
		/// </summary>
		[Browsable(false)]
		public int KalemSayisi
		{
			get { return getKalemSayisi(); }
		}
		
		[Browsable(false)]
		public string CariKod
		{
			get { return FCariKod;}
			set { setCariKod(value); }
		}
		
		[Browsable(false)]
		public String KosulKodu
		{
			get { return FKosulKodu;}
			set { setKosulKodu(value); }
		}
		
		[Browsable(false)]
		public string OzelKod1
		{
			get { return FOzelKod1;}
			set { setOzelKod1(value); }
		}
		
		[Browsable(false)]
		public string OzelKod2
		{
			get { return FOzelKod2;}
			set { setOzelKod2(value); }
		}
		
		[Browsable(false)]
		public string Aciklama
		{
			get { return FAciklama;}
			set { setAciklama(value); }
		}
		
		[Browsable(false)]
		public String TeslimCari
		{
			get { return FTeslimCari;}
			set { setTeslimCari(value); }
		}
	}

	[Borland.Delphi.TUnitNameAttribute("Netsis.Siparis.Sablon")]
	[Serializable()]
	public class TNetSipKalem
	{
		internal string FStokKod;
		internal double FMiktar;
		internal int FDepoKodu;
		internal string FPlasiyer;
		internal string FRefKod;
		internal string FTesCari;
		internal string FEkAlan;
		internal string FYapKod;
		internal string FEkalan1;
		/// <summary>
		/// Created by the first SatirAcikEkle with default capacity and padded the same way as
		/// FEkAciklamalar.
		/// </summary>
		internal ArrayList FSatirAciklamalar;
		
		internal  void  setRefKod(String Value)
		{
			FRefKod = Value;
			return;
		}
		
		internal void setTesCari(string Value)
		{
			FTesCari = Value;
			return;
		}
		
		internal  void setDepoKodu(int Value)
		{
			FDepoKodu = Value;
			return;
		}
		
		internal  void  setPlasiyer(string Value)
		{
			FPlasiyer = Value;
			return;
		}
		
		internal  void  setMiktar(double Value)
		{
			FMiktar = Value;
			return;
		}
		
		internal  void  setStokKod(string Value)
		{
			FStokKod = Value;
			return;
		}
		
		internal  void  setYapKod(String Value)
		{
			FYapKod = Value;
			return;
		}
		/// <summary>
		/// Stores into FEkalan1, which backs EkAlan1. FEkAlan, behind EkAlan, is a separate field.
		/// </summary>
		internal  void setEkAlan1(String Value)
		{
			FEkalan1 = Value;
		}
		
		public  void  setEkAlan(String Value)
		{
			FEkAlan = Value;
			return;
		}
		
		/// <summary>
		/// Like EkAcikEkle: Deger is put at index, for SatirAcikAl to read back there.
		/// </summary>
		public  void  SatirAcikEkle(int index, String Deger)
		{
			if (FSatirAciklamalar == null)
			{
				FSatirAciklamalar = new ArrayList();
			}
			// Uses the same padding as EkAcikEkle, so SatirAcikEkle(2, ...) on a new line leaves
			// slots 0 and 1 null, which SatirAcikAl reads back as "".
			while (FSatirAciklamalar.Count <= index)
			{
				FSatirAciklamalar.Add(null);
			}
			FSatirAciklamalar[index] = Deger;
			return ;
		}
		
		public  String SatirAcikAl(int index)
		{
			String result = "";
			// As with EkAcikAl, an index past Count, or a line with no SatirAcikEkle call yet,
			// throws.
			result = Convert.ToString(FSatirAciklamalar[index]);
			return result;
		}

		[Browsable(false)]
		public string StokKod
		{
			get { return FStokKod;}
			set { setStokKod(value); }
		}
		
		[Browsable(false)]
		public double Miktar
		{
			get { return FMiktar;}
			set { setMiktar(value); }
		}
		
		[Browsable(false)]
		public int DepoKodu
		{
			get { return FDepoKodu;}
			set { setDepoKodu(value); }
		}
		
		[Browsable(false)]
		public string Plasiyer
		{
			get { return FPlasiyer;}
			set { setPlasiyer(value); }
		}
		
		[Browsable(false)]
		public string RefKod
		{
			get { return FRefKod;}
			set { setRefKod(value); }
		}
		
		[Browsable(false)]
		public string TesCari
		{
			get { return FTesCari;}
			set { setTesCari(value); }
		}
		
		[Browsable(false)]
		public string EkAlan
		{
			get { return FEkAlan;}
			set { setEkAlan(value); }
		}
		
		[Browsable(false)]
		public string YapKod
		{
			get { return FYapKod;}
			set { setYapKod(value); }
		}
		
		[Browsable(false)]
		public string EkAlan1
		{
			get { return FEkalan1;}
			set { setEkAlan1(value); }
		}
	}
}
