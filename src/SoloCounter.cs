/*
 * Tracks a player's progress through a chart's solo sections: it shows the hit percentage on a HUD
 * text, then shows a rating message and awards bonus points when a section ends. StartSoloSection
 * (local) or ResetAndStart (synced) arms the counter and starts AnimationRoutine. Each call to
 * ApplyPercentStep counts one more hit and makes the text pop in scale. RegisterHit closes the
 * section and picks the message and points, which AnimationRoutine shows once the section has
 * finished and the song time has reached its end. When networked, local updates go out through
 * Feedback, and SyncFromServer replays them on remote players.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SoloCounter : MonoBehaviour
{
	public GameManager Manager;

	[SerializeField]
	private UnityEngine.UI.Text textObject;

	private RectTransform TextRect;

	[SerializeField]
	private UnityEngine.UI.Image Solo_HUD;

	public BasePlayer Player;

	/// <summary>
	/// Read at soloIndex, which RegisterHit advances and Reset sets back to 0.
	/// </summary>
	public List<PhraseMarker> SoloSections;

	[HideInInspector]
	public int DisplayValue;

	private int soloNotesNeeded;

	/// <summary>
	/// StartSoloSection sets this to -1 because it calls ApplyPercentStep itself, which raises it
	/// to 0 and shows 0%.
	/// </summary>
	private int soloHitNotes;

	/// <summary>
	/// Last percentage shown; -1 forces the first display.
	/// </summary>
	private int prevMultNum;

	private int soloIndex;

	/// <summary>
	/// End time of the current section, compared against Manager.CurrentTime.
	/// </summary>
	private float overlayTracker;

	private bool startAnimating;

	private bool isNetworked;

	private Vector2 scaleFactor;

	private Coroutine soloRoutine;

	private string localizedText;

	private int addedSoloPoints;

	/// <summary>
	/// Static, so it is shared by every counter and loaded only once.
	/// </summary>
	private static string[] soloMessages;

	[HideInInspector]
	public NetworkGameplayController Feedback;

	/// <summary>
	/// True while no section is active; ApplyPercentStep then does nothing.
	/// </summary>
	private bool soloFinished = true;

	private Vector2 baseScale = new Vector2(0.7f, 0.7f);

	private WaitForSeconds waitSomeFrames = new WaitForSeconds(0.032f);

	private WaitForSeconds waitTenthOfSecond = new WaitForSeconds(0.1f);

	private WaitForSeconds waitOneAndAHalfSeconds = new WaitForSeconds(1.5f);

	public void Reset()
	{
		if (this.soloRoutine != null)
		{
			this.StopCoroutine(this.soloRoutine);
		}
		this.Solo_HUD.enabled = false;
		this.textObject.text = "";
		this.soloIndex = 0;
	}

	private void Awake()
	{
		this.Solo_HUD.enabled = false;
		this.textObject.text = "";
		this.TextRect = this.textObject.rectTransform;
		UnityEngine.Random.InitState(Time.frameCount + (int)(Time.time * 1000f));
		LoadSoloMessages();
	}

	public void LoadSoloSections(Chart chart)
	{
		if (!this.Player.profile.isRemotePlayer)
		{
			// ProDrums looks up the plain Drums solo sections.
			this.SoloSections = EnumConverter.GetSoloSections(chart, GlobalVariables.Instance.CurrentSong, (this.Player.profile.instrument == Chart.InstrumentType.ProDrums) ? Chart.InstrumentType.Drums : this.Player.profile.instrument, this.Player.profile.difficulty);
		}
	}

	private IEnumerator AnimationRoutine()
	{
		// Keeps looping until RegisterHit has set soloFinished and the song time has also passed
		// the section end.
		while (!this.soloFinished || !(this.Manager.CurrentTime >= this.overlayTracker))
		{
			if (this.startAnimating)
			{
				// From 0.85 the scale takes four 0.04 steps (0.81, 0.77, 0.73, 0.69) before it
				// clamps to 0.7.
				this.scaleFactor.x -= 0.04f;
				this.scaleFactor.y -= 0.04f;
				if (this.scaleFactor.x < 0.7)
				{
					this.scaleFactor.x = (this.scaleFactor.y = 0.7f);
					this.startAnimating = false;
				}
				this.TextRect.localScale = this.scaleFactor;
			}
			yield return this.waitSomeFrames;
		}
		yield return null;
		this.textObject.text = this.localizedText;
		yield return this.waitOneAndAHalfSeconds;
		// Slot 8 holds the points text, with %points% replaced by the bonus.
		this.textObject.text = soloMessages[8].Replace("%points%", string.Format("{0}", this.addedSoloPoints));
		yield return this.waitOneAndAHalfSeconds;
		this.Solo_HUD.enabled = false;
		this.textObject.text = "";
	}

	public void RegisterHit()
	{
		this.soloFinished = true;
		this.soloIndex++;
		if (this.DisplayValue >= 50)
		{
			// With 45 of 50 hits: 45/50 = 0.9, minus 0.5 is 0.4, times 2 is 0.8, 45 × 0.8 × 10 =
			// 360, times 10 = 3600 points. A value from 50 to 59 still reaches the else branch
			// below, which sets the points back to 0.
			this.addedSoloPoints = (int)((float)this.soloHitNotes * (float)(((float)this.soloHitNotes / (float)this.soloNotesNeeded - 0.5f) * 2f) * 10f) * 10;
		}
		else
		{
			this.addedSoloPoints = 0;
		}
		if (this.DisplayValue == 100)
		{
			this.localizedText = soloMessages[0];
		}
		else if (this.DisplayValue >= 95)
		{
			this.localizedText = soloMessages[1];
		}
		else if (this.DisplayValue >= 90)
		{
			this.localizedText = soloMessages[2];
		}
		else if (this.DisplayValue >= 80)
		{
			this.localizedText = soloMessages[3];
		}
		else if (this.DisplayValue >= 70)
		{
			this.localizedText = soloMessages[4];
		}
		else if (this.DisplayValue >= 60)
		{
			this.localizedText = soloMessages[5];
		}
		else
		{
			this.addedSoloPoints = 0;
			this.localizedText = soloMessages[6];
		}
		// Missing by exactly one note overrides whichever rating was chosen above.
		if (this.soloHitNotes == this.soloNotesNeeded - 1)
		{
			this.localizedText = soloMessages[7];
		}
		this.Player.score += this.addedSoloPoints;
		if (this.isNetworked)
		{
			// The true flag marks a finished section and carries the counts and end time that
			// SyncFromServer needs.
			this.Feedback.SendGameplayUpdate(this.DisplayValue, true, this.soloHitNotes, this.soloNotesNeeded, this.overlayTracker);
		}
		this.TextRect.localScale = this.baseScale;
	}

	public void SyncFromServer(GameplayUpdatePacket packet)
	{
		if (this.soloFinished)
		{
			ResetAndStart();
		}
		// EventType carries the percentage, and IsActive marks a finished-section packet.
		this.DisplayValue = packet.EventType;
		// For a remote player this only shows the value and does not recount.
		ApplyPercentStep();
		if (!packet.IsActive)
		{
			return;
		}
		this.soloHitNotes = packet.Value;
		this.soloNotesNeeded = packet.SecondaryValue;
		this.overlayTracker = packet.FloatValue;
		// Replays the result locally, so the points and message match the sender's.
		RegisterHit();
	}

	private void Start()
	{
		if (CHNetManager.Instance.IsConnected && !this.Player.profile.isRemotePlayer)
		{
			this.isNetworked = true;
			this.Feedback = (NetworkGameplayController)NetworkLobbyController.Instance.GetController(ComponentKind.Gameplay);
		}
		// A longer highway moves the counter to the "Solo Move" sibling's position and scale.
		if ((int)this.Player.profile.highwayLength > this.Player.profile.highwayLength.DefaultValue)
		{
			RectTransform component = base.transform.parent.Find("Solo Move").GetComponent<RectTransform>();
			base.transform.localPosition = component.localPosition;
			base.transform.localScale = component.localScale;
		}
	}

	private void LoadSoloMessages()
	{
		if (soloMessages != null)
		{
			return;
		}
		soloMessages = new string[9];
		soloMessages[0] = LanguageManager.Instance.Translate("Perfect Solo!");
		soloMessages[1] = LanguageManager.Instance.Translate("Awesome Solo!");
		soloMessages[2] = LanguageManager.Instance.Translate("Great Solo!");
		soloMessages[3] = LanguageManager.Instance.Translate("Good Solo!");
		soloMessages[4] = LanguageManager.Instance.Translate("Solid Solo!");
		soloMessages[5] = LanguageManager.Instance.Translate("Okay Solo...");
		soloMessages[6] = LanguageManager.Instance.Translate("Messy Solo...");
		soloMessages[7] = LanguageManager.Instance.Translate("Awesome Choke!");
		soloMessages[8] = LanguageManager.Instance.Translate("soloPointsText");
	}

	public void StartSoloSection()
	{
		this.Solo_HUD.enabled = true;
		this.soloFinished = false;
		this.soloHitNotes = -1;
		this.DisplayValue = 0;
		this.prevMultNum = -1;
		this.soloNotesNeeded = SoloSections[soloIndex].NoteCount;
		this.overlayTracker = SoloSections[soloIndex].EndTime;
		ApplyPercentStep();
		if (this.soloRoutine != null)
		{
			this.StopCoroutine(this.soloRoutine);
		}
		this.soloRoutine = this.StartCoroutine(this.AnimationRoutine());
	}

	public void ResetAndStart()
	{
		this.Solo_HUD.enabled = true;
		this.soloFinished = false;
		this.prevMultNum = -1;
		this.soloHitNotes = 0;
		this.DisplayValue = 0;
		this.overlayTracker = 0f;
		// When remote solos are hidden, the state is still reset so syncing goes on, but no HUD or
		// routine runs.
		if (CHNetManager.Instance.IsConnected && this.Player.profile.isRemotePlayer && (bool)GameSettings.HideRemoteSolos)
		{
			this.Solo_HUD.enabled = false;
			return;
		}
		if (this.soloRoutine != null)
		{
			this.StopCoroutine(this.soloRoutine);
		}
		this.soloRoutine = this.StartCoroutine(this.AnimationRoutine());
	}

	public void ApplyPercentStep()
	{
		if (this.soloFinished)
		{
			return;
		}
		if (!this.Player.profile.isRemotePlayer)
		{
			SoloCounter soloCounter = this;
			SoloCounter soloCounter2 = this;
			int num = soloCounter2.soloHitNotes + 1;
			soloCounter2.soloHitNotes = num;
			// The clamp keeps the hit count within 0 to soloNotesNeeded.
			soloCounter.soloHitNotes = Mathf.Clamp(num, 0, this.soloNotesNeeded);
			// The percentage truncates, so 7 of 9 gives 77, and 100 appears only when every note
			// is hit.
			this.DisplayValue = (int)((float)this.soloHitNotes / (float)this.soloNotesNeeded * 100f);
		}
		// Only a changed value updates the text, restarts the pop and sends a network update.
		if (this.DisplayValue == this.prevMultNum)
		{
			return;
		}
		this.textObject.text = this.DisplayValue.ToString() + "%";
		this.prevMultNum = this.DisplayValue;
		this.startAnimating = true;
		this.scaleFactor.x = (this.scaleFactor.y = 0.85f);
		if (this.isNetworked)
		{
			// The false flag marks a progress-only update.
			this.Feedback.SendGameplayUpdate(this.DisplayValue, false, 0, 0, 0f);
		}
	}
}
