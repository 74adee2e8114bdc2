// The message panel of the launcher form and the headline it carries.
using System.ComponentModel;
using System.Windows.Forms;

public sealed class MessagePanel : Panel
{
	/// <summary>
	/// Takes the headline into the panel, so it shows and hides with it.
	/// </summary>
	public void SetHeadline(HeadlineLabel headline)
	{
		Controls.Add(headline);
	}
}

public sealed class HeadlineLabel : Label
{
	public HeadlineLabel(IContainer container)
	{
		container.Add(this);
	}

	public void SetIndent(int indent)
	{
		Padding = new Padding(indent, Padding.Top, Padding.Right, Padding.Bottom);
	}
}
