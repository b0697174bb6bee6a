using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

public class PongersGame : MonoBehaviour
{
    // Ball prefab that is instantiated for each round
    public GameObject BallPrefab;

    // Text fields used to display both players' scores and the match result
    public TextMeshProUGUI PlayerOneScoreText, PlayerTwoScoreText, ResultText;

    // variables for game score keeping
    public int WinScore;
    private int playerOneScore, playerTwoScore;

    // limit of Ball instances that may be spawned
    public int MaxBalls;
    /// <summary>
    /// Counts every ball spawned this match. Clearing the list never lowers it, so MaxBalls caps
    /// spawns for the whole match.
    /// </summary>
    private int spawnedBalls;
    private readonly List<GameObject> balls = new List<GameObject>(100);

    public GameObject GoalMarker, GameOverPanel;

    // Plays the goal effect when the scene starts, which then spawns the first Ball
    void Start()
    {
        this.StartCoroutine(this.GoalEffectRoutine());
        Random.InitState((int)System.DateTime.Now.Ticks);
    }

    // Clean up Ball instances and clear corresponding list
    private void ClearBalls()
    {
        for (int index = 0; index < this.balls.Count; index++)
        {
            GameObject.Destroy(balls[index]);
        }
        this.balls.Clear();
    }

    // Instantiate up to limit of Ball instances
    private void SpawnBall()
    {
        // Once the cap is reached, nothing more spawns and a scored point brings no new ball.
        if (spawnedBalls >= MaxBalls) return;
        this.balls.Add(GameObject.Instantiate(BallPrefab));
        // Gives the ball a link back to this controller so it can report goals.
        balls[spawnedBalls++].GetComponent<Ball>().GameController = this;
    }

    // Called when a player or the opponent scores.
    public void ScorePoint(bool playerScored)
    {
        if (playerScored)

        {
            // The clamp stops the score at WinScore, so the shown score never goes past the
            // winning total.
            playerOneScore = Mathf.Clamp(playerOneScore + 1, 0, WinScore);
            this.PlayerOneScoreText.text = playerOneScore.ToString();
        }

        else

        {
            playerTwoScore = Mathf.Clamp(playerTwoScore + 1, 0, WinScore);
            this.PlayerTwoScoreText.text = playerTwoScore.ToString();
        }

        bool maxReached = false;

        // Player one is checked first. Only one score rises per call, so at most one side can
        // reach WinScore here.
        if (playerOneScore >= WinScore)
        {
            maxReached = true;
            this.ResultText.text = "You're\nWinner !";
        }
        else if (playerTwoScore >= WinScore)
        {
            maxReached = true;
            this.ResultText.text = "You're\nLoser !";
        }

        if (maxReached)
        {
            this.StartCoroutine(this.MenuLoadRoutine());
        }

        else
        {
            // A new ball comes only while the match goes on.
            this.SpawnBall();
        }
    }

    // Same as ScorePoint() above, except the match always ends afterwards.
    public void ScorePointMenuMode(bool playerScored)
    {
        if (playerScored)

        {
            playerOneScore = Mathf.Clamp(playerOneScore + 1, 0, WinScore);
            this.PlayerOneScoreText.text = playerOneScore.ToString();
        }

        else

        {
            playerTwoScore = Mathf.Clamp(playerTwoScore + 1, 0, WinScore);
            this.PlayerTwoScoreText.text = playerTwoScore.ToString();
        }

        if (playerOneScore >= WinScore)
        {
            this.ResultText.text = "Main Menu";
        }
        else if (playerTwoScore >= WinScore)
        {
            this.ResultText.text = "MSAA Level";
        }

        this.StartCoroutine(this.MenuLoadRoutine());
    }

    // Match end triggers this
    IEnumerator MenuLoadRoutine()
    {
        // Balls are removed before the panel shows, so none keep scoring during the three-second
        // wait.
        ClearBalls();
        GameOverPanel.SetActive(true); // Show game over panel
        yield return new WaitForSeconds(3);
        SceneManager.LoadScene("Main Menu");
    }

    // Shows the goal marker, spins and shrinks it, then spawns the Ball
    IEnumerator GoalEffectRoutine()
    {
        float scale = 0;
        this.GoalMarker.SetActive(true);
        yield return new WaitForSeconds(3f);
        while (scale < 2)
        {
            // Each frame's spin step grows with scale, so the marker turns faster as it shrinks.
            this.GoalMarker.transform.Rotate(Vector3.forward, scale * 1.5f * 360f);
            // Scale runs from 0 to 2 in about two seconds, so the size falls from 1 to 0. At scale
            // 1 the marker is at half size.
            this.GoalMarker.transform.localScale = new Vector2(1 - scale / 2, 1 - scale / 2);
            scale += Time.deltaTime;
            yield return null;
        }
        GoalMarker.SetActive(false);
        SpawnBall();
    }
}
