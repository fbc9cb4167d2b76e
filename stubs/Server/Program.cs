// Stand-in for the game's HTTP servers: runs GameServer on 127.0.0.1 at the port given (default 5080) until killed.
using System;
using System.Threading;

public static class Program
{
	public static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 5080;
		using (GameServer server = GameServer.Start(port))
		{
			Console.WriteLine(server.Url);
			var quit = new ManualResetEventSlim();
			Console.CancelKeyPress += (s, e) => { e.Cancel = true; quit.Set(); };
			AppDomain.CurrentDomain.ProcessExit += (s, e) => quit.Set();
			quit.Wait();
		}
	}
}
