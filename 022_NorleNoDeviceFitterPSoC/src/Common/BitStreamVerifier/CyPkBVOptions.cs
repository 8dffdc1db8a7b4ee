/*
 * Reads three custom fitter flags from CyOptions once, at construction, and exposes them as
 * read-only booleans that control whether bitstream verification runs and whether its errors or
 * internal errors fail the fit.
 */
using System.Diagnostics;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Base;
using NorleNo.Device.FitLib.Tools;

namespace NorleNo.Device.FitterPSoC.Common.BitStreamVerifier
{
    class CyPkBVOptions
    {
        private bool m_isFail;
        private bool m_isFailInternal;
        private bool m_isDisableVerification;
        public CyPkBVOptions(CyOptions options)
        {
            // Each flag is true only when that custom argument was set; later changes to options
            // are not seen here.
            m_isFail = options.IsCustomArgSet((CyOptions.CustomOption)CyP3FitOptions.FT_BV_FAIL_ON_ERR);
            m_isFailInternal = options.IsCustomArgSet((CyOptions.CustomOption)CyP3FitOptions.FT_BV_FAIL_ON_IERR);
            m_isDisableVerification = options.IsCustomArgSet((CyOptions.CustomOption)CyP3FitOptions.FT_NO_VERIFY);
        }


        public bool IsFailOnVerificationError
        {
            [DebuggerStepThrough]
            get { return m_isFail; }
        }

        public bool IsFailOnInternalError
        {
            [DebuggerStepThrough]
            get { return m_isFailInternal; }
        }

        public bool IsDisableVerification
        {
            [DebuggerStepThrough]
            get { return m_isDisableVerification; }
        }
    }
}
