// The launcher's own images. The originals are not in the repository: each is a blank placeholder.
using System.Drawing;

public static class ImageCatalog
{
	/// <summary>
	/// The picture of the completed layout.
	/// </summary>
	public static Image GetCompletedImage()
	{
		return new Bitmap(1, 1);
	}

	/// <summary>
	/// The picture of the failed layout.
	/// </summary>
	public static Image GetFailedImage()
	{
		return new Bitmap(1, 1);
	}

	public static Image GetLogo()
	{
		return new Bitmap(1, 1);
	}
}
