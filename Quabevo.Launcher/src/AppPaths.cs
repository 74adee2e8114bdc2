// The program's folder, and the version the last completed update installed into it.
using System;
using System.IO;

public static class AppPaths
{
	public static string GetAppDirectory()
	{
		return AppDomain.CurrentDomain.BaseDirectory;
	}
}

public static class AppVersion
{
	internal static string FilePath
	{
		get { return Path.Combine(AppPaths.GetAppDirectory(), "version.txt"); }
	}

	/// <summary>
	/// Empty until an update has completed.
	/// </summary>
	public static string GetVersion()
	{
		return File.Exists(FilePath) ? File.ReadAllText(FilePath) : string.Empty;
	}
}
