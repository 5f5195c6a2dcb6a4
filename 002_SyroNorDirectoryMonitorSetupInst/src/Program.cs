/*
 * Undoes what the Directory Monitor install set up on the machine: it stops and removes every
 * service whose name starts with DirectoryMonitor, deletes the program's data folders and startup
 * shortcut, and turns two audit subcategories back off. It does nothing for the "i" argument or
 * when no argument is given.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceProcess;

namespace SyroNor.DirectoryMonitor.Setup.InstallerHelper
{
    static class Program
    {
        /// <summary>
        /// Only the first argument is read, and any other value exits without doing anything.
        /// </summary>
        static void Main(string[] args)
        {
            if (args.Length > 0)
            {
                // The whole argument is lowercased and must equal the letter exactly, so "I"
                // matches but "install" does not.
                if (args[0].ToLowerInvariant() == "i") // install, do nothing here
                {
                    return;
                }
                // Service removal runs outside the try below, so a failure while stopping or
                // deleting a service ends the program before any folder cleanup.
                if (args[0].ToLowerInvariant() == "u") // uninstall
                {
                    // The prefix test ignores case, so DirectoryMonitor, directorymonitor2 and
                    // DIRECTORYMONITOR_X all match.
                    foreach (ServiceController svc in ServiceController.GetServices().Where(s => s.ServiceName.StartsWith("DirectoryMonitor", StringComparison.OrdinalIgnoreCase)))
                    {
                        // stop it
                        if (svc.Status != ServiceControllerStatus.Stopped)
                        {
                            Console.WriteLine("Stopping {0}...", svc.ServiceName);
#pragma warning disable CA1416
                            svc.Stop();
                            // Blocks with no timeout until the service reports Stopped, so that
                            // sc.exe delete runs on a service that is no longer running.
                            svc.WaitForStatus(ServiceControllerStatus.Stopped);
#pragma warning restore CA1416
                            Console.WriteLine("{0} stopped...", svc.ServiceName);
                        }

                        // delete it with sc.exe
                        ProcessStartInfo psi = new ProcessStartInfo
                                                   {
                                                       UseShellExecute = false,
                                                       FileName = "sc.exe",
                                                       Arguments = "delete \"" + svc.ServiceName.Replace("\"", string.Empty) + "\"",
                                                       CreateNoWindow = true,
                                                       WindowStyle = ProcessWindowStyle.Hidden
                                                   };
                        // Quotes are stripped from the name before it is wrapped in quotes for
                        // sc.exe, so the name stays one quoted argument.
                        Console.WriteLine("Deleting {0}...", svc.ServiceName);
                        // The using only disposes the process handle; it does not wait for sc.exe
                        // to finish, and its exit code is never read.
                        using (Process p = Process.Start(psi))
                        {
                            // nothing
                        }
                    }
                    // remove leftover crap from the all users folder and the current user
                    try
                    {
                        // all users folder
                        if (Directory.Exists(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "DirectoryMonitor")))
                        {
                            Console.WriteLine("Deleting {0}...", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "DirectoryMonitor"));
                            // The true flag deletes the folder with all its files and subfolders;
                            // an error here skips every later step, including the audit reset.
                            Directory.Delete(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "DirectoryMonitor"), true);
                        }

                        // user folder
                        if (Directory.Exists(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "DirectoryMonitor")))
                        {
                            Console.WriteLine("Deleting {0}...", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "DirectoryMonitor"));
                            Directory.Delete(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "DirectoryMonitor"), true);
                        }

                        // startup shortcut
                        string lnk = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Startup), "Directory Monitor.lnk");
                        // File.Delete does not fail on a missing file, but the check keeps the
                        // step explicit.
                        if (File.Exists(lnk))
                        {
                            File.Delete(lnk);
                        }

                        // now try the audit settings
                        try
                        {
                            // Both auditpol calls share one try, so if the second start throws
                            // after the first succeeded, control still falls to the fallback
                            // below.
                            ProcessStartInfo psi = new ProcessStartInfo("auditpol.exe", @"/set /subcategory:""{0CCE9223-69AE-11D9-BED3-505054503030}"" /success:disable");
                            psi.Verb = "runas";
                            psi.WindowStyle = ProcessWindowStyle.Hidden;
                            using (Process p = Process.Start(psi))
                            {
                                // nothing
                            }
                            // The second subcategory gets the same success:disable setting, in a
                            // separate process started right after the first.
                            psi = new ProcessStartInfo("auditpol.exe", @"/set /subcategory:""{0CCE921D-69AE-11D9-BED3-505054503030}"" /success:disable");
                            psi.Verb = "runas";
                            psi.WindowStyle = ProcessWindowStyle.Hidden;
                            using (Process p = Process.Start(psi))
                            {
                                // nothing
                            }
                        }
                        // no auditpol.exe, try the win2k3 resource kit one
                        catch (Win32Exception)
                        {
                            // A Win32Exception from Process.Start covers the case where
                            // auditpol.exe cannot be started, for example when it is not found;
                            // the fallback tool is then tried.
                            try
                            {
                                // If this tool is missing too, its Win32Exception is swallowed and
                                // uninstall still counts as finished.
                                ProcessStartInfo psi = new ProcessStartInfo("auditpolreskit.exe", @"\\localhost /enable /object:none");
                                psi.Verb = "runas";
                                psi.WindowStyle = ProcessWindowStyle.Hidden;
                                using (Process p = Process.Start(psi))
                                {
                                    // nothing
                                }
                            }
                            catch (Win32Exception)
                            {
                                // nothing
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any other failure during cleanup is printed in full rather than thrown,
                        // so the process still exits normally.
                        Console.WriteLine("ERROR: {0}", ex.ToString());
                    }
                }
            }
            return;
        }
    }
}
