using System.Collections.Generic;
using System.Linq;
using System.Text;
using MelsaVo.Core.Utilities;
using MelsaVo.Protocols;
using MelsaVo.Protocols.DLT645;
using MelsaVo.Protocols.DLT698;
using MelsaVo.Protocols.DLT698.Apdu;
using MelsaVo.Protocols.DLT698.DataTypes;
using MelsaVo.Protocols.DLT698.Framing;
using MelsaVo.Protocols.DLT698.Model;
using Xunit;

namespace MelsaVo.Tests.Protocols
{
    public class ProtocolJobTests
    {
        private static string Head(byte[] apdu)
        {
            return HexConverter.ByteArrayToHexString(apdu.Take(7).ToArray());
        }

        /// <summary>
        /// Parses the data after the seven-byte head (service, choice, PIID, OMD/OAD) and checks
        /// that only the absent time tag follows it.
        /// </summary>
        private static Dlt698DataValue ParseData(byte[] apdu)
        {
            Dlt698DataValue data = new Dlt698DataParser().Parse(apdu, 7);
            // The head is seven bytes and the time tag one more, so the data must fill everything
            // between them.
            Assert.Equal(apdu.Length - 8, data.ConsumedLength);
            Assert.Equal(0x00, apdu[apdu.Length - 1]);
            return data;
        }

        [Fact]
        public void Dlt645RequestsValidateAndReplyGivesDataItem()
        {
            var protocol = new DLT645Protocol();
            byte[] readAddress = protocol.BuildRequest("READ_ADDRESS");
            byte[] readEnergy = protocol.BuildRequest("READ_ENERGY", new Dictionary<string, object> { { "address", "000000000001" }, { "DataIdentifier", "00000000" } });
            Assert.True(DLT645Framing.ValidateFrame(readAddress));
            // Index 8 is the control code, after the start marker, six address bytes and the
            // second marker.
            Assert.Equal(0x13, readAddress[8]);
            Assert.True(DLT645Framing.ValidateFrame(readEnergy));
            Assert.Equal("00000000", DLT645Framing.GetDataIdentifier(DLT645Framing.GetDecodedDataArea(readEnergy)));
            Assert.Equal(0x15, protocol.BuildRequest("WRITE_ADDRESS")[8]);
            Assert.Equal(0x08, protocol.BuildRequest("BROADCAST_TIME")[8]);

            byte[] reply = DLT645Framing.BuildFrame("000000000001", 0x91, DLT645Framing.BuildPlainDataArea("00000000", new byte[] { 0x34, 0x12, 0x00, 0x00 }));
            ProtocolParseResult result = protocol.ParseResponse(reply);
            Assert.True(result.Success, result.ErrorMessage);
            Assert.Equal("000000000001", result.DataItems.Single(i => i.Identifier == "address").Value);
            // Bytes 34 12 00 00, low byte first, give 00001234, and two decimals make 12.34.
            Assert.Equal("12.34", result.DataItems.Single(i => i.Unit == "kWh").Value);

            // The byte before the end marker is the checksum, so bumping it must fail both
            // validation and parsing.
            reply[reply.Length - 2]++;
            Assert.False(protocol.ValidateFrame(reply));
            Assert.False(protocol.ParseResponse(reply).Success);

            // Bit 6 marks an abnormal response; bit 5, a follow-up frame, is clear.
            byte[] abnormal = DLT645Framing.BuildFrame("000000000001", 0xD1, new byte[] { 0x02 });
            // The low five bits of 0xD1 are 0x11, shown as 11.
            Assert.Equal("应答/无后续帧/有异常/功能码=11", protocol.ParseResponse(abnormal).DataItems.Single(i => i.Identifier == "C1").Value);
        }

