// The work of each update phase; the launcher form starts it on its own thread when UpdateManager reports the phase.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Threading;

public static class StartupTasks
{
	private static string version;

	private static Uri packageUri;

	private static string packageHash;

	private static string packagePath;

	/// <summary>
	/// Checking: reads the manifest the UpdateUrl setting names (lines version=, package=, sha256=).
	/// </summary>
	public static void OnChecking()
	{
		Step(ReadManifest, UpdatePhase.Downloading);
	}

	/// <summary>
	/// Downloading: fetches the package, reporting progress; then Verifying: compares its SHA-256 with the manifest's.
	/// </summary>
	public static void OnDownloading()
	{
		if (Step(Download, UpdatePhase.Verifying))
		{
			Step(Verify, UpdatePhase.Installing);
		}
	}

	/// <summary>
	/// Installing: copies the package into the program's folder; CleaningUp: deletes the download; Finishing; Completed.
	/// </summary>
	public static void OnInstalling()
	{
		if (Step(Install, UpdatePhase.CleaningUp) && Step(DeletePackage, UpdatePhase.Finishing))
		{
			Step(CheckCancelled, UpdatePhase.Completed);
		}
	}

	/// <summary>
	/// Completed: records the installed version, which AppVersion reads.
	/// </summary>
	public static void OnCompleted()
	{
		File.WriteAllText(AppVersion.FilePath, version);
	}

	/// <summary>
	/// Failed: deletes what the failed run downloaded.
	/// </summary>
	public static void OnFailed()
	{
		if (packagePath != null)
		{
			DeletePackage();
		}
	}

	/// <summary>
	/// Runs one step and reports the next phase, or Failed when the step throws or the update was cancelled.
	/// </summary>
	private static bool Step(ThreadStart work, UpdatePhase next)
	{
		try
		{
			CheckCancelled();
			work();
		}
		catch (Exception)
		{
			next = UpdatePhase.Failed;
		}
		UpdateManager.GetInstance().SetPhase(next);
		return next != UpdatePhase.Failed;
	}

	private static void CheckCancelled()
	{
		if (UpdateManager.GetInstance().cancelled)
		{
			throw new OperationCanceledException();
		}
	}

	private static void ReadManifest()
	{
		Configuration config = ConfigurationManager.OpenExeConfiguration(typeof(StartupTasks).Assembly.Location);
		Uri manifestUri = new Uri(config.AppSettings.Settings["UpdateUrl"].Value);
		Dictionary<string, string> values = new Dictionary<string, string>();
		using (WebClient client = new WebClient())
		{
			foreach (string line in client.DownloadString(manifestUri).Split('\n'))
			{
				string[] pair = line.Split(new char[] { '=' }, 2);
				if (pair.Length == 2)
				{
					values[pair[0].Trim()] = pair[1].Trim();
				}
			}
		}
		version = values["version"];
		packageUri = new Uri(manifestUri, values["package"]);
		packageHash = values["sha256"];
		packagePath = Path.Combine(Path.GetTempPath(), Path.GetFileName(packageUri.LocalPath));
	}

	private static void Download()
	{
		using (WebResponse response = WebRequest.Create(packageUri).GetResponse())
		using (Stream input = response.GetResponseStream())
		using (Stream output = File.Create(packagePath))
		{
			byte[] buffer = new byte[4096];
			long received = 0;
			int read;
			while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
			{
				CheckCancelled();
				output.Write(buffer, 0, read);
				received += read;
				UpdateManager.ReportProgress((int)(received * 100 / response.ContentLength));
			}
		}
	}

	private static void Verify()
	{
		using (SHA256 sha = SHA256.Create())
		using (Stream input = File.OpenRead(packagePath))
		{
			string hash = BitConverter.ToString(sha.ComputeHash(input)).Replace("-", string.Empty);
			if (!string.Equals(hash, packageHash, StringComparison.OrdinalIgnoreCase))
			{
				throw new InvalidDataException(packageUri.ToString());
			}
		}
	}

	private static void Install()
	{
		File.Copy(packagePath, Path.Combine(AppPaths.GetAppDirectory(), Path.GetFileName(packagePath)), true);
	}

	private static void DeletePackage()
	{
		File.Delete(packagePath);
	}
}
