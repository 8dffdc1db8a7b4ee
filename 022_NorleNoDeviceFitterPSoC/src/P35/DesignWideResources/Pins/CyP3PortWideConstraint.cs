using System.Collections.Generic;

using System.Diagnostics.CodeAnalysis;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Pins;
using NorleNo.Device.FitterPSoC.Common.Mapped;

namespace NorleNo.Device.FitterPSoC.P35.DesignWideResources.Pins
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Company Standard")]
    class CyP3PortWideConstraint : CyPkPortWideConstraint
    {
        private const string SETTING_POR = "POR State";
        #region Constructors
        internal CyP3PortWideConstraint(int portNum)
            : base(portNum)
        { }

        /// <summary>
        /// Copy constructor used by Clone so copies keep the same concrete type.
        /// </summary>
        internal CyP3PortWideConstraint(CyP3PortWideConstraint other)
            :base(other)
        { }
        #endregion

        internal override CyPkPortWideConstraint Clone()
        {
            return new CyP3PortWideConstraint(this);
        }

        /// <summary>
        /// Collects a CyPortWideSetting for each PIN Feature param which is to be 
        /// compared enclosed in a list.
        /// </summary>
        /// <param name="ioCell">The CyPkIOCell whose settings will be collected.</param>
        /// <returns>The list of settings.</returns>
        protected override IList<CyPortWideSetting> GetSettings(ICyPkIOCell ioCell)
        {
            IList<CyPortWideSetting> settings = base.GetSettings(ioCell);
            // A cell with no POR preference adds no setting, so it never conflicts with other
            // cells on the port.
            if (ioCell.PORState != CyPkIOCell.PORModes.ANY)
            {
                // The cell name is recorded so a mismatch can name the pin that disagrees.
                settings.Add(new CyPortWideSetting(SETTING_POR, ioCell.PORState.ToString(), ioCell.Name));
            }
            return settings;
        }
    }
}
