// Stand-in for the phone, started from the console: starts the stand-in server (unless
// CLINICAL6_API_ROOT already names one), launches the app and reads commands from standard input.
using System;
using Xamarin.Forms.Clinical6.Core;

Server server = null;
if (Environment.GetEnvironmentVariable("CLINICAL6_API_ROOT") == null)
{
    server = Server.Start();
    Environment.SetEnvironmentVariable("CLINICAL6_API_ROOT", server.ApiRoot);
}
Console.WriteLine($"server: {EnvironmentConfig.ApiRoot}");
Console.WriteLine("commands: tap N, type N TEXT, back, open VIEWMODEL, signin AUTHTOKEN, token VALUE, quit");
var phone = Phone.Launch();
Console.Write(phone.Screen());
string command;
while ((command = Console.ReadLine()) != null && command.Trim() != "quit")
{
    if (command.Trim().Length > 0)
        Console.Write(phone.Run(command));
}
server?.Dispose();
