using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using MelsaVo.Business.Application.Communication;
using MelsaVo.Business.Application.Protocol;
using MelsaVo.Business.Application.UseCases.DeviceInfo;
using MelsaVo.Business.Application.UseCases.LocalUpgrade;
using MelsaVo.Business.Application.UseCases.Maintenance;
using MelsaVo.Core.Models;
using MelsaVo.Core.Services;
using MelsaVo.Core.Utilities;
using MelsaVo.Protocols.DLT698;
using Xunit;

namespace MelsaVo.Tests.Business
{
    public class BusinessJobTests
    {
        private const string Time = "40 00 02 00 01 1C 07 E9 06 0F 0C 1E 00";
        private const string Address = "40 01 02 00 01 09 06 00 00 00 00 00 01";
        private const string Version = "43 00 03 00 01 02 02 0A 04 41 42 43 44 0A 04 56 31 2E 30";

        /// <summary>
        /// Every frame in these tests addresses server 000000000001.
        /// </summary>
        private static byte[] Frame(string apduHex)
        {
            return DLT698Framing.BuildFrame(HexConverter.HexStringToByteArray(apduHex), 0, "000000000001");
        }

        [Fact]
        public void DeviceInfoReadsSingleAndListResponses()
        {
            var useCase = new DeviceInfoUseCase();

            Assert.Equal(new DateTime(2025, 6, 15, 12, 30, 0), useCase.ParseFrame(Frame("85 01 01 " + Time + " 00 00")).DeviceTime);
            Assert.Equal("000000000001", useCase.ParseFrame(Frame("85 01 01 " + Address + " 00 00")).Address);
            Dictionary<string, string> version = useCase.ParseFrame(Frame("85 01 01 " + Version + " 00 00")).ManufacturerInfo;
            Assert.Equal(new[] { "ABCD", "V1.0" }, new[] { version["Chip"], version["Module"] });

            // A list is decoded by the object parsers alone.
            DeviceInfoSnapshot list = useCase.ParseFrame(Frame("85 02 01 03 " + Time + " " + Address + " " + Version + " 00 00"));
            Assert.Equal(new DateTime(2025, 6, 15, 12, 30, 0), list.DeviceTime);
            Assert.Equal("000000000001", list.Address);
            Assert.Equal("V1.0", list.ManufacturerInfo["Module"]);

            // Current (2001) is read like voltage: a one-phase array, or a single value, of 2.000 A.
            Assert.Equal("2", useCase.ParseFrame(Frame("85 01 01 20 01 02 00 01 01 01 05 00 00 07 D0 00 00")).InverterInfo.Values.Single());
            Assert.Equal("2", useCase.ParseFrame(Frame("85 01 01 20 01 02 00 01 05 00 00 07 D0 00 00")).InverterInfo.Values.Single());
        }

        [Fact]
        public void MaintenanceWriteReadsBackAsTheSameSettings()
        {
            var useCase = new MaintenanceUseCase();
            var settings = new MaintenanceSettings
            {
                CollectionEnabled = true,
                AdaptiveEnabled = true,
                LogSaveEnabled = true,
                LocalReadPeriod = 5,
                LogLevel = 3,
                LogPort = 16,
                TaskBits = 300
            };
            byte[] set = HexConverter.HexStringToByteArray(useCase.BuildWriteRequest(settings));
            Assert.Equal("06 01 00 43 80 02 00", HexConverter.ByteArrayToHexString(set.Take(7).ToArray()));
            // The SET's data, between the OAD and the closing time-tag byte, as a GET-Response.
            string data = HexConverter.ByteArrayToHexString(set.Skip(7).Take(set.Length - 8).ToArray());

            MaintenanceSettings read = useCase.ParseFrame(Frame("85 01 00 43 80 02 00 01 " + data + " 00 00"));
            // Every public property is compared by reflection, so a new setting that does not
            // round-trip fails this test.
            foreach (var property in typeof(MaintenanceSettings).GetProperties())
            {
                Assert.Equal(property.GetValue(settings), property.GetValue(read));
            }

            // The same data under a different OAD is not recognised and parses to null.
            Assert.Null(useCase.ParseFrame(Frame("85 01 00 43 81 02 00 01 " + data + " 00 00")));
        }

