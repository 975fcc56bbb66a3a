using System;
using System.IO;
using System.Linq;
using System.Threading;
using MelsaVo.Core.Models;
using MelsaVo.Core.Services;
using MelsaVo.Core.Utilities;
using Xunit;

namespace MelsaVo.Tests.Core
{
    public class CoreJobTests
    {
        /// <summary>
        /// xUnit creates the class for each test, so every test here runs with the test AppData
        /// root set.
        /// </summary>
        public CoreJobTests()
        {
            TestAppData.Use();
        }

        [Fact]
        public void InverterTemplatesWrittenByDefaultLoadBack()
        {
            // The scan finds the default templates written under the test AppData, so this checks
            // they parse back.
            var result = InverterRegisterDatabase.TryScanTemplates(out var templates);

            Assert.True(result.Success, result.Message);
            var standard = templates.Single(t => t.Name == "SELROLIX_AXIOM");
            var recommend = templates.Single(t => t.Name == "推荐 82798");
            Assert.Equal(1, standard.DefaultSlaveAddress);
            Assert.Equal(34, standard.Registers.Count);
            Assert.Equal(6, recommend.Registers.Count);
            var first = standard.Registers.Single(r => r.Address == 2999);
            Assert.Equal(0x04, first.FuncCode);
            Assert.True(first.ReadOnly);
            Assert.Equal(0x0043, first.DefaultValue);
        }

        [Fact]
        public void ModbusSlaveAnswersReadsWritesAndUnknownFunctions()
        {
            var database = new InverterRegisterDatabase();
            database.LoadTemplate(new InverterManufacturerTemplate
            {
                Name = "test",
                Registers =
                {
                    new RegisterDefinition { FuncCode = 3, Address = 10, DefaultValue = 0x1234 },
                    new RegisterDefinition { FuncCode = 3, Address = 11, DefaultValue = 0x0007, ReadOnly = true },
                    new RegisterDefinition { FuncCode = 3, Address = 12, DefaultValue = 0 }
                }
            });
            using (var line = new SocatPair())
            using (var port = new ExternalDeviceManager("slave"))
            using (var slave = new ModbusSlaveService())
            using (var master = line.OpenPeer())
            {
                Assert.True(port.Open(new SerialPortConfig { PortName = line.PortA }));
                slave.Start(port, database, 1);

                // FC03 reads two registers from 10, so the byte count is 4: 0x1234, then 0x0007.
                Assert.Equal(WithCrc("01 03 04 12 34 00 07"), Exchange(master, WithCrc("01 03 00 0A 00 02")));
                // An FC06 reply echoes the request unchanged.
                Assert.Equal(WithCrc("01 06 00 0A 00 99"), Exchange(master, WithCrc("01 06 00 0A 00 99")));
                // FC10 writes two registers from 11 (byte count 4). The reply echoes only the
                // start address and the count.
                Assert.Equal(WithCrc("01 10 00 0B 00 02"), Exchange(master, WithCrc("01 10 00 0B 00 02 04 11 11 22 22")));
                // Register 11 is read-only: the multiple write leaves it and changes register 12.
                Assert.Equal(WithCrc("01 03 06 00 99 00 07 22 22"), Exchange(master, WithCrc("01 03 00 0A 00 03")));
                // Function 01 is not served. The reply sets the top bit (0x81) and carries
                // exception code 01.
                Assert.Equal(WithCrc("01 81 01"), Exchange(master, WithCrc("01 01 00 0A 00 01")));
            }
        }

        [Fact]
        public void MeterSimulatorAnswersStoredFramesAndReportsUnknownOnes()
        {
            string path = Path.Combine(TestAppData.Root, "fullframe.csv");
            // With the protocol "proprietary" the database is full-frame, so the whole request
            // bytes are matched.
            File.WriteAllText(path, "Protocol,proprietary\r\nAddress,1\r\nRequest,Response,Description\r\n01 02 03 04 05 06 07 08,AA BB CC,ping\r\n");
            var database = new MeterResponseDatabase();
            Assert.True(database.LoadFromCsv(path).Success);
            Assert.True(database.IsFullFrameProtocol);

            using (var line = new SocatPair())
            using (var port = new ExternalDeviceManager("meter"))
            using (var meter = new MeterSimulatorService { FullFrameMatch = true })
            using (var master = line.OpenPeer())
            using (var seen = new BlockingTransactions(meter))
            {
                Assert.True(port.Open(new SerialPortConfig { PortName = line.PortA }));
                meter.Start(port, database);

                Assert.Equal("AA BB CC", Exchange(master, "01 02 03 04 05 06 07 08"));
                Assert.True(seen.Next().Matched);
                // Differs from the stored request only in its last byte. No reply is awaited; the
                // transaction is taken from the collector instead.
                Assert.True(master.SendHex("01 02 03 04 05 06 07 09", out _));
                var unmatched = seen.Next();
                Assert.False(unmatched.Matched);
                Assert.Equal("01 02 03 04 05 06 07 09", unmatched.RequestHex);
            }
        }

