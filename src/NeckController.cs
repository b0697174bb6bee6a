/*
 * Drives the per-lane visuals of a five-lane note neck: hit animators, flame and hold animators,
 * tap glows and note and sustain particle systems. Each array is indexed by lane 0–4, so the same
 * index must mean the same lane in every array. UpdateState starts effects for the lanes in a
 * note's button mask, with mask 64 handled as a separate open-note case. ClearLanes and ClearState
 * stop sustain effects. ApplyLaneMask opens and closes lanes, and MirrorLanes flips the lane
 * order. Start assigns colours from GuitarColors and caches the sustain-particle setting in a
 * static field shared by all instances.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NeckController : BaseNeckController
{
    private float DELAY_PER_SPRING = 0.15f;
    [SerializeField]
    private OpenHitAnimator openHitAnimator;
    [SerializeField]
    private ParticleSystem[] noteParticles;
    [SerializeField]
    private ParticleSystem[] sustainParticles;
    public Animator[] HoldAnimators;
    public Animator[] HoldGlowAnimators;
    public Animator[] TapGlowAnimators;

    private ParticleSystem.MinMaxGradient sustainColor;
    private ParticleSystem.MinMaxGradient sustainHighlightColor;
    /// <summary>
    /// Last mask passed to ApplyLaneMask, so a repeated mask does nothing.
    /// </summary>
    private ushort currentPattern;
    private bool isBounce;
    /// <summary>
    /// Static, so the value read in Start is shared by every NeckController.
    /// </summary>
    private static bool accurateSustainParticles = true;
    /// <summary>
    /// Bit i of the mask opens lane i, and clear bits close lanes that are open. For example, mask
    /// 5 (binary 00101) opens lanes 0 and 2 and closes any of lanes 1, 3 and 4 that are open. Only
    /// the low five bits are checked.
    /// </summary>
    public override void ApplyLaneMask(ushort currentPattern)
    {
        if (currentPattern == this.currentPattern)
        {
            return;
        }
        for (int i = 0; i < 5; i++)
        {
            int num = 1 << i;
            if ((currentPattern & num) != 0)
            {
                hitAnimators[i].PlayOpenAnimation();
            }
            else if (hitAnimators[i].IsOpen)
            {
                hitAnimators[i].CloseOpenAnimation();
            }
        }
        this.currentPattern = currentPattern;
    }
    
    private void Start()
    {
        // The open-note animator reuses the flame highlight colour rather than an open-note
        // highlight colour.
        openHitAnimator.highlightColor = GuitarColors.FlameHighlightColor;
        openHitAnimator.normalColor = GuitarColors.OpenNoteColor;
        Animator[] array = particleAnimators;
        for (int i = 0; i < array.Length; i++)
        {
            Animator a = array[i];
            a.normalColor = GuitarColors.FlameColor;
            a.highlightColor = GuitarColors.FlameHighlightColor;
        }
        array = HoldAnimators;
        for (int j = 0; j < array.Length; j++)
        {
            Animator a2 = array[j];
            a2.normalColor = GuitarColors.HoldColor;
            a2.highlightColor = GuitarColors.HoldHighlightColor;
        }
        array = TapGlowAnimators;
        for (int k = 0; k < array.Length; k++)
        {
            array[k].normalColor = GuitarColors.TapGlowColor;
        }
        this.sustainColor = new ParticleSystem.MinMaxGradient(GuitarColors.SustainColor);
        this.sustainHighlightColor = new ParticleSystem.MinMaxGradient(GuitarColors.SustainHighlightColor);
        ParticleSystem[] array2 = noteParticles;
        for (int l = 0; l < array2.Length; l++)
        {
            // MainModule is a struct, but it writes through to its particle system, so setting
            // startColor on the local copy takes effect.
            ParticleSystem.MainModule main = array2[l].main;
            // Note particles also start with the sustain highlight colour. SetStartColor later
            // switches both sets between the two cached gradients.
            main.startColor = this.sustainHighlightColor;
        }
        ParticleSystem[] array3 = sustainParticles;
        foreach (ParticleSystem obj in array3)
        {
            ParticleSystem.MainModule main2 = obj.main;
            main2.startColor = this.sustainHighlightColor;
        }
        NeckController.accurateSustainParticles = (bool)GameSettings.AccurateSustainParticles;
    }

    /// <summary>
    /// Assumes the sustain, note and hold arrays each have at least five entries.
    /// </summary>
    public override void SetGlowEnabled(bool isActive)
    {
        for (int i = 0; i < 5; i++)
        {
            SetStartColor(sustainParticles[i].main, isActive);
            SetStartColor(noteParticles[i].main, isActive);
            HoldAnimators[i].ApplyColor(isActive);
        }
    }
    
    public override void UpdateState(ChartNote note, bool playParticles, bool isBounce)
    {
        // Any positive length marks the note as a sustain, and that choice selects the hold or the
        // tap effects below.
        bool hasActiveSustain = note.Length > 0f;
        // Mask 64 is the open note. It has no lane bit of its own, so its bounce and tap glow
        // effects use index 2, the middle lane.
        if (note.Buttons == 64)
        {
            if (accurateSustainParticles && !isBounce)
            {
                this.openHitAnimator.Restart(hasActiveSustain);
            }
            if (playParticles)
            {
                this.bounceParticleAnimators[2].Restart();
                this.TapGlowAnimators[2].Restart();
            }
            for (int j = 0; j < 5; j++)
            {
                // Starts a closed hit only on lanes that are neither open nor already showing one.
                if (!this.hitAnimators[j].IsOpen && !this.hitAnimators[j].IsPlayingClosedHit)
                {
                    this.hitAnimators[j].Restart(false, true);
                }
            }
            return;
        }
        // Visits the index of each set bit in the button mask, so a chord restarts every lane it
        // covers.
        ChartLookup.LaneBitEnumerator bitEnumerator = ChartLookup.GetLanes(note.Buttons).GetEnumerator();
        while (bitEnumerator.MoveNext())
        {
            int currentIndex = bitEnumerator.Current;
            this.hitAnimators[currentIndex].Restart(hasActiveSustain, false);
            if (accurateSustainParticles)
            {
                this.particleAnimators[currentIndex].Restart(isBounce);
                if (hasActiveSustain)
                {
                    this.SetStartColor(this.sustainParticles[currentIndex].main, isBounce);
                    // Turning the object off and on again before Play restarts the sustain effect
                    // from the beginning, even if it is already running.
                    this.sustainParticles[currentIndex].gameObject.SetActive(false);
                    this.sustainParticles[currentIndex].gameObject.SetActive(true);
                    this.sustainParticles[currentIndex].Play();
                    this.HoldAnimators[currentIndex].Restart(isBounce);
                    this.HoldGlowAnimators[currentIndex].Restart();
                }
                else
                {
                    this.SetStartColor(this.noteParticles[currentIndex].main, isBounce);
                    this.noteParticles[currentIndex].Play();
                }
            }
            // The colours set here come after Play in the branch above, so they affect later
            // emissions rather than the particles just started.
            if (playParticles)
            {
                this.bounceParticleAnimators[currentIndex].Restart();
                this.TapGlowAnimators[currentIndex].Restart();
                this.SetStartColor(this.sustainParticles[currentIndex].main, isBounce);
                this.SetStartColor(this.noteParticles[currentIndex].main, isBounce);
            }
        }
    }

    /// <summary>
    /// Loops over hitAnimators.Length and uses the same index for every other array, so none of
    /// those arrays may be shorter.
    /// </summary>
    public override void ResetAll()
    {
        for (int i = 0; i < this.hitAnimators.Length; i++)
        {
            this.hitAnimators[i].gameObject.SetActive(false);
            this.HoldAnimators[i].gameObject.SetActive(false);
            this.HoldGlowAnimators[i].gameObject.SetActive(false);
            this.TapGlowAnimators[i].gameObject.SetActive(false);
            this.noteParticles[i].gameObject.SetActive(false);
            this.sustainParticles[i].gameObject.SetActive(false);
            this.isBounce = true;
            this.particleAnimators[i].gameObject.SetActive(false);
            this.bounceParticleAnimators[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Runs before Start. With no current song it leaves everything as is. Otherwise, unless
    /// RevealAllCharts is set, it turns off emission on every note and sustain particle system, so
    /// later Play calls emit nothing.
    /// </summary>
    private void Awake()
    {
        if (GlobalVariables.Instance.CurrentSong == null)
        {
            return;
        }
        if (!(bool)GameSettings.RevealAllCharts)
        {
            foreach (ParticleSystem particleSystem in this.noteParticles)
            {
                ParticleSystem.EmissionModule emission = particleSystem.emission;
                emission.enabled = false;
            }
            foreach (ParticleSystem particleSystem in this.sustainParticles)
            {
                ParticleSystem.EmissionModule emission2 = particleSystem.emission;
                emission2.enabled = false;
            }
        }
    }

    /// <summary>
    /// A bounce gets the plain sustain colour, and anything else gets the highlight colour.
    /// </summary>
    private void SetStartColor(ParticleSystem.MainModule main, bool isBounce)
    {
        if (isBounce)
        {
            main.startColor = sustainColor;
            return;
        }
        main.startColor = sustainHighlightColor;
    }

    /// <summary>
    /// Stops sustain effects on all five lanes and the open note. Unlike ClearLanes, it does not
    /// deactivate any objects.
    /// </summary>
    public override void ClearState()
    {
        this.openHitAnimator.StopIfPlaying();
        for (int i = 0; i < 5; i++)
        {
            this.hitAnimators[i].IsPlayingClosedHit = false;
            this.sustainParticles[i].Stop();
            this.HoldAnimators[i].StopIfPlaying();
            this.HoldGlowAnimators[i].StopIfPlaying();
        }
    }

    public override void ClearLanes(ushort lanes)
    {
        // Mask 64 is the open note, so only the open animator is stopped and no lane is touched.
        if (lanes == 64)
        {
            this.openHitAnimator.StopIfPlaying();
            return;
        }
        ChartLookup.LaneBitEnumerator bitEnumerator = ChartLookup.GetLanes(lanes).GetEnumerator();
        while (bitEnumerator.MoveNext())
        {
            int currentIndex = bitEnumerator.Current;
            this.hitAnimators[currentIndex].IsPlayingClosedHit = false;
            this.sustainParticles[currentIndex].Stop();
            this.HoldAnimators[currentIndex].StopIfPlaying();
            this.HoldGlowAnimators[currentIndex].StopIfPlaying();
        }
    }

    /// <summary>
    /// Reversing the arrays makes index i refer to the object that was at 4 − i. For noteParticles,
    /// only the first five entries are reversed. hitAnimators stays in place: the loop instead
    /// swaps the local positions of pairs (0,4) and (1,3) and negates their x scale, and the middle
    /// lane 2 is not changed.
    /// </summary>
    public override void MirrorLanes()
    {
        Array.Reverse(this.HoldAnimators);
        Array.Reverse(this.HoldGlowAnimators);
        Array.Reverse(this.bounceParticleAnimators);
        Array.Reverse(this.TapGlowAnimators);
        Array.Reverse(this.particleAnimators);
        Array.Reverse(this.noteParticles, 0, 5);
        Array.Reverse(this.sustainParticles);
        for (int i = 0; i < 2; i++)
        {
            Vector3 localPosition = this.hitAnimators[i].transform.localPosition;
            Vector3 localPosition2 = this.hitAnimators[4 - i].transform.localPosition;
            Vector3 localScale = this.hitAnimators[i].transform.localScale;
            // Lane i takes its scale from hitAnimators[3], and lane 4 − i takes its scale from
            // lane i's original scale. Each copy has x negated and z forced to 1.
            Vector3 localScale2 = this.hitAnimators[3].transform.localScale;
            this.hitAnimators[i].transform.localPosition = localPosition2;
            this.hitAnimators[i].transform.localScale = new Vector3(-localScale2.x, localScale2.y, 1f);
            this.hitAnimators[4 - i].transform.localPosition = localPosition;
            this.hitAnimators[4 - i].transform.localScale = new Vector3(-localScale.x, localScale.y, 1f);
        }
    }

    /// <summary>
    /// Replays a closed hit on each lane in order, waiting 0.1 seconds between lanes. With five
    /// animators, the last one starts 0.4 seconds after the first.
    /// </summary>
    protected override IEnumerator PlayReleaseRoutine()
    {
        for (int i = 0; i < this.hitAnimators.Length; i++)
        {
            this.hitAnimators[i].Restart(false, false);
            yield return new WaitForSeconds(0.1f);
        }
    }
}
