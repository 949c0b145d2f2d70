// Stand-in for IIS (plain stand-in): serves an ASP.NET application folder
// (pages, .asmx services, handlers of its web.config) on 127.0.0.1. The application domain is made by
// System.Web.Hosting.ApplicationHost.CreateApplicationHost; the HttpListener runs inside it and hands
// each request to HttpRuntime through ListenerWorkerRequest.
// The SQL Server stand-in is put in place of System.Data.SqlClient in that domain.
// Usage: mono AspNetHost.exe <application folder> [port] ; prints the base URL, stops on Enter/EOF.
using System;
using System.IO;

namespace AspNetHost
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: AspNetHost.exe <application folder> [port]");
                return 2;
            }
            int porta = args.Length > 1 ? int.Parse(args[1]) : 0;
            using (AspNetServer servidor = AspNetServer.Start(Path.GetFullPath(args[0]), porta))
            {
                Console.WriteLine(servidor.Url);
                Console.Out.Flush();
                Console.In.ReadLine();
            }
            return 0;
        }
    }
}
