using System;
using System.IO;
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
    }
}
