// Stand-in for the outside progress-bar library: the further styles and skins the launcher configures (it attaches none of them).
using System.Drawing;
using System.Windows.Forms;

public enum ValueKind
{
	Solid,
	Gradient,
	Glow
}

/// <summary>A layer of a layered style; layers chain through SetNext.</summary>
public abstract class LayerStyle
{
	protected int startAlpha;
	protected int endAlpha;
	protected Color color;
	protected ValueKind kind;
	protected LayerStyle next;

	public void SetStartAlpha(int alpha)
	{
		startAlpha = alpha;
	}

	public void SetEndAlpha(int alpha)
	{
		endAlpha = alpha;
	}

	public void SetColor(Color color)
	{
		this.color = color;
	}

	public void SetKind(ValueKind kind)
	{
		this.kind = kind;
	}

	public void SetNext(LayerStyle next)
	{
		this.next = next;
	}
}

public sealed class ButtonStyle : LayerStyle
{
	private float angle;
	private int glowSize;

	public void SetAngle(float angle)
	{
		this.angle = angle;
	}

	public void SetGlowSize(int size)
	{
		glowSize = size;
	}
}

public sealed class GaugeStyle : LayerStyle
{
	private int height;

	public void SetHeight(int height)
	{
		this.height = height;
	}
}

public sealed class BarStyle : LayerStyle
{
	private int height;

	public void SetHeight(int height)
	{
		this.height = height;
	}
}

public sealed class MessageStyle : LayerStyle
{
	private int alpha;
	private int size;

	public void SetAlpha(int alpha)
	{
		this.alpha = alpha;
	}

	public void SetSize(int size)
	{
		this.size = size;
	}
}

public sealed class PanelSkin : SkinBase
{
	private Color borderColor;
	private Color backColor;

	public void SetBorderColor(Color color)
	{
		borderColor = color;
	}

	public void SetBackColor(Color color)
	{
		backColor = color;
	}
}

public sealed class ButtonSkin : SkinBase
{
	private LabelSkin.LabelAlignment alignment;

	public void SetAlignment(LabelSkin.LabelAlignment alignment)
	{
		this.alignment = alignment;
	}
}

public sealed class ThemeBase : SkinBase
{
}

public sealed class BackgroundStyle : SkinBase
{
}

public sealed class ProgressTickStyle : StyleBase
{
}

public sealed class ColorSkin : StyleBase
{
}

public sealed class ImageStyle : StyleBase
{
}

public sealed class ScrollSkin : StyleBase
{
}

public sealed class ProgressTheme : StyleBase
{
	private Color fillColor;
	private Color backColor;

	public void SetFillColor(Color color)
	{
		fillColor = color;
	}

	public void SetBackColor(Color color)
	{
		backColor = color;
	}
}

public sealed class ErrorStyle : StyleBase
{
	private Color errorColor;
	private Color okColor;

	public void SetErrorColor(Color color)
	{
		errorColor = color;
	}

	public void SetOkColor(Color color)
	{
		okColor = color;
	}
}

public sealed class LabelSkin : StyleBase
{
	public enum LabelAlignment
	{
		Left
	}

	private LabelAlignment alignment;

	public void SetAlignment(LabelAlignment alignment)
	{
		this.alignment = alignment;
	}
}

public sealed class ItemStyle : StyleBase
{
	public enum RenderMode
	{
		AntiAlias
	}

	private RenderMode renderMode;
	private bool antiAlias;

	public void SetRenderMode(RenderMode mode)
	{
		renderMode = mode;
	}

	public void SetAntiAlias(bool antiAlias)
	{
		this.antiAlias = antiAlias;
	}
}

public sealed class BorderTheme
{
	private Border3DStyle borderStyle;

	public void SetBorderStyle(Border3DStyle style)
	{
		borderStyle = style;
	}
}

public sealed class FontStyle2
{
}
