using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Runs the setup helper as the setup does, with the stand-ins of stubs/ on PATH.
    /// </summary>
    public class InstallerHelperTests : IDisposable
    {
        /// <summary>
        /// A fresh folder per test instance keeps parallel runs apart; Dispose deletes it with
        /// everything the helper left in it.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "dm-" + Guid.NewGuid().ToString("N"));
        private readonly string services;
        private readonly string config;
        /// <summary>
        /// This path is not under root, so the uninstall test works on the machine's real common
        /// application data folder.
        /// </summary>
        private readonly string common = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "DirectoryMonitor");

        public InstallerHelperTests()
        {
            services = Path.Combine(root, "services");
            config = Path.Combine(root, "config");
            Directory.CreateDirectory(services);
            Directory.CreateDirectory(Path.Combine(config, "DirectoryMonitor"));
            File.WriteAllText(Path.Combine(config, "DirectoryMonitor", "settings.xml"), "<settings/>");
            // The two helper services are one running and one stopped, and Spooler is unrelated,
            // so uninstall must leave it in place.
            File.WriteAllText(Path.Combine(services, "DirectoryMonitor.service"), "Running");
            File.WriteAllText(Path.Combine(services, "directorymonitorAgent.service"), "Stopped");
            File.WriteAllText(Path.Combine(services, "Spooler.service"), "Running");
            File.WriteAllText(Path.Combine(root, "Directory Monitor.lnk"), "");
        }

        public void Dispose()
        {
            Directory.Delete(root, true);
        }

        private string Run(string argument)
        {
            string repo = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the output folder until one holding stubs/ is found, so the tests must
            // run from somewhere below that folder.
            while (!Directory.Exists(Path.Combine(repo, "stubs")))
                repo = Path.GetDirectoryName(repo);
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SyroNor.DirectoryMonitor.Setup.InstallerHelper.exe");
            ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + exe + "\" " + argument)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                WorkingDirectory = root
            };
            psi.EnvironmentVariables["SERVICES_DIR"] = services;
            psi.EnvironmentVariables["XDG_CONFIG_HOME"] = config;
            psi.EnvironmentVariables["PATH"] = Path.Combine(repo, "stubs") + ":" + Environment.GetEnvironmentVariable("PATH");
            using (Process p = Process.Start(psi))
            {
                // Output is read to the end before waiting, so a full pipe cannot block the helper
                // while the test waits for it to exit.
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                Assert.Equal(0, p.ExitCode);
                return output;
            }
        }

        [Fact]
        public void UninstallRemovesServicesFoldersShortcutAndAuditSettings()
        {
            Directory.CreateDirectory(common);
            string output = Run("u");

            // sc.exe is started without waiting for it, so the deletions may land a moment later.
            for (int i = 0; i < 100 && Directory.GetFiles(services, "*.service").Length > 1; i++)
                Thread.Sleep(100);
            Assert.Equal(new[] { "Spooler.service" }, Array.ConvertAll(Directory.GetFiles(services, "*.service"), Path.GetFileName));
            Assert.Contains("Stopping DirectoryMonitor...", output);
            // The stopped service is deleted without being stopped first.
            Assert.DoesNotContain("Stopping directorymonitorAgent", output);
            Assert.False(Directory.Exists(common));
            Assert.False(Directory.Exists(Path.Combine(config, "DirectoryMonitor")));
            Assert.False(File.Exists(Path.Combine(root, "Directory Monitor.lnk")));
            string audit = Path.Combine(services, "auditpol.txt");
            for (int i = 0; i < 100 && (!File.Exists(audit) || File.ReadAllLines(audit).Length < 2); i++)
                Thread.Sleep(100);
            // Both auditpol runs are started without waiting, so they may finish in either order.
            string[] settings = File.ReadAllLines(audit);
            Array.Sort(settings);
            Assert.Equal(new[]
            {
                "{0CCE921D-69AE-11D9-BED3-505054503030} success:disable",
                "{0CCE9223-69AE-11D9-BED3-505054503030} success:disable"
            }, settings);
        }

        [Fact]
        public void InstallChangesNothing()
        {
            Run("i");
            // Three files are the three .service files, so install neither deletes a service nor
            // writes auditpol.txt.
            Assert.Equal(3, Directory.GetFiles(services).Length);
            Assert.True(Directory.Exists(Path.Combine(config, "DirectoryMonitor")));
            Assert.True(File.Exists(Path.Combine(root, "Directory Monitor.lnk")));
        }
    }
}
