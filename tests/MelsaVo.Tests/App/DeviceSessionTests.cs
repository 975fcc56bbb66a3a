using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using App.Strings;
using App.Tiers;
using MelsaVo.Core.Models;
using MelsaVo.Core.Utilities;
using MelsaVo.DeviceCenter;
using MelsaVo.Protocols.DLT698;
using MelsaVo.Protocols.DLT698.Framing;
using Xunit;

namespace MelsaVo.Tests.App
{
    /// <summary>
    /// Drives DeviceSession as the window does, over socat pairs, with templates in the test run's
    /// own %AppData%.
    /// </summary>
    public sealed class DeviceSessionTests : IDisposable
    {
        /// <summary>
        /// The third byte is the PIID. Matching ignores it, and the reply carries the request's
        /// PIID, as the first test shows with 07.
        /// </summary>
        private const string GetAddressRequest = "05 01 00 40 01 02 00 00";
        private const string GetAddressResponse = "85 01 00 40 01 02 00 01 09 06 00 00 00 00 00 01 00 00";

        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets the test AppData root
        /// before any session writes templates.
        /// </summary>
        private readonly string _appData = TestAppData.Use();
        private readonly List<string> _files = new List<string>();
        private readonly List<IDisposable> _resources = new List<IDisposable>();

        [Fact]
        public void MeterSimulatorAnswersDlt698RequestWithStoredApdu()
        {
            string template = WriteMeterTemplate("meter", GetAddressRequest + "," + GetAddressResponse + ",address");
            var pair = Track(new SocatPair());
            var session = Track(new DeviceSession(new DeviceSessionConfiguration
            {
                Kind = DeviceKind.MeterSimulator,
                PortName = pair.PortA,
                TemplatePath = template
            }));
            Assert.True(session.Start(out string message), message);
            var peer = Track(pair.OpenPeer());

            // The request carries PIID 07; the stored entry has 00 there.
            byte[] request = DLT698Framing.BuildFrame(
                HexConverter.HexStringToByteArray("05 01 07 40 01 02 00 00"), 0, "000000000001");
            string reply = peer.SendAndWaitResponse(HexConverter.ByteArrayToHexString(request), 3000, out string error);

            var frame = new Dlt698FrameParser().Parse(HexConverter.HexStringToByteArray(reply));
            Assert.True(frame.IsValid, error + frame.ErrorMessage);
            Assert.Equal(0xC3, frame.Control.RawValue);
            Assert.Equal("000000000001", frame.Address.ServerAddress.AddressHex);
            Assert.Equal("85 01 07 40 01 02 00 01 09 06 00 00 00 00 00 01 00 00", HexConverter.ByteArrayToHexString(frame.ApduBytes));
            // The reply can reach the peer before the session records the transaction, so the
            // snapshot is polled instead of read once.
            Assert.True(WaitFor(() => session.GetTransactionSnapshot().Any(item => item.Title == "Response")));
            var entry = (MeterResponseEntry)session.GetDisplayRows()[0].Content;
            Assert.Equal(1, session.HitCounter.GetHitCount(entry));

            byte[] unknown = DLT698Framing.BuildFrame(
                HexConverter.HexStringToByteArray("05 01 08 40 00 02 00 00"), 0, "000000000001");
            Assert.True(peer.SendHex(HexConverter.ByteArrayToHexString(unknown), out error), error);
            Assert.True(WaitFor(() => session.GetTransactionSnapshot().Any(item => item.Title == "Unmatched")));
            // There are two requests: the first matched, the second unmatched. The unmatched one
            // leaves the entry's hit count at 1.
            Assert.Equal(new[] { 2, 1, 1 }, new[] { session.RequestCount, session.SuccessCount, session.FailureCount });
            Assert.Equal(1, session.HitCounter.GetHitCount(entry));
        }