        [Fact]
        public void Dlt698FrameParsesBackAndFlippedByteIsChecksumError()
        {
            byte[] apdu = HexConverter.HexStringToByteArray("05 01 00 40 01 02 00 00");
            byte[] frame = DLT698Framing.BuildFrame(apdu, 0, "000000000001");

            Dlt698FrameEnvelope envelope = new Dlt698FrameParser().Parse(frame);
            Assert.True(envelope.IsValid, envelope.ErrorMessage);
            Assert.Equal(apdu, envelope.ApduBytes);
            Assert.Equal("000000000001", envelope.Address.ServerAddress.AddressHex);
            Assert.Equal(apdu, DLT698Framing.ExtractApdu(frame));

            // This byte lies before the two checksum bytes and the end marker, so only the frame
            // checksum catches it.
            frame[frame.Length - 5] ^= 0x01;
            envelope = new Dlt698FrameParser().Parse(frame);
            Assert.Equal(Dlt698ParseError.InvalidFrameChecksum, envelope.Error);
            Assert.Null(DLT698Framing.ExtractApdu(frame));
        }

        [Fact]
        public void GetResponsesDecodeWithPiidAndOad()
        {
            var apduParser = new Dlt698ApduParser();
            var dataParser = new Dlt698DataParser();

            // The byte after the OAD is the result choice 01, so the data region starts at the 1C
            // type byte.
            Dlt698ApduMessage time = apduParser.Parse(HexConverter.HexStringToByteArray("85 01 05 40 00 02 00 01 1C 07 E8 03 0F 0C 22 38 00 00"));
            Assert.Equal(0x05, time.Piid);
            Assert.Equal(0x4000, time.Oad);
            // 07 E8 is 2024, then month 03, day 0F (15), and 0C 22 38 for 12:34:56.
            Assert.Equal(new System.DateTime(2024, 3, 15, 12, 34, 56), dataParser.Parse(time.DataRegion).Value);

            Dlt698ApduMessage info = apduParser.Parse(HexConverter.HexStringToByteArray("85 01 07 43 00 03 00 01 02 02 0A 04 4D 45 4C 53 0A 02 56 31 00 00"));
            Assert.Equal(0x07, info.Piid);
            Assert.Equal(new byte[] { 0x43, 0x00, 0x03, 0x00 }, info.OadBytes);
            Assert.Equal(new object[] { "MELS", "V1" }, dataParser.Parse(info.DataRegion).Items.Select(i => i.Value));
        }

        [Theory]
        [InlineData(false, "07 01 00 F0 01 07 00")]
        [InlineData(true, "07 01 00 F0 01 0E 00")]
        public void FileUploadRequestDataParsesIntoItsFields(bool useMethod14, string head)
        {
            byte[] apdu = DLT698ApduBuilder.BuildFileUploadRequest("app.bin", "/upd", 0x12345, 512, 1, "A1B2C3D4", useMethod14);
            Assert.Equal(head, Head(apdu));

            Dlt698DataValue data = ParseData(apdu);
            // Method 14 appends a second item after the upload structure.
            Assert.Equal(useMethod14 ? 2 : 1, data.Items.Count);
            List<Dlt698DataValue> fields = data.Items[0].Items;
            Assert.Equal("app.bin", Encoding.ASCII.GetString((byte[])fields[0].Value));
            Assert.Equal("/upd", Encoding.ASCII.GetString((byte[])fields[1].Value));
            Assert.Equal(new object[] { (uint)0x12345, null, false, false, (ushort)512, false, (byte)1 }, fields.Skip(2).Take(7).Select(f => f.Value));
            // A null value alone would not show that the field is typed Null.
            Assert.Equal(Dlt698DataType.Null, fields[3].DataType);
            Assert.Equal(new byte[] { 0xA1, 0xB2, 0xC3, 0xD4 }, fields[9].Value);
            if (useMethod14)
            {
                Assert.Equal((byte)1, data.Items[1].Value);
            }
        }

        [Fact]
        public void OadResponsesDecodeEveryRecordAfterItsResult()
        {
            Dictionary<string, object> single = DLT698ApduBuilder.ParseOadResponse(
                HexConverter.HexStringToByteArray("85 01 00 40 01 02 00 01 09 06 00 00 00 00 00 01 00 00"));
            Assert.Equal("000000000001", single["Address"]);

            // The voltage record's data is longer than five bytes, so the time record starts later.
            Dictionary<string, object> list = DLT698ApduBuilder.ParseOadResponse(HexConverter.HexStringToByteArray(
                "85 02 00 03 20 00 02 00 01 01 03 12 08 98 12 08 A2 12 08 AC 40 01 02 00 00 21 40 00 02 00 01 1C 07 E8 03 0F 0C 22 38 00 00"));
            Assert.Equal(3, ((List<KeyValuePair<string, float>>)list["Voltage"]).Count);
            // The address record carries result 00 with code 21 instead of data, so it yields no
            // key.
            Assert.False(list.ContainsKey("Address"));
            Assert.Equal(new System.DateTime(2024, 3, 15, 12, 34, 56), list["ControllerTime"]);
        }

