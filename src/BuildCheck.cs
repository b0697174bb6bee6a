/*
 * Fetches a JSON version record from VersionUrl, compares it with this build's major, minor and
 * revision numbers, and shows an update message. BuildCheck runs the request once from Start and
 * fills LatestVersion, UpdateAvailable and DownloadLink. BuildHyperlink, on the same GameObject,
 * polls those fields every frame to fill and enable its Text.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Networking;
using Debug = UnityEngine.Debug;

[System.Serializable]
public class BuildVersion {
	public string version;
	public string download;
	public bool required;
	public string[] changeLog;

	public int ParseFirstSegment()
	{
		return int.Parse (version.Substring (0, version.IndexOf ('.')));
	}

	/// <summary>
	/// Reads the two characters after the last dot, so "1.2203" gives 22 and throws if fewer than
	/// two remain.
	/// </summary>
	public int ParseMinorNumber()
	{
		int i = version.LastIndexOf ('.') + 1;
		return int.Parse (version.Substring (i, 2));
	}

	/// <summary>
	/// Reads whatever follows those two minor digits, so "1.2203" gives 3 and "1.22" gives 0.
	/// </summary>
	public int ParsePatchNumber()
	{
		int i = version.LastIndexOf ('.') + 1;
		if (i + 2 < version.Length) {
			return int.Parse (version.Substring (i + 2));
		}
		return 0;
	}

	/// <summary>
	/// Zero parts become empty strings, so "1.2203" gives "v1.22.3" and "1.2200" gives "v1.22.".
	/// </summary>
	public string ToVersionString()
	{
		string major = SInt0 (ParseFirstSegment());
		string minor = SInt0 (ParseMinorNumber());
		string patch = SInt0 (ParsePatchNumber());
		return ("v"+major+"."+minor+"."+patch);
	}

	string SInt0(int v)
	{
		if (v == 0)
			return ("");
		else
			return string.Format ("{0}", v);
	}
}

public class BuildCheck : MonoBehaviour {
	public string VersionUrl;
	[HideInInspector]
	public string DownloadLink;
	public int CurrentMajor;
	public int CurrentRevision;
	public bool SkipCheck;
	[System.NonSerialized]
	public BuildVersion LatestVersion;
	[HideInInspector]
	public bool UpdateAvailable;

	public int CurrentMinor = 22;

	void Start () {
		if(SkipCheck){
			enabled = false;
			return;
		}
		StartCoroutine(DownloadCheckRoutine());
	}

	IEnumerator DownloadCheckRoutine() {
		UnityWebRequest uwr = UnityWebRequest.Get(VersionUrl);
		yield return uwr.SendWebRequest ();

		if (!uwr.isNetworkError) {
			try{
				LatestVersion = JsonUtility.FromJson<BuildVersion>(uwr.downloadHandler.text);
			}catch(System.ArgumentException ex) {
				print(ex.Message);
			}
			if (LatestVersion != null){
				yield return null;
				// With current 1.22 revision 2 and latest "1.2203", the patch 3 > 2 check flags an
				// update.
				if(CurrentMajor <= LatestVersion.ParseFirstSegment()) {
					if(CurrentMinor <= LatestVersion.ParseMinorNumber()) {
						if(CurrentRevision < LatestVersion.ParsePatchNumber()) UpdateAvailable = true;
						if(CurrentMinor < LatestVersion.ParseMinorNumber()) UpdateAvailable = true;
					}
					if(CurrentMajor < LatestVersion.ParseFirstSegment()) {
						UpdateAvailable = true;
					}
				}
				if(UpdateAvailable)
					DownloadLink = LatestVersion.download;
			}
		}
	}
}

public class BuildHyperlink : MonoBehaviour {
	BuildCheck updateCheck;
	Text linkText;
	bool statusChecked = false;

	void Start () {
		updateCheck = GetComponent<BuildCheck> ();
		linkText = GetComponent<Text> ();
	}
	
	void Update () {
		// statusChecked makes the message get built only once, after the download finishes.
		if (!statusChecked && updateCheck.LatestVersion != null) setGithubRouting();
		if (!linkText.enabled && updateCheck.UpdateAvailable) linkText.enabled = true;
		if (linkText.enabled && Input.GetKeyDown (KeyCode.F12)) {
			Application.OpenURL (updateCheck.LatestVersion.download);
		}

	}

	/// <summary>
	/// Fills the translated template's %version% placeholder and turns "%n" into newlines.
	/// </summary>
	void setGithubRouting() {
		string finalmessage;
		string versionText;
		finalmessage = LanguageManager.Instance.Translate ("buildUpdateText");
		versionText = updateCheck.LatestVersion.ToVersionString();
		finalmessage = finalmessage.Replace("%version%", versionText);
		finalmessage = finalmessage.Replace("%n", "\n");
		linkText.text = finalmessage;
		statusChecked = true;
	}
}
