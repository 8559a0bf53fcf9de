using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Runs the example host (Example.dll, copied beside the tests) as a child process with a script of
    /// commands on its standard input, and keeps what each show printed.
    /// </summary>
    public class HostRun
    {
        const int TimeoutMs = 60000;
        static readonly string Root = Path.Combine(Path.GetTempPath(), "gametests-host-" + Environment.ProcessId);

        static HostRun()
        {
            AppDomain.CurrentDomain.ProcessExit += delegate
            {
                if (Directory.Exists(Root))
                {
                    Directory.Delete(Root, true);
                }
            };
        }

        public string Output;
        public List<List<string>> Shows = new List<List<string>>();

        /// <summary>
        /// A prefs file of the test's own in a new temp folder, in the stand-in's format; each entry is
        /// "i KEY VALUE" or "s KEY VALUE" (the value may hold spaces).
        /// </summary>
        public static string Prefs(params string[] entries)
        {
            string dir = Path.Combine(Root, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            StringBuilder text = new StringBuilder();
            foreach (string entry in entries)
            {
                string[] p = entry.Split(new char[] { ' ' }, 3);
                text.Append(p[0] + "\t" + Uri.EscapeDataString(p[1]) + "\t" + Uri.EscapeDataString(p[2]) + "\n");
            }
            string path = Path.Combine(dir, "prefs.txt");
            File.WriteAllText(path, text.ToString());
            return path;
        }

        /// <summary>
        /// Runs the commands, then quit. Fails on a timeout, on a command the host refused and on a
        /// script exception in the engine's log.
        /// </summary>
        public static HostRun Start(string prefs, params string[] commands)
        {
            ProcessStartInfo info = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet");
            info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Example.dll"));
            info.ArgumentList.Add(prefs);
            info.RedirectStandardInput = true;
            info.RedirectStandardOutput = true;
            info.RedirectStandardError = true;
            info.UseShellExecute = false;
            HostRun run = new HostRun();
            using (Process process = Process.Start(info))
            {
                Task<string> output = process.StandardOutput.ReadToEndAsync();
                Task<string> errors = process.StandardError.ReadToEndAsync();
                foreach (string command in commands)
                {
                    process.StandardInput.WriteLine(command);
                }
                process.StandardInput.WriteLine("quit");
                process.StandardInput.Close();
                if (!process.WaitForExit(TimeoutMs))
                {
                    process.Kill(true);
                    Assert.Fail("the host did not finish in time");
                }
                run.Output = output.Result;
                Assert.True(errors.Result.Length == 0, errors.Result);
            }

            List<string> show = null;
            foreach (string line in run.Output.Replace("\r", "").Split('\n'))
            {
                Assert.False(line.StartsWith("error:") || (line.StartsWith("log:") && line.Contains("Exception")), line);
                if (line.StartsWith("scene: "))
                {
                    show = new List<string>();
                    run.Shows.Add(show);
                }
                else if (line.StartsWith("frame: ") || line.StartsWith("quit: "))
                {
                    show = null;
                }
                if (show != null)
                {
                    show.Add(line);
                }
            }
            return run;
        }

        /// <summary>
        /// The map cell (x, y) of the first shown sprite of that name, or null.
        /// </summary>
        public static float[] Sprite(List<string> show, string name)
        {
            string prefix = "sprite: " + name + ": ";
            foreach (string line in show)
            {
                if (line.StartsWith(prefix))
                {
                    string[] xy = line.Substring(prefix.Length).Split(' ');
                    return new float[] { float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture) };
                }
            }
            return null;
        }
    }
}