        [Fact]
        public void EnergyAndTransferStatusDecodeFromTheirResponses()
        {
            // Bytes 00 01 E2 40 are 123456, read as 12.3456; 00 00 27 10 are 10000, read as 1.
            Assert.Equal(12.3456f, DLT698ApduBuilder.ParseEnergyGenerationResponse(
                HexConverter.HexStringToByteArray("85 01 00 2E 41 02 00 01 05 00 01 E2 40 00 00")).Single().Value);
            Assert.Equal(new[] { 12.3456f, 1f }, DLT698ApduBuilder.ParseEnergyGenerationResponse(
                HexConverter.HexStringToByteArray("85 01 00 2E 41 02 00 01 02 02 05 00 01 E2 40 05 00 00 27 10 00 00")).Select(p => p.Value));
            // Result 00 with code 03 must map to the file status error.
            Assert.Equal(ErrorMessageConstants.FileStatusError, DLT698ApduBuilder.ParseF001TransferStatus(
                HexConverter.HexStringToByteArray("85 01 00 F0 01 04 00 00 03 00 00")));
        }

        [Fact]
        public void LongFormCountsAndBadRegionBoundsAreMeasuredRight()
        {
            // 0x81 says one length byte follows, and 0x80 gives 128 elements, too many for the
            // one-byte form whose high bit marks the long form.
            byte[] array = HexConverter.HexStringToByteArray("01 81 80 " + string.Concat(Enumerable.Repeat("11 07 ", 128)));
            Dlt698DataValue parsed = new Dlt698DataParser().Parse(array);
            Assert.Equal(128, parsed.Items.Count);
            Assert.Equal(array.Length, parsed.ConsumedLength);
            Assert.Equal(array.Length, DLT698DataTypes.GetDataLen(array, 0, array.Length));

            // A region that does not parse within its six bytes must measure as 0.
            Assert.Equal(0, DLT698DataTypes.GetDataLen(HexConverter.HexStringToByteArray("58 00 12 00 05 EE"), 0, 6));
        }

        [Theory]
        [InlineData(3)]
        [InlineData(200)]
        public void FileDataBlockDataParsesIntoNumberAndBytes(int size)
        {
            // Each byte equals its index, so any prefix compares exactly, and 200 needs the long
            // length form.
            byte[] file = Enumerable.Range(0, 256).Select(i => (byte)i).ToArray();
            byte[] apdu = DLT698ApduBuilder.BuildFileDataBlock(file, size, 7);
            Assert.Equal("07 01 00 F0 01 08 00", Head(apdu));

            Dlt698DataValue data = ParseData(apdu);
            Assert.Equal((ushort)7, data.Items[0].Value);
            Assert.Equal(file.Take(size).ToArray(), data.Items[1].Value);
        }

        [Fact]
        public void SetMaintenanceRequestDataParsesIntoTheEightFields()
        {
            byte[] apdu = DLT698ApduBuilder.BuildSetMaintenanceRequest(new Dictionary<string, object>
            {
                { "采集使能", true },
                { "自适应拨码使能", true },
                { "库外环境状态", false },
                { "日志保存状态", true },
                { "本地读取表计周期", 5 },
                { "日志等级", 255 },
                { "日志端口", 3 },
                { "拨码开关按位值", 0x0102 }
            });
            Assert.Equal("06 01 00 43 80 02 00", Head(apdu));

            List<Dlt698DataValue> fields = ParseData(apdu).Items;
            // Field 1 is checked by type only and left out of the value list.
            Assert.Equal(Dlt698DataType.Bool, fields[1].DataType);
            // Heartbeat 255 and above is sent as offline, integer FF.
            Assert.Equal(new object[] { true, false, true, (sbyte)5, (sbyte)-1, (sbyte)3, (short)0x0102 }, fields.Where((f, i) => i != 1).Select(f => f.Value));
        }
    }
}
