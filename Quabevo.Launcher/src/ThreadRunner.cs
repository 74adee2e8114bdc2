// Runs a piece of the launcher's work on a named background thread, so closing the launcher does not wait for it.
using System.Threading;

public static class ThreadRunner
{
	public static void Start(ThreadStart body, string name)
	{
		Thread thread = new Thread(body);
		thread.Name = name;
		thread.IsBackground = true;
		thread.Start();
	}
}
