// Stand-in for the outside progress-bar library: the painters a ProgressBarControl draws with and the colour settings they share.
using System.Drawing;
using System.Drawing.Drawing2D;

public interface IColorSource
{
}

/// <summary>Paints the whole track of the bar.</summary>
public interface IProgressSink
{
	void PaintTrack(Graphics graphics, Rectangle bounds);
}

/// <summary>Paints the part of the bar up to its value.</summary>
public interface IProgressPart
{
	void PaintBar(Graphics graphics, Rectangle bounds);
}

/// <summary>Paints the outline of the bar.</summary>
public abstract class ControlBase
{
	public abstract void PaintBorder(Graphics graphics, Rectangle bounds);
}

/// <summary>Painters that may take their colours from a palette.</summary>
public abstract class SkinBase
{
	protected IColorSource palette;

	public void SetPalette(IColorSource palette)
	{
		this.palette = palette;
	}
}

/// <summary>Painters that may take their colours from a colour source and belong to an owner.</summary>
public abstract class StyleBase
{
	protected IColorSource colorSource;
	protected ControlBase owner;
	protected Color color;

	public void SetColorSource(IColorSource source)
	{
		colorSource = source;
	}

	public void SetOwner(ControlBase owner)
	{
		this.owner = owner;
	}

	public void SetColor(Color color)
	{
		this.color = color;
	}
}

public sealed class ProgressBarFillStyle : SkinBase, IProgressSink
{
	private Color color;

	public void SetColor(Color color)
	{
		this.color = color;
	}

	public void PaintTrack(Graphics graphics, Rectangle bounds)
	{
		using (Brush brush = new SolidBrush(color))
		{
			graphics.FillRectangle(brush, bounds);
		}
	}
}

public sealed class ProgressBarHighlightStyle : StyleBase, IProgressPart
{
	private Color startColor;
	private Color endColor;

	public void SetStartColor(Color color)
	{
		startColor = color;
	}

	public void SetEndColor(Color color)
	{
		endColor = color;
	}

	public void PaintBar(Graphics graphics, Rectangle bounds)
	{
		using (Brush brush = new LinearGradientBrush(bounds, startColor, endColor, LinearGradientMode.Vertical))
		{
			graphics.FillRectangle(brush, bounds);
		}
	}
}

public sealed class ProgressBarBorderStyle : ControlBase
{
	public enum BorderKind
	{
		Solid
	}

	private Color borderColor;
	private bool rounded;
	private BorderKind kind;

	public void SetBorderColor(Color color)
	{
		borderColor = color;
	}

	public void SetRounded(bool rounded)
	{
		this.rounded = rounded;
	}

	public void SetBorderKind(BorderKind kind)
	{
		this.kind = kind;
	}

	public override void PaintBorder(Graphics graphics, Rectangle bounds)
	{
		Rectangle outline = new Rectangle(bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
		int radius = rounded ? System.Math.Min(outline.Height, outline.Width) / 2 : 0;
		using (Pen pen = new Pen(borderColor))
		using (GraphicsPath path = new GraphicsPath())
		{
			if (radius > 0)
			{
				path.AddArc(outline.X, outline.Y, radius * 2, radius * 2, 90, 180);
				path.AddArc(outline.Right - radius * 2, outline.Y, radius * 2, radius * 2, 270, 180);
				path.CloseFigure();
			}
			else
			{
				path.AddRectangle(outline);
			}
			graphics.DrawPath(pen, path);
		}
	}
}
