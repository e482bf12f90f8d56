/*
 * Test harness for the DTM tests. SlaveProcess runs a Python Modbus slave script and collects what
 * it prints, Wait polls a condition until a deadline, and FrameHost starts the Frame with the DTM
 * on an STA thread of its own, wired to that slave's port. The slave's first printed line is its
 * port name, and its later lines starting with "rx " record received frames, which Received
 * counts. FrameHost sends commands to the frame and reads its printed lines from Frame.Output;
 * Dispose takes the channel offline, closes the frame on its own thread and kills the slave.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ABBCMFDTComponentNet;
using ModbusFrame;
using Xunit;

namespace ModbusCommDTM.Tests
{
    /// <summary>The slave stand-in on its pseudo-terminal, with what it printed.</summary>
    internal sealed class SlaveProcess : IDisposable
    {
        private readonly Process process;
        private readonly List<string> lines = new List<string>();

        public SlaveProcess(string arguments = "")
        {
            // Runs from the test output directory so that the script next to the binaries is
            // found; stdout is redirected because both the port name and the received frames
            // arrive through it.
            process = Process.Start(new ProcessStartInfo("python3", "modbus_slave.py " + arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory
            });
            // Kills the slave when the test process exits, even if a test never disposed it.
            AppDomain.CurrentDomain.ProcessExit += delegate { Dispose(); };
            new Thread(delegate ()
            {
                string line;
                while ((line = process.StandardOutput.ReadLine()) != null)
                {
                    // The reader thread and callers of Lines share this list, so both take its
                    // lock, and Lines hands out a copy.
                    lock (lines) lines.Add(line);
                }
            }) { IsBackground = true }.Start();
            Wait.Until(() => Lines.Length > 0);
            // Waits until the slave has printed something, then takes that first line as the port
            // to use.
            Port = Lines[0];
        }

        public readonly string Port;

        public string[] Lines
        {
            get { lock (lines) return lines.ToArray(); }
        }

        /// <summary>How many frames the slave received that start with these bytes (e.g. "07 03").</summary>
        public int Received(string frameStart)
        {
            // Counts everything printed so far, so a count can still rise after a call returns; a
            // test that needs a settled number waits for it with Wait.Until.
            return Lines.Count(line => line.StartsWith("rx " + frameStart));
        }

        public void Dispose()
        {
            if (!process.HasExited)
            {
                process.Kill();
            }
        }
    }

    internal static class Wait
    {
        public static void Until(Func<bool> condition, int milliseconds = 10000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                // Fails with "timed out" once the deadline has passed, checking the condition
                // every 20 ms.
                Assert.True(watch.ElapsedMilliseconds < milliseconds, "timed out");
                Thread.Sleep(20);
            }
        }
    }

    /// <summary>The frame stand-in with the DTM, on a UI thread of its own, against a slave stand-in.</summary>
    internal sealed class FrameHost : IDisposable
    {
        public readonly SlaveProcess Slave;
        public readonly Frame Frame;

        public FrameHost(string slaveArguments, params string[] children)
        {
            Slave = new SlaveProcess(slaveArguments);
            Frame frame = null;
            ManualResetEvent ready = new ManualResetEvent(false);
            Thread ui = new Thread(delegate ()
            {
                // The frame is created on the thread that runs its message loop, and the
                // constructor waits on ready before using it.
                frame = new Frame(Slave.Port, 1033);
                ready.Set();
                Application.Run(frame);
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            ui.Start();
            ready.WaitOne();
            Frame = frame;
            ((cSerialCommDTMPM)Frame.Dtm.DtmKernel.ParameterManager).TimeOut = "100";
            foreach (string child in children)
            {
                // Each child is given as "tag:address" and becomes a "child tag address" command.
                Frame.Execute("child " + child.Replace(':', ' '));
            }
        }

        /// <summary>Runs a frame command and returns the next printed line that starts with the prefix.</summary>
        public string Run(string command, string expectedPrefix)
        {
            Frame.Execute(command);
            return Expect(expectedPrefix);
        }

        /// <summary>The next printed line that starts with the prefix.</summary>
        public string Expect(string expectedPrefix)
        {
            string line;
            // Lines that do not match the prefix are taken and dropped; a 15-second gap with no
            // line at all ends in a TimeoutException.
            while (Frame.Output.TryTake(out line, 15000))
            {
                if (line.StartsWith(expectedPrefix))
                {
                    return line;
                }
            }
            throw new TimeoutException("no line " + expectedPrefix);
        }

        /// <summary>Runs code on the frame's UI thread, after what is queued there.</summary>
        public T OnUi<T>(Func<T> code)
        {
            // Invoke runs the code on the UI thread and waits for it, so code that touches
            // controls runs on the thread that created them.
            return (T)Frame.Invoke(code);
        }

        public void Dispose()
        {
            Frame.Channel.GoingOffline();
            Frame.Invoke(new MethodInvoker(Frame.Close));
            Slave.Dispose();
        }
    }
}
