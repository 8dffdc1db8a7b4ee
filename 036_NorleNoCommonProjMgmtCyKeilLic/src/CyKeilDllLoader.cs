/*
 * Reads and changes licence data through four native functions of the licence library. Each public
 * method hands the native side fixed-size ANSI buffers, runs the call through Call, and builds its
 * result from those buffers and the error Call returns. Call turns a zero return into Ok and any
 * other return into an error carrying that code. Dispose only sets a flag, and from then on every
 * method throws ObjectDisposedException.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using NorleNo.Common.Base;

namespace NorleNo.Common.ProjMgmt.CyKeilLic
{
    /// <summary>A product licensed in the Keil tool chain: its name, licence code and support end date.</summary>
    public class CyKeilProductInfo
    {
        public CyKeilProductInfo(string name, string license, string supportExpirationDate)
        {
            Name = name;
            License = license;
            SupportExpirationDate = supportExpirationDate;
        }

        public string Name { get; private set; }
        public string License { get; private set; }
        public string SupportExpirationDate { get; private set; }
    }

    /// <summary>
    /// Calls the Keil licence library (KeilLicense.dll, installed with the Keil tool chain): the
    /// computer ID, adding a licence code, and the licensed products. A library that cannot be
    /// loaded gives an error, never an answer.
    /// </summary>
    public class CyKeilDllLoader : IDisposable
    {
        const string KEIL_LICENSE_DLL = "KeilLicense.dll";
        /// <summary>
        /// Capacity of every StringBuilder buffer; the same number is passed as the native size
        /// argument, so the two stay in step.
        /// </summary>
        const int TEXT_SIZE = 256;
        private bool m_disposed;

        [DllImport(KEIL_LICENSE_DLL, CharSet = CharSet.Ansi)]
        private static extern int KlcGetComputerId(StringBuilder buf, int size);

        [DllImport(KEIL_LICENSE_DLL, CharSet = CharSet.Ansi)]
        private static extern int KlcAddLicense(string code, StringBuilder msg, int msgSize);

        [DllImport(KEIL_LICENSE_DLL)]
        private static extern int KlcGetProductCount();

        [DllImport(KEIL_LICENSE_DLL, CharSet = CharSet.Ansi)]
        private static extern int KlcGetProduct(int index, StringBuilder name, StringBuilder license, StringBuilder supportEnd, int size);

        public string GetCIDInfo(out CyErr err)
        {
            StringBuilder cid = new StringBuilder(TEXT_SIZE);
            err = Call(() => KlcGetComputerId(cid, TEXT_SIZE), "Unable to read the computer ID");
            // On failure the buffer is ignored and an empty string comes back, so callers must
            // check err, not the text.
            return err.IsOk ? cid.ToString() : string.Empty;
        }

        public CyErr AddLICInfo(string lic)
        {
            StringBuilder msg = new StringBuilder(TEXT_SIZE);
            CyErr err = Call(() => KlcAddLicense(lic, msg, TEXT_SIZE), "Unable to add the licence code");
            // A failure that comes with a message from the native side keeps the returned code but
            // replaces the generic text with that message; without a message the generic error
            // stands.
            return (err.IsNotOk && msg.Length != 0) ? new CyErr(err.ErrorId, msg.ToString()) : err;
        }

        public ICollection<CyKeilProductInfo> GetAllProducts(out CyErr err)
        {
            List<CyKeilProductInfo> products = new List<CyKeilProductInfo>();
            int count = 0;
            // The count leaves the lambda through the captured local; a negative count becomes the
            // error code, and zero or more counts as success. Example: -2 gives an error with code
            // -2 and an empty list, while 3 gives three reads.
            err = Call(() => { count = KlcGetProductCount(); return count < 0 ? count : 0; }, "Unable to read the licensed products");
            // Reading stops after the first failed call.
            for (int i = 0; err.IsOk && i < count; i++)
            {
                StringBuilder name = new StringBuilder(TEXT_SIZE), lic = new StringBuilder(TEXT_SIZE), date = new StringBuilder(TEXT_SIZE);
                err = Call(() => KlcGetProduct(i, name, lic, date, TEXT_SIZE), "Unable to read the licensed products");
                products.Add(new CyKeilProductInfo(name.ToString(), lic.ToString(), date.ToString()));
            }
            return products;
        }

        /// <summary>Ok when the call returns 0, else failMsg with the returned code.</summary>
        private CyErr Call(Func<int> call, string failMsg)
        {
            if (m_disposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            try
            {
                // Only a missing library or entry point becomes an error; any other exception from
                // the call reaches the caller.
                int result = call();
                return result == 0 ? CyErr.Ok : new CyErr(result, failMsg);
            }
            catch (DllNotFoundException e)
            {
                return new CyErr("{0} cannot be loaded: {1}", KEIL_LICENSE_DLL, e.Message);
            }
            catch (EntryPointNotFoundException e)
            {
                return new CyErr("{0} cannot be loaded: {1}", KEIL_LICENSE_DLL, e.Message);
            }
        }

        public void Dispose()
        {
            m_disposed = true;
        }
    }
}
