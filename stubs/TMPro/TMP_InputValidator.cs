// Stands in for TextMeshPro's TMPro.TMP_InputValidator (custom character validation of an input field).
using UnityEngine;

namespace TMPro
{
	public abstract class TMP_InputValidator : ScriptableObject
	{
		public abstract char Validate(ref string text, ref int pos, char ch);
	}
}
