// The window the launcher forms derive from: a title image across the top, the content panel below it.
using System.Drawing;
using System.Windows.Forms;

public class BaseForm : Form
{
	private readonly PictureBox titlePicture = new PictureBox();

	public BaseForm()
	{
		titlePicture.Dock = DockStyle.Top;
		titlePicture.Height = 80;
		titlePicture.SizeMode = PictureBoxSizeMode.Zoom;
		ContentPanel = new Panel();
		Controls.Add(ContentPanel);
		Controls.Add(titlePicture);
	}

	/// <summary>
	/// Already a child of the form when a derived form's InitializeComponent fills and places it.
	/// </summary>
	protected Panel ContentPanel { get; private set; }

	protected void SetTitleImage(Image image)
	{
		titlePicture.Image = image;
	}

	protected void SetMinimizable(bool minimizable)
	{
		MinimizeBox = minimizable;
	}

	/// <summary>
	/// Shows the wait cursor over the whole window while busy.
	/// </summary>
	protected void SetBusy(bool busy)
	{
		UseWaitCursor = busy;
	}
}
