using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// The news panel of the main menu: the items of the news feed at NewsUrl (JSON
/// {"items": [{"title", "text", "link"}]}), one page each, and the link of each page.
/// </summary>
public class News : MonoBehaviour
{
	[Serializable]
	public class NewsItem
	{
		public string title;
		public string text;
		public string link;
	}

	[Serializable]
	public class NewsFeed
	{
		public NewsItem[] items;
	}

	public string NewsUrl;

	[SerializeField]
	private GameObject frame;

	[SerializeField]
	private TextMeshProUGUI titleText;

	[SerializeField]
	private TextMeshProUGUI bodyText;

	[SerializeField]
	private TextMeshProUGUI pageText;

	[HideInInspector]
	public int currentPage;

	[HideInInspector]
	public int totalItems;

	[HideInInspector]
	public bool isScanning;

	private NewsItem[] items = new NewsItem[0];

	/// <summary>
	/// Downloads the feed again; a failed download keeps the items there were, and without a
	/// NewsUrl there are no news to download.
	/// </summary>
	public IEnumerator AdjustForNewsState()
	{
		isScanning = true;
		if (!string.IsNullOrEmpty(NewsUrl))
		{
			yield return WebDownloader.DownloadString(NewsUrl, ReadFeed);
		}
		isScanning = false;
	}

	private void ReadFeed(string json)
	{
		try
		{
			items = JsonUtility.FromJson<NewsFeed>(json)?.items ?? new NewsItem[0];
		}
		catch (ArgumentException e)
		{
			Debug.LogError(e.Message);
			return;
		}
		totalItems = items.Length;
		currentPage = Mathf.Clamp(currentPage, 0, Mathf.Max(totalItems - 1, 0));
		if (frame.activeSelf)
		{
			ChangePage(currentPage);
		}
	}

	public void ShowFrame(bool show, int page)
	{
		frame.SetActive(show);
		if (show)
		{
			ChangePage(page);
		}
	}

	public void ChangePage(int page)
	{
		currentPage = page;
		bool hasItem = page < totalItems;
		titleText.text = hasItem ? items[page].title : "";
		bodyText.text = hasItem ? items[page].text : "No news";
		pageText.text = hasItem ? (page + 1) + "/" + totalItems : "";
	}

	public void OpenLink(int page)
	{
		if (page < totalItems && !string.IsNullOrEmpty(items[page].link))
		{
			Application.OpenURL(items[page].link);
		}
	}

	/// <summary>
	/// The player opened the news: an analytics event.
	/// </summary>
	public static void OpenRemoteNews()
	{
		AnalyticsConsentManager.SetCustomData("newsOpened", new Dictionary<string, object>());
	}
}
