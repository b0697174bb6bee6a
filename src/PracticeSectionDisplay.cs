using System.Collections.Generic;
using UnityEngine;
using TMPro;

/// <summary>
/// Shows the name of the section being played: as playback passes each section start, the old name
/// fades out over fadeHalfTime seconds and the new name fades in over the next
/// fadeHalfTime.
/// </summary>
public class PracticeSectionDisplay : MonoBehaviour
{
    [HideInInspector]
    public List<PracticeSection> Sections;

    private float[] practiceTimes;

    [SerializeField]
    private TextMeshProUGUI sectionDisplay;

    [SerializeField]
    private GameManager gameManager;

    private int currentIndex;
    private bool currentDone;
    private bool fadeInComplete;

    private const float _k_fade = 1f;
    private float fadeHalfTime;

    void FixedUpdate()
    {
        // Advances at most one section per fixed step, so several starts passed at once are caught
        // up over consecutive steps.
        if (currentIndex + 1 < Sections.Count && gameManager.CurrentTime >= practiceTimes[currentIndex + 1])
        {
            currentIndex++;
            currentDone = false;
            fadeInComplete = false;
        }

        // Short-circuit if already complete
        if (fadeInComplete)
            return;

        // Hoist elapsed computation into a local
        float elapsed = (float)(gameManager.CurrentTime - practiceTimes[currentIndex]);

        // With fadeHalfTime at 0.5, the fade-in ends at 1.0s, which is _k_fade; this branch
        // pins alpha to exactly 1 and stops further work.
        if (elapsed >= _k_fade && currentDone)
        {
            sectionDisplay.alpha = 1f;
            fadeInComplete = true;
            return;
        }

        // Fade-out half: at 0.25s into the section, alpha is 1 - 0.25/0.5 = 0.5. The old name
        // still shows here.
        if (elapsed < fadeHalfTime)
        {
            sectionDisplay.alpha = 1f - elapsed / fadeHalfTime;
            return;
        }
        // The text is swapped only once, at the midpoint, when alpha has reached 0.
        if (!currentDone)
        {
            sectionDisplay.text = Sections[currentIndex].name;
            currentDone = true;
        }

        sectionDisplay.alpha = (elapsed - fadeHalfTime) / fadeHalfTime;
    }

    public void BeginPlayback(List<PracticeSection> p)
    {
        // The array is sized again whenever a section list has more entries than it holds.
        if (practiceTimes == null || practiceTimes.Length < p.Count)
        {
            practiceTimes = new float[p.Count];
        }
        enabled = true;
        Sections = p;
        for (int i = 0; i < Sections.Count; i++)
        {
            practiceTimes[i] = Sections[i].songTime;
        }
    }

    public void ResumePlayback(List<PracticeSection> p)
    {
        if (practiceTimes == null || practiceTimes.Length < p.Count)
        {
            practiceTimes = new float[p.Count];
        }
        enabled = true;
        Sections = p;
        for (int i = 0; i < Sections.Count; i++)
        {
            practiceTimes[i] = Sections[i].songTime;
        }
    }

    /// <summary>
    /// Jumps straight to the last section whose start is at or before the current time, with no
    /// fade. If the time is before every start, the first section is shown.
    /// </summary>
    public void ShowFirstSection()
    {
        if (Sections == null || Sections.Count == 0) return;

        currentIndex = 0;
        while (currentIndex < Sections.Count)
        {
            if (currentIndex + 1 == Sections.Count || practiceTimes[currentIndex + 1] > gameManager.CurrentTime)
                break;
            currentIndex++;
        }

        sectionDisplay.text = Sections[currentIndex].name;
        sectionDisplay.alpha = 1f;
        fadeInComplete = true;
        currentDone = true;
    }

    public void LoadSectionsPaused(List<PracticeSection> p)
    {
        if (practiceTimes == null || practiceTimes.Length < p.Count)
        {
            practiceTimes = new float[p.Count];
        }
        enabled = false;
        Sections = p;
        for (int i = 0; i < Sections.Count; i++)
        {
            practiceTimes[i] = Sections[i].songTime;
        }
    }

    public void PreloadSections(List<PracticeSection> p)
    {
        if (practiceTimes == null || practiceTimes.Length < p.Count)
        {
            practiceTimes = new float[p.Count];
        }
        enabled = false;
        Sections = p;
        for (int i = 0; i < Sections.Count; i++)
        {
            practiceTimes[i] = Sections[i].songTime;
        }
    }

    public void StartSections(List<PracticeSection> p)
    {
        if (practiceTimes == null || practiceTimes.Length < p.Count)
        {
            practiceTimes = new float[p.Count];
        }
        enabled = true;
        Sections = p;
        for (int i = 0; i < Sections.Count; i++)
        {
            practiceTimes[i] = Sections[i].songTime;
        }
    }

    public void ActivateSections(List<PracticeSection> p)
    {
        if (practiceTimes == null || practiceTimes.Length < p.Count)
        {
            practiceTimes = new float[p.Count];
        }
        enabled = true;
        Sections = p;
        for (int i = 0; i < Sections.Count; i++)
        {
            practiceTimes[i] = Sections[i].songTime;
        }
    }

    void Awake()
    {
        // The overlay only lives in practice mode; otherwise the whole object is removed
        // before any other setup runs.
        if (GlobalVariables.Instance == null || !GlobalVariables.Instance.isPracticeMode)
        {
            Destroy(gameObject);
            return;
        }
        sectionDisplay.text = "[P]ractice Mode";
        fadeHalfTime = 0.5f;
        enabled = false;
    }
}
