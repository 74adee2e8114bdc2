// Stand-in update server for the launcher: serves the files of a folder over HTTP on 127.0.0.1 (UpdateServer.exe <port> <folder>).
using System;
using System.IO;
using System.Net;

internal static class Program
{
	private static void Main(string[] args)
	{
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
		listener.Start();
		Console.WriteLine("serving " + Path.GetFullPath(args[1]) + " on port " + args[0]);
		while (true)
		{
			HttpListenerContext context = listener.GetContext();
			string path = Path.Combine(args[1], Path.GetFileName(context.Request.Url.AbsolutePath));
			using (HttpListenerResponse response = context.Response)
			{
				response.StatusCode = File.Exists(path) ? 200 : 404;
				Console.WriteLine(response.StatusCode + " " + context.Request.Url.AbsolutePath);
				if (response.StatusCode == 200)
				{
					byte[] body = File.ReadAllBytes(path);
					response.ContentLength64 = body.Length;
					response.OutputStream.Write(body, 0, body.Length);
				}
			}
		}
	}
}
