// Stand-in for the phone: `dotnet run --project stubs/Device -- [DATA_DIR]`, then one device command a line.
using System;
using Android.Hosting;

var phone = Phone.Start(typeof(ERP.MainApplication).Assembly, args.Length > 0 ? args[0] : "device-data");
Console.Write(phone.Screen());
string line;
while ((line = Console.ReadLine()) != null)
{
    Console.WriteLine("> " + line);
    Console.Write(phone.Run(line));
    if (line.Trim() == "quit") return;
}
phone.Stop();
