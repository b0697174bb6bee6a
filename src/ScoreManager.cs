/*
 * Each frame, sums the score, perfect-bar score and combo of every active player, shows the totals
 * and feeds the score to star progress. Once a match total passes a nonzero stored best, it
 * flashes the high-score display a single time. Start waits for the game manager's player list,
 * seeds star progress, reads the best score and high-score flag, and only then enables the
 * component so Update can run. The combo sum also moves a needle between two local Y limits.
 */
using System.Collections;
using StrikeCore;
using UnityEngine;

public class ScoreManager : MonoBehaviour {
    [SerializeField]
    private HighScoreDisplay highScoreDisplay;

    private int bestScore;

    /// <summary>
    /// Units per second, scaled by Time.deltaTime; crossing from 0.28 to 0.36 takes about 0.08 /
    /// 0.3 ≈ 0.27 seconds.
    /// </summary>
    private float bounceSpeed = 0.3f;
    private float iceCaveYMax = 0.36f;
    private float iceCaveYMin = 0.28f;

    /// <summary>
    /// While -1, BarsMoveUp matches neither branch and returns true, so the needle keeps its own
    /// position until the combo sum first changes.
    /// </summary>
    private int barsMoveType = -1;

    private BasePlayer[] players;

    private int scorePerfectBarAmount;

    private int totalScore;
    private int score;

    private int prevBarsPerfectScore;
    private int barsPerfectScore;

    private Vector3 defaultPosition;
    public Transform Needle;

    /// <summary>
    /// Created in Start and started at most once, because scoreFlashStarted is set before
    /// StartCoroutine.
    /// </summary>
    private IEnumerator scoreUpdateCoroutine;
    private bool scoreFlashStarted;

    private YieldInstruction SCORE_WAIT_TIME = new WaitForSeconds(3.5f);

    private bool highScoreDisabled;

    public SpriteFont valueLabel;
    public SpriteFont scoreLabel;

    public StarProgress starProgress;

    void Update() {
        ResetPoints();
        IceCavePosition();
        if (!GlobalVariables.GAME_MANAGER.UNLIMITED) {
            starProgress.SetStageAdvancing(score);
            // A best score of 0 blocks the flash, so a chart with no stored score never flashes.
            if (bestScore != 0 && !highScoreDisabled && GlobalVariables.GAME_MANAGER.CURRENT_PLAY_MODE == PlayMode.MATCH && totalScore > bestScore && !scoreFlashStarted) {
                scoreFlashStarted = true;
                StartCoroutine(scoreUpdateCoroutine);
            }
        }
    }

    /// <summary>
    /// Rebuilt from zero every frame, so a player made inactive stops counting on the next frame.
    /// </summary>
    private void ResetPoints() {
        barsPerfectScore = 0;
        score = 0;
        scorePerfectBarAmount = 0;
        for (int i = 0; i < players.Length; i++) {
            BasePlayer player = players[i];
            if (player != null && player.inputHub.IsActive) {
                score += player.score;
                scorePerfectBarAmount += player.perfectBarScore;
                barsPerfectScore += player.combo;
            }
        }
        totalScore = score + scorePerfectBarAmount;
        scoreLabel.SetDisplayValue(totalScore);
    }

    /// <summary>
    /// A player who left an online quickplay takes the points played so far out of the total.
    /// </summary>
    public void ApplyPlayerPenalty(int playerIndex) {
        // ResetPoints skips inactive players, so this player's points drop out of every later
        // total.
        if (players != null && players[playerIndex] != null) {
            players[playerIndex].inputHub.IsActive = false;
        }
    }

    #region Bars move stuff

    /// <summary>
    /// Returns true when Needle should take defaultPosition. Type 1 rises, 2 falls; resting exactly
    /// on the limit returns false, while passing it clamps and returns true, e.g. y 0.37 with type
    /// 1 becomes 0.36.
    /// </summary>
    private bool BarsMoveUp(int moveTypeY) {
        defaultPosition = Needle.localPosition;
        if (moveTypeY == 1) {
            if (defaultPosition.y >= iceCaveYMax) {
                if (defaultPosition.y > iceCaveYMax) {
                    defaultPosition.y = iceCaveYMax;
                    return true;
                }
                return false;
            } else {
                defaultPosition.y += bounceSpeed * Time.deltaTime;
            }
        }
        if (moveTypeY == 2) {
            if (defaultPosition.y <= iceCaveYMin) {
                if (defaultPosition.y < iceCaveYMin) {
                    defaultPosition.y = iceCaveYMin;
                    return true;
                }
                return false;
            } else {
                defaultPosition.y -= bounceSpeed * Time.deltaTime;
            }
        }
        return true;
    }

    #endregion

    #region Rank Change

    private IEnumerator Start() {
        if (GlobalVariables.Instance.CurrentGameMode == GameMode.TRAINING && !GlobalVariables.GAME_MANAGER.UNLIMITED) {
            enabled = false;
            yield break;
        }
        // Kept disabled so Update cannot read a null players array before the list arrives.
        enabled = false;
        GameManager manager = GameObject.Find("Game Manager").GetComponent<GameManager>();
        scoreUpdateCoroutine = ScoreFlashRoutine();
        highScoreDisplay.ShowBaseAnimation(true);
        // Polls once per frame until the manager has at least one player.
        while (manager.Players == null || manager.Players.Length == 0) {
            yield return null;
        }
        players = manager.Players;
        foreach (BasePlayer player in players) {
            if (player != null) {
                starProgress.AddPointsIncremental(player.BaseScore);
            }
        }
        bestScore = GlobalVariables.Instance.scores.GetScore(GlobalVariables.GAME_MANAGER.GetFirstPlayerChart()).score;
        highScoreDisabled = GlobalVariables.GAME_MANAGER.IsHighScoreDisabled();
        enabled = true;
    }

    /// <summary>
    /// Hides the base animation for 3.5 seconds, then shows it again.
    /// </summary>
    private IEnumerator ScoreFlashRoutine() {
        highScoreDisplay.ShowBaseAnimation(false);
        yield return SCORE_WAIT_TIME;
        highScoreDisplay.ShowBaseAnimation(true);
    }

    #endregion

    #region Ice Cave stuff

    private void IceCavePosition() {
        // The target changes only when the combo sum changes: 30 or more sends the needle down to
        // the lower limit, below 30 up to the upper one.
        if (prevBarsPerfectScore != barsPerfectScore) {
            if (barsPerfectScore >= 30) {
                barsMoveType = 2;
            } else if (barsPerfectScore < 30) {
                barsMoveType = 1;
            }
        }
        prevBarsPerfectScore = barsPerfectScore;
        valueLabel.SetDisplayValue(barsPerfectScore);
        if (BarsMoveUp(barsMoveType)) {
            Needle.localPosition = defaultPosition;
        }
    }

    #endregion
}
