/*
 * Runs the WinForms controls on the test thread. The dial takes Angle only while it is enabled and
 * wraps it modulo 360. The main window, with the port search aimed away from the board, lists its
 * registers by address and reports the device as disconnected. Pump keeps the message loop running
 * while a test waits.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ArrowBox;
using Xunit;

namespace Fenbevel.Tests
{
    public class WindowTests
    {
        /// <summary>
        /// Checks done() once more after the loop, so a condition met right at the timeout still
        /// counts.
        /// </summary>
        private static bool Pump(Func<bool> done, int milliseconds)
        {
            var clock = Stopwatch.StartNew();
            while (!done() && clock.ElapsedMilliseconds < milliseconds)
                Application.DoEvents();
            return done();
        }

        [Fact]
        public void DialTurnsModulo360OnlyWhileEnabled()
        {
            using (var form = new Form())
            {
                var dial = new ArrowBoxControl();
                form.Controls.Add(dial);
                form.Show();
                dial.Angle = 30;
                Assert.Equal(0, dial.Angle);
                dial.Enabled = true;
                dial.Angle = 370;
                Assert.Equal(10, dial.Angle);
                // A second thread sets Enabled. Pumping lets that thread finish even if the
                // control marshals the call onto this thread.
                var again = new Thread(() => dial.Enabled = true) { IsBackground = true };
                again.Start();
                Assert.True(Pump(() => !again.IsAlive, 2000));
                dial.Enabled = false;
                dial.Angle = 45;
                Assert.Equal(0, dial.Angle);
                // Drains pending messages before the resize.
                Pump(() => false, 300);

                // A 100 by 200 size must still give a square picture box that lies wholly inside
                // the client area.
                dial.Size = new Size(100, 200);
                var box = dial.Controls.OfType<PictureBox>().Single();
                Assert.Equal(box.Width, box.Height);
                Assert.True(dial.ClientRectangle.Contains(box.Bounds), box.Bounds.ToString());
            }
        }

        [Fact]
        public void WindowWithNoBoardShowsDisconnectedAndRefusesAnEmptyRead()
        {
            // Appending "-none" to Board.Folder points SERIAL_BY_ID at a different folder from the
            // board's one, so the port search does not list the board.
            Environment.SetEnvironmentVariable("SERIAL_BY_ID", Board.Folder + "-none");
            using (var form = new frmMain(false))
            {
                form.Show();
                var registers = (CheckedListBox)form.Controls.Find("clbRegisters", true)[0];
                var addresses = registers.Items.Cast<BaseRegister>().Select(reg => reg.Address).ToList();
                Assert.Equal(43, addresses.Distinct().Count());
                Assert.Equal(addresses.OrderBy(address => address), addresses);

                var status = ((StatusStrip)form.Controls.Find("ssStatus", true)[0]).Items["tsslStatus"];
                Assert.True(Pump(() => status.Text == "Устройство отключено.", 3000), status.Text);
                var read = (Button)form.Controls.Find("btnRead", true)[0];
                Assert.False(read.Enabled);
                // The button is enabled by hand only to reach the click handler's check for an
                // empty selection.
                read.Enabled = true;
                read.PerformClick();
                Assert.Equal("Не выбрано ни одного регистра.", status.Text);
                form.Close();
            }
        }
    }
}
