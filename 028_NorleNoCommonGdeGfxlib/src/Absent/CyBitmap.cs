/*
 * Wraps an Image so the archiver can store it. Before serialization the image is encoded as PNG
 * bytes into m_png, and after serialization those bytes are dropped again. After a load only the
 * bytes exist, and the Bitmap property decodes them into an image the first time it is read. The
 * same PNG encoding is hashed to give an MD5 checksum.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using NorleNo.Common.Base;

namespace NorleNo.Common.GdeGfxlib
{
    /// <summary>
    /// An image that can be archived: it is saved as PNG bytes and decoded again on first use
    /// after a load.
    /// </summary>
    [CyTypeMapper]
    [Guid("3F5BE8B4-51BF-4F60-9C62-45A8256D772F")]
    [CySerializable(Version = 1)]
    public class CyBitmap : IDisposable
    {
        private byte[] m_png;

        [CyNonSerializable]
        private Image m_image;

        [CyCustomDeserializationConstructorV2]
        private CyBitmap(CyArchiver ar)
        {
        }

        public CyBitmap(Image image)
        {
            m_image = image;
        }

        public Image Bitmap
        {
            get
            {
                if (m_image == null && m_png != null)
                {
                    // The stream is not disposed, because a Bitmap made from a stream needs that
                    // stream for as long as the Bitmap lives.
                    m_image = new Bitmap(new MemoryStream(m_png));
                }
                return m_image;
            }
        }

        private byte[] GetPngBytes()
        {
            using (MemoryStream ms = new MemoryStream())
            {
                // Going through Bitmap makes sure an image that is still only bytes is decoded
                // before it is encoded again.
                Bitmap.Save(ms, ImageFormat.Png);
                return ms.ToArray();
            }
        }

        /// <summary>The MD5 of the image's PNG encoding, as hex digits.</summary>
        public string ComputeMd5Checksum()
        {
            using (MD5 md5 = MD5.Create())
            {
                return BitConverter.ToString(md5.ComputeHash(GetPngBytes())).Replace("-", "");
            }
        }

        [CyOnBeforeSerializationV2]
        private void BeforeSerializeV2(CyArchiver ar)
        {
            m_png = GetPngBytes();
        }

        [CyOnAfterSerializationV2]
        private void AfterSerializeV2(CyArchiver ar)
        {
            // The bytes are kept only while serialization runs.
            m_png = null;
        }

        public void Dispose()
        {
            if (m_image != null)
            {
                m_image.Dispose();
                m_image = null;
            }
        }
    }
}
