/*
 * Keeps the settings of every MFT block in one stored dictionary under the MFT key, with the
 * number of blocks taken from the selected device. Each operation builds a CyMftData for one
 * index, reads it from that dictionary, and either queries it or modifies it and writes it back
 * through SetMftData. The same per-index loop drives validation into notices, generation of the
 * cymft_config header and source text, setup of PDL defines, and instance generation. An
 * automation wrapper exposes get, set, legal values and reset by block number. Saving data, and
 * some reloads, notify the background elaborator that the project has changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Errors;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Device.FitLib;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.CyAutomation;
using NorleNo.Framework;
using System.Windows.Forms;

namespace NorleNo.Device.FitterFM.DesignWideResources.MFT
{
  public class CyMftModel : CyResourceModel, ICyDwrApiProvider, ICyBGElabInstGenerator
  {
    /// <summary>
    /// Returns a new object each call, filled from the stored data, so callers never share state
    /// through it.
    /// </summary>
    internal CyMftData CreateMftDataForEdit(uint index)
    {
      var dataDict = GetStoredData(CyResourceDWRKey.MFT);
      CyMftData result = new CyMftData(index, DWRMgr.SelectedDevice, this);
      result.ReadData(dataDict);
      return result;
    }

    internal uint MftCount
    {
      get
      {
        return CyFMResourceFactory.GetMftCount(DWRMgr.SelectedDevice);
      }
    }

    protected CyMftModel(CyMftModel src) :
        base(src)
    { }

    /// <summary>
    /// Optional constructor to create a custom model
    /// </summary>        
    protected CyMftModel(ICyResourceModelMgr dwrMgr) :
        base(dwrMgr)
    { }

    public CyMftModel(ICyResourceModelMgr dwrMgr, NorleNoFramework fwk) :
        base(dwrMgr, fwk)
    { }

    public override CyResourceType ResourceType
    {
      get { return CyResourceType.MFT; }
    }

    public override string ResourceLocalizedName
    {
      get { return cyfitter_fm.Mfts; }
    }

    protected override void InitializeDeviceInfo(ICyDcDevice device)
    { }

    /// <summary>
    /// Only a change to clock resources causes a reload of this model.
    /// </summary>
    protected override bool DoRequireReload(List<CyResourceType> resources)
    {
      bool reload = resources.Contains(CyResourceType.CLOCK);
      return reload;
    }

    protected override void ReloadDWRInfo(CyDWRChangeType changeType)
    {
      // A change to DWR data alone does not notify the elaborator; every other change type does,
      // and all change types raise ModelChanged.
      if (changeType != CyDWRChangeType.DWRDATA_CHANGED)
      {
        CyBGElaborator.GetAppPlugin().SomethingChanged(DWRMgr.GetOwningProject<LanlaToProjectPSoCExe>());
      }
      OnModelChanged(EventArgs.Empty);
    }

    protected override bool SetDataInDWRMgr(CyResourceDWRKey key, CyDictionary<string, CyResourceEntry> data,
        IDictionary<string, string> instGuidToHierName, bool raiseModelChangedIfDataNotSet = true)
    {
      bool dataSet = base.SetDataInDWRMgr(key, data, instGuidToHierName, raiseModelChangedIfDataNotSet);
      if (dataSet)
      {
        // The elaborator is notified only when the base call reports that data was actually set.
        CyBGElaborator.GetAppPlugin().SomethingChanged(DWRMgr.GetOwningProject<LanlaToProjectPSoCExe>());
      }
      return dataSet;
    }

    protected override void ReloadDesignInfo(CyFullDesign design)
    {
      OnModelChanged(EventArgs.Empty);
    }

    public string GetPpgInstName()
    {
      string result = string.Empty;
      var project = DWRMgr.GetOwningProject<LanlaToProjectPSoCExe>();
      if (project != null)
      {
        CyElabInfo info = CyBGElaborator.GetAppPlugin().GetElabResultsForProject(project);
        if (info != null && info.Design != null && info.Design.FlatDesign != null)
        {
          // Takes the first instance of the fm_ppg component, climbs through each host's parent to
          // the top-level instance, and returns that instance's user-given name; the result stays
          // empty when there is no project, no elaboration results or no such instance.
          IEnumerable<CyFlatInst> flatInsts = info.Design.FlatDesign.GetInstsByCompName(new CyCompName("fm_ppg"));
          foreach (CyFlatInst flatInst in flatInsts)
          {
            CyInst inst = flatInst.ElabInst;
            while (inst != null && inst.Host != null && inst.Host.ParentInst != null)
              inst = inst.Host.ParentInst;
            result = inst.GetUserGivenName();
            break;
          }
        }

      }
      return result;
    }

    public override string GetErrorMsg(string id)
    {
      return string.Empty;
    }

    protected override void UpdateErrors()
    {
      // All existing notices are purged, with null for every filter, before one MFT property error
      // is added for each validation failure, located by the failure's resource info.
      NoticeSet.Purge(null, null, null);
      foreach(var propertyError in PerformValidation())
      {
        var docLoc = DWRMgr.CreateDocLoc(ResourceLocalizedName, propertyError.ResInfo, propertyError.HumanReadableLoc);
        CyCommonErrors.MftPropertyError(NoticeSet, CyResourceModel.GetProjectId(DWRMgr), this, new CyDocLoc[] { docLoc }, DWRMgr.CanonicalName, (int)propertyError.MftNumber, propertyError.Error.Message);
      }
    }

    private IEnumerable<CyValidationData> PerformValidation()
    {
      // Runs lazily: the stored data is read when enumeration begins, and errors are yielded block
      // by block in index order.
      var dict = GetStoredData(CyResourceDWRKey.MFT);
      for(uint i = 0; i < MftCount; ++i)
      {
        var mft = new CyMftData(i, DWRMgr.SelectedDevice, this);
        mft.ReadData(dict);
        foreach(var errData in mft.Validate())
        {
          yield return errData;
        }
      }
    }

    public override bool UpdateInstGuidKey(string oldInstGuidPath, string newInstGuidPath)
    {
      return false;
    }

    internal void SetMftData(CyMftData mft)
    {
      var dict = GetStoredData(CyResourceDWRKey.MFT);
      mft.WriteData(dict);
      SetDataInDWRMgr(CyResourceDWRKey.MFT, dict, new Dictionary<string, string>());
    }

    public override void SaveAllDataInDWRMgr()
    {
      var dict = GetStoredData(CyResourceDWRKey.MFT);
      // Each block is read and written back, so the dictionary then holds what WriteData produces
      // for every index before it is stored.
      for (uint i = 0; i < MftCount; ++i)
      {
        var mft = new CyMftData(i, DWRMgr.SelectedDevice, this);
        mft.ReadData(dict);
        mft.WriteData(dict);
      }
      SetDataInDWRMgr(CyResourceDWRKey.MFT, dict, new Dictionary<string, string>());
    }

    internal string MftFile
    {
      get
      {
        return DWRMgr.SelectedDevice.DeviceParams.FmData.MftFile;
      }
    }

    public IEnumerable<Tuple<CyBuildType, string, string>> GetFileInfo()
    {
      var defines = new StringBuilder();
      var implQualInclude = new StringBuilder();

      // A set, so header includes requested by several blocks are emitted only once.
      var allQualifierHeaderDefines = new HashSet<string>();

      implQualInclude.AppendLine(@"/*******************************************************************************
* \file CYMFT_CONFIG.c
* \version 1.0
*
* \brief
*  Contains the variable declarations for the MFT blocks.
*
********************************************************************************
* \copyright
* Copyright 2016, Example Chipworks Ltd. All rights reserved.
* You may use this file only in accordance with the license, terms, conditions,
* disclaimers, and limitations in the end user license agreement accompanying
* the software package with which this file was provided.
*******************************************************************************/
");
      implQualInclude.AppendLine(@"#include ""cymft_config.h""");
      implQualInclude.AppendLine();

      bool anyMftNeedsConfig = false;
      var storedData = GetStoredData(CyResourceDWRKey.MFT);
      for (uint i = 0; i < MftCount; ++i)
      {
        var mft = new CyMftData(i, DWRMgr.SelectedDevice, this);
        mft.ReadData(storedData);
        // Any single block that needs configuration causes both files to be produced for all
        // blocks.
        anyMftNeedsConfig |= mft.ShouldConfigure;
        mft.GetHeaderIncludes(allQualifierHeaderDefines);
        mft.GeneratePinDefineMacros(defines);
        mft.GenerateHeaderCode(defines);
        mft.GenerateImplCode(implQualInclude);
      }
      if(anyMftNeedsConfig)
      {
        var headerQualifierInclude = new StringBuilder();

        headerQualifierInclude.AppendLine(@"/*******************************************************************************
* \file CYMFT_CONFIG.h
* \version 1.0
*
* \brief
*  Contains the variable declarations for the MFT blocks.
*
********************************************************************************
* \copyright
* Copyright 2016, Example Chipworks Ltd.  All rights reserved.
* You may use this file only in accordance with the license, terms, conditions,
* disclaimers, and limitations in the end user license agreement accompanying
* the software package with which this file was provided.
*******************************************************************************/

#ifndef INCLUDED_CYMFT_CONFIG_H
#define INCLUDED_CYMFT_CONFIG_H
");
        foreach (var qual in allQualifierHeaderDefines)
          headerQualifierInclude.AppendLine(qual);
        headerQualifierInclude.AppendLine();
        // The header preamble and include lines are inserted at the front only after the loop,
        // because the include set is complete only once every block has been visited.
        defines.Insert(0, headerQualifierInclude.ToString());
        defines.AppendLine(@"
#endif /* INCLUDED_CYMFT_CONFIG_H */

/* [] END OF FILE */");
        implQualInclude.AppendLine(@"
/* [] END OF FILE */");
        return new[] { 
          new Tuple<CyBuildType, string, String>(CyBuildType.NONE, "cymft_config.h", defines.ToString()),
          new Tuple<CyBuildType, string, string>(CyBuildType.SOURCE_C, "cymft_config.c", implQualInclude.ToString())
        };
      }
      // With no block needing configuration no files are returned, and the text built in the loop
      // is discarded.
      return new Tuple<CyBuildType, string, string>[0];
    }

    public void EnableDefinesInPdlUserFile(HashSet<string> defines)
    {
      var storedData = GetStoredData(CyResourceDWRKey.MFT);
      for (uint i = 0; i < MftCount; ++i)
      {
        var mft = new CyMftData(i, DWRMgr.SelectedDevice, this);
        mft.ReadData(storedData);
        // Every block adds its own defines to the shared set passed in by the caller.
        mft.EnableDefinesInPdlUserFile(defines);
      }
    }

    public IEnumerable<CyInst> GenerateInsts(CySchematic topSchematic)
    {
      List<CyInst> result = new List<CyInst>();
      var storedData = GetStoredData(CyResourceDWRKey.MFT);
      for (uint i = 0; i < MftCount; ++i)
      {
        var mft = new CyMftData(i, DWRMgr.SelectedDevice, this);
        mft.ReadData(storedData);
        result.AddRange(mft.GenerateInsts(topSchematic));
      }
      return result;
    }

    protected override ICyAutoDwrCategory CreateAutoModel()
    {
      return new CyAutoDwrCategoryMft(Framework, this);
    }

    private class CyAutoDwrCategoryMft : CyAutoFwkBase, ICyAutoDwrCategoryMft
    {
      /// <summary>
      /// Held weakly so the automation object does not keep the model alive; GetModel passes the
      /// error text to Strong for use when the model is gone.
      /// </summary>
      readonly WeakReference m_model;
      private CyMftModel GetModel()
      {
        return Strong<CyMftModel>(m_model, "Internal Error -- accessing PSoC Creator internals after application tear down");
      }

      public CyAutoDwrCategoryMft(NorleNoFramework fwk, CyMftModel model) : base(fwk)
      {
        m_model = new WeakReference(model);
      }

      public uint MftCount
      {
        get { return SafeCallCustom(() => GetModel().MftCount); }
      }

      public CyAutoErr GetValue(uint mft, CyAutoDwrCategoryMftConfig configBlock, string propertyDisplayName, out string value)
      {
        string _value = null;
        CyAutoErr result = SafeCall(() =>
        {
          CyMftModel model = GetModel();
          CyRsltOrErr<string> val = model.GetValue(mft, CyMftData.GetDataKey(configBlock), propertyDisplayName);
          // On an error the out value is null and the error is returned as a CyAutoErr.
          _value = val.IsOk ? val.Value : null;
          return CyAutoHost.CreateAutoErr(val.Error);
        });
        value = _value;
        return result;
      }

      public CyAutoErr SetValue(uint mft, CyAutoDwrCategoryMftConfig configBlock, string propertyDisplayName, string value)
      {
        CyAutoErr result = SafeCall(() =>
        {
          CyMftModel model = GetModel();

          CyErr error = model.SetValue(mft, CyMftData.GetDataKey(configBlock), propertyDisplayName, value);
          return CyAutoHost.CreateAutoErr(error);
        });
        return result;
      }

      public CyAutoErr GetLegalValues(uint mft, CyAutoDwrCategoryMftConfig configBlock, string propertyDisplayName, out IEnumerable<string> legalValues)
      {
        IEnumerable<string> _value = new string[0];
        CyAutoErr result = SafeCall(() =>
        {
          CyMftModel model = GetModel();

          CyRsltOrErr<IEnumerable<string>> val = model.GetLegalValues(mft, CyMftData.GetDataKey(configBlock), propertyDisplayName);
          // Starts as an empty array, but an error replaces it with null.
          _value = val.IsOk ? val.Value : null;
          return CyAutoHost.CreateAutoErr(val.Error);
        });
        legalValues = _value;
        return result;
      }

      public CyAutoErr ResetToDefaults(uint mft, CyAutoDwrCategoryMftConfig configBlock)
      {
        CyAutoErr result = SafeCall(() =>
        {
          CyMftModel model = GetModel();

          CyErr error = model.ResetToDefaults(mft, CyMftData.GetDataKey(configBlock));
          return CyAutoHost.CreateAutoErr(error);
        });
        return result;
      }
    }

    private CyErr SetValue(uint mftNum, string dataKey, string propertyDisplayName, string value)
    {
      // Valid numbers run from 0 to MftCount - 1: with a count of 2, number 2 is rejected even
      // though the message says "between 0 and 2".
      if (mftNum >= MftCount)
      {
        return new CyErr("Invalid MFT number. {0} is not between 0 and {1}.", mftNum, MftCount);
      }
      var dataDict = GetStoredData(CyResourceDWRKey.MFT);
      var mft = new CyMftData(mftNum, DWRMgr.SelectedDevice, this);
      mft.ReadData(dataDict);
      var errored = mft.SetValue(dataKey, propertyDisplayName, value);
      if (errored.IsNotOk)
      {
        return errored;
      }

      // Stored data is written only when the new value is accepted, so a rejected value leaves the
      // dictionary unchanged.
      SetMftData(mft);
      return CyErr.Ok;
    }

    private CyRsltOrErr<IEnumerable<string>> GetLegalValues(uint mftNum, string dataKey, string propertyDisplayName)
    {
      if (mftNum >= MftCount)
      {
        return new CyRsltOrErr<IEnumerable<string>>(new CyErr("Invalid MFT number. {0} is not between 0 and {1}.", mftNum, MftCount));
      }
      var dataDict = GetStoredData(CyResourceDWRKey.MFT);
      var mft = new CyMftData(mftNum, DWRMgr.SelectedDevice, this);
      mft.ReadData(dataDict);
      return mft.GetLegalValues(dataKey, propertyDisplayName);
    }

    private CyRsltOrErr<string> GetValue(uint mftNum, string dataKey, string propertyDisplayName)
    {
      if (mftNum >= MftCount)
      {
        return new CyRsltOrErr<string>(new CyErr("Invalid MFT number. {0} is not between 0 and {1}.", mftNum, MftCount));
      }

      var dataDict = GetStoredData(CyResourceDWRKey.MFT);
      var mft = new CyMftData(mftNum, DWRMgr.SelectedDevice, this);
      mft.ReadData(dataDict);
      var value = mft.GetValue(dataKey, propertyDisplayName);

      return value;
    }

    internal CyErr ResetToDefaults(uint mftNum, string dataKey)
    {
      if (mftNum >= MftCount)
      {
        return new CyErr("Invalid MFT number. {0} is not between 0 and {1}.", mftNum, MftCount);
      }
      var dataDict = GetStoredData(CyResourceDWRKey.MFT);
      var mft = new CyMftData(mftNum, DWRMgr.SelectedDevice, this);
      mft.ReadData(dataDict);
      // Like SetValue, the block is reset in its own copy and written back only when the reset
      // succeeds.
      var errored = mft.ResetToDefaults(dataKey);
      if (errored.IsNotOk)
      {
        return errored;
      }

      SetMftData(mft);
      return CyErr.Ok;
    }
  }
}
