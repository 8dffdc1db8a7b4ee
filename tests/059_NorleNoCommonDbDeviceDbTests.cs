using System;
using System.Collections.Generic;
using System.IO;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using Xunit;

namespace NorleNo.Tests
{
    /// <summary>
    /// A device's data file (a devices file line's data=) as the catalog reads it: a bad line is the catalog's error,
    /// naming the file and the line, and the device keeps no data.
    /// </summary>
    [Collection("serial")]
    public class P059_DeviceDataTests : IDisposable
    {
        readonly CyApp m_app = CyApp.CreateConsoleUnattendedApp(new string[0]);
        readonly string m_dir = Path.Combine(Path.GetTempPath(), "p059-data-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            m_app.Dispose();
            Directory.Delete(m_dir, true);
        }

        [Fact]
        public void ABadLineIsReportedWithItsLineNumberAndTheDeviceKeepsNoData()
        {
            Directory.CreateDirectory(m_dir);
            File.WriteAllText(Path.Combine(m_dir, "devices.txt"), "0x1 D FM data=d.txt\n");
            File.WriteAllText(Path.Combine(m_dir, "d.txt"), "# D's data\ncount fm_mfs 2\npin 1 Q0[0]\n");
            var lines = new List<string>();
            CyApp.CurrentMsgMgr.AddUnattenedDisplay(new P022_MessageLines { Written = lines });

            ICyDcDevice device = new CyDcCatalog(Path.Combine(m_dir, "devices.txt")).GetDevice("D");
            Assert.Null(device.DeviceParams);
            Assert.Contains(lines, l => l.Contains("d.txt, line 3: 'Q0[0]' is no port pin (P<port>[<pin>])."));
        }
    }
}
