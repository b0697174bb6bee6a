using UnityEngine;

/// <summary>
/// Base of the game's menus. Its chaos flag scatters the notes of the highway.
/// </summary>
public abstract class BaseMenu : MonoBehaviour
{
	public static bool ChaosMode;

	public static bool ʶʷʽʾʻʾˀˁʷʴˀ => ChaosMode;
}
