using System.Text.RegularExpressions;

/// <summary>
/// A text of a song's metadata (name, artist, album, genre, charter) as written in its files. The
/// text may hold rich-text tags such as &lt;color=#FF0000&gt;, which the display shows and the
/// clean text drops.
/// </summary>
public class SongText
{
	private static readonly Regex TagRegex = new Regex("<[^<>]*>", RegexOptions.CultureInvariant);

	private string cleanText;

	public string RawText { get; private set; }

	/// <summary>
	/// The string shown on screen: the text with its tags, which the text display renders.
	/// </summary>
	public string ˁʴʿˁʾʹʶʷʵʷʵ
	{
		get
		{
			return RawText;
		}
	}

	public SongText(string text)
	{
		RawText = text ?? string.Empty;
	}

	public string GetCleanText()
	{
		if (cleanText == null)
		{
			cleanText = TagRegex.Replace(RawText, string.Empty).Trim();
		}
		return cleanText;
	}
}
