using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

[DefaultEvent("Click")]
internal sealed partial class ImageButton : UserControl
{
	private System.ComponentModel.IContainer components;
	private Label lblLabel;

	private string _buttonText;
	private Image _normalImage;
	private Image _mouseOverImage;
	private Image _mouseDownImage;
	private Image _disabledImage;
	private Color _textColor;
	private int _labelWidthAdjust;

	/// <summary>
	/// Default constructor.
	/// </summary>
	public ImageButton()
	{
		// Double buffering with all painting in WM_PAINT avoids flicker when the images change.
		this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

		// lblLabel must already exist here, since its events are wired next.
		this.SetLabelText();

		//label's events

		lblLabel.MouseDown += new MouseEventHandler(lblLabel_MouseDown);

		lblLabel.MouseUp += new MouseEventHandler(lblLabel_MouseUp);

		lblLabel.MouseEnter += new EventHandler(lblLabel_MouseEnter);

		lblLabel.MouseLeave += new EventHandler(lblLabel_MouseLeave);

		//whenever the label is clicked, we will declare that this control was clicked

		lblLabel.Click += delegate
		{
			// Raising this control's Click lets handlers attached to the button fire when the
			// label is clicked; the event args are null, so handlers must not read them.
			this.OnClick(null);
		};
	}

	/// <summary>
	/// Clean up resources after use.
	/// </summary>
	/// <param name="disposing"></param>
	protected override void Dispose(bool disposing)
	{
		if (disposing && (components != null))
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}
}
