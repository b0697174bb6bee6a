/*
 * Shows the image at a selected index and its two neighbours in three RawImage slots, loading each
 * file from disk into a new texture. RefreshPreviewsDeactivated picks one of two GlobalVariables
 * arrays, converts each entry to a path, then fills or hides the left, center and right slots. A
 * static flag set by SetPreviewsEnabled is shared by all instances and decides whether a slot's
 * parent is active when shown or disabled.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Experimental.Rendering;
using UnityEngine.UI;

public class TexturePreview : MonoBehaviour
{
	public RawImage LeftImage;
	public RawImage CenterImage;
	public RawImage RightImage;
	private static bool _previewsEnabled;

	public void RefreshPreviewsDeactivated(int selectedIndex, bool useAlternateList = false)
	{
		// A null array hides all three slots and clears the shared flag.
		if ((!useAlternateList && GlobalVariables.ʷʲʺʷʻʳʾʶˁˀʷ.ʹʻʲʸʳʷʳʲʽʹʿ == null) || (useAlternateList && GlobalVariables.ʷʲʺʷʻʳʾʶˁˀʷ.ʷʹʽʼʷʶʲʲʼʻʻ == null))
		{
			SetPreviewsEnabled(false);
			return;
		}

		string[] imageFiles = useAlternateList ? GlobalVariables.ʷʲʺʷʻʳʾʶˁˀʷ.ʷʹʽʼʷʶʲʲʼʻʻ : GlobalVariables.ʷʲʺʷʻʳʾʶˁˀʷ.ʹʻʲʸʳʷʳʲʽʹʿ;

		List<string> imagePaths = new List<string>();
		foreach (string image in imageFiles)
		{
			imagePaths.Add(ThumbnailCache.ʹˁʼʴʳˁʷʿʸʼʼ(image));
		}

		// Indexes below -1 clamp to -1, so -5 disables the center slot, hides the left parent and
		// shows index 0 on the right.
		int selection = selectedIndex < -1 ? -1 : selectedIndex;

		if (selection - 1 >= 0)
		{
			ShowSquareImage(LeftImage, imagePaths[(0 + (selection - 1))]);
		}
		else if (selection - 1 == -1)
		{
			DisableImage(LeftImage);
		}
		else
		{
			LeftImage.transform.parent.gameObject.SetActive(false);
		}

		if (selection == -1)
		{
			DisableImage(CenterImage);
		}
		else
		{
			ShowSquareImage(CenterImage, imagePaths[(0 + selection)]);
		}

		if (selection + 1 <= imageFiles.Length - 1)
		{
			ShowSquareImage(RightImage, imagePaths[(0 + (selection + 1))]);
		}
		else
		{
			RightImage.transform.parent.gameObject.SetActive(false);
		}
	}

	public void SetPreviewsEnabled(bool enabled)
	{
		_previewsEnabled = enabled;
		LeftImage.transform.parent.gameObject.SetActive(enabled);
		CenterImage.transform.parent.gameObject.SetActive(enabled);
		RightImage.transform.parent.gameObject.SetActive(enabled);
	}

	public void DisableImage(RawImage imgObject)
	{
		// The parent follows the shared flag, so the slot frame can stay visible while the image
		// is hidden.
		imgObject.transform.parent.gameObject.SetActive(_previewsEnabled);

		imgObject.enabled = false;
	}

	public void ShowSquareImage(RawImage imgObject, string imagePath)
	{
		Texture2D texture = new Texture2D(
			1, 1,
			GraphicsFormat.R8G8B8A8_SRGB,
			TextureCreationFlags.None
		);

		if (File.Exists(imagePath) && texture.LoadImage(File.ReadAllBytes(imagePath)))
		{
			texture.Apply();

			imgObject.enabled = true;
			imgObject.transform.parent.gameObject.SetActive(_previewsEnabled);


			// The longer side gets scale 1: a 200x100 image gives ratio 2 and scale (1, 0.5), and
			// 100x200 gives (0.5, 1).
			float ratio = (float)texture.width / texture.height;

			float scale = ratio > 1 ? 1 : ratio;
			float scaleY = ratio > 1 ? 1 / ratio : 1;

			// The texture shown before is replaced, so it is released.
			if (imgObject.texture != null) Destroy(imgObject.texture);
			imgObject.texture = texture;
			imgObject.transform.localScale = new Vector3(scale, scaleY, 1);
		}
		else
		{
			// On a missing or unreadable file, the new texture is released and the slot is
			// disabled.
			Destroy(texture);
			DisableImage(imgObject);
		}
	}
}