        [Fact]
        public void InverterSimulatorAnswersRegisterReadsAndTakesNewValues()
        {
            var pair = Track(new SocatPair());
            var session = Track(new DeviceSession(new DeviceSessionConfiguration
            {
                Kind = DeviceKind.InverterSimulator,
                PortName = pair.PortA,
                TemplatePath = Path.Combine(InverterRegisterDatabase.GetTemplatesDirectory(), "SELROLIX_AXIOM.csv")
            }));
            Assert.True(session.Start(out string message), message);
            var peer = Track(pair.OpenPeer());

            // FC03 read of register 3051, whose default is 10000 (27 10).
            Assert.Equal("01 03 02 27 10 A2 78", peer.SendAndWaitResponse("01 03 0B EB 00 01 F6 1A", 3000, out string error));
            // The key pairs function code 3 with register 3051. 1234 is 0x04D2, so the reply data
            // and its CRC both change.
            Assert.True(session.SetRegisterValue(RegisterDefinition.MakeKey(3, 3051), 1234));
            Assert.Equal("01 03 02 04 D2 3A D9", peer.SendAndWaitResponse("01 03 0B EB 00 01 F6 1A", 3000, out error));
        }

        [Fact]
        public async Task StandardSourceReturnsWhatThePeerEchoes()
        {
            var pair = Track(new SocatPair());
            var session = Track(new DeviceSession(new DeviceSessionConfiguration
            {
                Kind = DeviceKind.StandardSource,
                PortName = pair.PortA
            }));
            // Before Start the port is closed, so the send fails with the resource string and the
            // status row reads Closed.
            Assert.False(session.SendRequestAndAwaitResponse("01 02 03", "echo", out _, out string message));
            Assert.Equal(StringDecoder.LoadString250(), message);
            Assert.Equal("Closed", session.GetDisplayRows()[0].Value);

            Assert.True(session.Start(out message), message);
            Assert.Equal("Open", session.GetDisplayRows()[0].Value);
            var peer = Track(pair.OpenPeer());
            // The peer echoes on a background task because SendRequestAndAwaitResponse blocks
            // until a reply or timeout.
            var echo = Task.Run(() =>
            {
                if (peer.WaitForResponse(3000, out string received))
                {
                    peer.SendHex(received, out _);
                }
            });

            Assert.True(session.SendRequestAndAwaitResponse("01 02 03", "echo", out string response, out message), message);
            Assert.Equal("01 02 03", response);
            // Awaited so the echo task has finished before Dispose closes the peer.
            await echo;
        }

