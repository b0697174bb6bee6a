/*
 * Drives a Pong ball whose velocity is kept in its own field and written into the Rigidbody2D
 * after each collision and serve. Start caches components and serves. Collisions bounce off
 * paddles and walls, score on goals and clamp speed. Each serve also picks a random look: the
 * animated status object, a built-in sprite or a custom scheme from GlobalVariables. That pick
 * decides whether Update spins the ball.
 */
using UnityEngine;
using System.Linq;

public class Ball : MonoBehaviour
{
    public PongersGame GameController;
    public float HorizontalSpeed;
    public float MaxVelocityX;
    Vector2 velocity;
    public float BounceSpread;
    private float rotSpeed = 0f;

    public float MaxVelocityY;
    private Rigidbody2D rb2D;
    public Sprite[] Sprites;
    private bool rotate;
    private SpriteRenderer dynamicBallRenderer;
    private Transform t;
    private CircleCollider2D c2D;
    private int customPicksInRow = 0;

    public int MaxSpawnAttempts;

    public GameObject StatusObject;
    public SpriteRenderer BackRenderer;
    public SpriteRenderer FrontRenderer;

    private bool useAudio;

    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.collider.CompareTag("Player"))
        {
            // The ball's height above the paddle centre, divided by four: a ball 2 units above
            // gives 0.5, and BounceSpread times that becomes the new vertical speed.
            float yP = (t.localPosition.y - other.collider.transform.localPosition.y) / 4f;
            // Reverses direction and speeds up by 30%, so -5 becomes 6.5 before the MaxVelocityX
            // clamp below.
            velocity.x *= -1.3f;
            // Any offset below 0.01, negative ones included, gets up to 0.2 of random jitter
            // either way.
            if (yP < 0.01f)
            {
                yP += Random.Range(-0.2f, 0.2f);
            }

            velocity.y = BounceSpread * yP;
            if (useAudio)
            {
                // Integer Random.Range excludes 9, so one of SoundEffect values 5 to 8 plays.
                BassAudioManager.Instance.PlaySound((SoundEffect)Random.Range(5, 9));
            }
            
        }

        // Untagged colliders act as walls: only the vertical direction flips.
        if (other.collider.CompareTag("Untagged"))
        {
            velocity.y *= -1;
            if (useAudio)
            {
                BassAudioManager.Instance.PlaySound((SoundEffect)Random.Range(5, 9));
            }
        }

        if (other.collider.CompareTag("Respawn"))
        {
            // Passes true when the ball is on the positive x side; the return skips the clamp
            // because ResetBall has already set the body's velocity.
            GameController.ScorePoint(t.localPosition.x > 0);
            ResetBall();
            if (useAudio)
            {
                BassAudioManager.Instance.PlaySound(SoundEffect.SongFail);
            }
            return;
        }


        // Limits magnitude while keeping the sign; a zero component takes the else branch and
        // stays 0.
        if (velocity.x < 0)
        {
            velocity.x = Mathf.Clamp(velocity.x, -MaxVelocityX, 0);
        }
        else
        {
            velocity.x = Mathf.Clamp(velocity.x, 0, MaxVelocityX);
        }

        if (velocity.y < 0)
        {
            velocity.y = Mathf.Clamp(velocity.y, -MaxVelocityY, 0);
        }
        else
        {
            velocity.y = Mathf.Clamp(velocity.y, 0, MaxVelocityY);
        }

        rb2D.velocity = velocity;
    }

    private void BlueBall()
    {
        dynamicBallRenderer.enabled = false;
        StatusObject.SetActive(true);
        int n = UnityEngine.Random.Range(0, 5);
        FrontRenderer.color = NoteColors.PastelColors[n];
        BackRenderer.color = NoteColors.SixLaneColors[n];
    }

    private void ResetBall()
    {
        NonRandomResetBall();

        // So, you don't always start rendering on the left
        bool rightWard = t.localPosition.x > 0;

        // Reset the ball
        t.localPosition = Vector2.zero;

        // randomServe is true only for the serve from Start; later serves go away from the side
        // the ball left, so a ball ending at positive x is served leftward.
        velocity.x = randomServe ? (Random.value > 0.5f ? HorizontalSpeed : -HorizontalSpeed) : (rightWard ? -HorizontalSpeed : HorizontalSpeed);
        // Vertical speed lies in [-MaxVelocityY/2, MaxVelocityY/2] plus 0.1: with 4 and
        // Random.value 0.25, -2 + 1 + 0.1 = -0.9.
        velocity.y = -(MaxVelocityY / 2) + (Random.value * MaxVelocityY) + 0.1f;
        rb2D.velocity = velocity;

        randomServe = false;
    }

    void NonRandomResetBall()
    {
        int ballLookCount = 0;
        if (GlobalVariables.Instance && GlobalVariables.Instance._customBallSchemes != null)
        {
            if (customPicksInRow++ < MaxSpawnAttempts)
            {
                ballLookCount = GlobalVariables.Instance._customBallSchemes.Count;
            }
        }
        ballLookCount += Sprites.Length;
        // Integer Random.Range excludes the upper bound, so -1 selects the animated ball and 0 to
        // ballLookCount - 1 select a sprite, with built-in sprites first and custom schemes after
        // them.
        int ballIndex = UnityEngine.Random.Range(-1, ballLookCount);

        // Indices -1 to 4 spin; higher ones freeze rotation.
        rotate = ballIndex <= 4;
        rotSpeed = 0f;
        rb2D.freezeRotation = !rotate;
        t.localRotation = Quaternion.identity;

        if (ballIndex == -1)
        {
            BlueBall();
            return;
        }

        // So, its visible
        dynamicBallRenderer.enabled = true;

        // Disable the animated ball
        StatusObject.SetActive(false);

        if (ballIndex >= Sprites.Length)
        {
            ballIndex -= Sprites.Length;
            dynamicBallRenderer.sprite = GlobalVariables.Instance._customBallSchemes.Values.ElementAt(ballIndex);
            // Custom sprites shift the collider by 0.32 on both axes; built-in ones use no offset.
            c2D.offset = new Vector2(0.32f, 0.32f);
            return;
        }

        dynamicBallRenderer.sprite = Sprites[ballIndex];
        customPicksInRow = 0;
        c2D.offset = Vector2.zero;
    }


    // Start is called before the first frame update
    void Start()
    {
        // Read once, so an audio manager that appears later is ignored.
        useAudio = BassAudioManager.Instance != null && !BassAudioManager.Instance.InitFailed;
        rb2D = GetComponent<Rigidbody2D>();
        dynamicBallRenderer = GetComponent<SpriteRenderer>();
        c2D = GetComponent<CircleCollider2D>();
        t = transform;
        ResetBall();
    }

    // Update is called once per frame
    void Update()
    {
        if (rotate)
        {
            // Spin accelerates: rotSpeed is degrees per frame and grows by 0.4 each second,
            // reaching 2 degrees per frame after 5 seconds.
            rotSpeed += 0.4f * Time.deltaTime;
            t.Rotate(Vector3.forward, rotSpeed);
        }
    }

    private bool randomServe = true;
}
