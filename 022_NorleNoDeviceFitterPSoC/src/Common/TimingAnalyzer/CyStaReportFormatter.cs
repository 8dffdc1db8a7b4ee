/*
 * Abstract base for timing report writers. It holds the output TextWriter and offers BeginSection
 * overloads that default the description to null and the indent to 0 before calling the abstract
 * form. Dispose and the finalizer both reach Close through the usual dispose pattern, and a helper
 * gathers supply-pin voltages for report condition data.
 */
using System;
using System.Collections.Generic;
using System.IO;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.Tools.TimingAnalyzer;
using NorleNo.Device.FitterPSoC.Common.Arch;

namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
    internal abstract class CyStaReportFormatter : IDisposable
    {
        public TextWriter OutputStream { get; protected set; }

        protected bool CloseStreams { get; set; }

        protected CyStaReportFormatter(TextWriter outputStream)
        {
            this.OutputStream = outputStream;
            this.CloseStreams = true;
        }

        public void BeginSection(string name)
        {
            this.BeginSection(name, null, 0);
        }

        public void BeginSection(string name, int indent)
        {
            this.BeginSection(name, null, indent);
        }

        public void EndSection()
        {
            this.EndSection(0);
        }

        public void BeginSection(string name, string description)
        {
            this.BeginSection(name, description, 0);
        }

        public abstract void BeginSection(string name, string description, int indent);

        public abstract void EndSection(int indent);

        /// <summary>
        /// Maps each voltage pin name to its voltage string, skipping the pin whose name equals
        /// VddaPinName. A repeated pin name would make Add throw.
        /// </summary>
        protected static Dictionary<string, string> GetConditionData(CyPkDB db)
        {
            var conds = new Dictionary<string, string>();

            var systemModel = db.DWRMgr.GetResourceModel<FitLib.DesignWideResources.Systems.CySystemModel>(CyResourceType.System);
            foreach(string pinName in systemModel.VoltagePins)
            {
                if (pinName == systemModel.VddaPinName)
                    continue;

                conds.Add(pinName, systemModel.GetPinVoltage(pinName));
            }

            return conds;
        }

        public abstract void Close();

        public abstract CyTableWriter CreateTableWriter(string tableType, bool allowTxtSubTable);

        public virtual CyTableWriter CreateTableWriter(string tableType)
        {
            return CreateTableWriter(tableType, true);
        }

        #region IDisposable implementation

        public void Dispose()
        {
            // SuppressFinalize after disposing stops the finalizer from running Dispose(false)
            // later.
            this.Dispose(true);

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Close runs only on explicit disposal. The finalizer passes false, so Close is never
        /// called from finalization.
        /// </summary>
        public virtual void Dispose(bool isDisposing)
        {
            if (isDisposing)
                this.Close();
        }

        ~CyStaReportFormatter()
        {
            this.Dispose(false);
        }

        #endregion IDisposable implementation
    }
}
