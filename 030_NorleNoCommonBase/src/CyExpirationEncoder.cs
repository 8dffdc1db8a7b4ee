using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace NorleNo.Common.Base
{
    /// <summary>
    /// A base class for the expiration encoder and decoder classes.
    /// </summary>
    public abstract class CyExpirationBase
    {
        /// <summary>
        /// XOR an array of bytes against another array of bytes.
        /// </summary>
        internal static byte[] ExclusiveOrBytes(byte[] leftByteArr, byte[] rightByteArr)
        {
            BitArray lhs = new BitArray(leftByteArr);
            BitArray rhs = new BitArray(rightByteArr);
            BitArray resultBitArr = lhs.Xor(rhs);
            byte[] resultByteArr = new byte[leftByteArr.Length];
            resultBitArr.CopyTo(resultByteArr, 0);
            return resultByteArr;
        }

        // Used to indicate that PSoCComponents don't automatically expire.
        protected const string NeverExpiresCode = "PCISBASW";
    }

    /// <summary>
    /// Utility class for encoding the expiration date of PSoC Components.
    /// </summary>
    public class CyExpirationEncoder : CyExpirationBase
    {
        #region Properties
        /// <summary>
        /// The encoded expiration data.
        /// </summary>
        public IEnumerable<byte> ExpiringData { get; protected set; }
        #endregion

        #region CTOR
        protected CyExpirationEncoder() { }
        #endregion

        /// <summary>
        /// Get encoded expiration data.
        /// </summary>
        /// <param name="keyFile"></param>
        /// <param name="expirationDate"></param>
        /// <returns></returns>
        public static CyRsltOrErr<CyExpirationEncoder> GetEncodedData(CySysPath keyFile, DateTime? expirationDate = null)
        {
            CyRsltOrErr<CyExpirationEncoder> rslt = null;
            try
            {
                using (FileStream keyFileStream = new FileStream(keyFile.ToString(), FileMode.Open, FileAccess.Read))
                {
                    rslt = GetEncodedData(keyFileStream, expirationDate);
                }
            }
            catch (Exception ex)
            {
                rslt = new CyRsltOrErr<CyExpirationEncoder>(ex);
            }
            return rslt;
        }

        /// <summary>
        /// Get encoded expiration data.
        /// </summary>
        /// <param name="keyStream"></param>
        /// <param name="expirationDate"></param>
        /// <returns></returns>
        public static CyRsltOrErr<CyExpirationEncoder> GetEncodedData(Stream keyStream, DateTime? expirationDate = null)
        {
            byte[] unencryptedData;
            if (!expirationDate.HasValue)
            {
                unencryptedData = Encoding.Unicode.GetBytes(NeverExpiresCode);
            }
            else
            {
                var rawString = expirationDate.Value.ToString("O");

                // Encode as YYYYMMDD
                string encodedString = rawString.Substring(0, 4);
                encodedString += rawString.Substring(5, 2);
                encodedString += rawString.Substring(8, 2);

                unencryptedData = Encoding.Unicode.GetBytes(encodedString);
            }

            // Encrypt the encoded data with a key.
            MD5 md5CryptoSvc = MD5.Create();
            byte[] key = md5CryptoSvc.ComputeHash(keyStream);
            byte[] encryptedData = ExclusiveOrBytes(key, unencryptedData);

            return new CyRsltOrErr<CyExpirationEncoder>(new CyExpirationEncoder() {ExpiringData = encryptedData});
        }
    }

    /// <summary>
    /// Utility class for decoding the expiration date of PSoC Components.
    /// </summary>
    public class CyExpirationDecoder : CyExpirationBase
    {
        // Value for DaysUntilExpiration when the the data indicates the component never expires.
        private const int NeverExpiresVal = -1;

        #region Properties
        /// <summary>
        /// Does this cyDNA or source component expire or not? (perpetually licensed components will never expire)
        /// </summary>
        public bool NeverExpires
        {
            get { return DaysUntilExpiration == NeverExpiresVal; }
        }

        /// <summary>
        /// Is this instantiation of a cyDNA expired?
        /// </summary>
        public bool IsExpired
        {
            get
            {
                // Note that cyDNAs can only expire on day boundaries (see cyDNA decoder component).
                return DaysUntilExpiration == 0;
            }
        }

        /// <summary>
        /// If the days until expiration count is equal to zero, then the cyDNA has expired.
        /// DaysUntilExpiration has the special value NeverExpiresVal for cyDNAs that never expire.
        /// </summary>
        public int DaysUntilExpiration { get; protected set; }
        #endregion

        #region CTOR
        protected CyExpirationDecoder()
        {
        }
        #endregion

        /// <summary>
        /// Decode the encoded expiration data.
        /// </summary>
        /// <param name="keyFile"></param>
        /// <param name="encodedFile"></param>
        /// <returns></returns>
        public static CyRsltOrErr<CyExpirationDecoder> GetDecodedData(CySysPath keyFile, CySysPath encodedFile)
        {
            CyRsltOrErr<CyExpirationDecoder> rslt = null;
            try
            {
                using (FileStream keyFileStream = new FileStream(keyFile.ToString(), FileMode.Open, FileAccess.Read))
                using (FileStream encodedFileStream = new FileStream(encodedFile.ToString(), FileMode.Open, FileAccess.Read))
                {
                    rslt = GetDecodedData(keyFileStream, encodedFileStream);
                }
            }
            catch (Exception ex)
            {
                rslt = new CyRsltOrErr<CyExpirationDecoder>(ex);
            }
            return rslt;
        }

        /// <summary>
        /// Decode the encoded expiration data.
        /// </summary>
        /// <param name="keyStream"></param>
        /// <param name="encodedStream"></param>
        /// <returns></returns>
        public static CyRsltOrErr<CyExpirationDecoder> GetDecodedData(Stream keyStream, Stream encodedStream)
        {
            // Decrypt the encoded data with a key.
            MD5 md5CryptoSvc = MD5.Create();
            byte[] key = md5CryptoSvc.ComputeHash(keyStream);

            // Read the encoded data from the stream.
            byte[] encryptedData = new byte[16];
            int bytesRead = encodedStream.Read(encryptedData, 0, 16);

            // Ensure integrity of the data.
            if (bytesRead != 16 || encodedStream.Length != 16)
            {
                return new CyRsltOrErr<CyExpirationDecoder>(new CyErr("This installation is corrupted. Please contact Galdenia to get assistance."));
            }

            // Decrypt the data.
            byte[] decryptedData = ExclusiveOrBytes(key, encryptedData);

            // Read the data.
            string decodedString = Encoding.Unicode.GetString(decryptedData);
            var dnaDecoder = new CyExpirationDecoder();

            // Process the data and return the result
            if (decodedString == NeverExpiresCode)
            {
                dnaDecoder.DaysUntilExpiration = NeverExpiresVal;
            }
            else
            {
                if (!decodedString.All(char.IsDigit) || decodedString.Length != 8)
                {
                    return new CyRsltOrErr<CyExpirationDecoder>(new CyErr("This installation is corrupted. Please contact Galdenia to get assistance."));
                }

                string trimmedString = decodedString.Substring(0, 4);
                trimmedString += "-";
                trimmedString += decodedString.Substring(4, 2);
                trimmedString += "-";
                trimmedString += decodedString.Substring(6, 2);

                DateTime expirationDate;
                bool couldParse = DateTime.TryParse(trimmedString, out expirationDate);
                if (!couldParse)
                {
                    return new CyRsltOrErr<CyExpirationDecoder>(new CyErr("This installation is corrupted. Please contact Galdenia to get assistance."));
                }

                // Perform differencing and round up.
                var dateOffset = expirationDate - DateTime.Now;
                var differenceInDays = (int) Math.Ceiling(dateOffset.TotalDays);
                if (differenceInDays <= 0)
                {
                    // Once here, the client should be notified and checks on the client should fail.
                    // It is possible for the client to set their clock forward in order to simulate the passage of time.
                    // We don't want to have them be able to mod their clocks backwards though, since it allows them to circumvent
                    // any and all time-based restrictions.
                    dnaDecoder.DaysUntilExpiration = 0;
                }
                else
                {
                    // Set some positive value not equal to zero; zero means that the component has expired.
                    // Don't need to reset the value here, since it should be defaulted to zero.
                    dnaDecoder.DaysUntilExpiration = differenceInDays;
                }
            }

            // Success!
            return new CyRsltOrErr<CyExpirationDecoder>(dnaDecoder);
        }
    }
}
