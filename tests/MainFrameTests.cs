/*
 * Runs the program through its real entry point against Radio.exe, which answers on one end of a
 * socat pty pair while the program's port setting points at the other end. Each Session makes a
 * temp directory, starts socat and the radio, sets the port name, then queues one run on the
 * shared STA thread and waits for the MainFrame to open. Tests touch the window only through
 * Invoke on that frame, and check its DialogResult, the message boxes recorded by a timer, the
 * command names the radio printed and the flash file it saved.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using GARDAREL.Properties;
using Xunit;

namespace GARDAREL.Tests
{
    /// <summary>
    /// Runs the program as Program.Main starts it, against the radio stand-in at the other end of a
    /// pty pair, and drives the window through its controls.
    /// </summary>
    public class MainFrameTests
    {
        /// <summary>
        /// Each row gives the version the radio reports, whether Start is expected to be enabled
        /// after the check, and the resource name of the prompt expected under the version line.
        /// </summary>
        [Theory]
        [InlineData("02.00", true, "Dialog01_02")]
        [InlineData("01.07", false, "Dialog01_23")]
        public void VersionCheckShowsVersionThenCancelCloses(string version, bool startEnabled, string prompt)
        {
            using (Session session = new Session(version))
            {
                // Waiting on Cancel rather than Start serves both rows, since in the 01.07 row
                // Start is expected to stay disabled.
                session.WaitForEnabled("buttonMainFormCancel");
                Assert.Equal(Label(version, YCE01Resources.ResourceManager.GetString(prompt)), session.Text("labelMainFormText"));
                Assert.Equal(startEnabled, session.Enabled("buttonMainFormStart"));

                session.Click("buttonMainFormCancel");

                Assert.Equal(DialogResult.Cancel, session.End());
                Assert.True(session.PortClosed(), "the port is still open");
                Assert.Empty(session.Messages);
                // Received drops the radio's opening line, so this means the version query was the
                // only command the radio saw.
                Assert.Equal(new[] { "Cvrrq" }, session.Received);
            }
        }

        /// <summary>
        /// Each row pairs a radio option, applied to Cvrrq, with the resource of the message
        /// expected, formatted with the command's name.
        /// </summary>
        [Theory]
        [InlineData("--reject", "Dialog00_04")]
        [InlineData("--silent", "Dialog00_12")]
        public void VersionCheckFailureShowsMessageAndCloses(string option, string message)
        {
            using (Session session = new Session("02.00", option, "Cvrrq"))
            {
                // No click is made: the window is expected to end by itself with Abort after the
                // failed version check.
                Assert.Equal(DialogResult.Abort, session.End());
                Assert.Equal(new[] { Message(String.Format(YCE01Resources.ResourceManager.GetString(message), "Cvrrq")) },
                    session.Messages);
            }
        }

        [Fact]
        public void StartWritesTheFirmware()
        {
            using (Session session = new Session("02.00"))
            {
                session.WaitForEnabled("buttonMainFormStart");
                Assert.Equal(Label("02.00", YCE01Resources.Dialog01_03), session.Click("buttonMainFormStart"));

                Assert.Equal(DialogResult.OK, session.End());
                Assert.Equal(new[] { Message(YCE01Resources.Dialog00_01) }, session.Messages);
                // flash.bin is written by the radio only on CommandMdr, because Session passes
                // --save; matching it proves the whole image arrived.
                Assert.Equal(YCE01Utility.GetDataManager().BinaryData, session.Flash());
                // With MemoryMapSize 0x2000, 8192 / 128 = 64 WriteMemory commands are expected.
                Assert.Equal(YCE01Utility.MemoryMapSize / 128, session.Received.Count(c => c == "WriteMemory"));
                Assert.Equal("CommandMdr", session.Received.Last());
            }
        }

        [Fact]
        public void RejectedEraseEndsTheWrite()
        {
            using (Session session = new Session("02.00", "--reject", "FlashErase"))
            {
                session.WaitForEnabled("buttonMainFormStart");
                session.Click("buttonMainFormStart");

                Assert.Equal(DialogResult.Abort, session.End());
                Assert.Equal(new[] { Message(String.Format(YCE01Resources.Dialog00_04, "FlashErase")) }, session.Messages);
                // The Nak to FlashErase must stop the sequence before any write is sent.
                Assert.DoesNotContain("WriteMemory", session.Received);
            }
        }

        private static string Label(string version, string prompt)
        {
            // For version "02.00" this gives CaptionStart00, "02.00", a CR, CaptionStart01, two
            // CRs, then the prompt.
            return YCE01Resources.CaptionStart00 + version + "\r" + YCE01Resources.CaptionStart01 + "\r\r" + prompt;
        }

        private static string Message(string text)
        {
            // Same form as the timer records: the box's caption, ": ", then its text.
            return YCE01Resources.CaptionProgramToRadio + ": " + text;
        }

        /// <summary>
        /// The radio stand-in on a pty pair, and the program on its own thread
        /// </summary>
        private sealed class Session : IDisposable
        {
            /// <summary>
            /// A fresh directory per session holds the COM1 and radio pty links and flash.bin.
            /// </summary>
            private readonly string _dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            private readonly Process _socat;
            private Process _radio;
            private readonly List<string> _lines = new List<string>();
            private readonly ManualResetEvent _ended = new ManualResetEvent(false);
            private MainFrame _frame;

            /// <summary>
            /// Caption and text of each message box shown, each closed as it appears
            /// </summary>
            internal readonly List<string> Messages = new List<string>();

            /// <summary>
            /// Mono's WindowsFormsSynchronizationContext posts to the first thread that used Windows
            /// Forms, so every run of the program, as Program.Main, is made on that one thread.
            /// </summary>
            private static readonly BlockingCollection<ManualResetEvent> Runs = new BlockingCollection<ManualResetEvent>();

            /// <summary>
            /// Static so the static timer handler can reach it; set before the run is queued, so
            /// messages land in the session that started the run.
            /// </summary>
            private static Session _current;

            static Session()
            {
                Thread thread = new Thread(() =>
                {
                    System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
                    timer.Tick += (sender, e) =>
                    {
                        // Any open form other than MainFrame is taken to be a message box.
                        foreach (Form box in OpenForms().Where(f => !(f is MainFrame)))
                        {
                            // The text is read by reflection from the private msgbox_text field of
                            // Mono's message box form.
                            _current.Messages.Add(box.Text + ": " + box.GetType().GetField("msgbox_text",
                                BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                            box.Close();
                        }
                    };
                    timer.Start();
                    // Blocks until a session queues its event; Invoke returns only when
                    // Program.Main does, and setting the event then lets End go on.
                    foreach (ManualResetEvent ended in Runs.GetConsumingEnumerable())
                    {
                        typeof(MainFrame).Assembly.EntryPoint.Invoke(null, null);
                        ended.Set();
                    }
                });
                thread.IsBackground = true;
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
            }

            internal Session(string version, params string[] options)
            {
                Directory.CreateDirectory(_dir);
                // raw and echo=0 make the ptys pass bytes unchanged without echoing them back to
                // the sender.
                _socat = Process.Start("socat", String.Format(
                    "pty,raw,echo=0,link={0}/COM1 pty,raw,echo=0,link={0}/radio", _dir));
                WaitFor(() => File.Exists(_dir + "/radio"));
                // Arguments are the radio's pty, the version, --save with flash.bin, then the
                // test's own options such as "--reject FlashErase".
                string[] arguments = new[] { Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Radio.exe"),
                    _dir + "/radio", version, "--save", _dir + "/flash.bin" }.Concat(options).ToArray();
                // Up to three attempts; the || chain stops at the first that succeeds.
                Assert.True(StartRadio(arguments) || StartRadio(arguments) || StartRadio(arguments),
                    "the radio stand-in did not open its port");

                // Set before the run is queued, as SerialManager reads PortName when it is
                // created.
                Settings.Default.PortName = _dir + "/COM1";
                _current = this;
                Runs.Add(_ended);
                // The condition also stores the frame, so the loop ends with _frame holding the
                // program's window.
                WaitFor(() => (_frame = OpenForms().OfType<MainFrame>().FirstOrDefault()) != null);
            }

            /// <summary>
            /// Start the radio stand-in, in place of one started before; true when it has opened its
            /// port within 5 s. On CI it once printed nothing for 20 s, for no cause found, so it may
            /// be started again.
            /// </summary>
            private bool StartRadio(string[] arguments)
            {
                // Kills an earlier attempt so only one process reads the radio's pty.
                if (_radio != null && !_radio.HasExited)
                {
                    _radio.Kill();
                    _radio.WaitForExit();
                }
                _radio = Process.Start(new ProcessStartInfo("mono", String.Join(" ", arguments))
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true
                });
                _radio.OutputDataReceived += (sender, e) =>
                {
                    lock (_lines)
                    {
                        // The sender check drops lines from a killed earlier process, whose
                        // handler is still attached.
                        if (e.Data != null && sender == _radio) _lines.Add(e.Data);
                    }
                };
                _radio.BeginOutputReadLine();
                // The radio's first line comes only after it has opened both streams on its pty,
                // which makes Received non-null.
                return Within(TimeSpan.FromSeconds(5), () => Received != null);
            }

            /// <summary>
            /// Commands the radio received, or null before its port is open
            /// </summary>
            internal string[] Received
            {
                // Skip(1) drops that opening line; each later line is one command name.
                get { lock (_lines) { return _lines.Count == 0 ? null : _lines.Skip(1).ToArray(); } }
            }

            internal string Text(string name)
            {
                return (string)_frame.Invoke((Func<string>)(() => Find(name).Text));
            }

            internal bool Enabled(string name)
            {
                return (bool)_frame.Invoke((Func<bool>)(() => Find(name).Enabled));
            }

            internal void WaitForEnabled(string name)
            {
                WaitFor(() => Enabled(name));
            }

            /// <summary>
            /// Click a button; returns the label's text right after the click
            /// </summary>
            internal string Click(string name)
            {
                return (string)_frame.Invoke((Func<string>)(() =>
                {
                    ((Button)Find(name)).PerformClick();
                    // The click may close and dispose the window, in which case there is no label
                    // to read and null is returned.
                    return _frame.IsDisposed ? null : Find("labelMainFormText").Text;
                }));
            }

            /// <summary>
            /// Wait for the program to end; returns the window's DialogResult
            /// </summary>
            internal DialogResult End()
            {
                // 30 s covers a full write of 64 blocks; DialogResult is still readable after the
                // form is disposed.
                Assert.True(_ended.WaitOne(TimeSpan.FromSeconds(30)), "the window did not close");
                return _frame.DialogResult;
            }

            /// <summary>
            /// No file of this process is open on the pty that the port name links to
            /// </summary>
            internal bool PortClosed()
            {
                // readlink prints the pty behind COM1 first, then the target of each open
                // descriptor of this test process.
                Process readlink = Process.Start(new ProcessStartInfo("bash", String.Format(
                    "-c \"readlink {0}/COM1 /proc/{1}/fd/*\"", _dir, Process.GetCurrentProcess().Id))
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true
                });
                string[] links = readlink.StandardOutput.ReadToEnd().Split('\n');
                // For example, if the first line is /dev/pts/3, the port counts as closed only
                // when no descriptor line is /dev/pts/3.
                return !links.Skip(1).Contains(links[0]);
            }

            internal byte[] Flash()
            {
                return File.ReadAllBytes(_dir + "/flash.bin");
            }

            public void Dispose()
            {
                foreach (Process process in new[] { _radio, _socat })
                {
                    if (!process.HasExited)
                    {
                        process.Kill();
                    }
                }
                // Recursive, so the pty links and flash.bin go with the directory.
                Directory.Delete(_dir, true);
            }

            private Control Find(string name)
            {
                // Searches nested controls too; a missing name throws on the index.
                return _frame.Controls.Find(name, true)[0];
            }

            private static Form[] OpenForms()
            {
                // Read from the test's thread too, while the program's thread may change it.
                try
                {
                    return Application.OpenForms.Cast<Form>().ToArray();
                }
                catch (InvalidOperationException)
                {
                    // An empty result just makes the polling callers try again on their next pass.
                    return new Form[0];
                }
            }

            private static void WaitFor(Func<bool> condition)
            {
                Assert.True(Within(TimeSpan.FromSeconds(20), condition), "timed out");
            }

            private static bool Within(TimeSpan time, Func<bool> condition)
            {
                Stopwatch watch = Stopwatch.StartNew();
                // The condition is checked before the elapsed time, so a condition true on the
                // last pass still counts, and it is polled every 20 ms.
                while (!condition())
                {
                    if (watch.Elapsed > time)
                    {
                        return false;
                    }
                    Thread.Sleep(20);
                }
                return true;
            }
        }
    }
}
