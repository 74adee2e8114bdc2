/*
 * Runs the launcher window on its own STA thread against a local update server process, then
 * drives update runs. It checks the phases reported, the progress values, which controls the
 * window shows, and whether the package lands in the app directory. The fixture records every
 * phase change of the UpdateManager singleton and every progress value. Each Run clears both
 * records, writes a package and a manifest to the served folder, starts the manager, and waits for
 * the end phase and the given control. All tests share the one fixture and window.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Quabevo.Tests.Launcher
{
    // One launcher window for all tests (UpdateManager is a singleton it stays subscribed to) and the stand-in
    // update server on the port of the launcher's UpdateUrl setting, serving a folder the tests fill.
    public sealed class LauncherFixture : IDisposable
    {
        /// <summary>
        /// The folder the server serves; each Run writes its package and update.txt here.
        /// </summary>
        public readonly string Feed = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
        /// <summary>
        /// Locked on each access, because the handler adds to it while Wait polls it from the test
        /// thread.
        /// </summary>
        public readonly List<UpdatePhase> Phases = new List<UpdatePhase>();
        /// <summary>
        /// Filled by the progress handler with no lock; the tests read it only after Run's waits
        /// have returned.
        /// </summary>
        public readonly List<int> Progress = new List<int>();
        public bool CancelShownAtFirstProgress;
        private readonly Process server;
        private LauncherForm form;
        private bool cancelOnProgress;

        public LauncherFixture()
        {
            server = Process.Start(new ProcessStartInfo("mono", "UpdateServer.exe 18731 \"" + Feed + "\"") { UseShellExecute = false, RedirectStandardOutput = true, WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory });
            // Polls for up to ten seconds until a TCP connection to the server port succeeds, so
            // no run starts before the server is listening.
            Assert.True(SpinWait.SpinUntil(() => { try { new TcpClient("127.0.0.1", 18731).Close(); return true; } catch (SocketException) { return false; } }, 10000));
            UpdateManager.GetInstance().PropertyChanged += (s, e) => { lock (Phases) Phases.Add(UpdateManager.GetInstance().GetPhase()); };
            var ui = new Thread(() =>
            {
                var f = new LauncherForm();
                UpdateManager.SetProgressHandler(p =>
                {
                    Progress.Add(p);
                    if (Progress.Count == 1) CancelShownAtFirstProgress = Shown(-1673683778); // the cancel button
                    // Cancelling from inside the first report leaves exactly one progress value,
                    // which the cancel test asserts.
                    if (cancelOnProgress) UpdateManager.Cancel();
                });
                // Set on the UI thread before the message loop starts; Wait checks IsHandleCreated
                // before calling Shown.
                form = f;
                Application.Run(f);
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            ui.Start();
            Wait(UpdatePhase.Failed, -1673683288); // the window's Load starts the first run; nothing is served yet
        }

        /// <summary>
        /// Looks the control up by its resolved name on the UI thread through Invoke, searching
        /// child controls too, and returns the first match's Visible.
        /// </summary>
        public bool Shown(int nameId) =>
            (bool)form.Invoke(new Func<bool>(() => form.Controls.Find(StringResolver.Get(nameId), true)[0].Visible));

        /// <summary>
        /// Waits up to 30 seconds for the end phase, then up to 10 for the window to have a handle
        /// and show the given control; either timeout fails the assert.
        /// </summary>
        private void Wait(UpdatePhase end, int shownId) =>
            Assert.True(SpinWait.SpinUntil(() => { lock (Phases) return Phases.Contains(end); }, 30000)
                && SpinWait.SpinUntil(() => form.IsHandleCreated && Shown(shownId), 10000));

        // Serves 20000 random bytes under a manifest with their SHA-256 (or, tampered, that of other bytes), starts a
        // run (cancelled at its first progress report), waits until the window shows its end and the download is gone.
        public string Run(bool tamper, bool cancel, UpdatePhase end, int shownId)
        {
            var bytes = new byte[20000];
            new Random().NextBytes(bytes);
            var name = Guid.NewGuid().ToString("N") + ".bin";
            File.WriteAllBytes(Path.Combine(Feed, name), bytes);
            // Flipping the first byte after the file is written makes the manifest hash belong to
            // other bytes; with tamper false the XOR with 0 leaves the byte as it is.
            bytes[0] ^= (byte)(tamper ? 1 : 0);
            var hash = BitConverter.ToString(SHA256.Create().ComputeHash(bytes)).Replace("-", "");
            File.WriteAllText(Path.Combine(Feed, "update.txt"), "version=1.0.1\npackage=" + name + "\nsha256=" + hash + "\n");
            // Clears the phases of earlier runs, including the failed one from the constructor.
            lock (Phases) Phases.Clear();
            Progress.Clear();
            cancelOnProgress = cancel;
            UpdateManager.Start();
            Wait(end, shownId);
            // The download in the temp folder must be removed whether the run completed, failed
            // verification or was cancelled.
            Assert.True(SpinWait.SpinUntil(() => !File.Exists(Path.Combine(Path.GetTempPath(), name)), 5000));
            // The path an install would write the package to; callers assert whether it exists and
            // delete it.
            return Path.Combine(AppPaths.GetAppDirectory(), name);
        }

        public void Dispose()
        {
            // Close runs on the UI thread through Invoke, which ends Application.Run there.
            form.Invoke(new Action(form.Close));
            server.Kill();
            Directory.Delete(Feed, true);
        }
    }

    public class LauncherTests : IClassFixture<LauncherFixture>
    {
        private const int LaunchButton = -1673683960, HelpLink = -1673683288, CancelButton = -1673683778;
        private readonly LauncherFixture fx;

        public LauncherTests(LauncherFixture fx) => this.fx = fx;

        [Fact]
        public void GoodUpdateRunsEveryPhaseInstallsAndOffersLaunch()
        {
            var installed = fx.Run(false, false, UpdatePhase.Completed, LaunchButton);
            Assert.Equal(new[] { UpdatePhase.Checking, UpdatePhase.Downloading, UpdatePhase.Verifying, UpdatePhase.Installing,
                UpdatePhase.CleaningUp, UpdatePhase.Finishing, UpdatePhase.Completed }, fx.Phases.ToArray());
            Assert.True(fx.Progress.Count > 1 && fx.Progress.Last() == 100);
            // Progress values must never decrease.
            Assert.Equal(fx.Progress.OrderBy(p => p), fx.Progress);
            Assert.True(File.Exists(installed));
            Assert.False(fx.Shown(HelpLink));
            File.Delete(installed);
        }

        [Fact]
        public void TamperedPackageFailsAtVerifyingInstallsNothingAndOffersHelp()
        {
            // Handled last, after the window's handler (which holds Downloading for a second while the download runs):
            // each phase must reach it before the next one is reported, or Running may be shown after Failed.
            var returned = new List<UpdatePhase>();
            PropertyChangedEventHandler last = (s, e) => { lock (returned) returned.Add(UpdateManager.GetInstance().GetPhase()); };
            UpdateManager.GetInstance().PropertyChanged += last;
            var installed = fx.Run(true, false, UpdatePhase.Failed, HelpLink);
            // Waits for the four phases to reach the handler added after the window's, so their
            // order can be compared with the fixture's list.
            SpinWait.SpinUntil(() => { lock (returned) return returned.Count == 4; }, 5000);
            UpdateManager.GetInstance().PropertyChanged -= last;
            Assert.Equal(new[] { UpdatePhase.Checking, UpdatePhase.Downloading, UpdatePhase.Verifying, UpdatePhase.Failed }, fx.Phases.ToArray());
            Assert.Equal(fx.Phases, returned);
            Assert.False(File.Exists(installed));
            Assert.False(fx.Shown(LaunchButton));
        }

        [Fact]
        public void CancelStopsTheDownloadAndEndsFailed()
        {
            var installed = fx.Run(false, true, UpdatePhase.Failed, HelpLink);
            Assert.Equal(new[] { UpdatePhase.Checking, UpdatePhase.Downloading, UpdatePhase.Failed }, fx.Phases.ToArray());
            Assert.Single(fx.Progress);
            Assert.False(File.Exists(installed));
        }

        [Fact]
        public void CancelButtonIsOfferedWhileTheDownloadRuns()
        {
            fx.CancelShownAtFirstProgress = false;
            File.Delete(fx.Run(false, false, UpdatePhase.Completed, LaunchButton));
            Assert.True(fx.CancelShownAtFirstProgress);
            // Once the run has completed, the cancel button must be hidden again.
            Assert.False(fx.Shown(CancelButton));
        }
    }
}
