/*
 * Tests cNotificationManager.DowloadFile against an HttpListener on the loopback address. The
 * constructor finds a free port, starts the listener and runs a request loop on a pool thread, and
 * Dispose closes the listener. The test checks one download that succeeds and one that gets a 404.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using BelbeRio.Upgrader;
using TALREVIK.UIClasses;
using Xunit;

namespace TALREVIK.Tests
{
    /// <summary>
    /// Downloads from a test server on this machine that serves one file, setup.exe. The run of
    /// the downloaded file that follows fails here (it is no program) and is only logged.
    /// </summary>
    public class cNotificationManagerTests : IDisposable
    {
        private static readonly byte[] arrInstaller = { 1, 2, 3 };
        private readonly HttpListener oServer = new HttpListener();
        private readonly string sUrl;
        private readonly string sFolder;

        public cNotificationManagerTests()
        {
            TestEnvironment.Init();
            sFolder = TestEnvironment.NewFolder();
            // Binding a TcpListener to port 0 makes the system pick a free port. The TcpListener
            // is then stopped so the HttpListener can take that port.
            TcpListener oFreePort = new TcpListener(IPAddress.Loopback, 0);
            oFreePort.Start();
            sUrl = "http://127.0.0.1:" + ((IPEndPoint)oFreePort.LocalEndpoint).Port + "/";
            oFreePort.Stop();
            oServer.Prefixes.Add(sUrl);
            oServer.Start();
            Task.Run(() => Serve());
        }

        /// <summary>
        /// Handles one request per pass while the listener is open. GetContext blocks until a
        /// request arrives.
        /// </summary>
        private void Serve()
        {
            while (oServer.IsListening)
            {
                HttpListenerContext oContext = oServer.GetContext();
                // Only /setup.exe gets a body (the three installer bytes). Every other path gets a
                // 404 so DowloadFile's failure path can be reached.
                if (oContext.Request.Url.AbsolutePath == "/setup.exe")
                    oContext.Response.OutputStream.Write(arrInstaller, 0, arrInstaller.Length);
                else
                    oContext.Response.StatusCode = 404;
                oContext.Response.Close();
            }
        }

        public void Dispose()
        {
            oServer.Close();
        }

        [Fact]
        public void DowloadFile_WritesTheFileOrReportsTheFailure()
        {
            cNotificationManager oManager = new cNotificationManager();

            // Expects the file to be saved under sFolder with the URL's file name and exactly the
            // served bytes. The 404 for missing.exe must return Failed.
            Assert.Equal(eDownloadStatus.Success, oManager.DowloadFile(sUrl + "setup.exe", sFolder, "/S"));
            Assert.Equal(arrInstaller, File.ReadAllBytes(Path.Combine(sFolder, "setup.exe")));
            Assert.Equal(eDownloadStatus.Failed, oManager.DowloadFile(sUrl + "missing.exe", sFolder, "/S"));
        }
    }
}
