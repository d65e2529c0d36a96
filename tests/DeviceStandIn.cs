using System.Diagnostics;
using System.IO;
using System.Reflection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// The device stand-in (stubs/device): its reset, and the programs started on it as a user starts them.
    /// The tests themselves run inside stubs/device/run.
    /// </summary>
    static class DeviceStandIn
    {
        /// <summary>
        /// Folder of the test assembly; programs and ../stubs/device are found from it.
        /// </summary>
        internal static readonly string Bin = Path.GetDirectoryName(typeof(DeviceStandIn).Assembly.Location);

        /// <summary>A fresh device, its Wi-Fi adapter on and associated with no network.</summary>
        internal static void Reset()
        {
            Run("sh", Path.Combine(Bin, "..", "stubs", "device", "reset"));
            // Mono keeps the registry keys it read in memory: a new program reads them anew
            System.Type keys = typeof(object).Assembly.GetType("Microsoft.Win32.KeyHandler");
            // Relies on Mono's private field names: if one is renamed, GetField gives null and
            // Reset throws.
            foreach (string cache in new[] { "key_to_handler", "dir_to_handler" })
            {
                ((System.Collections.Hashtable)keys.GetField(cache, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
            }
            // The service is turned on and the network list refreshed only when it is off;
            // DisconnectAll then always runs.
            if (!ConnectionManager.WZC.IsEnabled())
            {
                ConnectionManager.WZC.DoEnableDisableWzcSvc(true);
                ConnectionManager.WZC.RefreshNetworks();
            }
            ConnectionManager.WZC.DisconnectAll();
            ConnectionManager.WZC.BeginReadEvents();
            ConnectionManager.WZC.EndReadEvents();
        }

        /// <summary>Runs a program of bin/ to its end and returns its exit code.</summary>
        internal static int Start(string exe)
        {
            return Run("mono", Path.Combine(Bin, exe));
        }

        /// <summary>Starts a program of bin/; true when it ends within the time. log: what it wrote on stderr.</summary>
        internal static bool Start(string exe, int milliseconds, out string log)
        {
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + Path.Combine(Bin, exe) + "\"") { UseShellExecute = false, RedirectStandardError = true };
            using (Process p = Process.Start(info))
            {
                // Stderr is read while waiting, so a program that fills the pipe cannot stall
                // until the timeout.
                System.Threading.Tasks.Task<string> stderr = p.StandardError.ReadToEndAsync();
                bool ended = p.WaitForExit(milliseconds);
                if (!ended)
                {
                    p.Kill();
                }
                log = stderr.Result;
                return ended;
            }
        }

        private static int Run(string file, string arguments)
        {
            // The argument goes in one pair of quotes, so a path with spaces stays one argument;
            // there is no time limit.
            using (Process p = Process.Start(new ProcessStartInfo(file, "\"" + arguments + "\"") { UseShellExecute = false }))
            {
                p.WaitForExit();
                return p.ExitCode;
            }
        }
    }
}
