/*
 * Run Device33 end to end against a board.py process: connecting as the board appears and goes,
 * writing then reading registers, collecting and decoding frames, stopping long collections and
 * resetting. Each test gets a fresh Device33 whose messages Events queues. The helpers call one
 * device method and block until its completion code. Because WaitFor skips other codes, each
 * assertion sees the first matching event after earlier waits.
 */
using System;
using System.Collections.Generic;
using Fenbevel.Registers;
using Xunit;
using static Fenbevel.Device33;
using Codes = Fenbevel.MessageEventParams.Codes;

namespace Fenbevel.Tests
{
    public class DeviceTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so devices and queues are never shared
        /// between tests.
        /// </summary>
        private readonly Device33 device = new Device33();
        private readonly Events events;

        public DeviceTests()
        {
            events = new Events(device);
        }

        private void Connect()
        {
            device.Connect();
            events.WaitFor(Codes.DEVICE_CONNECTED);
        }

        private void Write(params BaseRegister[] registers)
        {
            device.WriteRegisters(new List<BaseRegister>(registers));
            events.WaitFor(Codes.WRITTING_LIST_DONE);
        }

        private void Read(params BaseRegister[] registers)
        {
            device.ReadRegisters(new List<BaseRegister>(registers));
            events.WaitFor(Codes.READING_LIST_DONE);
        }

        [Fact]
        public void ConnectFollowsTheBoardComingAndGoing()
        {
            using (new Board())
                Connect();
            // Once the board has exited, Connect reports DEVICE_DISCONNECTED instead.
            device.Connect();
            events.WaitFor(Codes.DEVICE_DISCONNECTED);
            using (new Board())
            {
                Connect();
                device.Disconnect();
            }
        }

        [Fact]
        public void WrittenFieldsReadBackIntoFreshRegisters()
        {
            using (new Board())
            {
                Connect();
                Write(new PLL_config { ADC_cycle = 5, PLL_Q = 3, PLL_N = 40 }, new C2Cntrl { LBW = 17, Ex_source = 2 });
                var pll = new PLL_config();
                var cntrl = new C2Cntrl();
                Read(pll, cntrl);
                // Data packs ADC_cycle from bit 11, PLL_Q from bit 7 and PLL_N below: 5<<11 + 3<<7
                // + 40 = 10240 + 384 + 40 = 10664.
                Assert.Equal((5 << 11) | (3 << 7) | 40, pll.Data);
                Assert.Equal(17, cntrl.LBW);
                Assert.Equal(2, cntrl.Ex_source);
            }
            device.Connect();
            events.WaitFor(Codes.DEVICE_DISCONNECTED);
            var unread = new C1Zero();
            // With no board, the read first reports the disconnect and then READING_ONE_FAIL for
            // this register.
            device.ReadRegisters(new List<BaseRegister> { unread });
            events.WaitFor(Codes.DEVICE_DISCONNECTED);
            events.WaitFor(Codes.READING_ONE_FAIL);
        }

        [Fact]
        public void CollectedWordsDecodeToTheBoardsShafts()
        {
            using (new Board("--angle1 30 --speed1 1.5 --angle2 300 --speed2 -2"))
            {
                Connect();
                Write(new C1ResCntrl { Coord_resolution = 2, Vel_resolution = 7 }, new C2ResCntrl { Coord_resolution = 4, Vel_resolution = 9 });
                // Gives fclk 800000, which the velocity expectations below assume.
                DataObtainer.SetFclk(10, 0, 17);
                var all = CollectDataSequence.C2VC_C1VC;
                device.CollectData(64, all);
                var start = events.WaitFor(Codes.COLLECTING_DATA_START);
                // 64 words in this sequence report a maximum of 256, and progress arrives as 0,
                // 16, … 240 over 16 frames.
                Assert.Equal(256, start.intParam1);
                Assert.Equal((byte)all, start.byteParam1);
                for (int frame = 0; frame < 16; frame++)
                {
                    var progress = events.WaitFor(Codes.COLLECTING_DATA_PROGRESS);
                    Assert.Equal(frame * 16, progress.intParam1);
                    // Checks the last of four samples per frame: for frame 2, sample 11, channel 1
                    // expects 30 + 1.5·11 = 46.5 degrees.
                    int sample = frame * 4 + 3;
                    Assert.InRange(DataObtainer.GetC1Angle(progress.byteArray1, 2, all) - (30 + 1.5 * sample), -0.01, 0.01);
                    Assert.InRange(DataObtainer.GetC2Angle(progress.byteArray1, 4, all) - (300 - 2.0 * sample), -0.03, 0.03);
                    // The expected raw velocity is 1.5/360·800000 ≈ 3333.3, checked within 0.1 %.
                    Assert.InRange(DataObtainer.GetC1Velocity(progress.byteArray1, 7, all) / (1.5 / 360 * 800000), 0.999, 1.001);
                    Assert.InRange(DataObtainer.GetC2Velocity(progress.byteArray1, 9, all) / (2.0 / 360 * 800000), 0.999, 1.001);
                }
                events.WaitFor(Codes.COLLECTING_DATA_DONE);
                device.Disconnect();
            }
        }

        [Fact]
        public void StopBreaksALongCollectionAndTheBoardAnswersAgain()
        {
            using (new Board())
            {
                Connect();
                // 268435456 is the largest count nudWords allows; the first Stop comes before any
                // progress and the second after one, and both must end in BREAK.
                device.CollectData(268435456, CollectDataSequence.C2VC_C1VC);
                device.Stop();
                events.WaitFor(Codes.BREAK);
                device.CollectData(268435456, CollectDataSequence.C2VC_C1VC);
                events.WaitFor(Codes.COLLECTING_DATA_PROGRESS);
                device.Stop();
                events.WaitFor(Codes.BREAK);
                // Writing and reading back after the breaks shows the board still answers
                // normally.
                Write(new C1Zero { Zero_shift = 1234 });
                var zero = new C1Zero();
                Read(zero);
                Assert.Equal(1234, zero.Zero_shift);
                device.Disconnect();
            }
        }

        [Fact]
        public void ResetBringsRegistersBackToZero()
        {
            using (new Board())
            {
                Connect();
                Write(new PLL_config());
                device.Reset();
                events.WaitFor(Codes.RESET_DONE);
                var pll = new PLL_config();
                Read(pll);
                // Reads 0 back after Reset.
                Assert.Equal(0, pll.Data);
                device.Disconnect();
            }
        }
    }
}
