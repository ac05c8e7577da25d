// Runs the stand-in servers alone: `dotnet run --project stubs/Servers [port]` prints the address
// and serves until stopped.
using System;
using System.Threading;

int port = StandInServers.Start(args.Length > 0 ? int.Parse(args[0]) : 5071);
Console.WriteLine("Stand-in servers listening on http://127.0.0.1:" + port + "/");
Thread.Sleep(Timeout.Infinite);
