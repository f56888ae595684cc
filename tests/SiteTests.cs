/*
 * Starts the real site with site.sh on two free loopback ports. It checks that WebActive.asmx
 * serves a WSDL naming SetActive and that a form POST to SetActive gets HTTP 200. The site is
 * stopped in finally, whether the asserts pass or not. The script runs through bash, with the
 * ports passed as the environment variables SITE_PORT and SITE_FCGI_PORT.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Xunit;

namespace Any.Tests
{
    public class SiteTests
    {
        [Fact]
        public void StartedSiteServesWebActive()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the test binaries' folder until it finds one holding site.sh.
            while (!File.Exists(Path.Combine(root, "site.sh")))
            {
                root = Path.GetDirectoryName(root.TrimEnd('/'));
            }
            // Free ports, so the test doesn't clash with a site already running here.
            var a = new TcpListener(IPAddress.Loopback, 0);
            var b = new TcpListener(IPAddress.Loopback, 0);
            // Binding to port 0 lets the system pick free ports, which are read back and released
            // so the site can bind them.
            a.Start(); b.Start();
            int port = ((IPEndPoint)a.LocalEndpoint).Port, fcgi = ((IPEndPoint)b.LocalEndpoint).Port;
            a.Stop(); b.Stop();
            try
            {
                Site(root, "start", port, fcgi);
                string url = "http://127.0.0.1:" + port + "/WebActive.asmx";
                Assert.Contains("SetActive", new WebClient().DownloadString(url + "?wsdl"));
                var post = (HttpWebRequest)WebRequest.Create(url + "/SetActive");
                post.Method = "POST";
                post.ContentType = "application/x-www-form-urlencoded";
                byte[] body = Encoding.ASCII.GetBytes("code=abc");
                using (Stream s = post.GetRequestStream()) s.Write(body, 0, body.Length);
                using (var res = (HttpWebResponse)post.GetResponse())
                {
                    Assert.Equal(HttpStatusCode.OK, res.StatusCode);
                }
            }
            finally
            {
                // Runs even when an assert fails, so the started site is always stopped.
                Site(root, "stop", port, fcgi);
            }
        }

        private static void Site(string root, string command, int port, int fcgi)
        {
            // The script path is single-quoted inside the -c string so a root with spaces
            // survives, and 2>&1 folds errors into the captured output.
            var info = new ProcessStartInfo("bash", "-c \"'" + root + "/site.sh' " + command + " 2>&1\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            info.EnvironmentVariables["SITE_PORT"] = port.ToString();
            info.EnvironmentVariables["SITE_FCGI_PORT"] = fcgi.ToString();
            using (Process p = Process.Start(info))
            {
                // All output is read before WaitForExit so a full pipe can't block the script; it
                // appears in the assert message on a nonzero exit.
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                Assert.True(p.ExitCode == 0, "site.sh " + command + ": " + output);
            }
        }
    }
}
