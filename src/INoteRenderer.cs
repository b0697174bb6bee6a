using UnityEngine;

/// <summary>
/// The view of one pooled note, as a note renderer sets it: the colour theme, the note's scale,
/// and showing a chart note at a position in a lane.
/// </summary>
public interface INoteRenderer
{
	ColorProfile Filter { set; }

	Vector3 ʸˀʿʾʿʹʾʳʺʿʷ { set; }

	void ShowHoldNote(Vector3 position, int lane, ChartNote note, bool spActive, bool flag);
}
