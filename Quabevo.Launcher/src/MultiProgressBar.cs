/*
 * A sealed DialogForm that adds no behaviour of its own.
 */
using System.Windows.Forms;

public sealed class MultiProgressBar : DialogForm
{
	/// <summary>
	/// Calling it without an argument passes mode 0 to the base.
	/// </summary>
	public MultiProgressBar(int mode = 0)
		: base(mode)
	{
	}
}
