using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using ELRALIN.Business;
using ELRALIN.Configuration;
using ELRALIN.Global;
using Xunit;

namespace ELRALIN.Tests
{
    /// <summary>
    /// Test classes that talk to an awarding body or use its centre certificate: [Collection("AwardingBody")] (the test database and the stand-in).
    /// </summary>
    [CollectionDefinition("AwardingBody")]
    public class AwardingBodyCollection : ICollectionFixture<DatabaseFixture>, ICollectionFixture<AwardingBodyFixture>
    {
    }

    /// <summary>
    /// Starts stubs/AwardingBody on 127.0.0.1:18081 with folders of its own (inbox, outbox, received, certs under
    /// <see cref="Dir"/>, new each run) after making its certificate and the centre certificate of centre 12345 for
    /// awarding body 01 with its make-certs.sh; once for the test run (the "AwardingBody" and "Web" collections),
    /// stopped when the test domain unloads.
    /// </summary>
    public sealed class AwardingBodyFixture
    {
        public const int Port = 18081;
        public const string Dir = "/tmp/elralin-test-awardingbody";
        public const string CentreNumber = "12345";
        public const string Password = "elralin";
        public const string Url = "http://127.0.0.1:18081/";

        /// <summary>SharedPathEDI of tests/App.config (EDI files to send, sent and received), emptied each run.</summary>
        public const string Edi = "/tmp/elralin-test-edi";
        private static readonly string Stub = FindStub();
        private static readonly object Started = Start();

        public AwardingBodyFixture()
        {
            GC.KeepAlive(Started);
        }

        private static object Start()
        {
            LoadSettings();
            // A stand-in left running by an interrupted run is the one whose id was written here.
            string pidFile = Dir + ".pid";
            if (File.Exists(pidFile))
            {
                try
                {
                    Process left = Process.GetProcessById(int.Parse(File.ReadAllText(pidFile).Trim()));
                    if (left.ProcessName == "dotnet")
                    {
                        left.Kill();
                    }
                }
                catch (Exception)
                {
                }
            }

            if (Directory.Exists(Dir))
            {
                Directory.Delete(Dir, true);
            }

            if (Directory.Exists(Edi))
            {
                Directory.Delete(Edi, true);
            }

            Directory.CreateDirectory(Dir);
            MakeCertificates(Certs, false);

            string dll = Path.Combine(Stub, "bin", "Release", "net10.0", "AwardingBody.dll");
            if (!File.Exists(dll) || Directory.GetFiles(Stub, "*.cs").Any(f => File.GetLastWriteTimeUtc(f) > File.GetLastWriteTimeUtc(dll)))
            {
                Assert.Equal(0, Run("dotnet", "build \"" + Path.Combine(Stub, "AwardingBody.csproj") + "\" -c Release -nologo -v q"));
            }

            Process process = Process.Start(new ProcessStartInfo("bash", "-c 'exec dotnet \"" + dll + "\" --port " + Port + " --dir " + Dir +
                " >>" + Dir + "/standin.log 2>&1'") { UseShellExecute = false });
            File.WriteAllText(pidFile, process.Id.ToString());
            for (int i = 0; i < 100 && !Listening(); i++)
            {
                Thread.Sleep(200);
            }

            Assert.True(Listening(), "stubs/AwardingBody did not start; see " + Dir + "/standin.log");
            AppDomain.CurrentDomain.DomainUnload += (sender, e) =>
            {
                try
                {
                    process.Kill();
                }
                catch (InvalidOperationException)
                {
                }
            };
            return new object();
        }

        public static string Certs
        {
            get { return Path.Combine(Dir, "certs"); }
        }

        /// <summary>Files put here are handed to the next pull request (outbox/&lt;centre&gt;/ for one centre only).</summary>
        public static string Outbox
        {
            get { return Path.Combine(Dir, "outbox"); }
        }

        /// <summary>The payloads received, gunzipped.</summary>
        public static string Inbox
        {
            get { return Path.Combine(Dir, "inbox"); }
        }

