// Stand-in for the SOA service: keeps each POST body as one line of a file and answers 200.
using System;
using System.IO;
using System.Net;
using System.Text;

namespace SoaServer
{
    class Program
    {
        /// <summary>
        /// Usage: SoaServer.exe PORT RECORDFILE. Listens on http://127.0.0.1:PORT/ (any path) until killed.
        /// </summary>
        static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: SoaServer.exe PORT RECORDFILE");
                return 2;
            }
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + int.Parse(args[0]) + "/");
            listener.Start();
            Console.WriteLine("listening on 127.0.0.1:" + args[0]);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                if (context.Request.HttpMethod == "POST")
                {
                    string body;
                    using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    {
                        body = reader.ReadToEnd();
                    }
                    File.AppendAllText(args[1], body + "\n", new UTF8Encoding(false));
                }
                context.Response.Close();
            }
        }
    }
}
