using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Android.Hosting;
using ErpService;
using Xunit;

namespace ERP.Tests
{
    /// <summary>
    /// One replacement service for the whole run, on a free loopback port; the app is pointed at it
    /// by its settings before any of its code runs.
    /// </summary>
    public sealed class ServiceFixture : IDisposable
    {
        public readonly Server Service;
        public ServiceFixture()
        {
            Service = Server.Start(0, NewDir("service"));
            Environment.SetEnvironmentVariable("ERP_SERVICE_URL", Service.Base_Url);
            Environment.SetEnvironmentVariable("HTTP_PROXY", Service.Proxy_Url);
        }
        public static string NewDir(string name) => Directory.CreateTempSubdirectory("erp-" + name + "-").FullName;
        public void Dispose() { Phone.Current?.Stop(); Service.Stop(); }
    }

    [CollectionDefinition("device")]
    public class DeviceCollection : ICollectionFixture<ServiceFixture> { }

    /// <summary>
    /// Each test gets a new phone with a fresh data folder, started from the app's launcher.
    /// </summary>
    [Collection("device")]
    public abstract class DeviceTest
    {
        protected readonly Server Service;
        protected readonly Phone Phone;
        protected DeviceTest(ServiceFixture fixture)
        {
            Service = fixture.Service;
            Phone = Phone.Start(typeof(MainApplication).Assembly, ServiceFixture.NewDir("device"));
        }
        /// <summary>Runs the commands one by one and returns the last screen.</summary>
        protected string Run(params string[] commands)
        {
            string screen = "";
            foreach (var command in commands) screen = Phone.Run(command);
            return screen;
        }
        protected string SignIn(string user, string password) =>
            Run("type et_lt_username " + user, "type et_lt_password " + password, "tap btnlt_next");
        /// <summary>Runs the commands while the service cannot be reached, as when the company's server is down
        /// (a closed loopback port, over https so that HTTP_PROXY does not carry it), and returns the last screen.</summary>
        protected string Run_Service_Down(params string[] commands)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            string down = "https://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/LORVARA.svc/";
            listener.Stop();
            string url = MyStatic_Class._WebService_URL;
            MyStatic_Class._WebService_URL = down;
            Environment.SetEnvironmentVariable("ERP_SERVICE_URL", down);
            try { return Run(commands); }
            finally { MyStatic_Class._WebService_URL = url; Environment.SetEnvironmentVariable("ERP_SERVICE_URL", url); }
        }
    }
}
