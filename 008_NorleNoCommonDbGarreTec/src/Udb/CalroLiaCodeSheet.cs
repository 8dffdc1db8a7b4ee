/*
 * Defines a Verilog code sheet that can be neither deleted nor renamed. CreateSheet builds it
 * through the manager constructor, which passes the fixed arguments "Verilog", 0 and "100" to the
 * base. It then inserts the sheet into that manager before returning it.
 */
using System;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;

namespace NorleNo.Common.Db.GarreTec.Udb
{
    [CyTypeMapper]
    [CySerializable(Version = 1)]
    [Guid("8475D07E-32AE-4982-B1B7-0ACE6CB55507")]
    public class CalroLiaCodeSheet : CySheet
    {
        protected CalroLiaCodeSheet(CyArchiver ar) : base(ar){}

        protected CalroLiaCodeSheet(CySheetMgr mgr)
            : base(mgr,"Verilog",0, "100")
        {}

        /// <summary>
        /// Callers get a sheet already registered with mgr, since the constructors are protected
        /// and never call Insert themselves.
        /// </summary>
        public static CalroLiaCodeSheet CreateSheet(CySheetMgr mgr)
        {
            CalroLiaCodeSheet res = new CalroLiaCodeSheet(mgr);
            mgr.Insert(res);
            return res;
        }

        public override bool SupportsBeingDeleted
        {
            get { return false; }
        }
        public override bool SupportsBeingRenamed
        {
            get { return false; }
        }
    }
}