        [Fact]
        public void EntriesChangeTheConfiguredTemplateOnlyWhileStopped()
        {
            // Template a sits in the same folder as b, but only b is configured. The loads and
            // edits below must use b's path.
            WriteMeterTemplate("a", GetAddressRequest + "," + GetAddressResponse + ",address");
            string configured = WriteMeterTemplate("b", GetAddressRequest + "," + GetAddressResponse + ",address");
            var pair = Track(new SocatPair());
            var session = Track(new DeviceSession(new DeviceSessionConfiguration
            {
                Kind = DeviceKind.MeterSimulator,
                PortName = pair.PortA,
                TemplatePath = configured
            }));
            Assert.True(session.LoadTemplate(out string message), message);
            Assert.Equal(configured, session.LoadedTemplate);
            var stale = (MeterResponseEntry)session.GetDisplayRows()[0].Content;

            // The request is given with uneven spacing, and the file stores it as spaced byte
            // pairs.
            Assert.True(session.AddEntry("05010040000200 00", "85 01 00 40 00 02 00 00", "clock", out message), message);
            Assert.Contains("05 01 00 40 00 02 00 00,85 01 00 40 00 02 00 00,clock", File.ReadAllText(configured));

            // The add reloaded the template, so an entry of the earlier load is no longer found.
            Assert.False(session.UpdateEntry(stale, GetAddressRequest, GetAddressResponse, "x", out message));
            Assert.Equal("The selected entry is no longer in the template.", message);

            var rows = session.GetDisplayRows();
            // Row 1 is the clock entry from the reload after the add, in file order.
            Assert.True(session.UpdateEntry((MeterResponseEntry)rows[1].Content, "05 01 00 40 00 02 00 00", "85 01 00 40 00 02 00 01 00", "time", out message), message);
            Assert.Contains("05 01 00 40 00 02 00 00,85 01 00 40 00 02 00 01 00,time", File.ReadAllText(configured));
            // Row 0 is the original address entry. Removing it takes its request out of the file.
            Assert.True(session.RemoveEntry((MeterResponseEntry)session.GetDisplayRows()[0].Content, out message), message);
            Assert.DoesNotContain(GetAddressRequest, File.ReadAllText(configured));

            Assert.True(session.Start(out message), message);
            string before = File.ReadAllText(configured);
            // While running, both add and save are refused, and the configured file stays
            // unchanged.
            Assert.False(session.AddEntry(GetAddressRequest, GetAddressResponse, "address", out message));
            Assert.Equal("Stop the device before editing simulator responses.", message);
            Assert.False(session.SaveTemplate(configured + ".csv", out message));
            Assert.Equal(before, File.ReadAllText(configured));
            session.Stop();

            // Tracked so that Dispose deletes the export, which goes to the temp folder.
            string exported = Track(Path.Combine(Path.GetTempPath(), "melsavo-export-" + Guid.NewGuid().ToString("N") + ".csv"));
            // After Stop, saving to a new path exports the template and makes that path the loaded
            // one.
            Assert.True(session.SaveTemplate(exported, out message), message);
            Assert.Equal(before, File.ReadAllText(exported));
            Assert.Equal(exported, session.LoadedTemplate);
        }

        [Fact]
        public void BreakerSimulatorWritesItsStarterTemplateAndLoadsIt()
        {
            var session = Track(new DeviceSession(new DeviceSessionConfiguration
            {
                Kind = DeviceKind.BreakerSimulator
            }));

            // No template path is given, so the breaker session writes its starter template under
            // the test AppData and loads it.
            Assert.StartsWith(_appData, session.LoadedTemplate);
            Assert.True(File.Exists(session.LoadedTemplate));
        }

        /// <summary>
        /// Resources are released last-tracked first: the peer, then the session, then the socat
        /// pair whose port both use.
        /// </summary>
        public void Dispose()
        {
            foreach (var resource in Enumerable.Reverse(_resources))
            {
                resource.Dispose();
            }

            foreach (var file in _files)
            {
                File.Delete(file);
            }
        }

        private T Track<T>(T resource) where T : IDisposable
        {
            _resources.Add(resource);
            return resource;
        }

        private string Track(string file)
        {
            _files.Add(file);
            return file;
        }

        /// <summary>
        /// A DL/T 698 template with a unique name in the meter template folder.
        /// </summary>
        private string WriteMeterTemplate(string stem, string row)
        {
            string folder = Path.Combine(_appData, "MelsaVo", "MeterTemplates");
            Directory.CreateDirectory(folder);
            // The Guid suffix keeps every written template distinct within the shared folder.
            string path = Track(Path.Combine(folder, stem + "-" + Guid.NewGuid().ToString("N") + ".csv"));
            File.WriteAllText(path, "Protocol,DL/T 698\r\nAddress,000000000001\r\nRequest,Response,Description\r\n" + row + "\r\n");
            return path;
        }

        /// <summary>
        /// Polls every 20 ms for up to 3 s. It returns false rather than throwing, so the caller's
        /// Assert.True reports the failure.
        /// </summary>
        private static bool WaitFor(Func<bool> condition)
        {
            var deadline = DateTime.UtcNow.AddSeconds(3);
            while (!condition())
            {
                if (DateTime.UtcNow > deadline)
                {
                    return false;
                }

                Thread.Sleep(20);
            }

            return true;
        }
    }
}
