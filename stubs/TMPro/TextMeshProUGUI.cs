// Stands in for TextMeshPro's TMPro.TextMeshProUGUI (TMP text on a UI canvas).
namespace TMPro
{
	public class TextMeshProUGUI : TMP_Text
	{
	}
}
