using UnityEngine;

namespace Strike.Scripts.Engine
{
	/// <summary>
	/// One pooled note view of a highway: its colour theme, its scale, and a held note drawn on it.
	/// </summary>
	public interface INoteRenderer
	{
		ColorProfile Colors { set; }

		Vector3 ʸˀʿʾʿʹʾʳʺʿʷ { set; }

		void ShowHoldNote(Vector3 position, int lane, ChartNote note, bool starPowerActive, bool extraFlag);
	}
}