        /// <summary>One JSON line per exchange (received/exchanges.jsonl).</summary>
        public static string Exchanges
        {
            get
            {
                string file = Path.Combine(Dir, "received", "exchanges.jsonl");
                return File.Exists(file) ? File.ReadAllText(file) : string.Empty;
            }
        }

        /// <summary>The PKCS#12 centre certificate of centre 12345 for awarding body 01 (password <see cref="Password"/>).</summary>
        public static byte[] CentreCertificate
        {
            get { return File.ReadAllBytes(Path.Combine(Certs, "centre-" + CentreNumber + ".pfx")); }
        }

        /// <summary>The endpoint of awarding body <paramref name="aoNumber"/> at the stand-in.</summary>
        public static string EndPoint(string aoNumber)
        {
            return Url + aoNumber + "/";
        }

        /// <summary>
        /// Points the seeded awarding organisation 01 of the test database at the stand-in (or at <paramref name="endPoint"/>)
        /// and imports the centre certificate of school 1 when none is in force.
        /// </summary>
        public static void UseForSeededAwardingOrganisation(string endPoint = null)
        {
            DatabaseFixture.Sql("update AwardingOrganisationDetails set EndPoint = '" + (endPoint ?? EndPoint("01")) + "' where AwardingOrganisationId = 1;");
            if (DatabaseFixture.Sql("select count(*) from AwardingOrganisationCentres where CertificateExpiredDate > utc_now()") == "0")
            {
                AwardingOrganisationCentres.InsertAwardingOrganisationCentreCertificate(new Validation(), 1, "centre-12345.pfx", CentreCertificate, Password,
                    new Guid("c0ffee00-0000-4000-8000-000000000001"), ELRALINRole.SuperUser);
            }
        }

        /// <summary>A centre certificate of centre 12345 for awarding body 01 that ran out yesterday, in a folder of its own.</summary>
        public static byte[] MakeExpiredCentreCertificate()
        {
            string dir = Path.Combine(Dir, "expired");
            MakeCertificates(dir, true);
            return File.ReadAllBytes(Path.Combine(dir, "centre-" + CentreNumber + ".pfx"));
        }

        /// <summary>
        /// Mono's settings provider reads the entry assembly's config file, and under xunit.console there is none:
        /// the applicationSettings of tests/App.config are copied into CommonSetting and ComponentSetting here.
        /// </summary>
        private static void LoadSettings()
        {
            foreach (SettingsBase settings in new SettingsBase[] { CommonSetting.Default, ComponentSetting.Default })
            {
                var section = (ClientSettingsSection)ConfigurationManager.GetSection("applicationSettings/" + settings.GetType().FullName);
                foreach (SettingElement setting in section.Settings)
                {
                    settings[setting.Name] = Convert.ChangeType(setting.Value.ValueXml.InnerText, settings.Properties[setting.Name].PropertyType);
                }
            }
        }

        private static string FindStub()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "stubs", "AwardingBody", "make-certs.sh")))
            {
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
            }

            return Path.Combine(root, "stubs", "AwardingBody");
        }

        private static void MakeCertificates(string dir, bool expired)
        {
            Assert.Equal(0, Run("bash", "\"" + Path.Combine(Stub, "make-certs.sh") + "\" --dir " + dir +
                " --centre " + CentreNumber + " --ao 01 --password " + Password + (expired ? " --expired" : string.Empty)));
        }

        private static int Run(string file, string arguments)
        {
            var start = new ProcessStartInfo(file, arguments) { UseShellExecute = false, RedirectStandardOutput = true };
            using (Process p = Process.Start(start))
            {
                p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return p.ExitCode;
            }
        }

        private static bool Listening()
        {
            try
            {
                using (var client = new TcpClient())
                {
                    client.Connect("127.0.0.1", Port);
                    return true;
                }
            }
            catch (SocketException)
            {
                return false;
            }
        }
    }
}