        [Fact]
        public void UpgradeSendsEveryBlockOnceAndReportsProgress()
        {
            string path = Path.Combine(Path.GetTempPath(), "melsavo-upgrade-" + Guid.NewGuid().ToString("N") + ".bin");
            // 160 bytes in 64-byte packets gives blocks of 64, 64 and 32, which matches
            // TotalBlocks = 3.
            byte[] file = Enumerable.Range(0, 160).Select(i => (byte)i).ToArray();
            File.WriteAllBytes(path, file);
            var request = new LocalUpgradeRequest { FilePath = path, FileName = "fw.bin", PacketSize = 64, RetryCount = 2, TotalBlocks = 3 };
            var received = new List<byte[]>();
            var progress = new List<int>();

            using (var line = new SocatPair())
            using (var port = new ExternalDeviceManager("client"))
            using (var peerPort = line.OpenPeer())
            {
                Assert.True(port.Open(new SerialPortConfig { PortName = line.PortA }));
                var peer = new Dlt698CommunicationService(peerPort, new Dlt698SessionState());
                var answering = new Thread(() =>
                {
                    ReceivedFrame frame;
                    // Expects four frames: the upload request, then three blocks. Every frame gets
                    // the same reply, and the loop stops at four frames or after 3 s of silence.
                    while (received.Count < 4 && peer.TryWaitForFrame(3000, out frame))
                    {
                        received.Add(DLT698Framing.ExtractApdu(frame.Frame));
                        peer.SendApdu("87 01 00 F0 01 08 00 00 00 00");
                    }
                });
                answering.Start();

                new LocalUpgradeUseCase(new Dlt698CommunicationService(port, new Dlt698SessionState()))
                    .Execute(request, 2000, CancellationToken.None, p => progress.Add(p.CompletedBlocks));
                answering.Join();
            }

            var expected = new List<byte[]> { DLT698ApduBuilder.BuildFileUploadRequest("fw.bin", path, 160, 64, 0) };
            for (int block = 0; block < 3; block++)
            {
                // The last block's length is Math.Min(64, 160 - 2 * 64) = 32.
                expected.Add(DLT698ApduBuilder.BuildFileDataBlock(file.Skip(block * 64).Take(64).ToArray(), Math.Min(64, 160 - block * 64), block));
            }
            Assert.Equal(expected, received);
            // Progress reports 1, 2 and 3, one per block, then 3 again at the end.
            Assert.Equal(new[] { 1, 2, 3, 3 }, progress);
            File.Delete(path);
        }

        [Fact]
        public void UpgradeWithoutAnswersThrowsAfterTheRetries()
        {
            // A ten-byte file fits in one block. No peer is opened, so nothing ever answers.
            string path = Path.GetTempFileName();
            File.WriteAllBytes(path, new byte[10]);
            var request = new LocalUpgradeRequest { FilePath = path, FileName = "fw.bin", PacketSize = 64, RetryCount = 2 };
            int sent = 0;

            using (var line = new SocatPair())
            using (var port = new ExternalDeviceManager("client"))
            {
                Assert.True(port.Open(new SerialPortConfig { PortName = line.PortA }));
                var useCase = new LocalUpgradeUseCase(new Dlt698CommunicationService(port, new Dlt698SessionState()));
                // The 200 ms timeout keeps the test short. With RetryCount 2 and no answers, two
                // frames are sent in all before the exception.
                Assert.Throws<InvalidOperationException>(() => useCase.Execute(request, 200, CancellationToken.None, onFrameSent: r => sent++));
            }

            Assert.Equal(2, sent);
            File.Delete(path);
        }
    }
}
