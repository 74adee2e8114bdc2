/*
 * Starts each console program under mono and checks what it left behind: files pruned on disk, or
 * the bodies a local recording server received. For the posting programs, Send writes a
 * site-setting file aimed at a loopback port and a Mono registry file holding the client version.
 * It then runs each program with HOME and QUABEVO_SITE_SETTING pointing into that temp folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace Quabevo.Tests.Programs
{
    /// <summary>
    /// Runs the console programs under mono; 059 and 106 post to the SoaServer stand-in, whose
    /// record file holds one line per body received.
    /// </summary>
    public class ProgramsTests
    {
        /// <summary>
        /// Exactly one trailing slash, so program file names can be appended directly.
        /// </summary>
        static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/') + "/";

        static string NewDir()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        }

        /// <summary>
        /// Only exiting within 60 seconds is asserted; the outcome is judged afterwards from the
        /// files.
        /// </summary>
        static void Run(string file, string args, string dir, string home = null, string setting = null)
        {
            var info = new ProcessStartInfo(file, args) { WorkingDirectory = dir, UseShellExecute = false };
            if (home != null) info.EnvironmentVariables["HOME"] = home;
            if (setting != null) info.EnvironmentVariables["QUABEVO_SITE_SETTING"] = setting;
            using (var p = Process.Start(info))
                Assert.True(p.WaitForExit(60000));
        }

        /// <summary>
        /// Starts the stand-in on a free port, runs each program line (program exe, argument)
        /// with HOME at a temp dir whose Mono registry holds Version, and returns the record.
        /// </summary>
        static string[] Send(string version, params string[] runs)
        {
            var dir = NewDir();
            // Binding to port 0 lets the system pick a free port, which is read and then released
            // for the server to take.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var setting = Path.Combine(dir, "SiteSetting.xml");
            File.WriteAllText(setting, "<SiteSetting><SoaUri>http://127.0.0.1:" + port + "/Sn/SN.SOA/Service.asmx</SoaUri></SiteSetting>");
            // Mono keeps the current user's registry under HOME, so this file supplies the Version
            // value.
            var key = Directory.CreateDirectory(Path.Combine(dir, ".mono/registry/CurrentUser/software/quabevo/client")).FullName;
            File.WriteAllText(Path.Combine(key, "values.xml"), "<values><value name=\"Version\" type=\"string\">" + version + "</value></values>");
            var record = Path.Combine(dir, "record.txt");
            // Standard output is redirected so the server's readiness line can be read.
            var server = Process.Start(new ProcessStartInfo("mono", "\"" + Bin + "SoaServer.exe\" " + port + " \"" + record + "\"") { UseShellExecute = false, RedirectStandardOutput = true });
            try
            {
                // Programs run only after the server reports it is listening.
                Assert.StartsWith("listening", server.StandardOutput.ReadLine());
                // runs holds pairs, program then argument, hence the step of two.
                for (int i = 0; i < runs.Length; i += 2)
                {
                    // 059 kills every "Quabevo*" process, so it runs alone in its own PID namespace.
                    Run("unshare", "--pid --fork --mount-proc mono \"" + Bin + runs[i] + "\" \"" + runs[i + 1] + "\"", dir, dir, setting);
                }
                // When nothing was posted there is no record file, which gives an empty result.
                return File.Exists(record) ? File.ReadAllLines(record) : new string[0];
            }
            finally
            {
                if (!server.HasExited) server.Kill();
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void ReportPackageApplicationKeepsOnlyReportDllsInSubfolders()
        {
            var root = NewDir();
            var ent = Directory.CreateDirectory(Path.Combine(root, "ent")).FullName;
            Directory.CreateDirectory(Path.Combine(ent, "zh-CN"));
            foreach (var name in new[] { "XQuabevo.View.Report.Zed.dll", "Quabevo.View.Report.Zed.DLL", "Quabevo.View.Report.Zed.pdb", "Other.dll" })
                File.WriteAllText(Path.Combine(ent, name), "");
            File.WriteAllText(Path.Combine(root, "top.txt"), "");

            Run("mono", "\"" + Bin + "ReportPackageApplication.exe\"", root);

            // Of the four files only XQuabevo.View.Report.Zed.dll remains, the language subfolder
            // is gone, and the file in the root is untouched.
            Assert.Equal(new[] { Path.Combine(ent, "XQuabevo.View.Report.Zed.dll") }, Directory.GetFiles(ent));
            Assert.Empty(Directory.GetDirectories(ent));
            Assert.True(File.Exists(Path.Combine(root, "top.txt")));
            Directory.Delete(root, true);
        }

        [Fact]
        public void RenvaZoSendsInstallFlag()
        {
            Assert.Equal(new[] { "inst42" }, Send("1.0", "RenvaZo.exe", "inst42"));
        }

        [Fact]
        public void SylaRioSendsReasonsVersionAndFreeText()
        {
            // The first seven characters are flags and the rest is free text. In 0100100,
            // positions 1 and 4 are set, giving unloadReason 1,4.
            var line = Assert.Single(Send("3.1.0", "SylaRio.exe", "0100100too slow"));
            Assert.StartsWith("{\"memberId\":\"0\",\"userId\":\"0\",\"clientVersion\":\"3.1.0\",\"unloadReason\":\"1,4\",\"unloadReasonOther\":\"其他：too slow\",\"clientGuid\":\"", line);
            // The middle of the body, including clientGuid, is not compared.
            Assert.EndsWith(",\"adderRole\":\"0\",\"adderIp\":\"127.0.0.1\"}", line);
        }

        [Fact]
        public void SylaRioSendsNothingWhenTooShortOrNoFlagSet()
        {
            // Six characters are too few and seven zeros set no flag, so neither run posts
            // anything.
            Assert.Empty(Send("3.1.0", "SylaRio.exe", "010010", "SylaRio.exe", "0000000text"));
        }
    }
}
