// What the launcher's close button does before it exits: starts the named program from the program's folder, if it is there.
using System.Diagnostics;
using System.IO;

public static class ExitHelper
{
	public static void Run(string fileName)
	{
		string path = Path.Combine(AppPaths.GetAppDirectory(), fileName);
		if (File.Exists(path))
		{
			Process.Start(path);
		}
	}
}
