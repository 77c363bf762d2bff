// Stand-in for the DopisOnline API server: started as
//   dotnet run --project stubs/DopisOnlineServer -- <port> <login> <password>
// it serves the API on http://127.0.0.1:<port>/ and the XRG SSL service on http://localhost:80/wsssl486/.
using System;
using System.Threading;

namespace DopisOnlineServer
{
	static class Program
	{
		static int Main(string[] args)
		{
			if (args.Length != 3)
			{
				Console.Error.WriteLine("usage: DopisOnlineServer <port> <login> <password>");
				return 2;
			}
			using (ApiServer server = new ApiServer(int.Parse(args[0]), args[1], args[2], Console.Out))
			{
				server.Start();
				Console.WriteLine("DopisOnline stand-in on http://127.0.0.1:{0}/ and XRG SSL on http://localhost:80/wsssl486/", args[0]);
				Thread.Sleep(Timeout.Infinite);
			}
			return 0;
		}
	}
}
