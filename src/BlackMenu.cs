/*
 * Shows the menu background on the attached RawImage according to
 * GameSettings.MenuBackground.CurrentValue. Start caches the RawImage and forces a first refresh.
 * FixedUpdate then polls on every fixed step and re-applies the background only when the setting
 * differs from lastBackground, the value stored at the end of the last applied refresh. Each
 * refresh resets the material and tint, then chooses a texture, the special material or a black
 * fill from the setting's value. The static IsSettingValue helpers let other code compare the
 * setting with single fixed numbers without needing an instance of this component.
 */
using StrikeCore;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Makes Unity add a RawImage alongside this component, so the GetComponent call in Start finds
/// one.
/// </summary>
[RequireComponent(typeof(RawImage))]
public class BlackMenu : MonoBehaviour
{
	/// <summary>
	/// The refresh switch has no case for 46, so a refresh at this value sets the default material
	/// and white tint and leaves the texture that was already on the image.
	/// </summary>
	public static bool IsSettingValue46()
	{
		return GameSettings.MenuBackground.CurrentValue == 46;
	}

	/// <summary>
	/// At 7 a refresh shows BackgroundTexture7 with the default material and white tint.
	/// </summary>
	public static bool IsSettingValue7()
	{
		return GameSettings.MenuBackground.CurrentValue == 7;
	}

	/// <summary>
	/// 14 is the value that the refresh switch turns into a black image with no texture.
	/// </summary>
	public static bool IsSettingValue14()
	{
		return GameSettings.MenuBackground.CurrentValue == 14;
	}

	/// <summary>
	/// 78 is outside the switch's 0 to 14 cases, so only the material and tint reset applies.
	/// </summary>
	public static bool IsSettingValue78()
	{
		return GameSettings.MenuBackground.CurrentValue == 78;
	}

	/// <summary>
	/// 99 is also unhandled by the switch and keeps the previous texture.
	/// </summary>
	public static bool IsSettingValue99()
	{
		return GameSettings.MenuBackground.CurrentValue == 99;
	}

	/// <summary>
	/// 122 is also unhandled by the switch and keeps the previous texture.
	/// </summary>
	public static bool IsSettingValue122()
	{
		return GameSettings.MenuBackground.CurrentValue == 122;
	}

	/// <summary>
	/// 66 is also unhandled by the switch and keeps the previous texture.
	/// </summary>
	public static bool IsSettingValue66()
	{
		return GameSettings.MenuBackground.CurrentValue == 66;
	}

	/// <summary>
	/// -128 lies below every switch case and is handled like the other unmatched values.
	/// </summary>
	public static bool IsSettingValueNeg128()
	{
		return GameSettings.MenuBackground.CurrentValue == -128;
	}

	private void Start()
	{
		// Every refresh method dereferences rawImage, so calling one before Start has run throws a
		// NullReferenceException.
		this.rawImage = base.GetComponent<RawImage>();
		// Forcing is required because lastBackground starts at 0: if the setting is already 0, the
		// check 0 != 0 is false, and without force the special material and BackgroundTexture0
		// would never be applied.
		this.RefreshBackground(true);
	}

	private void FixedUpdate()
	{
		// While the setting is unchanged, each fixed step costs only one comparison. After a
		// change from 3 to 5, the next step sees 3 != 5, swaps the texture and stores 5.
		this.RefreshBackground(false);
	}

	/// <summary>
	/// Runs the same checks and assignments as RefreshBackground. Only RefreshBackground is called
	/// from Start and FixedUpdate here.
	/// </summary>
	public void RefreshBackgroundFourth(bool force)
	{
		if (force || this.lastBackground != GameSettings.MenuBackground.CurrentValue)
		{
			this.rawImage.material = this.defaultMaterial;
			this.rawImage.color = Color.white;
			switch (GameSettings.MenuBackground.CurrentValue)
			{
			case 0:
				this.rawImage.material = this.specialMaterial;
				this.rawImage.texture = this.BackgroundTexture0;
				break;
			case 1:
				this.rawImage.texture = this.BackgroundTexture1;
				break;
			case 2:
				this.rawImage.texture = this.BackgroundTexture2;
				break;
			case 3:
				this.rawImage.texture = this.BackgroundTexture3;
				break;
			case 4:
				this.rawImage.texture = this.BackgroundTexture4;
				break;
			case 5:
				this.rawImage.texture = this.BackgroundTexture5;
				break;
			case 6:
				this.rawImage.texture = this.BackgroundTexture6;
				break;
			case 7:
				this.rawImage.texture = this.BackgroundTexture7;
				break;
			case 8:
				this.rawImage.texture = this.BackgroundTexture8;
				break;
			case 9:
				this.rawImage.texture = this.BackgroundTexture9;
				break;
			case 10:
				this.rawImage.texture = this.BackgroundTexture10;
				break;
			case 11:
				this.rawImage.texture = this.BackgroundTexture11;
				break;
			case 12:
				this.rawImage.texture = this.BackgroundTexture12;
				break;
			case 13:
				this.rawImage.texture = this.BackgroundTexture13;
				break;
			case 14:
				this.rawImage.texture = null;
				this.rawImage.color = Color.black;
				break;
			}
			this.rawImage.GraphicUpdateComplete();
			this.lastBackground = GameSettings.MenuBackground.CurrentValue;
		}
	}

