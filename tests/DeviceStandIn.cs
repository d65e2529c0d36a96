using System.Diagnostics;
using System.IO;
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
        internal static readonly string Bin = Path.GetDirectoryName(typeof(DeviceStandIn).Assembly.Location);

        internal static void Reset()
        {
            Run("sh", Path.Combine(Bin, "..", "stubs", "device", "reset"));
        }

        /// <summary>Runs a program of bin/ to its end and returns its exit code.</summary>
        internal static int Start(string exe)
        {
            return Run("mono", Path.Combine(Bin, exe));
        }

        private static int Run(string file, string arguments)
        {
            using (Process p = Process.Start(new ProcessStartInfo(file, "\"" + arguments + "\"") { UseShellExecute = false }))
            {
                p.WaitForExit();
                return p.ExitCode;
            }
        }
    }
}
