// The update engine the launcher form follows: the phase of the running update (PropertyChanged on each change), its progress callback, start and cancel.
using System.ComponentModel;

public enum UpdatePhase
{
	Checking,
	Downloading,
	Verifying,
	Installing,
	CleaningUp,
	Finishing,
	Failed,
	Completed
}

/// <summary>
/// The layouts of the launcher form; Unchanged keeps the one shown.
/// </summary>
public enum UiState
{
	Unchanged,
	Running,
	Failed,
	Completed
}

public sealed class UpdateManager : INotifyPropertyChanged
{
	public delegate void ProgressHandler(int progress);

	private static readonly UpdateManager instance = new UpdateManager();

	private static ProgressHandler progressHandler;

	private UpdatePhase phase;

	private readonly object reporting = new object();

	internal volatile bool cancelled;

	public event PropertyChangedEventHandler PropertyChanged;

	public static UpdateManager GetInstance()
	{
		return instance;
	}

	/// <summary>
	/// Replaces the callback that receives the download progress (0 to 100).
	/// </summary>
	public static void SetProgressHandler(ProgressHandler handler)
	{
		progressHandler = handler;
	}

	/// <summary>
	/// Reports Checking. The subscriber starts the work of each phase it is told of (StartupTasks), and that work reports the next phase.
	/// </summary>
	public static void Start()
	{
		instance.cancelled = false;
		instance.SetPhase(UpdatePhase.Checking);
	}

	/// <summary>
	/// The running update stops at its next step and ends Failed.
	/// </summary>
	public static void Cancel()
	{
		instance.cancelled = true;
	}

	public UpdatePhase GetPhase()
	{
		return phase;
	}

	/// <summary>
	/// Raised under the name the form compares; both ask StringResolver for it. A phase is reported only after the
	/// handlers of the previous one have returned, whichever thread reports it.
	/// </summary>
	internal void SetPhase(UpdatePhase value)
	{
		lock (reporting)
		{
			phase = value;
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
			{
				handler(this, new PropertyChangedEventArgs(StringResolver.Get(-1673672842)));
			}
		}
	}

	internal static void ReportProgress(int progress)
	{
		ProgressHandler handler = progressHandler;
		if (handler != null)
		{
			handler(progress);
		}
	}
}