	/// <summary>
	/// Runs the same checks and assignments as RefreshBackground.
	/// </summary>
	public void RefreshBackgroundSecond(bool force)
	{
		if (force || this.lastBackground != GameSettings.MenuBackground.CurrentValue)
		{
			this.rawImage.material = this.defaultMaterial;
			this.rawImage.color = Color.white;
			switch (GameSettings.MenuBackground.CurrentValue)
			{
			case 0:
				this.rawImage.material = this.specialMaterial;
				this.rawImage.texture = this.BackgroundTexture0;
				break;
			case 1:
				this.rawImage.texture = this.BackgroundTexture1;
				break;
			case 2:
				this.rawImage.texture = this.BackgroundTexture2;
				break;
			case 3:
				this.rawImage.texture = this.BackgroundTexture3;
				break;
			case 4:
				this.rawImage.texture = this.BackgroundTexture4;
				break;
			case 5:
				this.rawImage.texture = this.BackgroundTexture5;
				break;
			case 6:
				this.rawImage.texture = this.BackgroundTexture6;
				break;
			case 7:
				this.rawImage.texture = this.BackgroundTexture7;
				break;
			case 8:
				this.rawImage.texture = this.BackgroundTexture8;
				break;
			case 9:
				this.rawImage.texture = this.BackgroundTexture9;
				break;
			case 10:
				this.rawImage.texture = this.BackgroundTexture10;
				break;
			case 11:
				this.rawImage.texture = this.BackgroundTexture11;
				break;
			case 12:
				this.rawImage.texture = this.BackgroundTexture12;
				break;
			case 13:
				this.rawImage.texture = this.BackgroundTexture13;
				break;
			case 14:
				this.rawImage.texture = null;
				this.rawImage.color = Color.black;
				break;
			}
			this.rawImage.GraphicUpdateComplete();
			this.lastBackground = GameSettings.MenuBackground.CurrentValue;
		}
	}

	public void RefreshBackground(bool force)
	{
		// Returns without touching the image when not forced and the setting equals the value from
		// the last applied refresh.
		if (force || this.lastBackground != GameSettings.MenuBackground.CurrentValue)
		{
			// The reset comes first so that case 0's special material or case 14's black tint does
			// not carry over. For example, going from 14 to 3 restores white and then shows
			// BackgroundTexture3.
			this.rawImage.material = this.defaultMaterial;
			this.rawImage.color = Color.white;
			switch (GameSettings.MenuBackground.CurrentValue)
			{
			// Value 0 is the only case that changes the material.
			case 0:
				this.rawImage.material = this.specialMaterial;
				this.rawImage.texture = this.BackgroundTexture0;
				break;
			case 1:
				this.rawImage.texture = this.BackgroundTexture1;
				break;
			case 2:
				this.rawImage.texture = this.BackgroundTexture2;
				break;
			case 3:
				this.rawImage.texture = this.BackgroundTexture3;
				break;
			case 4:
				this.rawImage.texture = this.BackgroundTexture4;
				break;
			case 5:
				this.rawImage.texture = this.BackgroundTexture5;
				break;
			case 6:
				this.rawImage.texture = this.BackgroundTexture6;
				break;
			case 7:
				this.rawImage.texture = this.BackgroundTexture7;
				break;
			case 8:
				this.rawImage.texture = this.BackgroundTexture8;
				break;
			case 9:
				this.rawImage.texture = this.BackgroundTexture9;
				break;
			case 10:
				this.rawImage.texture = this.BackgroundTexture10;
				break;
			case 11:
				this.rawImage.texture = this.BackgroundTexture11;
				break;
			case 12:
				this.rawImage.texture = this.BackgroundTexture12;
				break;
			case 13:
				this.rawImage.texture = this.BackgroundTexture13;
				break;
			case 14:
				// A RawImage with no texture draws as a solid fill of its color, so clearing the
				// texture and tinting it black gives a plain black background.
				this.rawImage.texture = null;
				this.rawImage.color = Color.black;
				break;
			}
			// Called once after all material, tint and texture assignments.
			this.rawImage.GraphicUpdateComplete();
			// Storing the value here is what stops FixedUpdate from re-applying the same
			// background on the next step.
			this.lastBackground = GameSettings.MenuBackground.CurrentValue;
		}
	}

