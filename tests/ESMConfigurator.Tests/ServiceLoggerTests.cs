/*
 * Checks LoggerStorage, its stream view LoggerStreamStorage and the Service window's logic
 * analyzer chart on one small capture built by Captured. Two raw packets go through AddData, which
 * updates the ready flags passed by ref. The result is exported to a file and imported again. The
 * tests then pop the items in order, read one line of the logic analyzer samples as a byte stream,
 * and let the Service window draw the imported capture. A first test checks the data exchange
 * answer with and without a module.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;
using ZedGraph;

namespace ESMConfigurator.Tests
{
    public class ServiceLoggerTests
    {
        // Ready flags LIN1 and CAN; a LIN item at step 0xFFF0, a logic analyzer item of ten samples
        // (LIN1 in bit 0, LIN2 in bit 1) whose timestamp 0x0010 has wrapped, with LIN overflow.
        static readonly byte[] First = LoggerStorage.StringToByteArray("05" + "02F0FF025566" + "4410000A01010302000001030300");
        static readonly byte[] Second = LoggerStorage.StringToByteArray("00" + "0320000101");

        /// <summary>
        /// Feeds the two packets in order. After the first, the ref flags show LIN1 and CAN ready
        /// and LIN2 cleared even though it came in true, so the packet sets all three flags.
        /// </summary>
        static LoggerStorage Captured()
        {
            LoggerStorage storage = new LoggerStorage();
            bool lin1 = false, lin2 = true, can = false;
            storage.AddData(First, ref lin1, ref lin2, ref can);
            Assert.True(lin1 && !lin2 && can);
            storage.AddData(Second, ref lin1, ref lin2, ref can);
            return storage;
        }

        [Fact]
        public void TestDataExchangeAnswersWithAndWithoutModule()
        {
            // An empty string means the exchange with the module went through; without a module
            // the answer names the missing module.
            using (FormMain form = Form.Loaded(Form.ModuleFile))
                Assert.Equal("", Form.Get<Service>(form, "serviceForm").TestDataExchange());
            using (FormMain form = Form.Loaded())
                Assert.Equal("No module attached", Form.Get<Service>(form, "serviceForm").TestDataExchange());
        }

        [Fact]
        public void CaptureComesBackItemByItemFromItsFile()
        {
            string file = Path.GetTempFileName();
            // Export and import round-trip the whole capture, so the items popped below come from
            // the file.
            Captured().ExportToFile(file);
            LoggerStorage storage = new LoggerStorage();
            storage.ImportFromFile(file);
            bool linOverflow = false, canOverflow = false;
            double mcs = 0;
            long steps = 0, current, final;
            byte[] data = null;
            // PopDataItem returns each item's type and fills the ref arguments. After the last
            // item it returns NO_DATA_ITEM.
            Assert.Equal(LoggerStorage.DATA_ITEM_TYPE.LIN, storage.PopDataItem(ref linOverflow, ref canOverflow, ref mcs, ref steps, ref data));
            Assert.Equal(new byte[] { 0x55, 0x66 }, data);
            Assert.Equal(0xFFF0, steps);
            Assert.False(linOverflow);
            Assert.Equal(LoggerStorage.DATA_ITEM_TYPE.LOGIC_ANALYZER, storage.PopDataItem(ref linOverflow, ref canOverflow, ref mcs, ref steps, ref data));
            // The wrapped timestamp 0x0010 after step 0xFFF0 counts on into the next 0x10000,
            // giving 0x10010, and mcs is that step count times 24.
            Assert.Equal(0x10010, steps);
            Assert.Equal(0x10010 * 24.0, mcs);
            Assert.True(linOverflow && !canOverflow);
            Assert.Equal(10, data.Length);
            // CountSteps reports the step of the item just popped and the last step of the
            // capture, 0x10 further on.
            storage.CountSteps(out current, out final);
            Assert.Equal(0x10010, current);
            Assert.Equal(0x10020, final);
            Assert.Equal(LoggerStorage.DATA_ITEM_TYPE.CAN, storage.PopDataItem(ref linOverflow, ref canOverflow, ref mcs, ref steps, ref data));
            Assert.Equal(new byte[] { 1 }, data);
            Assert.Equal(LoggerStorage.DATA_ITEM_TYPE.NO_DATA_ITEM, storage.PopDataItem(ref linOverflow, ref canOverflow, ref mcs, ref steps, ref data));
        }

        [Fact]
        public void LinLineIsReadAsAStreamInvertedOrNot()
        {
            List<byte[]> data = Captured().StorageData;
            // LIN1 samples 1110001110, LIN2 0011000110: eight to a byte, the rest at the top.
            LoggerStreamStorage lin1 = new LoggerStreamStorage(data, LoggerStreamStorage.STREAM_LINE.LIN1, false);
            // Ten samples fill one byte and two bits of a second, so the stream is two bytes long
            // and a third read returns -1.
            Assert.Equal(2, lin1.Length);
            // LIN1 1110001110 gives 11100011 = 0xE3. The last two bits, 10, sit at the top of 0x80
            // with zeros below.
            Assert.Equal(new[] { 0xE3, 0x80, -1 }, new[] { lin1.ReadByte(), lin1.ReadByte(), lin1.ReadByte() });
            // Inverted, LIN2 becomes 1100111001, so the first byte is 11001110 = 0xCE. The
            // leftover 01 is followed by ones, giving 0x7F, so the padding is inverted as well.
            LoggerStreamStorage lin2 = new LoggerStreamStorage(data, LoggerStreamStorage.STREAM_LINE.LIN2, true);
            lin2.Seek(-1, SeekOrigin.End);
            Assert.Equal(0x7F, lin2.ReadByte());
            lin2.Position = 0;
            byte[] buffer = new byte[4];
            // Read stops at the stream's end, so asking for three bytes at offset 1 returns 2 and
            // leaves buffer[0] and buffer[3] at 0.
            Assert.Equal(2, lin2.Read(buffer, 1, 3));
            Assert.Equal(new byte[] { 0, 0xCE, 0x7F, 0 }, buffer);
        }

        [Fact]
        public void CaptureFileIsDrawnOnTheChart()
        {
            string file = Path.GetTempFileName();
            Captured().ExportToFile(file);
            using (FormMain form = Form.Loaded())
            {
                Service service = Form.Get<Service>(form, "serviceForm");
                Form.Get<LoggerStorage>(service, "dataLogger").ImportFromFile(file);
                Form.Call(service, "drawLogicAnalyzer");
                // The chart at index 1 of LoggerChannels gets one curve per LIN line from
                // drawLogicAnalyzer.
                GraphPane pane = Form.Get<Service.CarDataGraph[]>(service, "LoggerChannels")[1].graph.GraphPane;
                Assert.Equal(new[] { "LIN1", "LIN2" }, new[] { pane.CurveList[0].Label.Text, pane.CurveList[1].Label.Text });
                // LIN2 is drawn as 16 points from its ten samples, with Y values 2 and 3 for its
                // levels.
                Assert.Equal(16, pane.CurveList[1].Points.Count);
                Assert.Equal(3, pane.CurveList[1].Points[2].Y);
                Assert.Equal(2, pane.CurveList[1].Points[1].Y);
            }
        }
    }
}
