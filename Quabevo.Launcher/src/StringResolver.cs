// The lookup of the program's hidden texts. Their table is not in the repository, so no text is recovered: each id comes back as itself.
using System.Globalization;

public static class StringResolver
{
	public static string Get(int id)
	{
		return id.ToString(CultureInfo.InvariantCulture);
	}
}