	/// <summary>
	/// Runs the same checks and assignments as RefreshBackground.
	/// </summary>
	public void RefreshBackgroundThird(bool force)
	{
		if (force || this.lastBackground != GameSettings.MenuBackground.CurrentValue)
		{
			this.rawImage.material = this.defaultMaterial;
			this.rawImage.color = Color.white;
			switch (GameSettings.MenuBackground.CurrentValue)
			{
			case 0:
				this.rawImage.material = this.specialMaterial;
				this.rawImage.texture = this.BackgroundTexture0;
				break;
			case 1:
				this.rawImage.texture = this.BackgroundTexture1;
				break;
			case 2:
				this.rawImage.texture = this.BackgroundTexture2;
				break;
			case 3:
				this.rawImage.texture = this.BackgroundTexture3;
				break;
			case 4:
				this.rawImage.texture = this.BackgroundTexture4;
				break;
			case 5:
				this.rawImage.texture = this.BackgroundTexture5;
				break;
			case 6:
				this.rawImage.texture = this.BackgroundTexture6;
				break;
			case 7:
				this.rawImage.texture = this.BackgroundTexture7;
				break;
			case 8:
				this.rawImage.texture = this.BackgroundTexture8;
				break;
			case 9:
				this.rawImage.texture = this.BackgroundTexture9;
				break;
			case 10:
				this.rawImage.texture = this.BackgroundTexture10;
				break;
			case 11:
				this.rawImage.texture = this.BackgroundTexture11;
				break;
			case 12:
				this.rawImage.texture = this.BackgroundTexture12;
				break;
			case 13:
				this.rawImage.texture = this.BackgroundTexture13;
				break;
			case 14:
				this.rawImage.texture = null;
				this.rawImage.color = Color.black;
				break;
			}
			this.rawImage.GraphicUpdateComplete();
			this.lastBackground = GameSettings.MenuBackground.CurrentValue;
		}
	}

	/// <summary>
	/// Runs the same checks and assignments as RefreshBackground.
	/// </summary>
	public void RefreshBackgroundAlt(bool force)
	{
		if (force || this.lastBackground != GameSettings.MenuBackground.CurrentValue)
		{
			this.rawImage.material = this.defaultMaterial;
			this.rawImage.color = Color.white;
			switch (GameSettings.MenuBackground.CurrentValue)
			{
			case 0:
				this.rawImage.material = this.specialMaterial;
				this.rawImage.texture = this.BackgroundTexture0;
				break;
			case 1:
				this.rawImage.texture = this.BackgroundTexture1;
				break;
			case 2:
				this.rawImage.texture = this.BackgroundTexture2;
				break;
			case 3:
				this.rawImage.texture = this.BackgroundTexture3;
				break;
			case 4:
				this.rawImage.texture = this.BackgroundTexture4;
				break;
			case 5:
				this.rawImage.texture = this.BackgroundTexture5;
				break;
			case 6:
				this.rawImage.texture = this.BackgroundTexture6;
				break;
			case 7:
				this.rawImage.texture = this.BackgroundTexture7;
				break;
			case 8:
				this.rawImage.texture = this.BackgroundTexture8;
				break;
			case 9:
				this.rawImage.texture = this.BackgroundTexture9;
				break;
			case 10:
				this.rawImage.texture = this.BackgroundTexture10;
				break;
			case 11:
				this.rawImage.texture = this.BackgroundTexture11;
				break;
			case 12:
				this.rawImage.texture = this.BackgroundTexture12;
				break;
			case 13:
				this.rawImage.texture = this.BackgroundTexture13;
				break;
			case 14:
				this.rawImage.texture = null;
				this.rawImage.color = Color.black;
				break;
			}
			this.rawImage.GraphicUpdateComplete();
			this.lastBackground = GameSettings.MenuBackground.CurrentValue;
		}
	}

	/// <summary>
	/// Assigned in Start from the required RawImage on the same GameObject.
	/// </summary>
	private RawImage rawImage;

	/// <summary>
	/// Public fields are serialized by Unity and can be set in the Inspector. The number in each
	/// name matches the setting value that selects it in the switch, from 0 to 13.
	/// </summary>
	public Texture2D BackgroundTexture0;

	public Texture2D BackgroundTexture1;

	public Texture2D BackgroundTexture2;

	public Texture2D BackgroundTexture3;

	public Texture2D BackgroundTexture4;

	public Texture2D BackgroundTexture5;

	public Texture2D BackgroundTexture6;

	public Texture2D BackgroundTexture7;

	public Texture2D BackgroundTexture8;

	public Texture2D BackgroundTexture9;

	public Texture2D BackgroundTexture10;

	public Texture2D BackgroundTexture11;

	public Texture2D BackgroundTexture12;

	public Texture2D BackgroundTexture13;

	/// <summary>
	/// Put on the image at the start of every applied refresh, before the switch runs.
	/// </summary>
	public Material defaultMaterial;

	/// <summary>
	/// Used only when the setting is 0, together with BackgroundTexture0.
	/// </summary>
	public Material specialMaterial;

	/// <summary>
	/// Starts at 0, which is why the first refresh in Start must be forced.
	/// </summary>
	private int lastBackground;
}
