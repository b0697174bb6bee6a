/*
 * Empty PropertyAttribute subclass with no members, used only as a field tag.
 */
using UnityEngine;

public class SoftMaskAttribute : PropertyAttribute
{
}