        [Fact]
        public void RegisterValuesEncodeAndDecodeInBothWordOrders()
        {
            var u32 = new RegisterValueDefinition(3, 100, "U32", "msw");
            // 70000 is 0x0001_1170. "msw" puts the high word first and "LSW" puts it last. Type
            // and order names are accepted in either case or in long form.
            Assert.Equal(new ushort[] { 0x0001, 0x1170 }, u32.Encode("70000"));
            Assert.Equal("70000", u32.Decode(new ushort[] { 0x0001, 0x1170 }));
            var u32Lsw = new RegisterValueDefinition(3, 100, "unsigned32bit", "LSW");
            Assert.Equal(new ushort[] { 0x1170, 0x0001 }, u32Lsw.Encode("70000"));
            Assert.Equal("70000", u32Lsw.Decode(new ushort[] { 0x1170, 0x0001 }));
            var s16 = new RegisterValueDefinition(3, 100, "S16", "lsw");
            // -2 in 16-bit two's complement is 0xFFFE. 40000 lies outside -32768..32767, so Encode
            // throws.
            Assert.Equal(new ushort[] { 0xFFFE }, s16.Encode("-2"));
            Assert.Equal("-2", s16.Decode(new ushort[] { 0xFFFE }));
            Assert.Throws<FormatException>(() => s16.Encode("40000"));
        }

        [Fact]
        public void FrameCheckSequenceIsCrc16X25()
        {
            byte[] data = System.Text.Encoding.ASCII.GetBytes("123456789");
            // 0x906E is the published check value of CRC-16/X-25 for "123456789".
            Assert.Equal(0x906E, HexConverter.CalculateFcs16(data, 0, data.Length));
        }

        [Fact]
        public void ModbusRequestsWithBadCrcOrByteCountAreInvalid()
        {
            // Too short to hold a CRC.
            Assert.False(ModbusFrame.Parse(HexConverter.HexStringToByteArray("01 03 00 0A")).IsValid);
            // The CRC bytes are wrong.
            Assert.False(ModbusFrame.Parse(HexConverter.HexStringToByteArray("01 03 00 0A 00 02 00 00")).IsValid);
            // The byte count is 3, but two registers need 4.
            var badCount = ModbusFrame.Parse(HexConverter.HexStringToByteArray(WithCrc("01 10 00 0B 00 02 03 11 11 22")));
            Assert.False(badCount.IsValid);
            Assert.False(string.IsNullOrEmpty(badCount.ErrorMessage));
        }

        internal static string Exchange(ExternalDeviceManager master, string hex)
        {
            string reply = master.SendAndWaitResponse(hex, 2000, out string error);
            Assert.True(string.IsNullOrEmpty(error), error);
            return reply;
        }

        private static string WithCrc(string hex)
        {
            // CRC-16/MODBUS worked out independently of the slave's own builder.
            byte[] data = HexConverter.HexStringToByteArray(hex);
            // CRC-16/MODBUS: initial value 0xFFFF, reflected polynomial 0xA001.
            ushort crc = 0xFFFF;
            foreach (byte b in data)
            {
                crc ^= b;
                for (int i = 0; i < 8; i++) crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0xA001) : (ushort)(crc >> 1);
            }
            // The CRC is appended low byte first, as Modbus RTU sends it.
            return hex + " " + ((byte)crc).ToString("X2") + " " + ((byte)(crc >> 8)).ToString("X2");
        }
    }

    /// <summary>
    /// Collects the simulator's transactions so a test can wait for the next one.
    /// </summary>
    internal sealed class BlockingTransactions : IDisposable
    {
        private readonly System.Collections.Concurrent.BlockingCollection<MeterTransaction> _items =
            new System.Collections.Concurrent.BlockingCollection<MeterTransaction>();
        private readonly MeterSimulatorService _service;

        internal BlockingTransactions(MeterSimulatorService service)
        {
            _service = service;
            // The collection's Add is the handler, and Dispose removes the same method group.
            _service.TransactionCompleted += _items.Add;
        }

        internal MeterTransaction Next()
        {
            // Waits at most 3 s, and fails the test if no transaction arrives.
            Assert.True(_items.TryTake(out var item, 3000), "no transaction");
            return item;
        }

        public void Dispose()
        {
            _service.TransactionCompleted -= _items.Add;
        }
    }
}
