using System.IO;
using MelsaVo.Core.Models;
using MelsaVo.Core.Utilities;
using Xunit;

namespace MelsaVo.Tests.Core
{
    public class MeterResponseDatabaseTests
    {
        [Fact]
        public void SavedTemplateLoadsBackEqual()
        {
            string path = Path.Combine(TestAppData.Root, "roundtrip.csv");
            // A header-only template with no entries, so the add below creates the only entry.
            File.WriteAllText(path, "Protocol,DL/T 698\r\nAddress,000000000001\r\n");
            var database = new MeterResponseDatabase();
            Assert.True(database.LoadFromCsv(path).Success);
            // The unspaced response and the description with a comma and quotes check hex
            // normalising and CSV quoting through a save and load.
            Assert.True(database.AddEntryAndSave(path, "05 01 00 40 01 02 00 00", "85010040010200", "address, \"quoted\"").Success);
            // Index 1 is out of range with one entry, so the update fails and the file stays as
            // saved.
            Assert.False(database.UpdateEntryAndSave(path, 1, "05", "85", "x").Success);

            var loaded = new MeterResponseDatabase();
            Assert.True(loaded.LoadFromCsv(path).Success);
            Assert.Equal("DL/T 698", loaded.Protocol);
            Assert.Equal("000000000001", loaded.DeviceAddress);
            Assert.False(loaded.IsFullFrameProtocol);
            var entry = Assert.Single(loaded.Entries);
            Assert.Equal("05 01 00 40 01 02 00 00", entry.RequestApdu);
            Assert.Equal("85 01 00 40 01 02 00", entry.ResponseApdu);
            Assert.Equal("address, \"quoted\"", entry.Description);
        }

        [Fact]
        public void HexInputIsNormalisedOrRejected()
        {
            // Spaces and line breaks are dropped, digits are paired and letters upper-cased. An
            // odd digit count, a non-hex character or blank input is rejected.
            Assert.True(MeterResponseDatabase.TryNormalizeHexInput(" 68 1104\r\naa", out string normalized, out _));
            Assert.Equal("68 11 04 AA", normalized);
            Assert.False(MeterResponseDatabase.TryNormalizeHexInput("68 110", out _, out string error));
            Assert.NotEmpty(error);
            Assert.False(MeterResponseDatabase.TryNormalizeHexInput("68 1G", out _, out _));
            Assert.False(MeterResponseDatabase.TryNormalizeHexInput("  ", out _, out _));
        }

        [Fact]
        public void FindResponseIgnoresThePiidByteOnly()
        {
            string path = Path.Combine(TestAppData.Root, "piid.csv");
            File.WriteAllText(path, "Request,Response,Description\r\n05 01 01 40 01 02 00 00,85 01 01 00,a\r\n");
            var database = new MeterResponseDatabase();
            database.LoadFromCsv(path);

            // Only the third byte, the PIID, is ignored. A different second byte or a shorter
            // request finds nothing.
            Assert.Same(database.Entries[0], database.FindResponse(HexConverter.HexStringToByteArray("05 01 3F 40 01 02 00 00")));
            Assert.Null(database.FindResponse(HexConverter.HexStringToByteArray("05 02 01 40 01 02 00 00")));
            Assert.Null(database.FindResponse(HexConverter.HexStringToByteArray("05 01 01 40 01 02 00")));
        }
    }
}
