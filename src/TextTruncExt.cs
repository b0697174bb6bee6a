using UnityEngine.UI;

// UGUI Text Component Extension
// --> truncate text to container (Anchor) rect width
public class TextTruncExt : Text
{
	// cache string
	string str = string.Empty;

	// truncate text to container(anchor) width
	protected override void OnPopulateMesh(VertexHelper toFill)
	{
		// text' container size
		var rect = rectTransform.rect.size;

		// Laying out the text at the rect's size tells how many characters fit in characterCount.
		var setting = GetGenerationSettings (rect);
		cachedTextGenerator.Populate (text, setting);

		// if text longer than anchor
		if (rect.x / preferredWidth < 1f)
		{
			// get cropped size (=character count)
			str = text.Substring (0, System.Math.Max (0, cachedTextGenerator.characterCount - 4));
			// add ellipsis
			str += "...";
		}
		// exec parent class method
		base.OnPopulateMesh (toFill);
	}

	/// <summary>
	/// The shortened text is applied here, outside mesh building; each change to text rebuilds the
	/// mesh.
	/// </summary>
	void Update()
	{
		// Nothing is waiting to be applied while str is empty; once applied it is cleared, so a new
		// text set later is not overwritten with the old shortened one.
		if (str != string.Empty)
		{
			if (str != text)
			{
				text = str;
			}
			str = string.Empty;
		}
	}
}
