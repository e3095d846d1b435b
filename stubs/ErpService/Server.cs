// Stands in for the company's LORVARA.svc web service and its image host: routing, JSON in and out, image files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace ErpService
{
    public class Server
    {
        WebApplication _app;
        readonly Dictionary<string, Func<byte[], byte[]>> _endpoints = new Dictionary<string, Func<byte[], byte[]>>(StringComparer.OrdinalIgnoreCase);

        public Store Store { get; private set; }
        public int Port { get; private set; }
        /// <summary>http://127.0.0.1:PORT/LORVARA.svc/ (what ERP_SERVICE_URL takes)</summary>
        public string Base_Url { get { return "http://127.0.0.1:" + Port + "/LORVARA.svc/"; } }
        /// <summary>http://127.0.0.1:PORT (what HTTP_PROXY takes)</summary>
        public string Proxy_Url { get { return "http://127.0.0.1:" + Port; } }

        /// <summary>Starts listening on loopback (port 0 picks a free one) and returns once it listens.</summary>
        public static Server Start(int port, string dataDir)
        {
            Server s = new Server { Store = new Store(dataDir) };
            new Login_Company_Handlers(s.Store).Register(s);
            new User_Handlers(s.Store).Register(s);
            new Tracking_Handlers(s.Store).Register(s);
            new Customer_Visit_Handlers(s.Store).Register(s);
            new Misc_Handlers(s.Store).Register(s);
            new Company_Setup_Handlers(s.Store).Register(s);
            new Attendance_Vehicle_Handlers(s.Store).Register(s);
            new Order_Handlers(s.Store).Register(s);
            new Collection_Handlers(s.Store).Register(s);
            new Product_Handlers(s.Store).Register(s);
            new Bill_Travel_Tour_Task_Handlers(s.Store).Register(s);
            new Team_Handlers(s.Store).Register(s);
            new Target_Handlers(s.Store).Register(s);
            new Supplier_Handlers(s.Store).Register(s);
            new Permission_Handlers(s.Store).Register(s);
            new Dashboard_Handlers(s.Store).Register(s);

            WebApplicationBuilder builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.WebHost.UseKestrel(o => o.Listen(IPAddress.Loopback, port));
            s._app = builder.Build();
            s._app.Run(s.Handle);
            s._app.Start();
            string address = s._app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
            s.Port = new Uri(address).Port;
            return s;
        }

        public void Stop()
        {
            _app.StopAsync().Wait();
            ((IDisposable)_app).Dispose();
        }

        public void Wait() { _app.WaitForShutdown(); }

        /// <summary>Adds an endpoint: the body is read as TIn and the reply written as TOut, both with DataContractJsonSerializer.
        /// A body that cannot be read counts as an empty request.</summary>
        internal void On<TIn, TOut>(string name, Func<TIn, TOut> handler) where TIn : new()
        {
            _endpoints[name] = body =>
            {
                TIn request;
                try { request = (TIn)new DataContractJsonSerializer(typeof(TIn)).ReadObject(new MemoryStream(body)); }
                catch (Exception) { request = default(TIn); }
                if (request == null) request = new TIn();
                TOut reply;
                lock (Store) { reply = handler(request); }
                MemoryStream mem = new MemoryStream();
                new DataContractJsonSerializer(typeof(TOut)).WriteObject(mem, reply);
                return mem.ToArray();
            };
        }

        async Task Handle(HttpContext ctx)
        {
            // Proxy requests (absolute URI in the request line) arrive with the same path, so only the path counts.
            string path = ctx.Request.Path.Value ?? "/";
            const string svc = "/LORVARA.svc/";
            if (path.StartsWith(svc, StringComparison.OrdinalIgnoreCase))
            {
                Func<byte[], byte[]> endpoint;
                if (!HttpMethods.IsPost(ctx.Request.Method) || !_endpoints.TryGetValue(path.Substring(svc.Length), out endpoint))
                {
                    ctx.Response.StatusCode = 404;
                    return;
                }
                MemoryStream body = new MemoryStream();
                await ctx.Request.Body.CopyToAsync(body);
                byte[] reply = endpoint(body.ToArray());
                ctx.Response.ContentType = "application/json; charset=utf-8";
                ctx.Response.ContentLength = reply.Length;
                await ctx.Response.Body.WriteAsync(reply, 0, reply.Length);
                return;
            }
            if (!HttpMethods.IsGet(ctx.Request.Method) && !HttpMethods.IsHead(ctx.Request.Method))
            {
                ctx.Response.StatusCode = 405;
                return;
            }
            byte[] image = Store.Read_Image(path);
            if (image == null)
            {
                ctx.Response.StatusCode = 404;
                return;
            }
            string ext = Path.GetExtension(path).ToLowerInvariant();
            ctx.Response.ContentType = ext == ".png" ? "image/png" : ext == ".jpg" || ext == ".jpeg" ? "image/jpeg" : "application/octet-stream";
            ctx.Response.ContentLength = image.Length;
            if (HttpMethods.IsGet(ctx.Request.Method)) await ctx.Response.Body.WriteAsync(image, 0, image.Length);
        }
    }
}
