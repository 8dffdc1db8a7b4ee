using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.GdeGfxlib;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceViewer
{
    /// <summary>
    /// Generic over the carrier type so subclasses get a typed Carrier; the base class's own
    /// Carrier is hidden by the new property, and only this one is set by UpdateUsed.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("{Name} IsUsed={IsUsed}")]
    internal abstract class CyDvElementShape<T> : CyLabledRectangleShape, ICyDvPropertiesElement where T : CyCarrier
    {

    #region Fields

        /// <summary>
        /// The name of this shape
        /// </summary>
        public readonly String Name;
        /// <summary>
        /// The bounds of this rectangle without drawing any shapes across it
        /// </summary>
        protected readonly RectangleF RegularBounds;

    #endregion

    #region Properties

        /// <summary>
        /// Whether or not this element is connected to anything
        /// </summary>
        public bool IsUsed { get; protected set; }
        /// <summary>
        /// The carrier of this shape
        /// </summary>
        internal new T Carrier { get; private set; }
        /// <summary>
        /// Get all of the shapes within this one including lines.
        /// </summary>
        public virtual IEnumerable<CyShape> AllSubShapes
        {
            get
            {
                // Empty by default; shapes that own jacks, lines or other children override this
                // so they can be styled or selected together.
                yield break;
            }
        }
        /// <summary>
        /// Get the NorleNo.Common.Db.DeviceDb.Arch name of Carrier object if it is not null;
        /// otherwise string.Empty.
        /// </summary>
        public String ResourceName
        {
            get
            {
                if (null == Carrier)
                {
                    return String.Empty;
                }

                // Carrier is already a CyCarrier through the generic constraint, so this cast
                // always succeeds when Carrier is not null.
                CyCarrier carrier = Carrier as CyCarrier;
                return carrier.Name.Value;
            }
        }

    #endregion

    #region Structors

        /// <summary>
        /// Construct a new CyDvElementShape.
        /// </summary>
        /// <param name="name">The name of carrier.</param>
        /// <param name="bounds">The box bounds (not deflated border.)</param>
        /// <param name="size">The size of carrier in the toolwindow.</param>
        /// <param name="format">The font alignment info.</param>
        public CyDvElementShape(String name, RectangleF bounds, float size, StringFormat format)
            : base(CyDvUtils.DeflateBorder(bounds), name, size, FontFamily.GenericSansSerif, format, FontStyle.Regular)
        {
            // The label is drawn inside the deflated bounds while RegularBounds keeps the
            // undeflated box, so layout code can still line shapes up on the full grid cell.
            Name = name;
            Selectable = true;
            RegularBounds = bounds;
            // note: not calling UpdateDisplayStyleForUsage() because IsUsed is false here
            CyDvStyles.SetObjectStyles(CyDvStyles.BLOCK_UNUSED_STYLE, new CyShape[] { this });
        }

    #endregion

    #region ICyDvPropertiesElement Members

        /// <summary>
        /// Gets the text to display on the properties tool window when this object is selected
        /// </summary>
        /// <returns>the text</returns>
        public virtual String GetProperties()
        {
            // The "as" cast yields null when the carrier is not a CyBox, and GetToolWindowText
            // then returns an empty string instead of throwing.
            return CyDvUtils.GetToolWindowText(Carrier as CyBox);
        }

        /// <summary>
        /// Gets the names of the signals of the carried box
        /// </summary>
        /// <returns>the signal names</returns>
        public virtual CyVector<String> GetSignals()
        {
            CyVector<String> ret = new CyVector<string>();
            if (null != Carrier)
            {
                // A non-null carrier that is not a CyBox makes this cast null and throws, so this
                // method assumes box carriers.
                CyDictionary<Int32, CySignal> signals = (Carrier as CyBox).GetSignalList();
                foreach (CySignal prop in signals.Values)
                {
                    ret.Add(prop.Name.Value);
                }
            }
            return ret;
        }

    #endregion

    #region Helpers

        /// <summary>
        /// Will draw the block in the toolwindow using the given style.
        /// </summary>
        /// <param name="e">The painting info.</param>
        /// <param name="style">The linetype and fillin style.</param>
        protected void DrawGeneric(PaintEventArgs e, CyStyle style)
        {
            base.pvt_Draw(e, style);
        }
        /// <summary>
        /// Assigns the carrier, sets the IsUsed flag from what it is carrying, gathers its nets and
        /// updates the display style accordingly.
        /// </summary>
        public virtual void UpdateUsed(T carrier, ref SortedDictionary<String, CyNetInfo> nets)
        {
            Carrier = carrier;
            // A carrier that exists but carries nothing still counts as unused, so an empty block
            // keeps the unused style.
            IsUsed = carrier != null && null != carrier.Carrying;
            // Nets are gathered after Carrier is set, because GatherNets reads Carrier; for a null
            // carrier it adds nothing.
            GatherNets(ref nets);
            // Restyling comes last so it reflects the IsUsed value computed above, which also
            // switches the label colour.
            UpdateDisplayStyleForUsage();
        }
        /// <summary>
        /// Call this to give the object the currently assigned style based on its IsUsed flag. It will use 
        /// CyDvStyles.BLOCK_USED_STYLE if IsUsed is true, CyDvStyles.BLOCK_UNUSED_STYLE otherwise.
        /// </summary>
        protected void UpdateDisplayStyleForUsage()
        {
            CyStyle[] styles = IsUsed ? CyDvStyles.BLOCK_USED_STYLE : CyDvStyles.BLOCK_UNUSED_STYLE;
            LabelColor = IsUsed ? CyDvStyles.USED_TEXT_COLOR : CyDvStyles.UNUSED_TEXT_COLOR;
            CyDvStyles.SetObjectStyles(styles, new CyShape[] { this });
        }
        /// <summary>
        /// Selects or deselects the parts of this shape that belong to the given nets.
        /// </summary>
        /// <param name="nets">The nets with the style to use for them.</param>
        /// <param name="select">Whether to select or deselect.</param>
        public abstract void ToggleSelection(IEnumerable<CyPair<CyNetInfo, CyStyle>> nets, bool select);
        /// <summary>
        /// Get the jack represented by the provided index.
        /// </summary>
        /// <param name="jack">The index of the jack.</param>
        /// <returns>The shape representing the jack.</returns>
        protected abstract CyShape GetJack(Int32 jack);
        /// <summary>
        /// Give injacks and outjacks their chance to connect to nets and ultimately to the view's 
        /// wire bundles (defaults to one call to GatherNets_Terminal). Only implement as necessary.
        /// </summary>
        protected virtual void GatherNets(ref SortedDictionary<String, CyNetInfo> nets)
        {
            GatherNets_Terminal(ref nets);
        }
        /// <summary>
        /// Adds a net for every signal of the carried box that is not yet in the list
        /// </summary>
        /// <param name="nets">list of all nets</param>
        protected void GatherNets_PassThrough(ref SortedDictionary<String, CyNetInfo> nets)
        {
            CyBox box = Carrier as CyBox;
            if (box != null)
            {
                CyNetInfo net;
                CyDictionary<Int32, CySignal> signals = box.GetSignalList();
                foreach(KeyValuePair<Int32, CySignal> kvp in signals)
                {
                    // Shared dictionary keyed by signal name: a signal already added by another
                    // shape is reused, so each name maps to one CyNetInfo.
                    if (!nets.TryGetValue(kvp.Value.Name.Value, out net))
                    {
                        net = new CyNetInfo(kvp.Value.Name.Value);
                        nets.Add(net.Name, net);
                    }
                }
            }
        }
        /// <summary>
        /// Connects the jacks of the carried box to their nets as sources or sinks
        /// </summary>
        /// <param name="nets">list of all nets</param>
        protected void GatherNets_Terminal(ref SortedDictionary<String, CyNetInfo> nets)
        {
            CyBox box = Carrier as CyBox;
            if (box != null)
            {
                CyNetInfo net;
                foreach (CyJack jack in box)
                {
                    if (jack.Signal != null)
                    {
                        // Nets are looked up by name and created on first sight, so several jacks
                        // on the same signal join one net instead of adding a duplicate key.
                        if (!nets.TryGetValue(jack.Signal.Name.Value, out net))
                        {
                            net = new CyNetInfo(jack.Signal.Name.Value);
                            nets.Add(net.Name, net);
                        }
                        if (jack.IsOutput)
                        {
                            // A net holds one source, so a later output jack on the same net
                            // replaces an earlier one rather than adding to it.
                            net.Source = GetJack(jack.JackIdx);
                        }
                        else if (jack.IsInput)
                        {
                            net.AddSink(GetJack(jack.JackIdx));
                        }
                        else
                        {
                            // A jack that is neither input nor output counts as the source only
                            // when the signal's source jack belongs to this same box; otherwise it
                            // is a sink.
                            if (null != box.GetJack(jack.Signal.Source))
                            {
                                net.Source = GetJack(jack.JackIdx);
                            }
                            else
                            {
                                net.AddSink(GetJack(jack.JackIdx));
                            }
                        }
                    }
                }
            }
        }

    #endregion
    }
}
