// Base window of CustomMessageBox and MultiProgressBar: a BaseForm; they hand it a mode that nothing reads.
public class DialogForm : BaseForm
{
	public DialogForm(int mode)
	{
	}
}
