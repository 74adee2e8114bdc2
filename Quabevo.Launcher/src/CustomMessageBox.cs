/*
 * A sealed DialogForm that adds no behaviour of its own.
 */
using System.Windows.Forms;

public sealed class CustomMessageBox : DialogForm
{
	/// <summary>
	/// Calling it without an argument passes mode 0 to the base.
	/// </summary>
	public CustomMessageBox(int mode = 0)
		: base(mode)
	{
	}
}
