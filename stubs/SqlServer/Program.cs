// The stand-in for SQL Server: command line (port, data folder, sa password) and start.
using System;
using System.Text;

namespace SqlServerStandIn
{
    static class Program
    {
        const string Usage = "usage: SqlServer [--port 1433] [--data FOLDER] [--sa-password PASSWORD] [--collation Polish_CI_AS]";

        static int Main(string[] args)
        {
            int port = 1433;
            string data = "sqldata", password = "", collation = "Polish_CI_AS";
            for (int i = 0; i < args.Length; i++)
            {
                string Next() => i + 1 < args.Length ? args[++i] : throw new ArgumentException(Usage);
                switch (args[i])
                {
                    case "--port": port = int.Parse(Next()); break;
                    case "--data": data = Next(); break;
                    case "--sa-password": password = Next(); break;
                    case "--collation": collation = Next(); break;
                    case "-h": case "--help": Console.WriteLine(Usage); return 0;
                    default: Console.Error.WriteLine(Usage); return 2;
                }
            }
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            var server = new Server(data, port, password, collation);
            server.InitCatalog();
            server.Run();
            return 0;
        }
    }
}
