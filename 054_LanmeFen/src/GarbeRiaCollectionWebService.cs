/*
 * Uploads one spooled file to the collection service. Send reads the whole file, gzip-compresses
 * it in memory and passes the file name and compressed bytes to the DataCollectionService proxy.
 * Any failure makes Send return false instead of throwing. After Dispose releases the proxy, Send
 * returns false.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Web.Services.Protocols;
using System.Web.Services;
using System.Security;
using System.Web.Services.Description;
using System.IO.Compression;

namespace LanmeFen
{
    internal class GarbeRiaCollectionWebService : IGarbeRiaCollectionService, IDisposable
    {
        DataCollectionService m_service;
        #region Constructors

        public GarbeRiaCollectionWebService()
        {
            m_service = null;
            m_service = new LanmeFen.DataCollectionService();
            // Lets the proxy follow HTTP redirects returned by the service endpoint.
            m_service.AllowAutoRedirect = true;
        }

        #endregion

        #region IGarbeRiaCollectionService Members

        public bool Send(string canonicalFileName)
        {
            try
            {
                FileInfo fileInfo = new FileInfo(canonicalFileName);
                byte[] rawData = new byte[fileInfo.Length];
                // read the raw data from file
                using (FileStream fs = fileInfo.Open(FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    // The file was opened with FileShare.None, so a file held open elsewhere fails
                    // to open and Send returns false.
                    fs.Read(rawData, 0, (int)fileInfo.Length);
                }
                
                using(MemoryStream ms = new MemoryStream())// memory stream holds the compressed data
                {
                    // compressed the data
                    using (GZipStream stream = new GZipStream(ms, CompressionMode.Compress, true))
                    {
                        stream.Write(rawData, 0, rawData.Length);
                        // Closing the gzip stream writes its final block. The leaveOpen argument
                        // (true) keeps ms readable for the copy below.
                        stream.Close();

                        byte[] compressed = new byte[ms.Length];
                        ms.Seek(0, SeekOrigin.Begin);
                        ms.Read(compressed, 0, (int)ms.Length);
                        ms.Close();

                        // send the compressed data to the service
                        m_service.doInsertCollectionData("YOUR-COLLECTION-SERVICE-KEY", fileInfo.Name, compressed);
                    }
                }

                return true;
            }
            catch (System.Exception)
            {
                // Any read, compression or service error ends here. This method never deletes the
                // file.
                return false;
            }
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            m_service.Dispose();
            m_service = null;
        }

        #endregion
    }
}
