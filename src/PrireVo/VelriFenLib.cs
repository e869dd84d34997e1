/*
 * Loads company and invoice parameters plus lookup lists from the NetOpenX kernel and publishes
 * them in ASP.NET application state under fixed keys. TNetParameterLoader needs App assigned
 * before ParametreleriYukle is called, since every step goes through FApplication. The method
 * first removes every key it may write. It then adds the unconditional entries and, depending on
 * parameter flags and DalraRoParams values, the optional lists. TIsimKod is a code/name pair.
 */
using System;
using System.Collections;
using System.ComponentModel;
using Borland.Delphi;
using System.Runtime.InteropServices;
using System.Web;

namespace PrireVo
{
	[Borland.Delphi.TUnitNameAttribute("PrireVo")]
	public class TNetParameterLoader
	{
		internal HttpApplicationState FApplication;
		internal NetOpenX.SirketParametreler FNetSParams;
		internal NetOpenX.FatParametre FNetFatParams;
		internal Hashtable FDalraRoParams;
		internal NetsisCOMLibrary.ICore FCore;
		internal NetOpenX.Fatura FNetFatura;
		
		[Browsable(false)]
		public HttpApplicationState App
		{
			get { return FApplication;}
			set { FApplication = value; }
		}
		
		public void  ParametreleriYukle(NetOpenX.Kernel NetKernel, NetOpenX.Sirket NetSirket, NetOpenX.Sirket FatPrmSrkt)
		{
			
			// All keys are cleared first because the later adds are conditional: a list loaded on
			// an earlier call must not linger once its flag turns off.
			FApplication.Remove("SirketParams");
			FApplication.Remove("DovizIsimleri");
			FApplication.Remove("Plasiyerler");
			FApplication.Remove("FatParams");
			FApplication.Remove("OzelKod1ler");
			FApplication.Remove("OzelKod2ler");
			FApplication.Remove("EkAcikBasliklar");
			FApplication.Remove("Depolar");
			FApplication.Remove("RefKodlar");
			FApplication.Remove("GrupKodlari");
			FApplication.Remove("GrupKoduBaslik");
			FApplication.Remove("NetsisCore");
			FApplication.Remove("DalraRoParams");
			// Covers Kod1..Kod5 and their Baslik keys, the same range the do-while below fills.
			for (int k = 1; k <= 5; k++)
			{
				FApplication.Remove("Kod" + k.ToString());
				FApplication.Remove("Kod" + k.ToString() + "Baslik");
			}
			
			// SirketParams and NetsisCore come from NetSirket. The record set RS made next is
			// shared by the Plasiyer, OzelKod, EkAcik, RefKod and Depo lookups.
			FNetSParams = NetKernel.yeniParametre(NetSirket);
			FApplication.Add("SirketParams", FNetSParams);
			
			FCore = NetKernel.yeniNetsisCore(NetSirket);
			FApplication.Add("NetsisCore", FCore);
			
			NetOpenX.NetRS RS = NetKernel.yeniNetRS(NetSirket);
			
			FApplication.Add("DovizIsimleri", PrireVo.Units.PrireVo.DovizleriAl(NetKernel.yeniDoviz(NetSirket)));
			
			if (FNetSParams.Plasiyer)
			{
				FApplication.Add("Plasiyerler",PrireVo.Units.PrireVo.PlasiyerAl(RS));
			}
			
			
			// Invoice parameters come from FatPrmSrkt, a separate company argument, through a
			// fatura object of type ftSSip. Its flags gate OzelKod1ler, OzelKod2ler and
			// EkAcikBasliklar.
			FNetFatura = NetKernel.yeniFatura(FatPrmSrkt, NetOpenX.TFaturaTip.ftSSip);
			FNetFatParams = FNetFatura.Parametreler();
			FApplication.Add("FatParams", FNetFatParams);
			
			if (FNetFatParams.OzelKod1)
			{
				FApplication.Add("OzelKod1ler", PrireVo.Units.PrireVo.OzelKodAl(RS, '1'));
			}
			
			if (FNetFatParams.OzelKod2)
			{
				FApplication.Add("OzelKod2ler", PrireVo.Units.PrireVo.OzelKodAl(RS, '2'));
			}
			if (FNetFatParams.SatisEkSorgu)
			{
				FApplication.Add("EkAcikBasliklar", PrireVo.Units.PrireVo.EkAciklarAl(RS));
			}
			
			FDalraRoParams = PrireVo.Units.PrireVo.DalraRoParamsAl(NetKernel, NetSirket);
			FApplication.Add("DalraRoParams", FDalraRoParams);
			
			// A Hashtable returns null for a missing key, so group codes load only when STGRUPKODU
			// is present, and its value becomes the caption.
			if (FDalraRoParams["STGRUPKODU"] != null)
			{
				FApplication.Add("GrupKodlari", PrireVo.Units.PrireVo.StAramaDegerleriAl(NetKernel, NetSirket, "GRUP_KODU"));
				FApplication.Add("GrupKoduBaslik", FDalraRoParams["STGRUPKODU"]);
			}
			
			// Runs i from 1 to 5 and stops when i reaches 6. If STKOD3 is present, Kod3 gets the
			// KOD_3 search values and Kod3Baslik the STKOD3 value.
			Int16 i = 1;
			do
			{
				if (FDalraRoParams["STKOD" + i.ToString()] != null)
				{
					FApplication.Add("Kod" + i.ToString(), PrireVo.Units.PrireVo.StAramaDegerleriAl(NetKernel, NetSirket, "KOD_" + i.ToString()));
					FApplication.Add("Kod" + i.ToString() + "Baslik", FDalraRoParams["STKOD" + i.ToString()]);
				}
				i++;
			}
			while (i != 6);
			
			if (FNetSParams.Referans)
			{
				// Both the company flag and a REFKODKULLAN value of exactly "E" are required. The
				// compare is case-sensitive, so "e" does not enable it.
				if (FDalraRoParams["REFKODKULLAN"] != null && String.Compare(FDalraRoParams["REFKODKULLAN"].ToString(), "E", false) == 0)
				{
					FApplication.Add("RefKodlar", PrireVo.Units.PrireVo.RefKodAl(RS));
				}
			}
			
			if (FNetSParams.LOKALDEPO)
			{
				// Same double condition as RefKodlar, using LOKALDEPO and DEPOKULLAN.
				if (FDalraRoParams["DEPOKULLAN"] != null && String.Compare(FDalraRoParams["DEPOKULLAN"].ToString(), "E", false) == 0)
				{
					FApplication.Add("Depolar", PrireVo.Units.PrireVo.DepolariAl(RS));
				}
			}
		}
	}
	
	[Borland.Delphi.TUnitNameAttribute("PrireVo")]
	[StructLayout(LayoutKind.Auto)]
	public struct TIsimKod
	{
		public string Kod;
		public string Ad;
	}
	
	/// <summary>
	/// What OlcuBrAl hands to AddUnitBrValues: the open record set, the list it fills and the entry
	/// being built.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	public struct NetQueryState
	{
		public NetOpenX.NetRS RS;
		public ArrayList Result;
		public TIsimKod NetYapi;
	}
}
