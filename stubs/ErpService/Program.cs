// Stands in for the company's LORVARA.svc web service host: the console start of the replacement.
using System;

namespace ErpService
{
    public static class Program
    {
        // dotnet run --project stubs/ErpService -- --urls http://127.0.0.1:5080 [--data DIR]
        public static void Main(string[] args)
        {
            string url = "http://127.0.0.1:5080";
            string data = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "erp_service_data");
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--urls") url = args[i + 1];
                if (args[i] == "--data") data = args[i + 1];
            }
            Server server = Server.Start(new Uri(url.Split(';')[0]).Port, data);
            Console.WriteLine("ErpService listening on " + server.Base_Url + " (data: " + data + ")");
            server.Wait();
        }
    }
}
