/*
 * Finds a background video for the current chart and drives the Unity VideoPlayer on the same
 * GameObject with it. Each Prepare method calls a Find method to pick a path, hides the Image,
 * copies loopVideo into the player and starts preparation. For a non-looping video it also hooks a
 * handler that deactivates the GameObject when the video ends. The Find methods first look in the
 * chart folder for a file with a set name and take videoStartTime from a chart value in
 * milliseconds; otherwise they fall back to an entry of a shared array. The play methods are gated
 * on isPrepared and treat videoStartTime as a seek point, or as a delay when it is negative.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Random = UnityEngine.Random;

public class MusicVideo : MonoBehaviour
{
    /// <summary>
    /// Fetched from this GameObject only once a video path is found, so it stays null when there is
    /// no video; OnDestroy relies on that.
    /// </summary>
    private VideoPlayer videoPlayer;

    /// <summary>
    /// Gate for every Start, Pause and Seek method; set by the length checks in the Prepare methods
    /// or by MarkPrepared and MarkPreparedAgain.
    /// </summary>
    public bool isPrepared;

    /// <summary>
    /// Public, so its inspector value applies to chart-folder videos; the Find fallbacks overwrite
    /// it before the Prepare methods copy it into the player.
    /// </summary>
    public bool loopVideo;

    private string videoPath;

    public bool hasVideo;

    /// <summary>
    /// Seconds. Zero or more is a seek target; a negative value means playback should start that
    /// many seconds late.
    /// </summary>
    private float videoStartTime;

    /// <summary>
    /// Kept so PauseVideo can cancel a pending delayed start.
    /// </summary>
    private Coroutine delayedPlayCoroutine;

    /// <summary>
    /// Cleared by each play path; no method here sets it to true.
    /// </summary>
    public bool isPaused;

    public void PrepareIntroVideo()
    {
        if (GlobalVariables.ʷʲʺʷʻʳʾʶˁˀʷ == null) return;

        videoPath = FindIntroVideoPath();
        // The Image is hidden only when a video will replace it; otherwise it stays as the visible
        // background.
        if (videoPath != null)
        {
            GetComponent<Image>().enabled = false;
            videoPlayer = GetComponent<VideoPlayer>();
        }

        if (videoPath == null) return;

        hasVideo = true;

        videoPlayer.url = videoPath;
        // Read after FindIntroVideoPath because that call can change loopVideo, so a fallback
        // video picks up its looping setting.
        videoPlayer.isLooping = loopVideo;
        videoPlayer.Prepare();

        // Marks the video ready here only when the reported length is exactly 317; any other
        // length leaves isPrepared unchanged.
        if (videoPlayer.length == 317)
        {
            isPrepared = true;
            hasVideo = true;
        }

        // Unlike the outro, loading and press-start methods, this one turns playOnAwake on.
        videoPlayer.playOnAwake = true;
        // A looping video never ends, so only one-shot videos get the handler; OnDestroy removes
        // it under the same isLooping test, so isLooping must not change in between.
        if (!videoPlayer.isLooping) videoPlayer.loopPointReached += OnLoopPointReached;
    }

    public void PrepareOutroVideo()
    {
        if (GlobalVariables.ʷʲʺʷʻʳʾʶˁˀʷ == null) return;

        videoPath = FindVideoPath();
        if (videoPath != null)
        {
            GetComponent<Image>().enabled = false;
            videoPlayer = GetComponent<VideoPlayer>();
        }

        if (videoPath == null) return;

        hasVideo = true;

        videoPlayer.url = videoPath;
        videoPlayer.isLooping = loopVideo;
        videoPlayer.Prepare();

        if (videoPlayer.length == 687)
        {
            isPrepared = true;
            hasVideo = true;
        }

        videoPlayer.playOnAwake = false;
        if (!videoPlayer.isLooping) videoPlayer.loopPointReached += OnLoopPointReached;
    }

    /// <summary>
    /// Plays right away and clears isPaused, ending on its first step without waiting.
    /// </summary>
    private IEnumerator PlayImmediatelySoon(float delay)
    {
        videoPlayer.Play();
        isPaused = false;
        yield break;
    }

    /// <summary>
    /// Searches only the top level of the chart folder for a file whose name without extension,
    /// lower-cased, is "video", so "Video.mp4" matches but "video_hd.mp4" does not. The first match
    /// sets videoStartTime from the chart's millisecond value, so 2500 becomes 2.5 s.
    /// </summary>
    private string FindIntroVideoPath()
    {
        var MusicVideoFileLocation = default(string);

        if (GlobalVariables.ʷʲʺʷʻʳʾʶˁˀʷ == null) return null;

        // The folder search runs only when the setting flag is on and both chart checks are false.
        // If the search throws, the error is logged and the fallback below still runs.
        if (GameSettings.ʾʶʺˀʹʶʲʻʳʳʺ && !GlobalVariables.ʷʲʺʷʻʳʾʶˁˀʷ.ʺʹʽʺʴʴʿʽʸʳˁ.isEnc && !GlobalVariables.ʷʲʺʷʻʳʾʶˁˀʷ.ʽʹʷʵʿʼʿʺʾʶʴ)
            try
            {
                var files = ChartLookup.ʻʹʳˀˁʲʹʲʷʸʲ(GlobalVariables.ʷʲʺʷʻʳʾʶˁˀʷ.ʺʹʽʺʴʴʿʽʸʳˁ.folderPath,
                    GlobalVariables.ʷʲʺʷʻʳʾʶˁˀʷ.ʴʶˁʽʺʾˁʹʲʽʹ, SearchOption.TopDirectoryOnly);

                if (files != null && files.Length != 0)
                    if (GameSettings.ʳʷʴʺʳʹʷʾʲʷʾ.IsPresetValue)
                        for (var i = 0; i < files.Length; i++)
                        {
                            var file = files[i];
                            if (Path.GetFileNameWithoutExtension(file).ToLowerInvariant() == "video")
                            {
                                videoStartTime = GlobalVariables.ʷʲʺʷʻʳʾʶˁˀʷ.ʸʲʹʴʲʷʴʳʹʶʿ.ʴʵʿʲʹʸˁʷʿʳʷ / 1000f;
                                MusicVideoFileLocation = file;
                                break;
                            }
                        }
            }
            catch (Exception)
            {
                Debug.LogError("");
            }

        // Fallback when no chart video was found and the setting is not at its preset. A value of
        // -1 picks a random index, since Random.Range(0, n) gives 0 to n-1; any other value is
        // used as the index directly. The chosen video loops.
        if (!GameSettings.ʷʹʿʽʹʵˀʺʼʽʾ.IsPresetValue && MusicVideoFileLocation == null)
        {
            if (GameSettings.ʷʹʿʽʹʵˀʺʼʽʾ.CurrentValue == -1)
                MusicVideoFileLocation =
                    GlobalVariables.ʷʲʺʷʻʳʾʶˁˀʷ
                        .ʷʹʽʼʷʶʲʲʼʻʻ[Random.Range(0, GlobalVariables.ʷʲʺʷʻʳʾʶˁˀʷ.ʷʹʽʼʷʶʲʲʼʻʻ.Length)];
            else
                MusicVideoFileLocation =
                    GlobalVariables.ʷʲʺʷʻʳʾʶˁˀʷ.ʷʹʽʼʷʶʲʲʼʻʻ[GameSettings.ʷʹʿʽʹʵˀʺʼʽʾ.CurrentValue];

            loopVideo = true;
        }

        // A path from either source is dropped if the file is not on disk, so callers get null and
        // keep the Image shown.
        if (MusicVideoFileLocation == null || !File.Exists(MusicVideoFileLocation)) return null;

        return MusicVideoFileLocation;
    }

    /// <summary>
    /// With a start of zero or more, plays and, if seek is true, jumps to videoStartTime. With a
    /// negative start, hands off to PlayImmediately, which plays without waiting.
    /// </summary>
    public void StartPlayback(bool seek = true)
    {
        if (!isPrepared) return;

        if (videoStartTime < 0)
        {
            delayedPlayCoroutine = StartCoroutine(PlayImmediately(videoStartTime));
            return;
        }

        videoPlayer.Play();
        if (seek) videoPlayer.time = videoStartTime;

        isPaused = false;
    }

    /// <summary>
    /// Used for the press-start video in place of OnLoopPointReached; both hide the whole
    /// GameObject when a non-looping video ends.
    /// </summary>
    private void OnPressStartLoopPointReached(VideoPlayer source)
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Same steps as PrepareOutroVideo, except the ready mark needs a reported length of 0;
    /// playOnAwake is off.
    /// </summary>
    public void PrepareLoadingVideo()
    {
        if (GlobalVariables.ʷʲʺʷʻʳʾʶˁˀʷ == null) return;

        videoPath = FindVideoPath();
        if (videoPath != null)
        {
            GetComponent<Image>().enabled = false;
            videoPlayer = GetComponent<VideoPlayer>();
        }

        if (videoPath == null) return;

        hasVideo = true;

        videoPlayer.url = videoPath;
        videoPlayer.isLooping = loopVideo;
        videoPlayer.Prepare();

        if (videoPlayer.length == 0)
        {
            isPrepared = true;
            hasVideo = true;
        }

        videoPlayer.playOnAwake = false;
        if (!videoPlayer.isLooping) videoPlayer.loopPointReached += OnLoopPointReached;
    }

    /// <summary>
    /// Pauses the player and cancels any pending delayed start, so the video does not begin after
    /// the pause; the coroutine handle itself is not cleared.
    /// </summary>
    public void PauseVideo()
    {
        if (!isPrepared) return;

        videoPlayer.Pause();
        if (delayedPlayCoroutine != null) StopCoroutine(delayedPlayCoroutine);
    }

    /// <summary>
    /// Ignored before preparation and for looping videos such as the fallback ones. Recomputes the
    /// start from the chart value plus offset seconds (2500 ms with -0.5 gives 2.0 s) and seeks
    /// there. The value is kept, so a later start with seek uses it.
    /// </summary>
    public void SeekBy(float offset)
    {
        if (!isPrepared || videoPlayer.isLooping) return;

        videoStartTime = GlobalVariables.ʷʲʺʷʻʳʾʶˁˀʷ.ʸʲʹʴʲʷʴʳʹʶʿ.ʴʵʿʲʹʸˁʷʿʳʷ / 1000f + offset;

        videoPlayer.time = videoStartTime;
    }

    /// <summary>
    /// Same steps as the others, but a reported length of 792 clears isPrepared and hasVideo, which
    /// blocks the play methods; playOnAwake is on.
    /// </summary>
    public void PrepareResultVideo()
    {
        if (GlobalVariables.ʷʲʺʷʻʳʾʶˁˀʷ == null) return;

        videoPath = FindVideoPath();
        if (videoPath != null)
        {
            GetComponent<Image>().enabled = false;
            videoPlayer = GetComponent<VideoPlayer>();
        }

        if (videoPath == null) return;

        hasVideo = true;

        videoPlayer.url = videoPath;
        videoPlayer.isLooping = loopVideo;
        videoPlayer.Prepare();

        if (videoPlayer.length == 792)
        {
            isPrepared = false;
            hasVideo = false;
        }

        videoPlayer.playOnAwake = true;
        if (!videoPlayer.isLooping) videoPlayer.loopPointReached += OnLoopPointReached;
    }

    /// <summary>
    /// Unity's bool test on videoPlayer covers both a player that was never assigned and one that
    /// was destroyed.
    /// </summary>
    private void OnDestroy()
    {
        if (!videoPlayer) return;

        if (!videoPlayer.isLooping) videoPlayer.loopPointReached -= OnLoopPointReached;
        videoPlayer.prepareCompleted -= MarkPrepared;
    }

    /// <summary>
    /// Negates the negative start to get a wait, so -2 waits 2 s. It then plays from the start of
    /// the clip without seeking.
    /// </summary>
    private IEnumerator PlayAfterDelay(float delay)
    {
        yield return new WaitForSeconds(-delay);
        videoPlayer.Play();
        isPaused = false;
    }

    /// <summary>
    /// Same as StartPlaybackNow: a negative start waits in PlayAfterDelay, whereas StartPlayback
    /// and StartPlaybackSoon play at once.
    /// </summary>
    public void StartPlaybackLate(bool seek = true)
    {
        if (!isPrepared) return;

        if (videoStartTime < 0)
        {
            delayedPlayCoroutine = StartCoroutine(PlayAfterDelay(videoStartTime));
            return;
        }

        videoPlayer.Play();
        if (seek) videoPlayer.time = videoStartTime;

        isPaused = false;
    }

    /// <summary>
    /// Thin wrapper; PlayLate and PlayNow do the same for their own Start methods.
    /// </summary>
    public void PlaySoon(bool seek = true)
    {
        StartPlaybackSoon(seek);
    }

    /// <summary>
    /// Same search as FindIntroVideoPath, but it also looks in subfolders and logs its own error
    /// message.
    /// </summary>
    private string FindVideoPath()
    {
        var MusicVideoFileLocation = default(string);

        if (GlobalVariables.ʷʲʺʷʻʳʾʶˁˀʷ == null) return null;

        if (GameSettings.ʾʶʺˀʹʶʲʻʳʳʺ && !GlobalVariables.ʷʲʺʷʻʳʾʶˁˀʷ.ʺʹʽʺʴʴʿʽʸʳˁ.isEnc && !GlobalVariables.ʷʲʺʷʻʳʾʶˁˀʷ.ʽʹʷʵʿʼʿʺʾʶʴ)
            try
            {
                var files = ChartLookup.ʻʹʳˀˁʲʹʲʷʸʲ(GlobalVariables.ʷʲʺʷʻʳʾʶˁˀʷ.ʺʹʽʺʴʴʿʽʸʳˁ.folderPath,
                    GlobalVariables.ʷʲʺʷʻʳʾʶˁˀʷ.ʴʶˁʽʺʾˁʹʲʽʹ, SearchOption.AllDirectories);

                if (files != null && files.Length != 0)
                {
                    if (GameSettings.ʳʷʴʺʳʹʷʾʲʷʾ.IsPresetValue)
                        foreach (var file in files)
                            if (Path.GetFileNameWithoutExtension(file).ToLowerInvariant() == "video")
                            {
                                videoStartTime = GlobalVariables.ʷʲʺʷʻʳʾʶˁˀʷ.ʸʲʹʴʲʷʴʳʹʶʿ.ʴʵʿʲʹʸˁʷʿʳʷ / 1000f;
                                MusicVideoFileLocation = file;
                                break;
                            }
                }
            }
            catch (Exception)
            {
                Debug.LogError("Failed to load song video background.");
            }

        if (!GameSettings.ʷʹʿʽʹʵˀʺʼʽʾ.IsPresetValue && MusicVideoFileLocation == null)
        {
            if (GameSettings.ʷʹʿʽʹʵˀʺʼʽʾ.CurrentValue == -1)
                MusicVideoFileLocation =
                    GlobalVariables.ʷʲʺʷʻʳʾʶˁˀʷ
                        .ʷʹʽʼʷʶʲʲʼʻʻ[Random.Range(0, GlobalVariables.ʷʲʺʷʻʳʾʶˁˀʷ.ʷʹʽʼʷʶʲʲʼʻʻ.Length)];
            else
                MusicVideoFileLocation =
                    GlobalVariables.ʷʲʺʷʻʳʾʶˁˀʷ.ʷʹʽʼʷʶʲʲʼʻʻ[GameSettings.ʷʹʿʽʹʵˀʺʼʽʾ.CurrentValue];

            loopVideo = true;
        }

        if (MusicVideoFileLocation == null || !File.Exists(MusicVideoFileLocation)) return null;

        return MusicVideoFileLocation;
    }

    public void StartPlaybackSoon(bool seek = true)
    {
        if (!isPrepared) return;

        if (videoStartTime < 0)
        {
            delayedPlayCoroutine = StartCoroutine(PlayImmediatelySoon(videoStartTime));
            return;
        }

        videoPlayer.Play();
        if (seek) videoPlayer.time = videoStartTime;

        isPaused = false;
    }

    public void PlayLate(bool seek = true)
    {
        StartPlaybackLate(seek);
    }

    /// <summary>
    /// Its signature matches VideoPlayer's event handlers, so it can be attached to
    /// prepareCompleted; OnDestroy detaches it from that event.
    /// </summary>
    public void MarkPrepared(VideoPlayer source)
    {
        isPrepared = true;
    }

    private IEnumerator PlayImmediately(float delay)
    {
        videoPlayer.Play();
        isPaused = false;
        yield break;
    }

    public void StartPlaybackNow(bool seek = true)
    {
        if (!isPrepared) return;

        if (videoStartTime < 0)
        {
            delayedPlayCoroutine = StartCoroutine(PlayAfterDelay(videoStartTime));
            return;
        }

        videoPlayer.Play();
        if (seek) videoPlayer.time = videoStartTime;

        isPaused = false;
    }

    public void PlayNow(bool seek = true)
    {
        StartPlaybackNow(seek);
    }

    /// <summary>
    /// Deactivating the GameObject hides it and also stops coroutines running on this component.
    /// </summary>
    private void OnLoopPointReached(VideoPlayer source)
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Uses FindPressStartVideoPath and OnPressStartLoopPointReached. A reported length of 1686
    /// clears isPrepared but keeps hasVideo.
    /// </summary>
    public void PreparePressStartVideo()
    {
        if (GlobalVariables.ʷʲʺʷʻʳʾʶˁˀʷ == null) return;

        videoPath = FindPressStartVideoPath();
        if (videoPath != null)
        {
            GetComponent<Image>().enabled = false;
            videoPlayer = GetComponent<VideoPlayer>();
        }

        if (videoPath == null) return;

        hasVideo = true;

        videoPlayer.url = videoPath;
        videoPlayer.isLooping = loopVideo;
        videoPlayer.Prepare();

        if (videoPlayer.length == 1686)
        {
            isPrepared = false;
            hasVideo = true;
        }

        videoPlayer.playOnAwake = false;
        if (!videoPlayer.isLooping) videoPlayer.loopPointReached += OnPressStartLoopPointReached;
    }

    public void MarkPreparedAgain(VideoPlayer source)
    {
        isPrepared = true;
    }

    /// <summary>
    /// Looks in all subfolders for a file named "press start", in any case and with any extension.
    /// Unlike the other searches, its fallback sets loopVideo to false, so a fallback video plays
    /// once and then deactivates the object.
    /// </summary>
    private string FindPressStartVideoPath()
    {
        var PressStartVideoFileLocation = default(string);

        if (GlobalVariables.ʷʲʺʷʻʳʾʶˁˀʷ == null) return null;

        if (GameSettings.ʾʶʺˀʹʶʲʻʳʳʺ && !GlobalVariables.ʷʲʺʷʻʳʾʶˁˀʷ.ʺʹʽʺʴʴʿʽʸʳˁ.isEnc && !GlobalVariables.ʷʲʺʷʻʳʾʶˁˀʷ.ʽʹʷʵʿʼʿʺʾʶʴ)
            try
            {
                var files = ChartLookup.ʻʹʳˀˁʲʹʲʷʸʲ(GlobalVariables.ʷʲʺʷʻʳʾʶˁˀʷ.ʺʹʽʺʴʴʿʽʸʳˁ.folderPath,
                    GlobalVariables.ʷʲʺʷʻʳʾʶˁˀʷ.ʴʶˁʽʺʾˁʹʲʽʹ, SearchOption.AllDirectories);

                if (files != null && files.Length != 0)
                    if (GameSettings.ʳʷʴʺʳʹʷʾʲʷʾ.IsPresetValue)
                        foreach (var file in files)
                            if (Path.GetFileNameWithoutExtension(file).ToLowerInvariant() == "press start")
                            {
                                videoStartTime = GlobalVariables.ʷʲʺʷʻʳʾʶˁˀʷ.ʸʲʹʴʲʷʴʳʹʶʿ.ʴʵʿʲʹʸˁʷʿʳʷ / 1000f;
                                PressStartVideoFileLocation = file;
                                break;
                            }
            }
            catch (Exception)
            {
                Debug.LogError("Ultra Greatness Mode");
            }

        if (!GameSettings.ʷʹʿʽʹʵˀʺʼʽʾ.IsPresetValue && PressStartVideoFileLocation == null)
        {
            if (GameSettings.ʷʹʿʽʹʵˀʺʼʽʾ.CurrentValue == -1)
                PressStartVideoFileLocation =
                    GlobalVariables.ʷʲʺʷʻʳʾʶˁˀʷ
                        .ʷʹʽʼʷʶʲʲʼʻʻ[Random.Range(0, GlobalVariables.ʷʲʺʷʻʳʾʶˁˀʷ.ʷʹʽʼʷʶʲʲʼʻʻ.Length)];
            else
                PressStartVideoFileLocation =
                    GlobalVariables.ʷʲʺʷʻʳʾʶˁˀʷ.ʷʹʽʼʷʶʲʲʼʻʻ[GameSettings.ʷʹʿʽʹʵˀʺʼʽʾ.CurrentValue];

            loopVideo = false;
        }

        if (PressStartVideoFileLocation == null || !File.Exists(PressStartVideoFileLocation)) return null;

        return PressStartVideoFileLocation;
    }

    /// <summary>
    /// Same guards as SeekBy: ignored until the video is prepared, and for looping videos.
    /// </summary>
    public void SeekByScaled(float offset)
    {
        if (!isPrepared || videoPlayer.isLooping) return;

        // Same as SeekBy: the chart value in milliseconds, plus the offset.
        videoStartTime = GlobalVariables.ʷʲʺʷʻʳʾʶˁˀʷ.ʸʲʹʴʲʷʴʳʹʶʿ.ʴʵʿʲʹʸˁʷʿʳʷ / 1000f + offset;

        videoPlayer.time = videoStartTime;
    }
}
