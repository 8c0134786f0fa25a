using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Web;
using Xunit;

namespace ELRALIN.Tests
{
    /// <summary>
    /// Test classes that use the database: [Collection("Database")].
    /// </summary>
    [CollectionDefinition("Database")]
    public class DatabaseCollection : ICollectionFixture<DatabaseFixture>
    {
    }

    /// <summary>
    /// Starts PostgreSQL and the SQL Server stand-in with scripts/start-db.sh on the test ports (54331/14331, the
    /// ones tests/App.config names) with a new database each run, and runs SQL against it for setup and checks.
    /// </summary>
    public sealed class DatabaseFixture
    {
        public const int PgPort = 54331;
        public const int TdsPort = 14331;
        public const string Data = "/tmp/elralin-test-data";

        private static readonly object Started = Start();

        public DatabaseFixture()
        {
            GC.KeepAlive(Started);
        }

        /// <summary>Once for the test run, whichever collection comes first; stopped when the test domain unloads.</summary>
        private static object Start()
        {
            // Mono's System.Web, outside a web host, reads its sections (membership) from System.Web.dll.config in the
            // base directory: give it the test assembly's config. Its first HttpRuntime also hands ConfigurationManager
            // to System.Web's configuration system, which can't read applicationSettings: hand it back.
            File.Copy(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "System.Web.dll.config"), true);
            const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Static;
            object configSystem = typeof(ConfigurationManager).GetField("configSystem", Private).GetValue(null);
            new HttpRuntime();
            typeof(ConfigurationManager).GetMethod("ChangeConfigurationSystem", Private).Invoke(null, new[] { configSystem });

            Run("stop-db.sh");
            if (Directory.Exists(Data))
            {
                Directory.Delete(Data, true);
            }

            Assert.True(Run("start-db.sh") == 0, "scripts/start-db.sh failed; see " + Data);
            AppDomain.CurrentDomain.DomainUnload += (sender, e) => Run("stop-db.sh");
            return new object();
        }

        /// <summary>Runs SQL against the test database (or the one on <paramref name="port"/>); returns psql's unaligned output (rows on lines, columns split by '|').</summary>
        public static string Sql(string sql, int port = PgPort)
        {
            var start = new ProcessStartInfo("psql", "-X -q -h 127.0.0.1 -p " + port + " -U postgres -d elralin -At -v ON_ERROR_STOP=1")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            using (Process process = Process.Start(start))
            {
                process.StandardInput.Write(sql);
                process.StandardInput.Close();
                string output = process.StandardOutput.ReadToEnd();
                string error = process.StandardError.ReadToEnd();
                process.WaitForExit();
                Assert.True(process.ExitCode == 0, error);
                return output.Trim();
            }
        }

        /// <summary>Runs scripts/<paramref name="script"/> on the test database, or with the settings given (NAME=value); returns its exit code.</summary>
        internal static int Run(string script, params string[] settings)
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "scripts", script)))
            {
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
            }

            var start = new ProcessStartInfo("bash", Path.Combine(root, "scripts", script)) { UseShellExecute = false };
            start.EnvironmentVariables["ELRALIN_DATA"] = Data;
            start.EnvironmentVariables["ELRALIN_PG_PORT"] = PgPort.ToString();
            start.EnvironmentVariables["ELRALIN_TDS_PORT"] = TdsPort.ToString();
            foreach (string setting in settings)
            {
                start.EnvironmentVariables[setting.Split('=')[0]] = setting.Split('=')[1];
            }

            using (Process process = Process.Start(start))
            {
                process.WaitForExit();
                return process.ExitCode;
            }
        }
    }
}
