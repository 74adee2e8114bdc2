// The other half of ImageButton: its caption label, its images for each mouse state and its border.
using System;
using System.Drawing;
using System.Windows.Forms;

internal sealed partial class ImageButton
{
	private Color borderColor;
	private int borderWidth;

	/// <summary>
	/// Creates the caption label on the first call, then shows the caption in it.
	/// </summary>
	private void SetLabelText()
	{
		if (lblLabel == null)
		{
			lblLabel = new Label();
			lblLabel.BackColor = Color.Transparent;
			lblLabel.Dock = DockStyle.Fill;
			lblLabel.TextAlign = ContentAlignment.MiddleCenter;
			Controls.Add(lblLabel);
		}
		lblLabel.Text = _buttonText;
	}

	public void SetCaption(string text)
	{
		_buttonText = text;
		SetLabelText();
	}

	public void SetNormalImage(Image image)
	{
		_normalImage = image;
		ShowImage(image);
	}

	public void SetHoverImage(Image image)
	{
		_mouseOverImage = image;
	}

	public void SetPressedImage(Image image)
	{
		_mouseDownImage = image;
	}

	public void SetDisabledImage(Image image)
	{
		_disabledImage = image;
	}

	public void SetBorderColor(Color color)
	{
		borderColor = color;
		Invalidate();
	}

	public void SetBorderWidth(int width)
	{
		borderWidth = width;
		Invalidate();
	}

	private void lblLabel_MouseDown(object sender, MouseEventArgs e)
	{
		ShowImage(_mouseDownImage);
	}

	private void lblLabel_MouseUp(object sender, MouseEventArgs e)
	{
		ShowImage(_mouseOverImage);
	}

	private void lblLabel_MouseEnter(object sender, EventArgs e)
	{
		ShowImage(_mouseOverImage);
	}

	private void lblLabel_MouseLeave(object sender, EventArgs e)
	{
		ShowImage(_normalImage);
	}

	protected override void OnEnabledChanged(EventArgs e)
	{
		ShowImage(Enabled ? _normalImage : _disabledImage);
		base.OnEnabledChanged(e);
	}

	/// <summary>
	/// A state without its own image keeps the image shown.
	/// </summary>
	private void ShowImage(Image image)
	{
		if (image != null)
		{
			BackgroundImage = image;
		}
	}

	protected override void OnPaint(PaintEventArgs e)
	{
		base.OnPaint(e);
		if (borderWidth > 0)
		{
			using (Pen pen = new Pen(borderColor, borderWidth))
			{
				e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
			}
		}
	}
}
