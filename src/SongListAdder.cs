/*
 * Builds the song-select list out of UI panel objects. InitializePanels runs once, guarded by
 * panelsInitialized: it creates InitialPanelCount copies of ItemPrefab under PanelContainer and
 * caches canvas and item measurements. Each RebuildPanelLayout variant walks the container's
 * active children and picks text, scroller and image components from each panel by fixed
 * positions. It hands the resulting parallel arrays to SongSelectScreen, then sizes ListRect from
 * the lowest panel. The variants differ only in those positions, the starting lowest-y value and
 * the padding added to it. The Check methods run initialization if needed and return a fixed
 * boolean.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SongListAdder : MonoBehaviour
{
	/// <summary>
	/// Index map: header and name both use texts[1], info texts[6], detail texts[7], background
	/// images[0], icon images[3], highlight images[6], so each active panel needs at least 8 TMP
	/// texts and 7 Images. Height example: active children at y 0, -250 and -500 drop lowestY from
	/// 1845 to -500, giving 500 + 716 = 1216.
	/// </summary>
	public void RebuildPanelLayoutTall()
	{
		// childCount includes inactive children, so panels may reserve more capacity than the
		// number of entries it ends up holding.
		int childCount = this.PanelContainer.transform.childCount;
		List<SongSelectPanel> panels = new List<SongSelectPanel>(childCount);
		List<TextMeshProUGUI> headerTexts = new List<TextMeshProUGUI>(panels.Count);
		List<TextMeshProUGUI> nameTexts = new List<TextMeshProUGUI>(panels.Count);
		List<TextMeshProUGUI> detailTexts = new List<TextMeshProUGUI>(panels.Count);
		List<TextMeshProUGUI> infoTexts = new List<TextMeshProUGUI>(panels.Count);
		List<ScrollingText> headerScrollers = new List<ScrollingText>(panels.Count);
		List<ScrollingText> nameScrollers = new List<ScrollingText>(panels.Count);
		List<Image> backgrounds = new List<Image>(panels.Count);
		List<Image> icons = new List<Image>(panels.Count);
		List<Image> highlights = new List<Image>(panels.Count);
		// Seed for the minimum search: a child only replaces it when its y is smaller. With no
		// active children the seed survives, giving a height of 1845 + 716 = 2561.
		float lowestY = 1845f;
		// Enumerating a Transform visits only direct children in sibling order, so nested objects
		// are never treated as panels.
		foreach (Transform child in this.PanelContainer.transform)
		{
			// activeSelf reads the child's own flag. Hidden panels add nothing to the arrays and
			// do not affect the computed height.
			if (child.gameObject.activeSelf)
			{
				// GetComponentsInChildren returns components depth-first starting at the child
				// itself and, by default, skips inactive descendants. Hiding an element inside a
				// panel therefore shifts every fixed index below and can run past the end of the
				// array.
				TextMeshProUGUI[] texts = child.gameObject.GetComponentsInChildren<TextMeshProUGUI>();
				Image[] images = child.gameObject.GetComponentsInChildren<Image>();
				// GetComponentInChildren yields null when the panel has no SongSelectPanel, and
				// that null is stored at this panel's slot.
				panels.Add(child.gameObject.GetComponentInChildren<SongSelectPanel>());
				headerTexts.Add(texts[1]);
				// GetComponent returns null when the text object carries no ScrollingText, so
				// scroller arrays can hold nulls.
				headerScrollers.Add(texts[1].GetComponent<ScrollingText>());
				nameTexts.Add(texts[1]);
				nameScrollers.Add(texts[1].GetComponent<ScrollingText>());
				infoTexts.Add(texts[6]);
				detailTexts.Add(texts[7]);
				backgrounds.Add(images[0]);
				icons.Add(images[3]);
				highlights.Add(images[6]);
				// The as-cast gives null for a plain Transform, so every active child must be a
				// RectTransform or the property read throws.
				if ((child as RectTransform).anchoredPosition.y < lowestY)
				{
					lowestY = (child as RectTransform).anchoredPosition.y;
				}
			}
		}
		// All arrays are filled in the same loop pass, so index i in each one refers to the same
		// panel. ToArray hands SongSelectScreen copies that later list changes do not touch.
		this.SongSelectScreen.ˀʷʺʿʻʶʶʴʶʽʶ = panels.ToArray();
		this.SongSelectScreen.ʵʶʿˁʵʽʻʶˁʷˁ(nameTexts.ToArray(), detailTexts.ToArray(), headerScrollers.ToArray(), nameScrollers.ToArray(), icons.ToArray(), infoTexts.ToArray(), highlights.ToArray());
		this.SongSelectScreen.ˁʻʸʹˁʽʿʻʴʿʽ(headerTexts.ToArray());
		this.SongSelectScreen.ʷʺʳʲʷʸʻʺʾˀʲ = backgrounds.ToArray();
		// Only the y of sizeDelta changes and the x is kept. Mathf.Abs turns the lowest y,
		// normally negative below the top, into a distance before the padding is added.
		this.ListRect.sizeDelta = new Vector2(this.ListRect.sizeDelta.x, Mathf.Abs(lowestY) + 716f);
	}

	/// <summary>
	/// Ensures panels exist before reporting; the result is true in every case.
	/// </summary>
	public bool CheckPanelsReady()
	{
		if (!this.panelsInitialized)
		{
			this.InitializePanels();
		}
		return true;
	}

	/// <summary>
	/// Same guard as the other Check methods, but the result is false in every case, including
	/// right after initialization.
	/// </summary>
	public bool CheckPanelsInitialized()
	{
		if (!this.panelsInitialized)
		{
			this.InitializePanels();
		}
		return false;
	}

	/// <summary>
	/// Index map: header texts[0], name texts[1], info texts[3], detail texts[4], background and
	/// icon both images[1], highlight images[8]. Each panel needs at least 5 texts and 9 Images.
	/// With one active child at y -300, lowestY becomes -300 and the height is 300 + 1273 = 1573.
	/// An empty container gives 807 + 1273 = 2080.
	/// </summary>
	public void RebuildPanelLayoutMedium()
	{
		int childCount = this.PanelContainer.transform.childCount;
		List<SongSelectPanel> panels = new List<SongSelectPanel>(childCount);
		List<TextMeshProUGUI> headerTexts = new List<TextMeshProUGUI>(panels.Count);
		List<TextMeshProUGUI> nameTexts = new List<TextMeshProUGUI>(panels.Count);
		List<TextMeshProUGUI> detailTexts = new List<TextMeshProUGUI>(panels.Count);
		List<TextMeshProUGUI> infoTexts = new List<TextMeshProUGUI>(panels.Count);
		List<ScrollingText> headerScrollers = new List<ScrollingText>(panels.Count);
		List<ScrollingText> nameScrollers = new List<ScrollingText>(panels.Count);
		List<Image> backgrounds = new List<Image>(panels.Count);
		List<Image> icons = new List<Image>(panels.Count);
		List<Image> highlights = new List<Image>(panels.Count);
		float lowestY = 807f;
		foreach (Transform child in this.PanelContainer.transform)
		{
			if (child.gameObject.activeSelf)
			{
				TextMeshProUGUI[] texts = child.gameObject.GetComponentsInChildren<TextMeshProUGUI>();
				Image[] images = child.gameObject.GetComponentsInChildren<Image>();
				panels.Add(child.gameObject.GetComponentInChildren<SongSelectPanel>());
				headerTexts.Add(texts[0]);
				headerScrollers.Add(texts[0].GetComponent<ScrollingText>());
				nameTexts.Add(texts[1]);
				nameScrollers.Add(texts[1].GetComponent<ScrollingText>());
				infoTexts.Add(texts[3]);
				detailTexts.Add(texts[4]);
				backgrounds.Add(images[1]);
				icons.Add(images[1]);
				highlights.Add(images[8]);
				if ((child as RectTransform).anchoredPosition.y < lowestY)
				{
					lowestY = (child as RectTransform).anchoredPosition.y;
				}
			}
		}
		this.SongSelectScreen.ˀʷʺʿʻʶʶʴʶʽʶ = panels.ToArray();
		this.SongSelectScreen.ʵʶʿˁʵʽʻʶˁʷˁ(nameTexts.ToArray(), detailTexts.ToArray(), headerScrollers.ToArray(), nameScrollers.ToArray(), icons.ToArray(), infoTexts.ToArray(), highlights.ToArray());
		this.SongSelectScreen.ˁʻʸʹˁʽʿʻʴʿʽ(headerTexts.ToArray());
		this.SongSelectScreen.ʷʺʳʲʷʸʻʺʾˀʲ = backgrounds.ToArray();
		this.ListRect.sizeDelta = new Vector2(this.ListRect.sizeDelta.x, Mathf.Abs(lowestY) + 1273f);
	}

	/// <summary>
	/// Index map: header and name texts[0], info texts[1], detail texts[7], background images[1],
	/// icon images[4], highlight images[0]. Each panel needs 8 texts and 5 Images. A single child
	/// at y 0 lowers the seed 2 to 0, giving 1278, while a child at y 5 leaves it at 2, giving
	/// 1280.
	/// </summary>
	public void RebuildPanelLayoutFlat()
	{
		int childCount = this.PanelContainer.transform.childCount;
		List<SongSelectPanel> panels = new List<SongSelectPanel>(childCount);
		List<TextMeshProUGUI> headerTexts = new List<TextMeshProUGUI>(panels.Count);
		List<TextMeshProUGUI> nameTexts = new List<TextMeshProUGUI>(panels.Count);
		List<TextMeshProUGUI> detailTexts = new List<TextMeshProUGUI>(panels.Count);
		List<TextMeshProUGUI> infoTexts = new List<TextMeshProUGUI>(panels.Count);
		List<ScrollingText> headerScrollers = new List<ScrollingText>(panels.Count);
		List<ScrollingText> nameScrollers = new List<ScrollingText>(panels.Count);
		List<Image> backgrounds = new List<Image>(panels.Count);
		List<Image> icons = new List<Image>(panels.Count);
		List<Image> highlights = new List<Image>(panels.Count);
		float lowestY = 2f;
		foreach (Transform child in this.PanelContainer.transform)
		{
			if (child.gameObject.activeSelf)
			{
				TextMeshProUGUI[] texts = child.gameObject.GetComponentsInChildren<TextMeshProUGUI>();
				Image[] images = child.gameObject.GetComponentsInChildren<Image>();
				panels.Add(child.gameObject.GetComponentInChildren<SongSelectPanel>());
				headerTexts.Add(texts[0]);
				headerScrollers.Add(texts[0].GetComponent<ScrollingText>());
				nameTexts.Add(texts[0]);
				nameScrollers.Add(texts[0].GetComponent<ScrollingText>());
				infoTexts.Add(texts[1]);
				detailTexts.Add(texts[7]);
				backgrounds.Add(images[1]);
				icons.Add(images[4]);
				highlights.Add(images[0]);
				if ((child as RectTransform).anchoredPosition.y < lowestY)
				{
					lowestY = (child as RectTransform).anchoredPosition.y;
				}
			}
		}
		this.SongSelectScreen.ˀʷʺʿʻʶʶʴʶʽʶ = panels.ToArray();
		this.SongSelectScreen.ʵʶʿˁʵʽʻʶˁʷˁ(nameTexts.ToArray(), detailTexts.ToArray(), headerScrollers.ToArray(), nameScrollers.ToArray(), icons.ToArray(), infoTexts.ToArray(), highlights.ToArray());
		this.SongSelectScreen.ˁʻʸʹˁʽʿʻʴʿʽ(headerTexts.ToArray());
		this.SongSelectScreen.ʷʺʳʲʷʸʻʺʾˀʲ = backgrounds.ToArray();
		this.ListRect.sizeDelta = new Vector2(this.ListRect.sizeDelta.x, Mathf.Abs(lowestY) + 1278f);
	}

	/// <summary>
	/// Index map: header, name and detail all texts[1], info texts[8], background images[0], icon
	/// images[7], highlight images[2]. Each panel needs 9 texts and 8 Images. Children at y -100
	/// and -600 give lowestY -600 and a height of 600 + 1876 = 2476.
	/// </summary>
	public void RebuildPanelLayoutLow()
	{
		int childCount = this.PanelContainer.transform.childCount;
		List<SongSelectPanel> panels = new List<SongSelectPanel>(childCount);
		List<TextMeshProUGUI> headerTexts = new List<TextMeshProUGUI>(panels.Count);
		List<TextMeshProUGUI> nameTexts = new List<TextMeshProUGUI>(panels.Count);
		List<TextMeshProUGUI> detailTexts = new List<TextMeshProUGUI>(panels.Count);
		List<TextMeshProUGUI> infoTexts = new List<TextMeshProUGUI>(panels.Count);
		List<ScrollingText> headerScrollers = new List<ScrollingText>(panels.Count);
		List<ScrollingText> nameScrollers = new List<ScrollingText>(panels.Count);
		List<Image> backgrounds = new List<Image>(panels.Count);
		List<Image> icons = new List<Image>(panels.Count);
		List<Image> highlights = new List<Image>(panels.Count);
		float lowestY = 389f;
		foreach (Transform child in this.PanelContainer.transform)
		{
			if (child.gameObject.activeSelf)
			{
				TextMeshProUGUI[] texts = child.gameObject.GetComponentsInChildren<TextMeshProUGUI>();
				Image[] images = child.gameObject.GetComponentsInChildren<Image>();
				panels.Add(child.gameObject.GetComponentInChildren<SongSelectPanel>());
				headerTexts.Add(texts[1]);
				headerScrollers.Add(texts[1].GetComponent<ScrollingText>());
				nameTexts.Add(texts[1]);
				nameScrollers.Add(texts[1].GetComponent<ScrollingText>());
				infoTexts.Add(texts[8]);
				detailTexts.Add(texts[1]);
				backgrounds.Add(images[0]);
				icons.Add(images[7]);
				highlights.Add(images[2]);
				if ((child as RectTransform).anchoredPosition.y < lowestY)
				{
					lowestY = (child as RectTransform).anchoredPosition.y;
				}
			}
		}
		this.SongSelectScreen.ˀʷʺʿʻʶʶʴʶʽʶ = panels.ToArray();
		this.SongSelectScreen.ʵʶʿˁʵʽʻʶˁʷˁ(nameTexts.ToArray(), detailTexts.ToArray(), headerScrollers.ToArray(), nameScrollers.ToArray(), icons.ToArray(), infoTexts.ToArray(), highlights.ToArray());
		this.SongSelectScreen.ˁʻʸʹˁʽʿʻʴʿʽ(headerTexts.ToArray());
		this.SongSelectScreen.ʷʺʳʲʷʸʻʺʾˀʲ = backgrounds.ToArray();
		this.ListRect.sizeDelta = new Vector2(this.ListRect.sizeDelta.x, Mathf.Abs(lowestY) + 1876f);
	}

	/// <summary>
	/// Triggers one-time initialization if needed, then returns true.
	/// </summary>
	public bool CheckAllPanelsLoaded()
	{
		if (!this.panelsInitialized)
		{
			this.InitializePanels();
		}
		return true;
	}

	/// <summary>
	/// Triggers one-time initialization if needed, then returns true.
	/// </summary>
	public bool CheckPanelsPrepared()
	{
		if (!this.panelsInitialized)
		{
			this.InitializePanels();
		}
		return true;
	}

	/// <summary>
	/// Index map: header texts[0], name texts[1], info texts[2], detail texts[3], background
	/// images[0], icon images[2], highlight images[3]. Each panel needs 4 texts and 4 Images. The
	/// seed is already -789, so a child at -400 leaves it unchanged and the height is 789 + 11 =
	/// 800. A child at -1000 gives 1011.
	/// </summary>
	public void RebuildPanelLayoutNegative()
	{
		int childCount = this.PanelContainer.transform.childCount;
		List<SongSelectPanel> panels = new List<SongSelectPanel>(childCount);
		List<TextMeshProUGUI> headerTexts = new List<TextMeshProUGUI>(panels.Count);
		List<TextMeshProUGUI> nameTexts = new List<TextMeshProUGUI>(panels.Count);
		List<TextMeshProUGUI> detailTexts = new List<TextMeshProUGUI>(panels.Count);
		List<TextMeshProUGUI> infoTexts = new List<TextMeshProUGUI>(panels.Count);
		List<ScrollingText> headerScrollers = new List<ScrollingText>(panels.Count);
		List<ScrollingText> nameScrollers = new List<ScrollingText>(panels.Count);
		List<Image> backgrounds = new List<Image>(panels.Count);
		List<Image> icons = new List<Image>(panels.Count);
		List<Image> highlights = new List<Image>(panels.Count);
		float lowestY = -789f;
		foreach (Transform child in this.PanelContainer.transform)
		{
			if (child.gameObject.activeSelf)
			{
				TextMeshProUGUI[] texts = child.gameObject.GetComponentsInChildren<TextMeshProUGUI>();
				Image[] images = child.gameObject.GetComponentsInChildren<Image>();
				panels.Add(child.gameObject.GetComponentInChildren<SongSelectPanel>());
				headerTexts.Add(texts[0]);
				headerScrollers.Add(texts[0].GetComponent<ScrollingText>());
				nameTexts.Add(texts[1]);
				nameScrollers.Add(texts[1].GetComponent<ScrollingText>());
				infoTexts.Add(texts[2]);
				detailTexts.Add(texts[3]);
				backgrounds.Add(images[0]);
				icons.Add(images[2]);
				highlights.Add(images[3]);
				if ((child as RectTransform).anchoredPosition.y < lowestY)
				{
					lowestY = (child as RectTransform).anchoredPosition.y;
				}
			}
		}
		this.SongSelectScreen.ˀʷʺʿʻʶʶʴʶʽʶ = panels.ToArray();
		this.SongSelectScreen.ʵʶʿˁʵʽʻʶˁʷˁ(nameTexts.ToArray(), detailTexts.ToArray(), headerScrollers.ToArray(), nameScrollers.ToArray(), icons.ToArray(), infoTexts.ToArray(), highlights.ToArray());
		this.SongSelectScreen.ˁʻʸʹˁʽʿʻʴʿʽ(headerTexts.ToArray());
		this.SongSelectScreen.ʷʺʳʲʷʸʻʺʾˀʲ = backgrounds.ToArray();
		this.ListRect.sizeDelta = new Vector2(this.ListRect.sizeDelta.x, Mathf.Abs(lowestY) + 11f);
	}

	/// <summary>
	/// Index map: header text texts[1] with its scroller taken from texts[0], name text texts[0]
	/// with its scroller from texts[1], info texts[7], detail texts[6], background and highlight
	/// images[1], icon images[7]. Each panel needs 8 texts and 8 Images. A lowest child at -900
	/// gives 900 + 1056 = 1956; no active children give 1951 + 1056 = 3007.
	/// </summary>
	public void RebuildPanelLayoutHigh()
	{
		int childCount = this.PanelContainer.transform.childCount;
		List<SongSelectPanel> panels = new List<SongSelectPanel>(childCount);
		List<TextMeshProUGUI> headerTexts = new List<TextMeshProUGUI>(panels.Count);
		List<TextMeshProUGUI> nameTexts = new List<TextMeshProUGUI>(panels.Count);
		List<TextMeshProUGUI> detailTexts = new List<TextMeshProUGUI>(panels.Count);
		List<TextMeshProUGUI> infoTexts = new List<TextMeshProUGUI>(panels.Count);
		List<ScrollingText> headerScrollers = new List<ScrollingText>(panels.Count);
		List<ScrollingText> nameScrollers = new List<ScrollingText>(panels.Count);
		List<Image> backgrounds = new List<Image>(panels.Count);
		List<Image> icons = new List<Image>(panels.Count);
		List<Image> highlights = new List<Image>(panels.Count);
		float lowestY = 1951f;
		foreach (Transform child in this.PanelContainer.transform)
		{
			if (child.gameObject.activeSelf)
			{
				TextMeshProUGUI[] texts = child.gameObject.GetComponentsInChildren<TextMeshProUGUI>();
				Image[] images = child.gameObject.GetComponentsInChildren<Image>();
				panels.Add(child.gameObject.GetComponentInChildren<SongSelectPanel>());
				headerTexts.Add(texts[1]);
				headerScrollers.Add(texts[0].GetComponent<ScrollingText>());
				nameTexts.Add(texts[0]);
				nameScrollers.Add(texts[1].GetComponent<ScrollingText>());
				infoTexts.Add(texts[7]);
				detailTexts.Add(texts[6]);
				backgrounds.Add(images[1]);
				icons.Add(images[7]);
				highlights.Add(images[1]);
				if ((child as RectTransform).anchoredPosition.y < lowestY)
				{
					lowestY = (child as RectTransform).anchoredPosition.y;
				}
			}
		}
		this.SongSelectScreen.ˀʷʺʿʻʶʶʴʶʽʶ = panels.ToArray();
		this.SongSelectScreen.ʵʶʿˁʵʽʻʶˁʷˁ(nameTexts.ToArray(), detailTexts.ToArray(), headerScrollers.ToArray(), nameScrollers.ToArray(), icons.ToArray(), infoTexts.ToArray(), highlights.ToArray());
		this.SongSelectScreen.ˁʻʸʹˁʽʿʻʴʿʽ(headerTexts.ToArray());
		this.SongSelectScreen.ʷʺʳʲʷʸʻʺʾˀʲ = backgrounds.ToArray();
		this.ListRect.sizeDelta = new Vector2(this.ListRect.sizeDelta.x, Mathf.Abs(lowestY) + 1056f);
	}

	/// <summary>
	/// Index map: header and info both texts[0], name texts[1], detail texts[2], background
	/// images[0], icon and highlight both images[5]. Each panel needs 3 texts and 6 Images. A
	/// lowest child at -50 gives 50 + 1007 = 1057.
	/// </summary>
	public void RebuildPanelLayoutMid()
	{
		int childCount = this.PanelContainer.transform.childCount;
		List<SongSelectPanel> panels = new List<SongSelectPanel>(childCount);
		List<TextMeshProUGUI> headerTexts = new List<TextMeshProUGUI>(panels.Count);
		List<TextMeshProUGUI> nameTexts = new List<TextMeshProUGUI>(panels.Count);
		List<TextMeshProUGUI> detailTexts = new List<TextMeshProUGUI>(panels.Count);
		List<TextMeshProUGUI> infoTexts = new List<TextMeshProUGUI>(panels.Count);
		List<ScrollingText> headerScrollers = new List<ScrollingText>(panels.Count);
		List<ScrollingText> nameScrollers = new List<ScrollingText>(panels.Count);
		List<Image> backgrounds = new List<Image>(panels.Count);
		List<Image> icons = new List<Image>(panels.Count);
		List<Image> highlights = new List<Image>(panels.Count);
		float lowestY = 1287f;
		foreach (Transform child in this.PanelContainer.transform)
		{
			if (child.gameObject.activeSelf)
			{
				TextMeshProUGUI[] texts = child.gameObject.GetComponentsInChildren<TextMeshProUGUI>();
				Image[] images = child.gameObject.GetComponentsInChildren<Image>();
				panels.Add(child.gameObject.GetComponentInChildren<SongSelectPanel>());
				headerTexts.Add(texts[0]);
				headerScrollers.Add(texts[0].GetComponent<ScrollingText>());
				nameTexts.Add(texts[1]);
				nameScrollers.Add(texts[1].GetComponent<ScrollingText>());
				infoTexts.Add(texts[0]);
				detailTexts.Add(texts[2]);
				backgrounds.Add(images[0]);
				icons.Add(images[5]);
				highlights.Add(images[5]);
				if ((child as RectTransform).anchoredPosition.y < lowestY)
				{
					lowestY = (child as RectTransform).anchoredPosition.y;
				}
			}
		}
		this.SongSelectScreen.ˀʷʺʿʻʶʶʴʶʽʶ = panels.ToArray();
		this.SongSelectScreen.ʵʶʿˁʵʽʻʶˁʷˁ(nameTexts.ToArray(), detailTexts.ToArray(), headerScrollers.ToArray(), nameScrollers.ToArray(), icons.ToArray(), infoTexts.ToArray(), highlights.ToArray());
		this.SongSelectScreen.ˁʻʸʹˁʽʿʻʴʿʽ(headerTexts.ToArray());
		this.SongSelectScreen.ʷʺʳʲʷʸʻʺʾˀʲ = backgrounds.ToArray();
		this.ListRect.sizeDelta = new Vector2(this.ListRect.sizeDelta.x, Mathf.Abs(lowestY) + 1007f);
	}

	/// <summary>
	/// Index map: header, header scroller, name and highlight-free text roles use texts[0], except
	/// the name scroller from texts[1]. Info is texts[1], detail texts[3], background images[1],
	/// icon images[4], highlight images[0]. Each panel needs 4 texts and 5 Images. A lone child at
	/// y 100 leaves the seed 38 in place, so Abs gives 38 + 1010 = 1048.
	/// </summary>
	public void RebuildPanelLayoutLowest()
	{
		int childCount = this.PanelContainer.transform.childCount;
		List<SongSelectPanel> panels = new List<SongSelectPanel>(childCount);
		List<TextMeshProUGUI> headerTexts = new List<TextMeshProUGUI>(panels.Count);
		List<TextMeshProUGUI> nameTexts = new List<TextMeshProUGUI>(panels.Count);
		List<TextMeshProUGUI> detailTexts = new List<TextMeshProUGUI>(panels.Count);
		List<TextMeshProUGUI> infoTexts = new List<TextMeshProUGUI>(panels.Count);
		List<ScrollingText> headerScrollers = new List<ScrollingText>(panels.Count);
		List<ScrollingText> nameScrollers = new List<ScrollingText>(panels.Count);
		List<Image> backgrounds = new List<Image>(panels.Count);
		List<Image> icons = new List<Image>(panels.Count);
		List<Image> highlights = new List<Image>(panels.Count);
		float lowestY = 38f;
		foreach (Transform child in this.PanelContainer.transform)
		{
			if (child.gameObject.activeSelf)
			{
				TextMeshProUGUI[] texts = child.gameObject.GetComponentsInChildren<TextMeshProUGUI>();
				Image[] images = child.gameObject.GetComponentsInChildren<Image>();
				panels.Add(child.gameObject.GetComponentInChildren<SongSelectPanel>());
				headerTexts.Add(texts[0]);
				headerScrollers.Add(texts[0].GetComponent<ScrollingText>());
				nameTexts.Add(texts[0]);
				nameScrollers.Add(texts[1].GetComponent<ScrollingText>());
				infoTexts.Add(texts[1]);
				detailTexts.Add(texts[3]);
				backgrounds.Add(images[1]);
				icons.Add(images[4]);
				highlights.Add(images[0]);
				if ((child as RectTransform).anchoredPosition.y < lowestY)
				{
					lowestY = (child as RectTransform).anchoredPosition.y;
				}
			}
		}
		this.SongSelectScreen.ˀʷʺʿʻʶʶʴʶʽʶ = panels.ToArray();
		this.SongSelectScreen.ʵʶʿˁʵʽʻʶˁʷˁ(nameTexts.ToArray(), detailTexts.ToArray(), headerScrollers.ToArray(), nameScrollers.ToArray(), icons.ToArray(), infoTexts.ToArray(), highlights.ToArray());
		this.SongSelectScreen.ˁʻʸʹˁʽʿʻʴʿʽ(headerTexts.ToArray());
		this.SongSelectScreen.ʷʺʳʲʷʸʻʺʾˀʲ = backgrounds.ToArray();
		this.ListRect.sizeDelta = new Vector2(this.ListRect.sizeDelta.x, Mathf.Abs(lowestY) + 1010f);
	}

	/// <summary>
	/// One-time setup that the Rebuild methods depend on for their children. The panelsInitialized
	/// flag makes repeated calls from the Check methods do nothing.
	/// </summary>
	public void InitializePanels()
	{
		if (!this.panelsInitialized)
		{
			// Requires a CanvasScaler on mainCanvas; a missing component makes this line throw
			// before any panel is created.
			this.referenceResolution = this.mainCanvas.GetComponent<CanvasScaler>().referenceResolution;
			this.canvasRect = this.mainCanvas.GetComponent<RectTransform>();
			// Reads the prefab's LayoutElement minHeight, so ItemPrefab must carry a
			// LayoutElement.
			this.itemHeight = this.ItemPrefab.GetComponent<LayoutElement>().minHeight;
			// Runs zero times when InitialPanelCount is zero or negative, leaving the container
			// with whatever children it already had.
			for (int i = 0; i < this.InitialPanelCount; i++)
			{
				// Each copy is parented under PanelContainer, appending a sibling that the Rebuild
				// loops will later enumerate in this order.
				Object.Instantiate<GameObject>(this.ItemPrefab, this.PanelContainer.transform);
			}
			// The flag is set only after every instantiation finishes, so an exception mid-loop
			// leaves it false and a later call creates another full set.
			this.panelsInitialized = true;
		}
	}

	/// <summary>
	/// Triggers one-time initialization if needed, then returns false in every case.
	/// </summary>
	public bool CheckPanelsCached()
	{
		if (!this.panelsInitialized)
		{
			this.InitializePanels();
		}
		return false;
	}

	/// <summary>
	/// Index map: header text texts[1] with the header scroller, name text and name scroller from
	/// texts[0]. Info and detail both use texts[8], background images[1], icon images[0], highlight
	/// images[7]. Each panel needs 9 texts and 8 Images. A lowest child at -1200 gives 1200 + 889 =
	/// 2089.
	/// </summary>
	public void RebuildPanelLayoutUpper()
	{
		int childCount = this.PanelContainer.transform.childCount;
		List<SongSelectPanel> panels = new List<SongSelectPanel>(childCount);
		List<TextMeshProUGUI> headerTexts = new List<TextMeshProUGUI>(panels.Count);
		List<TextMeshProUGUI> nameTexts = new List<TextMeshProUGUI>(panels.Count);
		List<TextMeshProUGUI> detailTexts = new List<TextMeshProUGUI>(panels.Count);
		List<TextMeshProUGUI> infoTexts = new List<TextMeshProUGUI>(panels.Count);
		List<ScrollingText> headerScrollers = new List<ScrollingText>(panels.Count);
		List<ScrollingText> nameScrollers = new List<ScrollingText>(panels.Count);
		List<Image> backgrounds = new List<Image>(panels.Count);
		List<Image> icons = new List<Image>(panels.Count);
		List<Image> highlights = new List<Image>(panels.Count);
		float lowestY = 965f;
		foreach (Transform child in this.PanelContainer.transform)
		{
			if (child.gameObject.activeSelf)
			{
				TextMeshProUGUI[] texts = child.gameObject.GetComponentsInChildren<TextMeshProUGUI>();
				Image[] images = child.gameObject.GetComponentsInChildren<Image>();
				panels.Add(child.gameObject.GetComponentInChildren<SongSelectPanel>());
				headerTexts.Add(texts[1]);
				headerScrollers.Add(texts[0].GetComponent<ScrollingText>());
				nameTexts.Add(texts[0]);
				nameScrollers.Add(texts[0].GetComponent<ScrollingText>());
				infoTexts.Add(texts[8]);
				detailTexts.Add(texts[8]);
				backgrounds.Add(images[1]);
				icons.Add(images[0]);
				highlights.Add(images[7]);
				if ((child as RectTransform).anchoredPosition.y < lowestY)
				{
					lowestY = (child as RectTransform).anchoredPosition.y;
				}
			}
		}
		this.SongSelectScreen.ˀʷʺʿʻʶʶʴʶʽʶ = panels.ToArray();
		this.SongSelectScreen.ʵʶʿˁʵʽʻʶˁʷˁ(nameTexts.ToArray(), detailTexts.ToArray(), headerScrollers.ToArray(), nameScrollers.ToArray(), icons.ToArray(), infoTexts.ToArray(), highlights.ToArray());
		this.SongSelectScreen.ˁʻʸʹˁʽʿʻʴʿʽ(headerTexts.ToArray());
		this.SongSelectScreen.ʷʺʳʲʷʸʻʺʾˀʲ = backgrounds.ToArray();
		this.ListRect.sizeDelta = new Vector2(this.ListRect.sizeDelta.x, Mathf.Abs(lowestY) + 889f);
	}

	/// <summary>
	/// Index map: header and name texts[0] with both scrollers from texts[1], info texts[6], detail
	/// texts[1], and background, icon and highlight all images[0]. Each panel needs 7 texts and 1
	/// Image. A lowest child at -20 gives 20 + 1547 = 1567.
	/// </summary>
	public void RebuildPanelLayoutMidLow()
	{
		int childCount = this.PanelContainer.transform.childCount;
		List<SongSelectPanel> panels = new List<SongSelectPanel>(childCount);
		List<TextMeshProUGUI> headerTexts = new List<TextMeshProUGUI>(panels.Count);
		List<TextMeshProUGUI> nameTexts = new List<TextMeshProUGUI>(panels.Count);
		List<TextMeshProUGUI> detailTexts = new List<TextMeshProUGUI>(panels.Count);
		List<TextMeshProUGUI> infoTexts = new List<TextMeshProUGUI>(panels.Count);
		List<ScrollingText> headerScrollers = new List<ScrollingText>(panels.Count);
		List<ScrollingText> nameScrollers = new List<ScrollingText>(panels.Count);
		List<Image> backgrounds = new List<Image>(panels.Count);
		List<Image> icons = new List<Image>(panels.Count);
		List<Image> highlights = new List<Image>(panels.Count);
		float lowestY = 379f;
		foreach (Transform child in this.PanelContainer.transform)
		{
			if (child.gameObject.activeSelf)
			{
				TextMeshProUGUI[] texts = child.gameObject.GetComponentsInChildren<TextMeshProUGUI>();
				Image[] images = child.gameObject.GetComponentsInChildren<Image>();
				panels.Add(child.gameObject.GetComponentInChildren<SongSelectPanel>());
				headerTexts.Add(texts[0]);
				headerScrollers.Add(texts[1].GetComponent<ScrollingText>());
				nameTexts.Add(texts[0]);
				nameScrollers.Add(texts[1].GetComponent<ScrollingText>());
				infoTexts.Add(texts[6]);
				detailTexts.Add(texts[1]);
				backgrounds.Add(images[0]);
				icons.Add(images[0]);
				highlights.Add(images[0]);
				if ((child as RectTransform).anchoredPosition.y < lowestY)
				{
					lowestY = (child as RectTransform).anchoredPosition.y;
				}
			}
		}
		this.SongSelectScreen.ˀʷʺʿʻʶʶʴʶʽʶ = panels.ToArray();
		this.SongSelectScreen.ʵʶʿˁʵʽʻʶˁʷˁ(nameTexts.ToArray(), detailTexts.ToArray(), headerScrollers.ToArray(), nameScrollers.ToArray(), icons.ToArray(), infoTexts.ToArray(), highlights.ToArray());
		this.SongSelectScreen.ˁʻʸʹˁʽʿʻʴʿʽ(headerTexts.ToArray());
		this.SongSelectScreen.ʷʺʳʲʷʸʻʺʾˀʲ = backgrounds.ToArray();
		this.ListRect.sizeDelta = new Vector2(this.ListRect.sizeDelta.x, Mathf.Abs(lowestY) + 1547f);
	}

	/// <summary>
	/// Triggers one-time initialization if needed, then returns true.
	/// </summary>
	public bool CheckPanelsOnDemand()
	{
		if (!this.panelsInitialized)
		{
			this.InitializePanels();
		}
		return true;
	}

	/// <summary>
	/// Template cloned by InitializePanels; also the source of itemHeight via its LayoutElement.
	/// </summary>
	public GameObject ItemPrefab;

	/// <summary>
	/// Parent whose direct children are the panels; both initialization and every Rebuild method
	/// read from its transform.
	/// </summary>
	public GameObject PanelContainer;

	/// <summary>
	/// Receives the panel arrays from each Rebuild method.
	/// </summary>
	public SongSelect SongSelectScreen;

	private RectTransform canvasRect;

	/// <summary>
	/// Cached from the prefab's LayoutElement minHeight during initialization.
	/// </summary>
	private float itemHeight;

	/// <summary>
	/// Cached from the canvas's CanvasScaler during initialization.
	/// </summary>
	private Vector2 referenceResolution;

	/// <summary>
	/// Guards InitializePanels so panels are instantiated at most once per instance.
	/// </summary>
	private bool panelsInitialized;

	public List<GameObject> SongItems;

	public RectTransform HeaderRect;

	/// <summary>
	/// Its sizeDelta.y is overwritten at the end of every Rebuild method from the lowest active
	/// panel plus that method's padding.
	/// </summary>
	public RectTransform ListRect;

	/// <summary>
	/// Must carry both a CanvasScaler and a RectTransform, which InitializePanels reads.
	/// </summary>
	[SerializeField]
	private Canvas mainCanvas;

	/// <summary>
	/// Number of ItemPrefab copies created on initialization, 15 unless changed in the inspector.
	/// </summary>
	public int InitialPanelCount = 15;
}
