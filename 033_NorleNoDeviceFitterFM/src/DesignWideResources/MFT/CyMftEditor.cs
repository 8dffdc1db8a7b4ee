/*
 * Presents a device's MFT blocks as a tab strip with one page per block, and shows a single shared
 * canvas on whichever page is selected. When a tab is chosen, when the model changes, or when a
 * location is opened, the canvas is detached from its page, given fresh data for that block from
 * the model, and attached to the selected page. Zoom requests from the canvas are reflected into
 * the editor's zoom scale. The editor handles the Select All command only while it is the selected
 * editor.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using System.Drawing;

using ActiproSoftware.UIStudio.TabStrip;

using NorleNo.Common.Base;
using NorleNo.Common.Base.Controls;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Framework;

namespace NorleNo.Device.FitterFM.DesignWideResources.MFT
{
  public class CyMftEditor : CyZoomingResourceEditor<CyMftModel>, ICyCommandTarget
  {
    /// <summary>
    /// Each read builds a new tuple of display name, icon and a factory that creates an editor from
    /// the manager and framework.
    /// </summary>
    public static Tuple<string, System.Drawing.Image, CyDwrEditorCreator>
        SetupInfo
    {
      get
      {
        return new Tuple<string, Image, CyDwrEditorCreator>
            (cyfitter_fm.Mfts,
            cyfitter_fm.StopwatchImage,
            new CyDwrEditorCreator((dwrMgr, fwk) =>
            {
              return new CyMftEditor(dwrMgr, fwk);
            }));
      }
    }

    public CyMftEditor(ICyResourceEditorMgr dwrMgr, NorleNoFramework fwk) :
        base(dwrMgr, CyResourceType.MFT, fwk)
    {
      m_tabs = new CyTabStrip();
      m_tabs.Renderer = new Office2003ToolWindowTabStripRenderer();
      m_tabs.SingleTabVisible = false;
      m_tabs.Dock = DockStyle.Fill;
      // Page index equals MFT number, so later code can treat SelectedIndex as the block number.
      for (int i = 0; i < ResModel.MftCount; ++i)
      {
        AddMftTagPage(i);
      }

      // The canvas starts on page 0 with block 0's data, so the device must report at least one
      // MFT or Pages[0] fails.
      m_mftControl = new CyMftCanvas(ResModel, fwk, ZoomToRect);
      m_mftControl.MFT = ResModel.CreateMftDataForEdit(0);
      m_tabs.Pages[0].Controls.Add(m_mftControl);

      m_tabs.SelectionChanged += m_tabs_SelectionChanged;

      Framework.RegisterCommandHandler(
          CyCommandIDs.EditSelectAll, this, SelectAllClicked);
    }

    void AddMftTagPage(int mftNum)
    {
      TabStripPage tabPage = new TabStripPage();
      tabPage.Text = "Configure MFT " + mftNum;
      tabPage.AutoScroll = true;
      m_tabs.Pages.Add(tabPage);
    }

    protected override void Dispose(bool wasUser)
    {
      if (wasUser)
      {
        // Handlers are unregistered only on an explicit dispose, not from a finalizer.
        Framework.UnregisterAllCommandHandlers(this);
      }

      base.Dispose(wasUser);
    }

    void m_tabs_SelectionChanged(object sender, ActiproSoftware.UIStudio.TabStrip.TabStripPageEventArgs e)
    {
      // The canvas can belong to only one page at a time, so it is detached before the new page
      // receives it.
      m_mftControl.Parent.Controls.Remove(m_mftControl);

      // Block data is rebuilt from the stored dictionary on every tab switch, so edits are
      // expected to have been written back already.
      m_mftControl.MFT = ResModel.CreateMftDataForEdit((uint)m_tabs.Pages.IndexOf(m_tabs.SelectedPage));
      m_tabs.SelectedPage.Controls.Add(m_mftControl);
    }

    public override Control DisplayControl
    {
      get { return m_tabs; }
    }

    public override Image ResourceImage
    {
      get { return SetupInfo.Item2; }
    }

    public override string HelpTopic
    {
      get
      {
        return "GDE/MFT_Editor.htm";
      }
    }

    /// <summary>
    /// Only the first location is used; its file location is split into MFT number, data key and
    /// identifier key, and a number beyond the existing pages is ignored.
    /// </summary>
    public override void GoToLocs(IList<CyDocLoc> locations)
    {
      if (locations.Count > 0)
      {
        var stuffs = CyMftData.ParseResInfo(locations[0].FileLoc);
        if (stuffs != null)
        {
          var MftNum = stuffs.Item1;
          var DataKey = stuffs.Item2;
          var IdentifierKey = stuffs.Item3;

          if (MftNum < m_tabs.Pages.Count)
          {
            m_tabs.SelectedIndex = MftNum;
            m_mftControl.Goto(DataKey, IdentifierKey);
          }
        }
      }
    }

    public override void GoToLocRange(CyDocLoc begin, CyDocLoc end)
    {
    }

    public override void ShowLocs(IList<CyDocLoc> locations)
    {
    }

    public override void HideLocs(IList<CyDocLoc> locations)
    {
    }

    public override void CommitChanges()
    {
      //Not required. Nothing pending to commit.
    }

    public override bool ContainsUncommitedChanges
    {
      get { return false; }
    }

    protected override void UpdateDataFromModel()
    {
      // Pages are matched to the device's current count: with 4 pages and a count of 2, pages 3
      // and then 2 are removed; with a count of 6, pages 4 and 5 are added.
      uint mftCount = ResModel.MftCount;
      while (m_tabs.Pages.Count > mftCount)
      {
        TabStripPage page = (TabStripPage)m_tabs.Pages[m_tabs.Pages.Count - 1];
        // A removed page may still hold the canvas, so its controls are cleared before the page is
        // dropped.
        page.Controls.Clear();
        m_tabs.Pages.Remove(page);
      }

      while (m_tabs.Pages.Count < mftCount)
      {
        AddMftTagPage(m_tabs.Pages.Count);
      }

      m_mftControl.MFT = ResModel.CreateMftDataForEdit((uint)m_tabs.SelectedIndex);
      m_tabs.Pages[m_tabs.SelectedIndex].Controls.Add(m_mftControl);
    }

    protected override void UpdateErrorsFromModel()
    {
    }

    public override object UndoHelperObj
    {
      get
      {
        // Undo stores the selected tab index as a boxed int, and setting it back restores that
        // tab.
        return m_tabs.SelectedIndex;
      }
      set
      {
        Debug.Assert(value is int);
        int idx = (int)value;
        m_tabs.SelectedIndex = idx;
      }
    }
    /// <summary>
    /// Passed to the canvas as its zoom callback; the canvas fits the rectangle within the zoom
    /// limits, and its resulting scale is copied to the editor so the zoom display agrees.
    /// </summary>
    void ZoomToRect(System.Drawing.RectangleF clientRect)
    {
      // Fit the clientRect to the visibleRect and adjust to guarantee 
      // max and min zoom constraints
      m_mftControl.ZoomTo(clientRect, MinZoomPercent, MaxZoomPercent);

      // Update the zoom scale on this panel.
      ZoomScale = m_mftControl.ZoomScale;
      UpdateZoomDisplay();
    }

    protected override void _zoomToPage()
    {
      m_mftControl.ZoomToFit(MinZoomPercent, MaxZoomPercent);
      UpdateZoomDisplay();
    }

    protected override float _zoomScale
    {
      get
      {
        return m_mftControl.ZoomScale;
      }
      set
      {
        m_mftControl.ZoomScale = value;
      }
    }

    private void SelectAllClicked(object sender, EventArgs e)
    {
      m_mftControl.SelectAll();
    }

    public void Execute(EventHandler<CyCommandClickedEventArgs> handler, object sender, CyCommandClickedEventArgs e)
    {
      handler(sender, e);
    }
    public bool IsValid(CyCommandID commandId)
    {
      // Command IDs are compared by reference, so only the same EditSelectAll object is accepted.
      if ((IsSelectedEditor()) && (ReferenceEquals(commandId, CyCommandIDs.EditSelectAll)))
      {
        return true;
      }
      return false;
    }

    private CyTabStrip m_tabs;
    private CyMftCanvas m_mftControl;
  }
}
