// Stand-in for the outside progress-bar library: the bar control, which paints itself through the three painters attached to it.
using System.Drawing;
using System.Windows.Forms;

public enum ItemAlignment
{
	Near
}

public sealed class ProgressBarControl : Control
{
	private IProgressSink fillStyle;
	private ControlBase borderStyle;
	private IProgressPart highlightStyle;
	private int animationSpeed;
	private int step;
	private int minimum;
	private int maximum = 100;
	private int displayMaximum = 100;
	private int value;
	private int textPadding;
	private bool showText = true;
	private ItemAlignment textAlignment;

	public ProgressBarControl()
	{
		SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
	}

	public void SetFillStyle(IProgressSink style)
	{
		fillStyle = style;
		Invalidate();
	}

	public void SetBorderStyle(ControlBase style)
	{
		borderStyle = style;
		Invalidate();
	}

	public void SetHighlightStyle(IProgressPart style)
	{
		highlightStyle = style;
		Invalidate();
	}

	public void SetAnimationSpeed(int speed)
	{
		animationSpeed = speed;
	}

	public void SetStep(int step)
	{
		this.step = step;
	}

	public void SetMinimum(int minimum)
	{
		this.minimum = minimum;
		Invalidate();
	}

	public void SetMaximum(int maximum)
	{
		this.maximum = maximum;
		Invalidate();
	}

	public void SetDisplayMaximum(int displayMaximum)
	{
		this.displayMaximum = displayMaximum;
		Invalidate();
	}

	public void SetTextPadding(int padding)
	{
		textPadding = padding;
		Invalidate();
	}

	public void SetTextAlignment(ItemAlignment alignment)
	{
		textAlignment = alignment;
		Invalidate();
	}

	public void SetShowText(bool show)
	{
		showText = show;
		Invalidate();
	}

	public void SetValue(int value)
	{
		this.value = value;
		Invalidate();
	}

	/// <summary>
	/// Track, then the part up to the value, then the text (the value scaled to the display maximum), then the border.
	/// </summary>
	protected override void OnPaint(PaintEventArgs e)
	{
		Rectangle bounds = ClientRectangle;
		int span = maximum - minimum;
		int done = span > 0 ? System.Math.Max(0, System.Math.Min(span, value - minimum)) : 0;
		if (fillStyle != null)
		{
			fillStyle.PaintTrack(e.Graphics, bounds);
		}
		if (highlightStyle != null && done > 0)
		{
			highlightStyle.PaintBar(e.Graphics, new Rectangle(bounds.X, bounds.Y, bounds.Width * done / span, bounds.Height));
		}
		if (showText && span > 0)
		{
			Rectangle textBounds = Rectangle.Inflate(bounds, -textPadding, 0);
			TextRenderer.DrawText(e.Graphics, done * displayMaximum / span + "%", Font, textBounds, ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
		}
		if (borderStyle != null)
		{
			borderStyle.PaintBorder(e.Graphics, bounds);
		}
	}
}
