using UnityEngine;

/// <summary>
/// A seat's profile panel.
/// </summary>
public class PlayerProfileMenu : MonoBehaviour
{
}
