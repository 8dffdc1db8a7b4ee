/*
 * Tests CyPinInfo.LoadInfo, which parses pin XML into text per pin index along with a version. It
 * also checks that Text writes edits back so they survive a reload, and that empty or malformed
 * input still yields an object at the given version.
 */
using NorleNo.Extensions.Common;
using NorleNo.PrivoNo.PrivoNo3.Fitter.DesignWideResources;
using Xunit;

namespace NorleNo.Tests
{
    /// <summary>CyPinInfo: per-pin text kept in a parameter's XML.</summary>
    public class P011_PinInfoTests
    {
        [Fact]
        public void LoadsPinInformationFromItsXml()
        {
            CyPinInfo info;
            // The Version attribute 2 wins over the given 1; the stored form `=LED` reads back as
            // LED, and the empty pin2 counts as present with empty text.
            Assert.True(CyPinInfo.LoadInfo("<PinAliases Version='2'><pin0>`=LED`</pin0><pin2 /></PinAliases>",
                "PinAliases", 1, true, out info).IsOk);
            Assert.Equal(2, info.Version);
            Assert.Equal("LED", info.GetPinInfo(0));
            Assert.True(info.ContainsPinInfo(2));
            Assert.Equal("", info.GetPinInfo(2));
            Assert.False(info.ContainsPinInfo(1));

            // Setting pin 1 adds a new entry, and setting pin 0 replaces the old one.
            info.SetPinInfo(1, "BTN");
            info.SetPinInfo(0, "LED2");
            CyPinInfo reloaded;
            CyPinInfo.LoadInfo(info.Text, "PinAliases", 1, true, out reloaded);
            Assert.Equal("BTN", reloaded.GetPinInfo(1));
            Assert.Equal("LED2", reloaded.GetPinInfo(0));
        }

        [Fact]
        public void EmptyOrBadTextGivesAnEmptyDocumentAtTheGivenVersion()
        {
            CyPinInfo info;
            // Empty text is accepted, and the version comes from the argument, 3.
            Assert.True(CyPinInfo.LoadInfo("", "Shielding", 3, false, out info).IsOk);
            Assert.Equal(3, info.Version);
            Assert.Equal("", info.GetPinInfo(0));

            // Malformed XML returns an error, yet info is still set, at version 3.
            CyCustErr err = CyPinInfo.LoadInfo("<broken", "Shielding", 3, false, out info);
            Assert.True(err.IsNotOk);
            Assert.StartsWith("Invalid XML format.", err.Message);
            Assert.Equal(3, info.Version);
        }
    }
}
