/*
 * Exposes the M0S8 clock tree to the automation layer by wrapping a shared clock model. Each clock
 * getter looks up the clock's info in that model by a fixed id string and wraps it in an
 * automation clock object. Each Configure method changes one clock. The Configure methods that do
 * their own editing follow one order: clone the model for the editor, apply the change to the
 * clone, then import the clone into the live model. Getters run inside SafeCallCustom and edits
 * inside SafeCall. GetSystemClockByName maps name strings to the getters, and several Configure
 * methods first turn an enum source into the id string of the source clock.
 */
using System;
using System.Collections.Generic;

using NorleNo.CyAutomation;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks 
{
	using NorleNo.Common.Db.DeviceDb.Catalog;

	// ReSharper disable InconsistentNaming

	/// <summary>
	/// SSA category object used to expose all connections within the Clocks tab
	/// </summary>
	internal class CyAutoDwrCategoryClockM0S8 : CyAutoDwrCategoryClockHobto, ICyAutoDwrCategoryClockM0S8
	{
	    #region construction/destruction/initialization

	    /// <summary>
	    /// Hands the framework and the M0S8 clock model to the base category. Every getter and
	    /// Configure method below reaches the model only through GetM0S8ClockModel, which asks the
	    /// base for it.
	    /// </summary>
	    internal CyAutoDwrCategoryClockM0S8(Framework.NorleNoFramework fwk, CyM0S8ClockModel model) : base(fwk, model)
	    {
		}

		#endregion

		/// <summary>
		/// Wraps one id string in an object that the SafeCall lambdas in ConfigurePllDPllDirectSel
		/// and ConfigureTimer capture, in place of the raw string parameter.
		/// </summary>
		[Serializable]
		private class CyAutoDwrClockM0S8IdArg : CyAutoMarshalByRefObject
		{
			/// <summary>
			/// Set once by the constructor and read-only afterwards, so the id a lambda sees can't
			/// change between capture and execution.
			/// </summary>
			public readonly string Id = null;

			public CyAutoDwrClockM0S8IdArg( string id )
			{
				Id = id;
			}
		}

		/// <summary>
		/// Uses an "as" cast, so it yields null when the base model is not a CyM0S8ClockModel.
		/// Every caller here dereferences the result without a null check.
		/// </summary>
		protected CyM0S8ClockModel GetM0S8ClockModel()
		{
			return GetClockModel() as CyM0S8ClockModel;
		}

#region 

		/// <summary>
		/// Resolves a clock by an exact, case-sensitive name through the getters below. For
		/// example, "DigSig3" goes to GetDigSig(2), because the DigSig names are 1-based and the
		/// indices are 0-based. An unrecognised name, or a getter that returns null (DPllSel,
		/// TimerSel or both ECO getters when their info is missing), leaves clock null and produces
		/// an "Unknown system clock" error naming clkName.
		/// </summary>
		public override CyAutoErr GetSystemClockByName(string clkName, out ICyAutoDwrClock clock)
		{
			var self = (ICyAutoDwrCategoryClockM0S8) this;
			switch (clkName)
			{
				case "ECO":
					// Tries BleEco first and falls back to SrssEco when BleEco is null, which
					// happens when the ECO info is not the BLE variant. The cast gives both
					// operands of ?? a common type.
					clock = self.BleEco ?? ((ICyAutoDwrClock) self.SrssEco);
					break;

				case "IMO":
					clock = self.Imo;
					break;

				case "ExtClk":
					clock = self.ExtClk;
					break;

				case "DigSig1":
					clock = self.GetDigSig(0);
					break;

				case "DigSig2":
					clock = self.GetDigSig(1);
					break;

				case "DigSig3":
					clock = self.GetDigSig(2);
					break;

				case "DigSig4":
					clock = self.GetDigSig(3);
					break;

				case "Direct_Sel":
					clock = self.DirectSel;
					break;

				case "PLL0_Sel":
					clock = self.Pll0Sel;
					break;

				case "PLL1_Sel":
					clock = self.Pll1Sel;
					break;

				case "DPLL_Sel":
					clock = self.DPllSel;
					break;

				case "PLL0":
					clock = self.Pll0;
					break;

				case "PLL1":
					clock = self.Pll1;
					break;

				case "HFClk":
					clock = self.HfClk;
					break;

				case "SysClk":
					clock = self.SysClk;
					break;

				case "ILO":
					clock = self.Ilo;
					break;

				case "WCO":
					clock = self.Wco;
					break;

				case "LFClk":
					clock = self.LfClk;
					break;

				case "Timer_Sel":
					clock = self.TimerSel;
					break;

				case "Timer0":
					clock = self.Timer0;
					break;

				case "Timer1":
					clock = self.Timer1;
					break;

				case "Timer2":
					clock = self.Timer2;
					break;

				case "TimerLite":
					clock = self.TimerLite;
					break;

				case "RTC_Sel":
					clock = self.WdtIsr;
					break;

				case "TimerIsr":
					clock = self.WdtIsr;
					break;

				default:
					clock = null;
					break;
			}

			// Checks the out value after the switch, so the null returned by a getter and the
			// default case produce the same error.
			if (null == clock)
				return new CyAutoErr("Unknown system clock: {0}.", clkName);

			return CyAutoErr.Ok;
		}

		#endregion

		/// <summary>
		/// Returns null, rather than a wrapper, when the ECO info is missing or is not a
		/// CyM0S8ClockInfoBleECO. GetSystemClockByName relies on this to fall back to SrssEco.
		/// </summary>
		public ICyAutoDwrClockM0S8BleEco BleEco
		{
			get
			{
				return SafeCallCustom(() =>
				                     {
				                     	var db = GetM0S8ClockModel();
										var info = db.GetClockInfo<CyM0S8ClockInfoECO>("AE29FF0C-09F4-4f1f-90F6-BE0C5AFEF171") as CyM0S8ClockInfoBleECO;
										if (info == null)
											return null;
				                     	return new CyAutoDwrClockM0S8BleEco(GetFramework(), db, info);
				                     });
			}
		}

		/// <summary>
		/// Builds accuracy from the plus and minus values and the converted unit, then applies the
		/// frequency, divider, trims and enable state to a clone. If ConfigureBleECO throws,
		/// ImportFromEditor never runs and the live model stays as it was.
		/// </summary>
		public CyAutoErr ConfigureBleEco( CyAutoDwrClockM0S8BleEcoInfo arg )
		{
			CyAutoErr err = SafeCall(() =>
			                       		{
			                       			CyM0S8ClockModel clockModel = GetM0S8ClockModel();
			                       			var cl = (CyM0S8ClockModel)clockModel.CloneForEditor();

			                       			var accuracy = CyAccuracyData.Create(arg.PlusAccuracy,
			                       													arg.MinusAccuracy,
			                       													ConvertAccuracyUnit(arg.AccuracyUnit));

			                       			cl.ConfigureBleECO(arg.UndividedFrequencyMhz,
			                       								arg.Divider,
			                       								accuracy,
			                       								arg.CapacitanceTrimIn,
			                       								arg.CapacitanceTrimOut,
			                       								arg.Enabled);

			                       			// The live model only changes here. Everything before
			                       			// this point worked on the clone.
			                       			clockModel.ImportFromEditor(cl);

			                       			return CyAutoErr.Ok;
			                       		});

			return err;
		}

		/// <summary>
		/// Looks up the same id as BleEco but casts to the SRSS subclass, so it returns null for
		/// the BLE variant.
		/// </summary>
		public ICyAutoDwrClockM0S8SrssEco SrssEco
		{
			get
			{
				return SafeCallCustom(() =>
				                     {
				                     	var db = GetM0S8ClockModel();
										var info = db.GetClockInfo<CyM0S8ClockInfoECO>("AE29FF0C-09F4-4f1f-90F6-BE0C5AFEF171") as CyM0S8ClockInfoSrssECO;
										if (info == null)
											return null;
				                     	return new CyAutoDwrClockM0S8SrssEco(GetFramework(), db, info);
				                     });
			}
		}

		public CyAutoErr ConfigureSrssEco(CyAutoDwrClockM0S8SrssEcoInfo arg)
		{
			CyAutoErr err = SafeCall(() =>
			                       		{
			                       			CyM0S8ClockModel clockModel = GetM0S8ClockModel();
			                       			var cl = (CyM0S8ClockModel)clockModel.CloneForEditor();

											// The requested frequency is always interpreted in
											// MHz. ConfigureExtClk instead converts the caller's
											// unit.
											var targetFrequency = new NorleNo.Common.Base.CyFrequency(arg.FrequencyInMHz, NorleNo.Common.Base.CyFrequency.Units.MHZ);

			                       			var accuracy = CyAccuracyData.Create(arg.PlusAccuracy,
			                       													arg.MinusAccuracy,
			                       													ConvertAccuracyUnit(arg.AccuracyUnit));

											cl.ConfigureSrssECO(targetFrequency,
																	accuracy, 
																	arg.DriveLevel,
			                       								arg.Esr,
			                       								arg.CLoad,
			                       								arg.Enabled);
			                       			
											clockModel.ImportFromEditor(cl);

			                       			return CyAutoErr.Ok;
			                       		});

			return err;
		}

		/// <summary>
		/// Unlike the ECO getters, it has no null check: whatever GetClockInfo returns is handed to
		/// the wrapper.
		/// </summary>
		public ICyAutoDwrClockM0S8Imo Imo
		{
			get
			{
				return SafeCallCustom(() =>
									 {
										var db = GetM0S8ClockModel();
										var info = db.GetClockInfo<CyM0S8ClockInfoIMO>("A8C3204D-9BE8-4092-97CC-B0B247063044");
				                     	return new CyAutoDwrClockM0S8Imo(GetFramework(), db, info);
				                     });
			}
		}

		public CyAutoErr ConfigureImo( CyAutoDwrClockM0S8ImoInfo info )
		{
			CyAutoErr err = SafeCall(() =>
			                       		{
			                       			CyM0S8ClockModel model = GetM0S8ClockModel();
			                       			var cl = (CyM0S8ClockModel)model.CloneForEditor();

			                       		    var freq = new NorleNo.Common.Base.CyFrequency(info.FrequencyInMHz,
			                       		                                                      NorleNo.Common.Base.CyFrequency.Units.MHZ);
											
											// The caller's TrimmedWith value goes through
											// CyAutoDwrClockM0S8Imo.Convert before it reaches the
											// model.
											cl.ConfigureIMO(freq, info.Enabled, CyAutoDwrClockM0S8Imo.Convert(info.TrimmedWith));
			                       			
											model.ImportFromEditor(cl);

			                       			return CyAutoErr.Ok;
			                       		});

			return err;
		}

		public ICyAutoDwrClockM0S8ExtClk ExtClk
		{
			get
			{
				return SafeCallCustom(() =>
				                     {
				                     	var model = GetM0S8ClockModel();
										var info = model.GetClockInfo<CyM0S8ClockInfoEXTCLK>("1EB9C57A-B1AC-449a-92B8-1EB82F7A8FE5");
				                     	return new CyAutoDwrClockM0S8ExtClk(GetFramework(), model, info);
				                     });
			}
		}

		public CyAutoErr ConfigureExtClk(CyAutoDwrClockM0S8ExtClkInfo info)
		{
			CyAutoErr err = SafeCall(() =>
			                       		{
			                       			var model = GetM0S8ClockModel();
			                       			var cl = (CyM0S8ClockModel)model.CloneForEditor();

			                       		    // The frequency unit comes from the caller and is
			                       		    // mapped with ConvertFreqUnit. For example, a value of
			                       		    // 24 with an MHz unit becomes a 24 MHz CyFrequency.
			                       		    var freq = new NorleNo.Common.Base.CyFrequency( info.Frequency, ConvertFreqUnit( info.FrequencyUnit ) );

											var accuracy = CyAccuracyData.Create(info.PlusAccuracy,
																				 info.MinusAccuracy,
			                       												 ConvertAccuracyUnit(info.AccuracyUnit));

											// Passes the port number and pin offset together with
											// the frequency, accuracy and enable state.
											// ValidExtClkPins lists the port and pin pairs the
											// model offers.
											cl.ConfigureEXTCLK(freq, info.PortNumber, info.PortOffest, accuracy, info.Enabled);

			                       			model.ImportFromEditor(cl);

			                       			return CyAutoErr.Ok;
			                       		});

			return err;
		}

        /// <summary>
        /// Builds a fresh list on every read, one (Port, PortPin) tuple per entry of
        /// PossibleExtClkPads, in the model's order. The list is empty when the model offers no
        /// pads.
        /// </summary>
        public IEnumerable<Tuple<int, int>> ValidExtClkPins
        {
            get
            {
                return SafeCallCustom(() =>
                {
                    CyM0S8ClockModel clockModel = GetM0S8ClockModel();
                    var result = new List<Tuple<int, int>>();
                    foreach (CyPad pad in clockModel.PossibleExtClkPads)
                    {
                        result.Add(new Tuple<int, int>(pad.Port, pad.PortPin));
                    }
                    return result;

                });
            }
        }

		/// <summary>
		/// Picks the DigSig id from CyM0S8ClockInfoDigSig.GUIDS by index, so valid indices are
		/// those of GUIDS. GetSystemClockByName passes 0 to 3. The lookup runs inside
		/// SafeCallCustom.
		/// </summary>
		public ICyAutoDwrClockM0S8DigSig GetDigSig(int index)
		{
			var indexArg = new CyAutoDwrClockHobtoIndexArg(index);

			return SafeCallCustom(() =>
			                     {
			                     	var db = GetM0S8ClockModel();

			                     	var info = db.GetClockInfo<CyM0S8ClockInfoDigSig>(CyM0S8ClockInfoDigSig.GUIDS[indexArg.Index]);

			                     	return new CyAutoDwrClockM0S8DigSig(GetFramework(), db, info);
			                     });
		}

		/// <summary>
		/// Resolves the id before any SafeCall wrapper, so an index outside GUIDS surfaces as an
		/// exception from this call. It then forwards the fields of info, with that id, to the base
		/// ConfigureDigSig overload.
		/// </summary>
		public CyAutoErr ConfigureDigSig(int index, CyAutoDwrClockM0S8DigSigInfo info)
		{
			string guid = CyM0S8ClockInfoDigSig.GUIDS[index];
			return ConfigureDigSig(info.Enabled, guid, info.SignalName, info.Frequency, info.FrequencyUnit, info.PlusAccuracyPercent, info.MinusAccuracyPercent);
		}

		/// <summary>
		/// DirectSel, Pll0Sel, Pll1Sel and DPllSel share the wrapper type
		/// CyAutoDwrClockM0S8PllDPllDirectSel. Each one uses the same mux id string as its
		/// Configure method.
		/// </summary>
		public ICyAutoDwrClockM0S8PllDPllDirectSel DirectSel
		{
			get
			{
				return SafeCallCustom(() =>
				                     {
				                     	var model = GetM0S8ClockModel();
				                     	var info = model.GetClockInfo<CyM0S8ClockInfoMux>("13A80296-70D5-4f89-B0D3-510602484A50");
				                     	return new CyAutoDwrClockM0S8PllDPllDirectSel(GetFramework(), model, info);
				                     });
			}
		}

		/// <summary>
		/// Forwards to the shared mux routine with the id that the DirectSel getter reads.
		/// </summary>
		public CyAutoErr ConfigureDirectSel(CyAutoDwrClockM0S8PllDPllDirectSelInfo info)
		{
			return ConfigurePllDPllDirectSel("13A80296-70D5-4f89-B0D3-510602484A50", info);
		}

		public ICyAutoDwrClockM0S8PllDPllDirectSel Pll0Sel
		{
			get
			{
				return SafeCallCustom(() =>
				                     {
				                     	var model = GetM0S8ClockModel();
				                     	var info = model.GetClockInfo<CyM0S8ClockInfoMux>("25052E45-97E1-4618-A621-47712D88CDFB");
				                     	return new CyAutoDwrClockM0S8PllDPllDirectSel(GetFramework(), model, info);
				                     });
			}
		}

		public CyAutoErr ConfigurePll0Sel(CyAutoDwrClockM0S8PllDPllDirectSelInfo info)
		{
			return ConfigurePllDPllDirectSel("25052E45-97E1-4618-A621-47712D88CDFB", info);
		}

		public ICyAutoDwrClockM0S8PllDPllDirectSel Pll1Sel
		{
			get
			{
				return SafeCallCustom(() =>
				                     {
				                     	var model = GetM0S8ClockModel();
				                     	var info = model.GetClockInfo<CyM0S8ClockInfoMux>("BA1FF31D-570B-4ee4-8086-5A1087FF2AD2");
				                     	return new CyAutoDwrClockM0S8PllDPllDirectSel(GetFramework(), model, info);
				                     });
			}
		}

		public CyAutoErr ConfigurePll1Sel(CyAutoDwrClockM0S8PllDPllDirectSelInfo info)
		{
			return ConfigurePllDPllDirectSel("BA1FF31D-570B-4ee4-8086-5A1087FF2AD2", info);
		}

		/// <summary>
		/// Only this mux getter returns null when the info is missing. GetSystemClockByName then
		/// reports "DPLL_Sel" as unknown.
		/// </summary>
		public ICyAutoDwrClockM0S8PllDPllDirectSel DPllSel
		{
			get
			{
				return SafeCallCustom(() =>
				                          {
				                              var model = GetM0S8ClockModel();
				                              var info = model.GetClockInfo<CyM0S8ClockInfoMux>("E08F1AEE-48D4-466e-B1C4-06141E81C5F4");
											  if (info == null)
												  return null;
					                     	return new CyAutoDwrClockM0S8PllDPllDirectSel(GetFramework(), model, info);
				                     });
			}
		}

		public CyAutoErr ConfigureDPllSel(CyAutoDwrClockM0S8PllDPllDirectSelInfo info)
		{
			return ConfigurePllDPllDirectSel("E08F1AEE-48D4-466e-B1C4-06141E81C5F4", info);
		}

		/// <summary>
		/// Shared by the four mux Configure methods. It translates the requested source into the id
		/// string of the source clock, then points the mux at that source on a clone. An unhandled
		/// source value returns an error before the model is read or cloned.
		/// </summary>
		private CyAutoErr ConfigurePllDPllDirectSel(string muxId, CyAutoDwrClockM0S8PllDPllDirectSelInfo info)
		{
			// Hard coding the source - this must be synch in CyM0S8ClockModel constructor.
			string guid;
			switch (info.SelSource)
			{
				case CyAutoDwrClockM0S8PllDPllDirectSelInfo.Source.ILO:
					guid = "AE29FF0C-09F4-4f1f-90F6-BE0C5AFEF171";
					break;

				case CyAutoDwrClockM0S8PllDPllDirectSelInfo.Source.IMO:
					guid = "A8C3204D-9BE8-4092-97CC-B0B247063044";
					break;

				case CyAutoDwrClockM0S8PllDPllDirectSelInfo.Source.EXTCLK:
					guid = "1EB9C57A-B1AC-449a-92B8-1EB82F7A8FE5";
					break;

				case CyAutoDwrClockM0S8PllDPllDirectSelInfo.Source.DIGSIG1:
					guid = "EF840448-5105-4752-9F6A-7A52DA445067";
					break;

				case CyAutoDwrClockM0S8PllDPllDirectSelInfo.Source.DIGSIG2:
					guid = "0895B506-663A-4890-93A8-F9D21970F5C1";
					break;

				case CyAutoDwrClockM0S8PllDPllDirectSelInfo.Source.DIGSIG3:
					guid = "2629E085-8588-4069-AC82-1632B7FD0079";
					break;

				case CyAutoDwrClockM0S8PllDPllDirectSelInfo.Source.DIGSIG4:
					guid = "37D694F5-3CB0-4bfb-AEF0-963FED0CE2EC";
					break;

				default:
					return new CyAutoErr("Unhandled source");
			}

			// Both ids are wrapped so that the SafeCall lambda captures CyAutoDwrClockM0S8IdArg
			// objects.
			var muxIdArg = new CyAutoDwrClockM0S8IdArg(muxId);
			var srcIdArg = new CyAutoDwrClockM0S8IdArg(guid);

			CyAutoErr err = SafeCall(() =>
			                      		{
			                      			CyM0S8ClockModel model = GetM0S8ClockModel();
			                      			var cl = (CyM0S8ClockModel)model.CloneForEditor();

			                      			// Takes the display name from the clone, using the
			                      			// same source id, so the mux stores the id and its
			                      			// name together.
			                      			cl.ConfigureMux(muxIdArg.Id, srcIdArg.Id, cl.GetClockDisplayName(srcIdArg.Id));

			                      			model.ImportFromEditor(cl);

			                      			return CyAutoErr.Ok;
			                      		});

			return err;
		}
		#region IFF

		/// <summary>
		/// Pll0 and Pll1 share the CyAutoDwrClockM0S8Pll wrapper but read different info types.
		/// Their ids match those used by ConfigurePll0 and ConfigurePll1.
		/// </summary>
		public ICyAutoDwrClockM0S8Pll Pll0
		{
			get
			{
				return SafeCallCustom(() =>
				                         {
				                             var db = GetM0S8ClockModel();
				                             var info = db.GetClockInfo<CyM0S8ClockInfoPLL0>("4A9DE5A6-9EF0-42af-BC8C-37DA5E390898");
				                             return new CyAutoDwrClockM0S8Pll(GetFramework(), db, info);
				                         });
			}
		}

		public ICyAutoDwrClockM0S8Pll Pll1
		{
			get
			{
				return SafeCallCustom(() =>
				                         {
				                             var db = GetM0S8ClockModel();
				                             var info = db.GetClockInfo<CyM0S8ClockInfoPLL1>("3CF048D2-8DE2-48ce-836E-C46FE3B10287");
				                             return new CyAutoDwrClockM0S8Pll(GetFramework(), db, info);
				                         });
			}
		}

		/// <summary>
		/// The clone, edit and import happen inside ConfigurePll. This method only supplies the id
		/// and wraps the call in SafeCall.
		/// </summary>
		public CyAutoErr ConfigurePll0(CyAutoDwrClockM0S8PllInfo info)
		{
			CyAutoErr err = SafeCall(() =>
									{
										ConfigurePll( info, "4A9DE5A6-9EF0-42af-BC8C-37DA5E390898" );

				                        return CyAutoErr.Ok;
				                    });

			return err;
		}

		public CyAutoErr ConfigurePll1(CyAutoDwrClockM0S8PllInfo info)
		{
			CyAutoErr err = SafeCall(() =>
										{
											ConfigurePll( info, "3CF048D2-8DE2-48ce-836E-C46FE3B10287" );

				                        return CyAutoErr.Ok;
				                    });

			return err;
		}

		/// <summary>
		/// Has no error handling of its own and always runs inside the SafeCall of ConfigurePll0 or
		/// ConfigurePll1. The frequency is built with CreateMHz from FrequencyInMHz, and P, Q,
		/// PQSet and Enabled go to ConfigurePLL unchanged.
		/// </summary>
		private void ConfigurePll(CyAutoDwrClockM0S8PllInfo info, string guid)
		{
			var model = GetM0S8ClockModel();
			var cl = (CyM0S8ClockModel)model.CloneForEditor();

			cl.ConfigurePLL(guid, NorleNo.Common.Base.CyFrequency.CreateMHz(info.FrequencyInMHz), info.P, info.Q, info.PQSet, info.Enabled);

			model.ImportFromEditor(cl);
		}

		#endregion

		#region ICyAutoDwrCategoryClockM0S8 members

		public ICyAutoDwrClockM0S8HfClk HfClk
		{
			get
			{
				return SafeCallCustom(() =>
				                     {
				                     	var model = GetM0S8ClockModel();
				                     	var info = model.GetClockInfo<CyM0S8ClockInfoHFCLK>("413DE2EF-D9F2-4233-A808-DFAF137FD877");
				                     	return new CyAutoDwrClockM0S8HfClk(GetFramework(), model, info);
				                     });
			}
		}

		/// <summary>
		/// Rejects a divider that is not in ValidHfClkDividers before choosing a source. For
		/// example, with a divider of 3 that is not in the list, it returns "Invalid divider: 3".
		/// The clone is discarded without import, so the live model is untouched.
		/// </summary>
		public CyAutoErr ConfigureHfClk(CyAutoDwrClockM0S8HfClkInfo info)
		{
			CyAutoErr err = SafeCall(() =>
			                       		{
			                       			var model = GetM0S8ClockModel();
			                       			var cl = (CyM0S8ClockModel)model.CloneForEditor();

											bool matched = false;
											// The loop never breaks, and matched is true if any
											// legal divider equals info.Divider. This reads
											// ValidHfClkDividers, which runs its own
											// SafeCallCustom inside this SafeCall.
											foreach (uint t in ValidHfClkDividers)
											    matched |= (t == info.Divider);

											if (!matched)
												return new CyAutoErr( "Invalid divider: " + info.Divider );

											// Hard coding the source - this must be synch in CyM0S8ClockModel constructor.
			                       			string guid = null;
			                       			// Turns the source enum into the id string passed to
			                       			// ConfigureHFCLK. A value without a case returns
			                       			// "Unhandled source" before the clone is imported.
			                       			switch (info.HfClkSource)
			                       			{
			                       				case CyAutoDwrClockM0S8HfClkInfo.Source.DPLL0:
			                       					guid = "13A80296-70D5-4f89-B0D3-510602484A50";
			                       					break;

			                       				case CyAutoDwrClockM0S8HfClkInfo.Source.DPLL1:
			                       					guid = "BA1FF31D-570B-4ee4-8086-5A1087FF2AD2";
			                       					break;

			                       				case CyAutoDwrClockM0S8HfClkInfo.Source.PLL0:
			                       					guid = "3CF048D2-8DE2-48ce-836E-C46FE3B10287";
			                       					break;

			                       				case CyAutoDwrClockM0S8HfClkInfo.Source.PLL1:
			                       					guid = "25052E45-97E1-4618-A621-47712D88CDFB";
			                       					break;

			                       				case CyAutoDwrClockM0S8HfClkInfo.Source.DPLL:
			                       					guid = "4A9DE5A6-9EF0-42af-BC8C-37DA5E390898";
			                       					break;

			                       				case CyAutoDwrClockM0S8HfClkInfo.Source.EXTCLK:
			                       					guid = "E08F1AEE-48D4-466e-B1C4-06141E81C5F4";
			                       					break;

			                       				case CyAutoDwrClockM0S8HfClkInfo.Source.IMO:
			                       					guid = "1EB9C57A-B1AC-449a-92B8-1EB82F7A8FE5";
			                       					break;

			                       				case CyAutoDwrClockM0S8HfClkInfo.Source.ILO:
													guid = "AE29FF0C-09F4-4f1f-90F6-BE0C5AFEF171";
			                       					break;

			                       				default:
			                       					return new CyAutoErr("Unhandled source");
			                       			}

			                       			cl.ConfigureHFCLK(guid, info.Divider);

			                       			model.ImportFromEditor(cl);

			                       			return CyAutoErr.Ok;
			                       		});

			return err;
		}

		/// <summary>
		/// The legal list depends on the model: CyM0S8ClockInfoHFCLK.LegalDividersSRSSLite when
		/// IsSRSSLite is true, otherwise CyM0S8ClockInfoHFCLK.LegalDividers.
		/// </summary>
		public IEnumerable<uint> ValidHfClkDividers
		{
			get
			{
				return SafeCallCustom(() =>
				                         	{
				                         		CyM0S8ClockModel m = GetM0S8ClockModel();
				                         		return m.IsSRSSLite
				                         		       	?
				                         		       		CyM0S8ClockInfoHFCLK.LegalDividersSRSSLite
				                         		       		:
															CyM0S8ClockInfoHFCLK.LegalDividers;
				                         	});
			}
		}

		#endregion

		#region 

		/// <summary>
		/// Wrapped in the generic CyAutoDwrClock, as Ilo is, because no M0S8-specific wrapper type
		/// is used for SysClk.
		/// </summary>
		public ICyAutoDwrClock SysClk
		{
			get
			{
				return SafeCallCustom(() =>
				                         {
				                             var db = GetM0S8ClockModel();
				                             var info = db.GetClockInfo<CyM0S8ClockInfoSYSCLK>("5A84F528-323D-4eda-8141-58D504D70A4B");
				                             return new CyAutoDwrClock(GetFramework(), db, info);
				                         });
			}
		}

		public CyAutoErr ConfigureSysClk(CyAutoDwrClockM0S8SysClkInfo info)
		{
			CyAutoErr err = SafeCall(() =>
			                       		{
			                       			CyM0S8ClockModel model = GetM0S8ClockModel();
			                       			var cl = (CyM0S8ClockModel)model.CloneForEditor();

			                       			// The divider is cast to uint before it reaches the
			                       			// model.
			                       			cl.ConfigureSYSCLK((uint)info.SysClkDivider);

			                       			model.ImportFromEditor(cl);

			                       			return CyAutoErr.Ok;
			                       		});

			return err;
		}

		#endregion

		public ICyAutoDwrClock Ilo
		{
			get
			{
				return SafeCallCustom(() =>
				                     {
				                     	var model = GetM0S8ClockModel();
				                     	var info = model.GetClockInfo<CyM0S8ClockInfoILO>("D231CDB6-1E83-48bf-9FBA-0584D07512BE");
				                     	return new CyAutoDwrClock(GetFramework(), model, info);
				                     });
			}
		}

		/// <summary>
		/// Only the enable state is configurable for the ILO.
		/// </summary>
		public CyAutoErr ConfigureIlo(CyAutoDwrClockM0S8IloInfo info)
		{
			CyAutoErr err = SafeCall(() =>
			                       		{
			                       			CyM0S8ClockModel model = GetM0S8ClockModel();
			                       			var cl = (CyM0S8ClockModel)model.CloneForEditor();

			                       			cl.ConfigureILO(info.Enabled);

			                       			model.ImportFromEditor(cl);

			                       			return CyAutoErr.Ok;
			                       		});

			return err;
		}

		#region 

		public ICyAutoDwrClockM0S8Wco Wco
		{
			get
			{
				return SafeCallCustom(() =>
				                     {
				                     	var model = GetM0S8ClockModel();
				                     	var info = model.GetClockInfo<CyM0S8ClockInfoWCO>("238B4C77-851C-44d4-8040-C396F09E3440");
				                     	return new CyAutoDwrClockM0S8Wco(GetFramework(), model, info);
				                     });
			}
		}

		/// <summary>
		/// Builds accuracy the same way as the ECO methods, then passes the enable, high-power and
		/// bypass flags unchanged.
		/// </summary>
		public CyAutoErr ConfigureWco(CyAutoDwrClockM0S8WcoInfo info)
		{
			CyAutoErr err = SafeCall(() =>
			                       		{
			                       			CyM0S8ClockModel model = GetM0S8ClockModel();
			                       			var cl = (CyM0S8ClockModel)model.CloneForEditor();

			                       			var accuracy = CyAccuracyData.Create(info.PlusAccuracy,
			                       													info.MinusAccuracy,
			                       													ConvertAccuracyUnit(info.AccuracyUnit));

			                       			cl.ConfigureWCO(accuracy, info.Enabled, info.HighPower, info.Bypass);

			                       			model.ImportFromEditor(cl);

			                       			return CyAutoErr.Ok;
			                       		});

			return err;
		}



		#endregion

		#region 

		public ICyAutoDwrClockM0S8LfClk LfClk
		{
			get
			{
				return SafeCallCustom(() =>
				                         {
				                             var db = GetM0S8ClockModel();
				                             var info = db.GetClockInfo<CyM0S8ClockInfoLFCLK>("9A908CA6-5BB3-4db0-B098-959E5D90882B");
				                             return new CyAutoDwrClockM0S8LfClk(GetFramework(), db, info);
				                         });
			}
		}

		/// <summary>
		/// Lets info choose only between the WCO and ILO ids. Any other source returns an error
		/// before import.
		/// </summary>
		public CyAutoErr ConfigureLfClk(CyAutoDwrClockM0S8LfClkInfo info)
		{
			CyAutoErr err = SafeCall(() =>
			                       		{
			                       			CyM0S8ClockModel model = GetM0S8ClockModel();
			                       			var cl = (CyM0S8ClockModel)model.CloneForEditor();

			                       			// Hard coding the source - this must be synch in CyM0S8ClockModel constructor.
			                       			string guid = null;
			                       			switch (info.LfClkSource)
			                       			{
			                       				case CyAutoDwrClockM0S8LfClkInfo.Source.WCO:
			                       					guid = "238B4C77-851C-44d4-8040-C396F09E3440";
			                       					break;

			                       				case CyAutoDwrClockM0S8LfClkInfo.Source.ILO:
			                       					guid = "D231CDB6-1E83-48bf-9FBA-0584D07512BE";
			                       					break;

			                       				default:
			                       					return new CyAutoErr("Unhandled source.");
			                       			}

			                       			// Takes the enable state from the LfClk getter, which
			                       			// wraps the live model's info, not from info. A
			                       			// reconfigure therefore keeps LfClk's current enabled
			                       			// setting and changes only the source.
			                       			cl.ConfigureLFCLK(guid, LfClk.Enabled);

			                       			model.ImportFromEditor(cl);

			                       			return CyAutoErr.Ok;
			                       		});

			return err;
		}

		#endregion

		#region Wdt/Tics

		/// <summary>
		/// Served by GetSystemClockByName for both "TimerIsr" and "RTC_Sel".
		/// </summary>
		public ICyAutoDwrClockM0S8WdtIsr WdtIsr
		{
			get
			{
				return SafeCallCustom(() =>
				                         {
				                             var model = GetM0S8ClockModel();
				                             var info = model.GetClockInfo<CyM0S8ClockInfoWdtIsr>("BBDA22A0-AAD6-4AD0-B78B-036251C15373");
				                             return new CyAutoDwrClockM0S8WdtIsr(GetFramework(), model, info);
				                         });
			}
		}

		public CyAutoErr ConfigureWdtIsr(CyAutoDwrClockM0S8WdtIsrInfo info)
		{
			CyAutoErr err = SafeCall(() =>
			                       		{
			                       			var model = GetM0S8ClockModel();
			                       			var cl = (CyM0S8ClockModel) model.CloneForEditor();

			                       			// GenerateIsr is the only setting this method changes.
			                       			cl.ConfigureWdtIsr(info.GenerateIsr);

			                       			model.ImportFromEditor(cl);

			                       			return CyAutoErr.Ok;
			                       		});

			return err;
		}

		/// <summary>
		/// Returns null when the model has no Timer_Sel info, so GetSystemClockByName reports
		/// "Timer_Sel" as unknown.
		/// </summary>
		public ICyAutoDwrClockM0S8TimerSel TimerSel
		{
			get
			{
				return SafeCallCustom(() =>
				                         {
				                             var model = GetM0S8ClockModel();
				                             var info = model.GetClockInfo<CyM0S8ClockInfoTimer_Sel>("6FEFBF8B-CD68-4A03-9B3B-AF12F4DEFE3F");
											 if (info == null)
													return null;
					                     	return new CyAutoDwrClockM0S8TimerSel(GetFramework(), model, info);
				                         });
			}
		}

		/// <summary>
		/// Accepts the same two sources as ConfigureLfClk, uses the same ids, and applies the
		/// choice through ConfigureWdtSel.
		/// </summary>
		public CyAutoErr ConfigureTimerSel(CyAutoDwrClockM0S8TimerSelInfo info)
		{
			CyAutoErr err = SafeCall(() =>
			                       		{
			                       			var model = GetM0S8ClockModel();
			                       			var cl = (CyM0S8ClockModel)model.CloneForEditor();

			                       			// Hard coding the source - this must be synch in CyM0S8ClockModel constructor.
			                       			string guid = null;
			                       			switch (info.TimerSelSource)
			                       			{
			                       				case CyAutoDwrClockM0S8TimerSelInfo.Source.WCO:
			                       					guid = "238B4C77-851C-44d4-8040-C396F09E3440";
			                       					break;

			                       				case CyAutoDwrClockM0S8TimerSelInfo.Source.ILO:
			                       					guid = "D231CDB6-1E83-48bf-9FBA-0584D07512BE";
			                       					break;

			                       				default:
			                       					return new CyAutoErr("Unhandled source.");
			                       			}

			                       			cl.ConfigureWdtSel(guid);

			                       			model.ImportFromEditor(cl);

			                       			return CyAutoErr.Ok;
			                       		});

			return err;
		}

		/// <summary>
		/// Timer0, Timer1, Timer2 and TimerLite all read CyM0S8ClockInfoWDT and share the
		/// CyAutoDwrClockM0S8Timer wrapper. Each id matches its ConfigureTimer method and, for the
		/// first three, the RTC_Sel source ids.
		/// </summary>
		public ICyAutoDwrClockM0S8Timer Timer0
		{
			get
			{
				return SafeCallCustom(() =>
				                     {
				                     	var model = GetM0S8ClockModel();
										var info = model.GetClockInfo<CyM0S8ClockInfoWDT>("D09AF12C-2C44-4974-99B3-662843C5DC35");
				                     	return new CyAutoDwrClockM0S8Timer(GetFramework(), model, info);
				                     });
			}
		}

		public ICyAutoDwrClockM0S8Timer Timer1
		{
			get
			{
				return SafeCallCustom(() =>
				                     {
				                     	var model = GetM0S8ClockModel();
										var info = model.GetClockInfo<CyM0S8ClockInfoWDT>("002F1065-3E80-4855-857A-F0028A50C622");
				                     	return new CyAutoDwrClockM0S8Timer(GetFramework(), model, info);
				                     });
			}
		}

		public ICyAutoDwrClockM0S8Timer Timer2
		{
			get
			{
				return SafeCallCustom(() =>
				                     {
				                     	var model = GetM0S8ClockModel();
				                     	var info = model.GetClockInfo<CyM0S8ClockInfoWDT>("6237B83A-0D23-454D-B9E0-FDDE55BDD181");
				                     	return new CyAutoDwrClockM0S8Timer(GetFramework(), model, info);
				                     });
			}
		}

		public ICyAutoDwrClockM0S8Timer TimerLite
		{
			get
			{
				return SafeCallCustom(() =>
				                      {
				                      	var model = GetM0S8ClockModel();
				                      	var info = model.GetClockInfo<CyM0S8ClockInfoWDT>("0C5A9DA2-ABCF-49C5-BDF2-461FB7FBA6E1");
				                      	return new CyAutoDwrClockM0S8Timer(GetFramework(), model, info);
				                      });
			}
		}

		/// <summary>
		/// Each of the four timer Configure methods only supplies its timer's id to ConfigureTimer.
		/// </summary>
		public CyAutoErr ConfigureTimer0(CyAutoDwrClockM0S8TimerInfo arg)
		{
			return ConfigureTimer("D09AF12C-2C44-4974-99B3-662843C5DC35", arg);
		}

		public CyAutoErr ConfigureTimer1(CyAutoDwrClockM0S8TimerInfo arg)
		{
			return ConfigureTimer("002F1065-3E80-4855-857A-F0028A50C622", arg);
		}

		public CyAutoErr ConfigureTimer2(CyAutoDwrClockM0S8TimerInfo arg)
		{
			return ConfigureTimer("6237B83A-0D23-454D-B9E0-FDDE55BDD181", arg);
		}

		public CyAutoErr ConfigureTimerLite(CyAutoDwrClockM0S8TimerInfo arg)
		{
			return ConfigureTimer("0C5A9DA2-ABCF-49C5-BDF2-461FB7FBA6E1", arg);
		}

		/// <summary>
		/// Enabling applies the caller's mode and divider index. Disabling writes back the mode and
		/// divider the live model already holds, so only the enable flag changes and the old
		/// settings remain for a later re-enable.
		/// </summary>
		private CyAutoErr ConfigureTimer(string id, CyAutoDwrClockM0S8TimerInfo arg)
		{
			var idArg = new CyAutoDwrClockM0S8IdArg(id);

			CyAutoErr err = SafeCall(() =>
									 {
										 CyM0S8ClockModel model = GetM0S8ClockModel();
										 var cl = (CyM0S8ClockModel)model.CloneForEditor();

										 // Read from the live model, not the clone. It is needed
										 // only in the disabled branch but is fetched on both
										 // paths.
										 var tmrInfo = model.GetClockInfo<CyM0S8ClockInfoWDT>(idArg.Id);

										 if (arg.Enabled)
										 {
                                             // arg.Mode is cast numerically to WDTMode, so the two
                                             // enums' values must line up.
                                             cl.ConfigureWDT(idArg.Id, true, (CyM0S8ClockInfoWDT.WDTMode)arg.Mode, arg.DividerIdx);
										 }
										 else
										 {
                                             cl.ConfigureWDT(idArg.Id, false, tmrInfo.OperationMode, tmrInfo.DividerIdx);
										 }

										 model.ImportFromEditor(cl);

										 return CyAutoErr.Ok;
									 });

			return err;
		}

		#endregion


		/// <summary>
		/// GetSystemClockByName does not use this getter. Its "RTC_Sel" entry returns WdtIsr.
		/// </summary>
		public ICyAutoDwrClockM0S8RtcSel RtcSel
		{
			get
			{
				return SafeCallCustom(() =>
				                         {
				                             var model = GetM0S8ClockModel();
				                             var info = model.GetClockInfo<CyM0S8ClockInfoRTC_Sel>("94835B23-A1C6-4386-9A1F-A6C9073F9668");
				                             return new CyAutoDwrClockM0S8RtcSel(GetFramework(), model, info);
				                         });
			}
		}

		/// <summary>
		/// Points the RTC mux at Timer0, Timer1 or Timer2, or at nothing for NONE. An unhandled
		/// source returns an error before the clone is imported.
		/// </summary>
		public CyAutoErr ConfigureRtcSel(CyAutoDwrClockM0S8RtcSelInfo info)
		{
			CyAutoErr err = SafeCall(() =>
			                       		{
			                       			var model = GetM0S8ClockModel();
			                       			var cl = (CyM0S8ClockModel)model.CloneForEditor();

			                       			// Hard coding the source - this must be synch in CyM0S8ClockModel constructor.
			                       			string guid = null;
			                       			switch (info.RtcSelSource)
			                       			{
			                       				case CyAutoDwrClockM0S8RtcSelInfo.Source.NONE:
			                       					guid = String.Empty;
			                       					break;

			                       				case CyAutoDwrClockM0S8RtcSelInfo.Source.TIMER0:
			                       					guid = "D09AF12C-2C44-4974-99B3-662843C5DC35";
			                       					break;

			                       				case CyAutoDwrClockM0S8RtcSelInfo.Source.TIMER1:
			                       					guid = "002F1065-3E80-4855-857A-F0028A50C622";
			                       					break;

			                       				case CyAutoDwrClockM0S8RtcSelInfo.Source.TIMER2:
			                       					guid = "6237B83A-0D23-454D-B9E0-FDDE55BDD181";
			                       					break;

			                       				default:
			                       					return new CyAutoErr("Unhandled source.");
			                       			}

											// For NONE, the id and display name are both
											// String.Empty and GetClockDisplayName is not called.
											// Otherwise the name comes from the clone for the
											// chosen timer id.
											cl.ConfigureMux("94835B23-A1C6-4386-9A1F-A6C9073F9668", guid,
			                       							(guid == String.Empty) ? String.Empty : cl.GetClockDisplayName(guid));

			                       			model.ImportFromEditor(cl);

			                       			return CyAutoErr.Ok;
			                       		});

			return err;
		}
	}
}
