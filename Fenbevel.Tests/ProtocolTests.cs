/*
 * Check Device33's frame codec and decoders with no device: Transaction.Get builds frames,
 * Decompose unwraps and validates them, DataObtainer turns a 16-byte payload into angles and
 * velocities, and every MessageEventParams code has a message. Framed builds the expected bytes by
 * hand so each case spells out the exact frame.
 */
using System;
using Xunit;
using static Fenbevel.Device33;

namespace Fenbevel.Tests
{
    public class ProtocolTests
    {
        /// <summary>
        /// Wraps a payload in the fixed three-byte preamble and postamble, so the frame is the
        /// payload length plus 6.
        /// </summary>
        private static byte[] Framed(params byte[] middle)
        {
            var frame = new byte[middle.Length + 6];
            new byte[] { 0x45, 0x67, 0x89 }.CopyTo(frame, 0);
            middle.CopyTo(frame, 3);
            new byte[] { 0xCD, 0xEF, 0x12 }.CopyTo(frame, middle.Length + 3);
            return frame;
        }

        [Fact]
        public void GetBuildsFramesWithTheirHeaderBits()
        {
            Assert.Equal(Framed(0x41, 16), Transaction.Get(16));
            Assert.Equal(Framed(0x81, 0x00), Transaction.Get(Transaction.Destination.MCU, Transaction.Direction.READ, new byte[] { 0x00 }));
            Assert.Equal(Framed(0x03, 26, 0x07, 0x86), Transaction.Get(Transaction.Destination.DEV, Transaction.Direction.WRITE, new byte[] { 26, 0x07, 0x86 }));
            Assert.Equal(Framed(0x86, 0x02, 0x01, 0x02, 0x03, 0x03, 0x0F), Transaction.Get(0x01020304, 0x0F));
            // A 64-byte payload is refused, while a 63-byte one round-trips below, so 63 is the
            // largest accepted.
            Assert.Throws<ArgumentOutOfRangeException>(() => Transaction.Get(Transaction.Destination.DEV, Transaction.Direction.WRITE, new byte[64]));
        }

        [Fact]
        public void DecomposeReturnsThePayload()
        {
            Assert.Equal(new byte[] { 1, 2, 3 }, Transaction.Decompose(Framed(0x43, 1, 2, 3)));
            var longest = new byte[63];
            longest[62] = 9;
            Assert.Equal(longest, Transaction.Decompose(Transaction.Get(Transaction.Destination.MCU, Transaction.Direction.WRITE, longest)));
        }

        [Fact]
        public void DecomposeRefusesBrokenFrames()
        {
            // A one-byte payload is refused as too short, and 65 bytes as too long.
            Assert.Equal("Неверное количество данных (<).", Assert.Throws<Exception>(() => Transaction.Decompose(Framed(0x00))).Message);
            Assert.Equal("Неверное количество данных (>).", Assert.Throws<Exception>(() => Transaction.Decompose(Framed(new byte[65]))).Message);
            var frame = Framed(0x41, 16);
            // Breaking the first preamble byte or the last postamble byte gives the same message.
            frame[0] = 0;
            Assert.Equal("Несовпадение преамбулы или постамбулы.", Assert.Throws<Exception>(() => Transaction.Decompose(frame)).Message);
            frame = Framed(0x41, 16);
            frame[frame.Length - 1] = 0;
            Assert.Equal("Несовпадение преамбулы или постамбулы.", Assert.Throws<Exception>(() => Transaction.Decompose(frame)).Message);
            // Header 0x42 with one data byte fails the count check, while 0x41 with one byte and
            // 0x43 with three pass.
            Assert.Equal("Неверное количество данных (!=)", Assert.Throws<Exception>(() => Transaction.Decompose(Framed(0x42, 16))).Message);
        }

        [Fact]
        public void DataObtainerDecodesTheLastSampleOfAFrame()
        {
            byte[] payload = { 0x11, 0x11, 0x22, 0x22, 0x33, 0x33, 0x44, 0x44, 0x40, 0x00, 0xFF, 0xFE, 0x80, 0x00, 0x00, 0x10 };
            var all = CollectDataSequence.C2VC_C1VC;
            // Coordinate resolutions 2 and 0 yield the same angle for this payload.
            Assert.Equal(90.0, DataObtainer.GetC1Angle(payload, 2, all));
            Assert.Equal(90.0, DataObtainer.GetC1Angle(payload, 0, all));
            Assert.Equal(180.0, DataObtainer.GetC2Angle(payload, 2, all));
            DataObtainer.SetFclk(10, 0, 17);
            // fclk is shared state set by SetFclk and read by the velocity decoders, so the
            // velocity checks hold only after this call.
            Assert.Equal(800000.0, DataObtainer.fclk);
            Assert.Equal(2.0 * 128 / 0x10000000 * 800000, DataObtainer.GetC1Velocity(payload, 7, all), 9);
            Assert.Equal(16.0 * 128 / 0x10000000 * 800000, DataObtainer.GetC2Velocity(payload, 7, all), 9);

            // The same payload decodes differently per sequence: channel 1 reads 180 under C2C_C1C
            // and 0 under ALL_ADCs.
            Assert.Equal(180.0, DataObtainer.GetC1Angle(payload, 2, CollectDataSequence.C2C_C1C));
            Assert.Equal(0.0, DataObtainer.GetC1Angle(payload, 2, CollectDataSequence.ALL_ADCs));
        }

        [Fact]
        public void EveryCodeHasItsMessage()
        {
            // Loops over every Codes value, so a new code without a message fails here.
            foreach (MessageEventParams.Codes code in Enum.GetValues(typeof(MessageEventParams.Codes)))
                Assert.NotNull(new MessageEventParams(code).GetMessage());
            Assert.Equal("Устройство отключено.", new MessageEventParams(MessageEventParams.Codes.DEVICE_DISCONNECTED).GetMessage());
            Assert.Equal("", new MessageEventParams(MessageEventParams.Codes.RECONNECT).GetMessage());
            Assert.Equal("Не выбрано ни одного регистра.", new MessageEventParams(MessageEventParams.Codes.NO_REGS_SELECTED).GetMessage());
            Assert.Equal("Отмена действия...", new MessageEventParams(MessageEventParams.Codes.CANCELLING).GetMessage());
            Assert.Equal("Действие прервано.", new MessageEventParams(MessageEventParams.Codes.BREAK).GetMessage());
        }
    }
}
