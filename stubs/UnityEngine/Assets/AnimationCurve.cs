// Stands in for the engine's UnityEngine.AnimationCurve. Its keys come from the scene, which is not written here,
// so a script's curve has none; a curve without keys evaluates to 0 at any time, as in the engine.
namespace UnityEngine
{
	[System.Serializable]
	public class AnimationCurve
	{
		public float Evaluate(float time) => 0f;
	}
}
