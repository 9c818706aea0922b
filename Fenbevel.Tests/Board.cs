/*
 * Test helpers. Board runs board.py under python3 for the span of a using block, with its serial
 * link in a per-process temp folder. Events queues a Device33's messages so a test can block until
 * a given code arrives.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Fenbevel.Tests
{
    /// <summary>
    /// Runs stubs/board/board.py, the board stand-in, linked where the WMI stand-in looks for it.
    /// </summary>
    internal sealed class Board : IDisposable
    {
        /// <summary>
        /// Keyed by process id so separate test runs never share a link path.
        /// </summary>
        public static readonly string Folder = Path.Combine(Path.GetTempPath(), "fenbevel-serial-" + Process.GetCurrentProcess().Id);
        private readonly Process process;

        public Board(string options = "")
        {
            // Walks up from the test binary folder until stubs/board/board.py exists; with none
            // found, the walk reaches the root and throws.
            string script = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(script, "stubs", "board", "board.py")))
                script = Path.GetDirectoryName(script.TrimEnd(Path.DirectorySeparatorChar));
            script = Path.Combine(script, "stubs", "board", "board.py");
            // Set in this process before a device connects, so code reading SERIAL_BY_ID finds the
            // link folder.
            Environment.SetEnvironmentVariable("SERIAL_BY_ID", Folder);
            var start = new ProcessStartInfo("python3", string.Format("\"{0}\" --link \"{1}\" {2}", script,
                Path.Combine(Folder, "usb-Fenbevel_Virtual_COM_port-if00"), options));
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            process = Process.Start(start);
            // Blocks until the script prints its first line; a script that never prints hangs the
            // constructor.
            process.StandardOutput.ReadLine();
        }

        public void Dispose()
        {
            // Sends SIGTERM, then waits for exit so the next Board never overlaps this one.
            Process.Start("kill", "-TERM " + process.Id).WaitForExit();
            process.WaitForExit();
        }
    }

    /// <summary>
    /// The MessageEvents of a Device33 in the order it raises them.
    /// </summary>
    internal sealed class Events
    {
        private readonly BlockingCollection<MessageEventParams> queue = new BlockingCollection<MessageEventParams>();

        public Events(Device33 device)
        {
            device.MessageEvent += queue.Add;
        }

        /// <summary>
        /// Drops events of other codes until a match; gives up after roughly 10 s in all or 5 s
        /// with no event.
        /// </summary>
        public MessageEventParams WaitFor(MessageEventParams.Codes code)
        {
            MessageEventParams param;
            var clock = Stopwatch.StartNew();
            while (clock.ElapsedMilliseconds < 10000 && queue.TryTake(out param, 5000))
            {
                if (param.Code == code)
                    return param;
            }
            Assert.Fail("no " + code);
            return null;
        }
    }
}
