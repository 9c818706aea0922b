/*
 * Talks to a USB serial device found through WMI, framing every request and reply with a fixed
 * preamble, one header byte and a fixed postamble (Transaction), and turning received sample words
 * into angles and velocities (DataObtainer). Connect picks a port, opens it and checks it with a
 * version request, so it must run before any other call that uses the port. Register batches and
 * data collection run on background threads; the volatile isRunningFlag marks one of them as busy,
 * and Stop clears it to break their loops. Progress and results reach listeners through
 * MessageEvent, and diagnostic text goes through DebugMessageEvent.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO.Ports;
using System.Management;
using System.Threading;

namespace Fenbevel
{
    public class Device33 : IDebug
    {
        /// <summary>
        /// Connect picks a port when its WMI Name contains either of the two driver strings, or
        /// when its PNPDeviceID contains both the VID and PID strings.
        /// </summary>
        private const string IDx64 = "Fenbevel USB RS-232 Emulation Driver";
        private const string IDx32 = "Fenbevel Virtual COM port";
        private const string VID = "VID_0483";
        private const string PID = "PID_F125";
        /// <summary>
        /// Both timeouts are in seconds and are passed to readPort: one second for short replies,
        /// three seconds for each data packet during collection.
        /// </summary>
        private const double READ_TIMEOUT = 1.0;
        private const double COLLECT_DATA_READ_TIMEOUT = 3.0;
        /// <summary>
        /// One data packet carries 16 words of 2 bytes, which is 32 payload bytes; collectData
        /// sizes its packet buffer as SERVICE_DATA_LENGTH + 32 to match.
        /// </summary>
        private const int NUMBER_OF_16bit_WORDS_PER_PACKET = 16;
        private const int NUMBER_OF_BYTES_PER_WORD = 2;
        /// <summary>
        /// collectData applies this upper clamp to the requested word count after rounding it down
        /// and before multiplying it by the channel count.
        /// </summary>
        private const int MAX_NUMBER_OF_REQUESTED_WORDS = 268435456;
        private const int Fosc = 8000000; // 8 МГц
        //Команды МК
        private const byte CMD_GET_VERSION = 0x00;
        private const byte CMD_RESET = 0x01;
        /// <summary>
        /// The device acknowledges collect and stop requests with a one-byte payload, and those
        /// replies are accepted only when that byte echoes the command that was sent.
        /// </summary>
        private const byte CMD_DATA_COLLECT = 0x02;
        private const byte CMD_STOP_DATA_COLLECT = 0x03;
        /// <summary>
        /// Created by connect and disposed by Disconnect; it is null until the first Connect finds
        /// a port.
        /// </summary>
        private SerialPort port;
        /// <summary>
        /// Kept so that Stop can Join the collection thread; register batch threads are not stored.
        /// </summary>
        private Thread collectThread;
        /// <summary>
        /// Set by the public starters and cleared by Stop or by the worker when it finishes. It is
        /// volatile because one thread writes it while another polls it in a loop.
        /// </summary>
        private volatile bool isRunningFlag = false;
        private ConnectionState cs;

        /// <summary>
        /// With no subscribers the event is null, so this call does nothing.
        /// </summary>
        private void makeMessageEvent(MessageEventParams param)
        {
            if (MessageEvent != null) { MessageEvent(param); }
        }

        /// <summary>
        /// Frame layout: 3 preamble bytes, one header byte, 0 to 63 payload bytes, then 3 postamble
        /// bytes. In the header, bit 7 means the MCU is the destination, bit 6 means a read from
        /// DEV, and bits 0 to 5 hold the payload length.
        /// </summary>
        public static class Transaction
        {
            public enum Destination { DEV = 0, MCU }
            public enum Direction { WRITE = 0, READ = 1, NO = 0 }

            private static byte[] PREAMBLE = { 0x45, 0x67, 0x89 };
            private static byte[] POSTAMBLE = { 0xCD, 0xEF, 0x12 };
            /// <summary>
            /// 3 + 3 + 1 = 7 framing bytes, so a reply buffer is sized as 7 plus the expected
            /// payload length.
            /// </summary>
            public static int SERVICE_DATA_LENGTH = POSTAMBLE.Length + PREAMBLE.Length + 1;

            /// <summary>
            /// Example: MCU, WRITE, data {0x00} gives header 0x80 | 1 = 0x81 and an 8-byte packet
            /// of preamble, 0x81, 0x00 and postamble.
            /// </summary>
            public static byte[] Get(Destination dest, Direction direction, byte[] data)
            {
                // 63 is the largest length the six-bit header field can hold.
                if (data.Length > 63) { throw new ArgumentOutOfRangeException(); }
                byte dev_direction = 0x00;

                if (dest == Destination.MCU) { dev_direction |= 0x80; }
                // The read bit is set only for DEV, so an MCU request has the same header whatever
                // its direction.
                if ((dest == Destination.DEV) && (direction == Direction.READ)) { dev_direction |= 0x40; }

                dev_direction |= (byte)(data.Length & 0x3F);

                int packet_length = PREAMBLE.Length + 1 + data.Length + POSTAMBLE.Length;

                byte[] packet = new byte[packet_length];

                Array.Copy(PREAMBLE, 0, packet, 0, PREAMBLE.Length);
                packet[PREAMBLE.Length] = dev_direction;

                Array.Copy(data, 0, packet, PREAMBLE.Length + 1, data.Length);
                Array.Copy(POSTAMBLE, 0, packet, packet_length - POSTAMBLE.Length, POSTAMBLE.Length);

                return packet;
            }

            /// <summary>
            /// A register read request is DEV/READ with the address as its single byte, giving
            /// header 0x41 and an 8-byte packet.
            /// </summary>
            public static byte[] Get(byte addr)
            {
                return Get(Destination.DEV, Direction.READ, new byte[] { addr });
            }

            /// <summary>
            /// Builds the collect request with a 6-byte payload: command byte 0x02, then param1 - 1
            /// as four big-endian bytes, then param2. Example: param1 = 32 gives N = 31, encoded as
            /// 00 00 00 1F, with header 0x86 and 13 bytes in total.
            /// </summary>
            public static byte[] Get(int param1, byte param2)
            {
                byte[] data = new byte[6];
                int N = param1 - 1;
                data[0] = 0x02;
                // N is an int and the mask literal is a uint, so the AND is done as long; after
                // the shift the low byte is the wanted byte of N.
                data[1] = (byte)(((N & 0xFF000000) >> 24) & 0xFF);
                data[2] = (byte)(((N & 0x00FF0000) >> 16) & 0xFF);
                data[3] = (byte)(((N & 0x0000FF00) >> 8) & 0xFF);
                data[4] = (byte)((N & 0x000000FF) >> 0);
                data[5] = param2;
                byte[] ret = Get(Destination.MCU, Direction.WRITE, data);
                return ret;
            }

            /// <summary>
            /// Checks the framing and returns a copy of the payload, or throws a plain Exception
            /// with a message. collectData, ReadRegister and the other callers turn that exception
            /// into a failure event.
            /// </summary>
            public static byte[] Decompose(byte[] packet)
            {
                byte[] data = new byte[0];

                // Accepts 8 to 70 bytes in total: framing plus 1 to 63 payload bytes, so a frame
                // with an empty payload is rejected.
                if (packet.Length < (PREAMBLE.Length + POSTAMBLE.Length + 1 + 1))
                {
                    throw (new System.Exception("Неверное количество данных (<)."));
                }

                if (packet.Length > (PREAMBLE.Length + POSTAMBLE.Length + 1 + 63))
                {
                    throw (new System.Exception("Неверное количество данных (>)."));
                }

                bool p_pr = true;
                bool p_po = true;

                // Every byte is compared and a mismatch only clears a flag, so both markers are
                // checked before the single combined check below.
                for (int i = 0; i < PREAMBLE.Length; i++)
                {
                    if (PREAMBLE[i] != packet[i])
                    {
                        p_pr = false;
                    }
                }

                for (int i = 0; i < POSTAMBLE.Length; i++)
                {
                    if (POSTAMBLE[i] != packet[packet.Length - POSTAMBLE.Length + i])
                    {
                        p_po = false;
                    }
                }

                if ((p_pr == false) || (p_po == false))
                {
                    throw (new System.Exception("Несовпадение преамбулы или постамбулы."));
                }

                // The length bits in the header must equal the real payload length; the direction
                // and destination bits are ignored here.
                byte nd = (byte)(packet[PREAMBLE.Length] & 0x3F);
                int dl = packet.Length - PREAMBLE.Length - POSTAMBLE.Length - 1;

                if (nd != dl)
                {
                    throw (new System.Exception("Неверное количество данных (!=)"));
                }

                data = new byte[dl];
                Array.Copy(packet, PREAMBLE.Length + 1, data, 0, dl);
                return data;
            }
        }

        /// <summary>
        /// Bit flags that choose which fields the device sends; combined values are ORs of the
        /// single flags. For example, C2C_C1C is 0x05 and C2VC_C1VC is 0x0F. ALL_ADCs uses the high
        /// nibble, 0xF0.
        /// </summary>
        public enum CollectDataSequence
        {
            C1C = 0x01, C1V = 0x02, C2C = 0x04, C2V = 0x08,
            C1V_C1C = 0x01 | 0x02, C2V_C2C = 0x04 | 0x08, C2C_C1C = 0x01 | 0x04, C2V_C1V = 0x02 | 0x08,
            C2VC_C1VC = 0x01 | 0x02 | 0x04 | 0x08,
            ALL_ADCs = 0x10 | 0x20 | 0x40 | 0x80
        };



        /// <summary>
        /// Static helpers that decode a received payload. fclk is shared static state: it stays 0
        /// until SetFclk is called, and until then every velocity comes out as 0.
        /// </summary>
        public static class DataObtainer
        {
            public static double fclk { get; private set; }

            public static void SetFclk(int pll_n, int pll_q, int adc_cycle)
            {
                // Example: pll_n = 100, pll_q = 1, adc_cycle = 7 gives 4,000,000 × 100 / 2 / 40 =
                // 5,000,000.
                fclk = Fosc / 2.0 * pll_n / (pll_q + 1) / (33 + adc_cycle);

            }

            /// <summary>
            /// Clamps bitoffset to the range 2 to 15 and returns 2^(18 - bitoffset). For example,
            /// 10 gives 256, 2 gives 65536 and 15 gives 8.
            /// </summary>
            private static int getNormaliziationValue(int bitoffset)
            {
                int result = 0;
                if (bitoffset < 2) { bitoffset = 2; }
                if (bitoffset > 15) { bitoffset = 15; }
                result = (int)System.Math.Pow(2, (18 - bitoffset));
                return result;
            }

            /// <summary>
            /// Reads an unsigned big-endian 16-bit value (0 to 65535) at index, with index clamped
            /// to the range 0 to Length - 2. The array needs at least two bytes, or the index goes
            /// negative and the read throws.
            /// </summary>
            private static int getIntFromByteArray(byte[] array, int index)
            {
                int result = 0;
                if (index < 0) { index = 0; }
                if (index > array.Length - 2) { index = array.Length - 2; }
                byte b_h = array[index];
                byte b_l = array[index + 1];
                result = (b_h << 8) | b_l;
                return result;
            }

            /// <summary>
            /// Every field is read counted back from the end of rxdata, with the last word holding
            /// the last field. Fields the mode does not include stay 0. The velocity words are cast
            /// to short, so raw values of 0x8000 and above become negative.
            /// </summary>
            private static void getBinaryCandVonC1andC2(out int c1c, out short c1v, out int c2c, out short c2v, byte[] rxdata, CollectDataSequence mode)
            {
                c1c = 0;
                c1v = 0;
                c2c = 0;
                c2v = 0;



                switch (mode)
                {
                    case CollectDataSequence.C1C:
                        c1c = getIntFromByteArray(rxdata, rxdata.Length - 2);
                        break;
                    case CollectDataSequence.C1V:
                        c1v = (short)getIntFromByteArray(rxdata, rxdata.Length - 2);
                        break;
                    case CollectDataSequence.C2C:
                        c2c = getIntFromByteArray(rxdata, rxdata.Length - 2);
                        break;
                    case CollectDataSequence.C2V:
                        c2v = (short)getIntFromByteArray(rxdata, rxdata.Length - 2);
                        break;
                    case CollectDataSequence.C1V_C1C:
                        c1c = getIntFromByteArray(rxdata, rxdata.Length - 4);
                        c1v = (short)getIntFromByteArray(rxdata, rxdata.Length - 2);
                        break;
                    case CollectDataSequence.C2V_C2C:
                        c2c = getIntFromByteArray(rxdata, rxdata.Length - 4);
                        c2v = (short)getIntFromByteArray(rxdata, rxdata.Length - 2);
                        break;
                    case CollectDataSequence.C2C_C1C:
                        c1c = getIntFromByteArray(rxdata, rxdata.Length - 4);
                        c2c = getIntFromByteArray(rxdata, rxdata.Length - 2);
                        break;
                    case CollectDataSequence.C2V_C1V:
                        c1v = (short)getIntFromByteArray(rxdata, rxdata.Length - 4);
                        c2v = (short)getIntFromByteArray(rxdata, rxdata.Length - 2);
                        break;
                    // With all four fields present the order is c1c, c1v, c2c, c2v, at offsets
                    // Length - 8, -6, -4 and -2.
                    case CollectDataSequence.C2VC_C1VC:
                        c1c = getIntFromByteArray(rxdata, rxdata.Length - 8);
                        c1v = (short)getIntFromByteArray(rxdata, rxdata.Length - 6);
                        c2c = getIntFromByteArray(rxdata, rxdata.Length - 4);
                        c2v = (short)getIntFromByteArray(rxdata, rxdata.Length - 2);
                        break;
                    // ALL_ADCs and any other value not listed fall here, so all four outputs stay
                    // 0.
                    default: break;
                }

            }

            /// <summary>
            /// The returned angle is 360 × c1c / 2^(18 - bitoffset). Example: c1c = 128 and
            /// bitoffset = 10 give 360 × 128 / 256 = 180.
            /// </summary>
            public static double GetC1Angle(byte[] rxdata, int bitoffset, CollectDataSequence mode)
            {
                int c1c, c2c;
                short c1v, c2v;

                getBinaryCandVonC1andC2(out c1c, out c1v, out c2c, out c2v, rxdata, mode);
                double angle = 360.0 * c1c / getNormaliziationValue(bitoffset);
                System.Math.Round(angle);
                return angle;
            }

            /// <summary>
            /// Same formula as GetC1Angle, applied to the c2c field.
            /// </summary>
            public static double GetC2Angle(byte[] rxdata, int bitoffset, CollectDataSequence mode)
            {
                int c1c, c2c;
                short c1v, c2v;

                getBinaryCandVonC1andC2(out c1c, out c1v, out c2c, out c2v, rxdata, mode);
                double angle = 360.0 * c2c / getNormaliziationValue(bitoffset);
                System.Math.Round(angle);
                return angle;
            }

            /// <summary>
            /// v = |2^resolution / 2^28 × c1v × fclk|. Example: resolution 12 makes the scale
            /// 1/65536; with c1v = -128 and fclk = 5,000,000 this gives 128 × 5,000,000 / 65536 =
            /// 9765.625.
            /// </summary>
            public static double GetC1Velocity(byte[] rxdata, int resolution, CollectDataSequence mode)
            {
                int c1c, c2c;
                short c1v, c2v;

                getBinaryCandVonC1andC2(out c1c, out c1v, out c2c, out c2v, rxdata, mode);
                double Soff = System.Math.Pow(2, resolution);
                double v = Soff;
                v /= 0x10000000;
                v *= c1v;
                v *= fclk;
                return System.Math.Abs(v);
            }

            /// <summary>
            /// Same formula as GetC1Velocity, applied to the c2v field; the sign is dropped by
            /// Math.Abs.
            /// </summary>
            public static double GetC2Velocity(byte[] rxdata, int resolution, CollectDataSequence mode)
            {
                int c1c, c2c;
                short c1v, c2v;

                getBinaryCandVonC1andC2(out c1c, out c1v, out c2c, out c2v, rxdata, mode);
                double Soff = System.Math.Pow(2, resolution);
                double v = Soff;
                v /= 0x10000000;
                v *= c2v;
                v *= fclk;
                return System.Math.Abs(v);

            }
        }

        //Обработка событий
        //Debug

        public event Action<DebugMessageParam> DebugMessageEvent;

        public void OnDebugMessageEvent(DebugMessageParam param)
        {
        }

        /// <summary>
        /// Each message is tagged with this object's ToString() as its source.
        /// </summary>
        private void sendDebugMessage(string msg)
        {
            DebugMessageParam p = new DebugMessageParam(ToString(), msg);
            SendDebugMessage(p);
        }

        public void SendDebugMessage(DebugMessageParam param)
        {
            if (DebugMessageEvent != null) { DebugMessageEvent(param); }
        }

        /// <summary>
        /// Logs the array as name followed by " 0xHH" for each byte, in order.
        /// </summary>
        private void outByteArray(string name, byte[] array)
        {
            string x = "";
            foreach (var b in array) { x += " 0x" + b.ToString("X2"); }
            sendDebugMessage(name + " " + x);
        }

        private bool connectMsg = true;

        //Переподключение
        bool doConnect = true;

        /// <summary>
        /// Disconnect raises DEVICE_DISCONNECTED only while this is true and then clears it, and a
        /// successful connect sets it again. It starts true.
        /// </summary>
        bool isConnected = true;


        /// <summary>
        /// Sends CMD_GET_VERSION and expects a 10-byte reply with a 3-byte payload. A timeout or a
        /// bad frame returns false, while an exception from Write reaches the caller.
        /// </summary>
        private bool getVersion(ref byte ver0, ref byte ver1, ref byte ver2)
        {
            byte[] data = Transaction.Get(Transaction.Destination.MCU, Transaction.Direction.WRITE, new byte[] { CMD_GET_VERSION });
            port.Write(data, 0, data.Length);

            byte[] reply = new byte[Transaction.SERVICE_DATA_LENGTH + 3];
            byte[] rxdata = null;
            try
            {
                readPort(reply, READ_TIMEOUT);
                rxdata = Transaction.Decompose(reply);
            }
            catch (Exception e)
            {
                sendDebugMessage(e.Message);
                return false;
            }
            if (rxdata.Length != 3) { return false; }
            ver0 = rxdata[0];
            ver1 = rxdata[1];
            ver2 = rxdata[2];
            return true;
        }

        /// <summary>
        /// Discarding the input first drops any buffered data packets before reading. The 8-byte
        /// reply must carry the echoed stop command.
        /// </summary>
        private bool stopCollectingData()
        {
            byte[] request = Transaction.Get(Transaction.Destination.MCU, Transaction.Direction.WRITE, new byte[]
                { CMD_STOP_DATA_COLLECT });
            byte[] reply = new byte[Transaction.SERVICE_DATA_LENGTH + 1];
            byte[] rxdata = null;

            try
            {
                port.DiscardInBuffer();
                port.Write(request, 0, request.Length);
                readPort(reply, READ_TIMEOUT);
                rxdata = Transaction.Decompose(reply);
            }
            catch (Exception e)
            {
                sendDebugMessage(e.Message);
                return false;
            }
            if ((rxdata.Length != 1) || (rxdata[0] != CMD_STOP_DATA_COLLECT)) { return false; }
            return true;
        }

        //Обработка команд из интерфейса пользователя
        void writeRegisters(List<BaseRegister> reglist)
        {
            // Runs on the thread started by WriteRegisters. The flag is checked before each
            // register, so Stop takes effect between registers and raises BREAK. The first failed
            // write ends the batch, and clearing the flag at the end lets the next operation
            // start.
            sendDebugMessage("WriteRegisters=?");
            makeMessageEvent(new MessageEventParams(MessageEventParams.Codes.WRITTING_LIST_START, reglist));
            foreach (BaseRegister x in reglist)
            {
                if (!isRunningFlag)
                {
                    makeMessageEvent(new MessageEventParams(MessageEventParams.Codes.BREAK));
                    return;
                }
                else
                {
                    if (!WriteRegister(x))
                    {
                        makeMessageEvent(new MessageEventParams(MessageEventParams.Codes.WRITTING_ONE_FAIL));
                        isRunningFlag = false;
                        return;
                    }
                }
            }
            isRunningFlag = false;
            sendDebugMessage("WriteRegisters=OK");
            makeMessageEvent(new MessageEventParams(MessageEventParams.Codes.WRITTING_LIST_DONE));
        }

        void readRegisters(List<BaseRegister> reglist)
        {
            // Mirrors writeRegisters for reads: it stops on a cleared flag or on the first failed
            // ReadRegister, and clears the flag when it finishes.
            sendDebugMessage("ReadRegisters=?");
            makeMessageEvent(new MessageEventParams(MessageEventParams.Codes.READING_LIST_START, reglist));
            foreach (BaseRegister x in reglist)
            {
                if (!isRunningFlag)
                {
                    makeMessageEvent(new MessageEventParams(MessageEventParams.Codes.BREAK));
                    return;
                }
                else
                {
                    if (!ReadRegister(x))
                    {
                        makeMessageEvent(new MessageEventParams(MessageEventParams.Codes.READING_ONE_FAIL));
                        isRunningFlag = false;
                        return;
                    }
                }
            }
            isRunningFlag = false;
            sendDebugMessage("ReadRegisters=OK");
            makeMessageEvent(new MessageEventParams(MessageEventParams.Codes.READING_LIST_DONE));
        }

        /// <summary>
        /// Polls BytesToRead about every millisecond until at least data.Length bytes are buffered,
        /// then makes one Read into data. It throws TimeoutException once more than delay seconds
        /// have passed. The returned count is the number buffered, which can be larger than the
        /// number read; extra bytes stay in the port buffer.
        /// </summary>
        private int readPort(byte[] data, double delay)
        {
            long t0 = Stopwatch.GetTimestamp();
            long t1 = Stopwatch.GetTimestamp();
            double dt = 0;

            int bytes_to_read = port.BytesToRead;

            while (bytes_to_read < data.Length)
            {
                bytes_to_read = port.BytesToRead;
                Thread.Sleep(1);
                t1 = Stopwatch.GetTimestamp();
                // Converts the Stopwatch tick difference to seconds.
                dt = (t1 - t0) * (1.0 / Stopwatch.Frequency);
                if (dt > delay) { sendDebugMessage("passed=" + dt); throw (new TimeoutException()); }
            }
            try { port.Read(data, 0, data.Length); }
            catch (Exception ex) { throw (ex); }
            return bytes_to_read;
        }

        /// <summary>
        /// Words per requested sample: 1 for a single field, 2 for a pair, 4 for C2VC_C1VC and
        /// ALL_ADCs. Any other value gives 1.
        /// </summary>
        private int getAcualNumOfWordsMultiplier(CollectDataSequence sequence)
        {
            int multiplier = 1;
            switch (sequence)
            {
                case CollectDataSequence.C1V_C1C:
                case CollectDataSequence.C2V_C2C:
                case CollectDataSequence.C2C_C1C:
                case CollectDataSequence.C2V_C1V: multiplier = 2; break;
                case CollectDataSequence.C2VC_C1VC: multiplier = 4; break;
                case CollectDataSequence.ALL_ADCs: multiplier = 4; break;
            }
            return multiplier;
        }
        private void collectData(int numwords, CollectDataSequence sequence)
        {
            // Runs on collectThread. It sends the collect request, waits for its acknowledgement,
            // then reads fixed 39-byte packets and reports each one. Every failure goes through
            // collectError, and failures other than timeouts also raise RECONNECT.
            sendDebugMessage("CollectData=?");
            if ((port == null) || (!port.IsOpen))
            {
                makeMessageEvent(new MessageEventParams(MessageEventParams.Codes.DEVICE_DISCONNECTED));
                makeMessageEvent(new MessageEventParams(MessageEventParams.Codes.COLLECTING_DATA_FAIL));
                sendDebugMessage("CollectData=FAIL");
                isRunningFlag = false;
                return;
            }
            int ramount = numwords;
            //округлим запрашиваемое кол-во слов до 16 (при программировании МК считаем кол-во слов, кратное 2.		
            ramount /= NUMBER_OF_16bit_WORDS_PER_PACKET;
            ramount *= NUMBER_OF_16bit_WORDS_PER_PACKET;
            // The count is rounded down to a multiple of 16 and then clamped. For example, 40
            // becomes 32, and 5 or any negative number becomes 0 and is then raised to 16.
            if (ramount > MAX_NUMBER_OF_REQUESTED_WORDS) { ramount = MAX_NUMBER_OF_REQUESTED_WORDS; }
            if (ramount < NUMBER_OF_16bit_WORDS_PER_PACKET) { ramount = NUMBER_OF_16bit_WORDS_PER_PACKET; }

            // Both buffers are emptied so the 8-byte acknowledgement is not mixed with stale
            // bytes.
            port.DiscardOutBuffer();
            port.DiscardInBuffer();
            // The request carries the word count before the channel multiplier is applied, and
            // Transaction.Get sends it minus one.
            byte[] request = Transaction.Get(ramount, (byte)sequence);
            outByteArray("request", request);
            try { port.Write(request, 0, request.Length); }
            catch (Exception ex)
            {
                sendDebugMessage(ex.Message); collectError();
                makeMessageEvent(new MessageEventParams(MessageEventParams.Codes.RECONNECT));
                return;
            }


            // The acknowledgement is 8 bytes, and its single payload byte must be
            // CMD_DATA_COLLECT.
            byte[] reply = new byte[Transaction.SERVICE_DATA_LENGTH + 1];
            try
            {
                readPort(reply, READ_TIMEOUT);
                outByteArray("rxbuf", reply);
            }
            catch (TimeoutException tex)
            {
                sendDebugMessage("readPort(reply, READ_TIMEOUT)");
                sendDebugMessage(tex.Message);
                collectError();
                return;
            }
            catch (Exception ex)
            {
                sendDebugMessage("readPort(reply, READ_TIMEOUT)");
                sendDebugMessage(ex.Message);
                collectError();
                makeMessageEvent(new MessageEventParams(MessageEventParams.Codes.RECONNECT));
                return;
            }
            byte[] rxdata;
            try
            {
                rxdata = Transaction.Decompose(reply);
                outByteArray("reply", rxdata);
            }
            catch (Exception ex) { sendDebugMessage(ex.Message); collectError(); return; }
            if ((rxdata.Length != 1) || (rxdata[0] != CMD_DATA_COLLECT)) { collectError(); return; }
            int n = getAcualNumOfWordsMultiplier(sequence);
            // Example: 32 requested words with C1V_C1C gives 64 words, which arrive as 4 packets
            // of 16 words each.
            ramount *= n;

            makeMessageEvent(
                new MessageEventParams(MessageEventParams.Codes.COLLECTING_DATA_START,
                    ramount, (byte)sequence)
            );
            int packets_qty = ramount / NUMBER_OF_16bit_WORDS_PER_PACKET;
            for (int i = 0; i < packets_qty; i++)
            {
                // Stop clears the flag, and it is seen here before the next packet is read. A stop
                // request is then sent, and STOP_FAIL is raised if it is not acknowledged. The
                // flag is already false, so it is not touched again.
                if (!isRunningFlag)
                {
                    stopCollectingData();
                    if (!stopCollectingData())
                    {
                        makeMessageEvent(
                            new MessageEventParams(MessageEventParams.Codes.COLLECTING_DATA_STOP_FAIL)
                        );
                    }
                    makeMessageEvent(new MessageEventParams(MessageEventParams.Codes.BREAK));
                    return;
                }


                // 7 framing bytes plus 32 payload bytes. Decompose rejects a packet whose header
                // length is not 32.
                reply = new byte[Transaction.SERVICE_DATA_LENGTH + 32];
                try
                {
                    readPort(reply, COLLECT_DATA_READ_TIMEOUT);
                }
                catch (TimeoutException tex)
                {
                    sendDebugMessage(string.Format("readPort(rxbuf, timeout={0} сек.)", COLLECT_DATA_READ_TIMEOUT));
                    sendDebugMessage(tex.Message);
                    collectError();
                    return;
                }
                catch (Exception ex)
                {
                    sendDebugMessage("readPort(rxbuf, COLLECT_DATA_READ_TIMEOUT)");
                    sendDebugMessage(ex.Message);
                    collectError();
                    makeMessageEvent(new MessageEventParams(MessageEventParams.Codes.RECONNECT));
                    return;
                }
                byte[] rxbuf;
                try
                {
                    rxbuf = Transaction.Decompose(reply);

                }
                catch (Exception ex) { sendDebugMessage(""); sendDebugMessage(ex.Message); collectError(); return; }

                // Carries the word offset of this packet (i × 16) within the multiplied total,
                // together with its 32 payload bytes.
                makeMessageEvent(
                    new MessageEventParams(MessageEventParams.Codes.COLLECTING_DATA_PROGRESS,
                        i * NUMBER_OF_16bit_WORDS_PER_PACKET, rxbuf)
                );
            }
            // The flag is cleared only after every packet has arrived, which lets the next
            // operation start.
            isRunningFlag = false;
            makeMessageEvent(
                new MessageEventParams(MessageEventParams.Codes.COLLECTING_DATA_DONE)
            );
            sendDebugMessage("CollectData=OK");
        }

        private void collectError()
        {
            // Common failure exit for collectData: it reports failure and clears the busy flag so
            // a new operation can be started.
            makeMessageEvent(new MessageEventParams(MessageEventParams.Codes.COLLECTING_DATA_FAIL));
            sendDebugMessage("CollectData=FAIL");
            isRunningFlag = false;
        }

        //Соединение с порта
        bool connect(string portname)
        {
            // Opens the port at 115200 baud, 8 data bits, no parity, one stop bit, and accepts it
            // only if the version exchange succeeds. port stays assigned even when this fails.
            bool result = false;
            port = new SerialPort(portname, 115200, Parity.None, 8, StopBits.One);
            try
            {
                port.Open();

                byte[] ver = new byte[3];

                getVersion(ref ver[0], ref ver[1], ref ver[2]);

                // Only this second result decides whether the port is accepted.
                if (!getVersion(ref ver[0], ref ver[1], ref ver[2]))
                {
                    {
                        sendDebugMessage("Не удалось выполнить запрос версии.");
                        return false;
                    }
                }
                result = true;
            }
            catch (Exception ex)
            {
                sendDebugMessage(ex.Message);
                return false;
            }
            return result;
        }

        //Интерфейсная часть
        //Подключение\отключение
        public bool Connect()
        {
            // Enumerates serial ports through WMI, logs each one, and picks the matching port.
            // Then it connects, disconnects or does nothing depending on whether a port was found
            // and on doConnect.
            sendDebugMessage("Connect=?");

            ManagementObjectCollection ports;
            using (var wmiSearcher = new ManagementObjectSearcher("Select * From Win32_SerialPort"))
            {
                ports = wmiSearcher.Get();
            }

            string portname = "";
            // If several ports match, the last one listed wins.
            foreach (var p in ports)
            {
                sendDebugMessage("Найдено устройство:");
                string deviceID = (string)p.GetPropertyValue("DeviceID");
                sendDebugMessage("DeviceID=" + deviceID);
                string name = (string)p.GetPropertyValue("Name");
                sendDebugMessage("Name=" + name);
                string pnp = (string)p.GetPropertyValue("PNPDeviceID");
                sendDebugMessage("PNPDeviceID=" + pnp);
                sendDebugMessage("---");
                if (name.Contains(IDx64) || name.Contains(IDx32) ||
                  ((pnp.Contains(VID)) && (pnp.Contains(PID))))
                {
                    portname = deviceID;
                }
            }
            ports.Dispose();

            sendDebugMessage("Выбран порт:" + portname);


            // IN means a port was found and doConnect was true. OUT means no port was found, which
            // also sets doConnect back to true. IGNORE means a port was found while doConnect was
            // false. doConnect is cleared whenever a port is found.
            cs = ConnectionState.IGNORE;
            if (doConnect) { cs = ConnectionState.IN; }
            if (portname.Equals("")) { doConnect = true; cs = ConnectionState.OUT; }
            else
            {
                doConnect = false;
            }
            sendDebugMessage("Подключение:" + cs);

            switch (cs)
            {
                case ConnectionState.IN:
                    if (connect(portname))
                    {
                        makeMessageEvent(new MessageEventParams(MessageEventParams.Codes.DEVICE_CONNECTED));
                        isConnected = true;
                    }
                    else
                    {
                        makeMessageEvent(new MessageEventParams(MessageEventParams.Codes.DEVICE_CONNECTION_FAIL));
                    }
                    break;
                case ConnectionState.OUT:

                    Disconnect();



                    break;

            }
            // Always returns true; the result of the connection attempt is reported only through
            // events.
            return true;
        }

        public void Disconnect()
        {
            // Any exception here is logged, including the NullReferenceException raised when no
            // port was ever created. The flags below are reset either way.
            try
            {
                port.Dispose();
                GC.Collect();
            }
            catch (Exception ex)
            {
                sendDebugMessage(ex.Message);
            }
            if (isConnected) { makeMessageEvent(new MessageEventParams(MessageEventParams.Codes.DEVICE_DISCONNECTED)); }
            // Setting doConnect makes the next Connect that finds a port try to open it.
            doConnect = true;
            isConnected = false;
        }

        //Регистры
        public bool WriteRegister(BaseRegister reg)
        {
            // Sends the serialized register as a DEV/WRITE frame and reads no reply, so success
            // only means Write did not throw. A serialized value longer than 63 bytes makes
            // Transaction.Get throw, and that exception is not caught here.
            sendDebugMessage("WriteRegister " + reg.Name + "=?");
            sendDebugMessage("DATA= " + reg.ToString());
            makeMessageEvent(new MessageEventParams(MessageEventParams.Codes.WRITTING_ONE_START, reg.Name));

            if ((port == null) || (!port.IsOpen))
            {
                sendDebugMessage("port==null||!port.IsOpen");
                makeMessageEvent(new MessageEventParams(MessageEventParams.Codes.DEVICE_DISCONNECTED));
                sendDebugMessage("WriteRegister=FAIL");
                return false;
            }

            byte[] request = Transaction.Get(Transaction.Destination.DEV, Transaction.Direction.WRITE, reg.GetSerialized());
            try { port.Write(request, 0, request.Length); }
            catch (Exception ex)
            {
                sendDebugMessage(ex.Message);
                makeMessageEvent(new MessageEventParams(MessageEventParams.Codes.WRITTING_ONE_FAIL));
                sendDebugMessage("WriteRegister=FAIL");
                makeMessageEvent(new MessageEventParams(MessageEventParams.Codes.RECONNECT));
                return false;
            }
            makeMessageEvent(new MessageEventParams(MessageEventParams.Codes.WRITTING_ONE_DONE));
            sendDebugMessage("WriteRegister=OK");
            return true;
        }

        public void WriteRegisters(List<BaseRegister> reglist)
        {
            // Does nothing while another operation holds the flag. Otherwise it claims the flag
            // and returns at once, while the batch runs on a background thread that Stop does not
            // join.
            if (isRunningFlag) { return; }
            isRunningFlag = true;

            Thread thr = new Thread(() => { writeRegisters(reglist); });

            thr.IsBackground = true;

            thr.Start();
        }

        public bool ReadRegister(BaseRegister reg)
        {
            // Sends a one-byte address request and expects a 10-byte reply whose 3-byte payload is
            // the echoed address followed by two data bytes. Only those two data bytes are passed
            // to LoadRegister.
            sendDebugMessage("ReadRegister " + reg.Name + "=?");
            makeMessageEvent(new MessageEventParams(MessageEventParams.Codes.READING_ONE_START, reg.Name));

            if ((port == null) || (!port.IsOpen))
            {
                sendDebugMessage("port==null||!port.IsOpen");
                makeMessageEvent(new MessageEventParams(MessageEventParams.Codes.DEVICE_DISCONNECTED));
                sendDebugMessage("ReadRegister=FAIL");
                return false;
            }

            byte[] request = Transaction.Get(reg.Address);
            outByteArray("Запрошено:", request);
            // Discarding pending input keeps stale bytes from being read as this reply.
            port.DiscardInBuffer();
            try { port.Write(request, 0, request.Length); }
            catch (Exception ex)
            {
                sendDebugMessage("port.Write(request, 0, request.Length)");
                sendDebugMessage(ex.Message);
                makeMessageEvent(new MessageEventParams(MessageEventParams.Codes.READING_ONE_FAIL));
                sendDebugMessage("ReadRegister=FAIL");
                makeMessageEvent(new MessageEventParams(MessageEventParams.Codes.RECONNECT));
                return false;
            }


            byte[] rx = new byte[Transaction.SERVICE_DATA_LENGTH + 3];

            try
            {
                readPort(rx, READ_TIMEOUT); outByteArray("Принято:", rx);
            }
            catch (TimeoutException tex)
            {
                sendDebugMessage("port.Read(rx, 0, rx)");
                sendDebugMessage(tex.Message);
                makeMessageEvent(new MessageEventParams(MessageEventParams.Codes.READING_ONE_FAIL));
                sendDebugMessage("ReadRegister=FAIL");
                return false;
            }
            catch (Exception ex)
            {
                sendDebugMessage("port.Read(rx, 0, rx)");
                sendDebugMessage(ex.Message);
                makeMessageEvent(new MessageEventParams(MessageEventParams.Codes.READING_ONE_FAIL));
                sendDebugMessage("ReadRegister=FAIL");
                makeMessageEvent(new MessageEventParams(MessageEventParams.Codes.RECONNECT));
                return false;
            }

            byte[] rxdata = null;
            try
            {
                rxdata = Transaction.Decompose(rx);
            }
            catch (Exception ex)
            {
                sendDebugMessage(ex.Message);
                makeMessageEvent(new MessageEventParams(MessageEventParams.Codes.READING_ONE_FAIL));
                sendDebugMessage("ReadRegister=FAIL");
                return false;
            }

            if (rxdata.Length != 3)
            {
                sendDebugMessage("rxdata.Length != 5");
                makeMessageEvent(new MessageEventParams(MessageEventParams.Codes.READING_ONE_FAIL));
                sendDebugMessage("ReadRegister=FAIL");
                return false;
            }


            byte[] data = new byte[2];
            Array.Copy(rxdata, 1, data, 0, data.Length);


            // Only the low byte of the address is compared with the echoed byte.
            if (rxdata[0] != (byte)reg.Address)
            {
                sendDebugMessage("rxdata[0] != (byte)reg.Address");
                makeMessageEvent(new MessageEventParams(MessageEventParams.Codes.READING_ONE_FAIL));
                sendDebugMessage("ReadRegister=FAIL");
                return false;
            }

            reg.LoadRegister(data);

            sendDebugMessage("Регистр обновлен " + reg.Name + "=" + reg.ToString());

            makeMessageEvent(new MessageEventParams(MessageEventParams.Codes.READING_ONE_DONE));
            sendDebugMessage("ReadRegister=OK");
            return true;
        }

        public void ReadRegisters(List<BaseRegister> regList)
        {
            // Same busy-flag guard and background thread as WriteRegisters.
            if (isRunningFlag) { return; }
            isRunningFlag = true;

            Thread thr = new Thread(() => { readRegisters(regList); });

            thr.IsBackground = true;

            thr.Start();
        }

        //Данные
        public void CollectData(int num16bitwords, CollectDataSequence sequence)
        {
            // Returns without doing anything while busy. The thread is stored so that Stop can
            // wait for it.
            if (isRunningFlag) { return; }
            isRunningFlag = true;
            collectThread = new Thread(() => { collectData(num16bitwords, sequence); });
            collectThread.IsBackground = true;
            collectThread.Start();
        }

        //Общее
        public void Reset()
        {
            // Sends the request and reads no reply, so RESET_DONE only means Write returned. A
            // null or closed port throws inside the try and is reported as RESET_FAIL.
            byte[] request = Transaction.Get(Transaction.Destination.MCU, Transaction.Direction.WRITE,
                new byte[] { CMD_RESET });
            try
            {
                port.Write(request, 0, request.Length);
                makeMessageEvent(new MessageEventParams(MessageEventParams.Codes.RESET_DONE));
            }
            catch (Exception) { makeMessageEvent(new MessageEventParams(MessageEventParams.Codes.RESET_FAIL)); }

        }

        public void Stop()
        {
            // Clearing the flag makes the worker loops exit at their next check. Join then blocks
            // the caller until the last collection thread ends, which can take up to a packet
            // timeout plus the stop exchange. Join returns at once if that thread has already
            // finished.
            if (isRunningFlag)
            {
                isRunningFlag = false;
                if (collectThread != null) { collectThread.Join(); }
            }
        }

        //Служебное
        private enum ConnectionState { IGNORE = -1, IN = 0, OUT }

        //События
        public event Action<MessageEventParams> MessageEvent;
    }
}
