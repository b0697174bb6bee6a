/*
 * Moves a progress bar's handle and stretches its fill to show how far the song has played,
 * recomputing both each physics step from the game manager's clock.
 */
using UnityEngine;

public class SongProgress : MonoBehaviour
{
    private GameManager gameManager;
    private float minHandleX = 1.06f, maxHandleX = 1.655f;
    public Transform fillTransform, handleTransform;
    private Vector3 handlePosition = new Vector3(1.06f, -0.148f, 0.0f), fillScale = new Vector3(0, 0.1F, 1);
    private float maxFillWidth = 3.71f;
    [SerializeField]
    public PracticeUI practiceUI;

    void OnEnable()
    {
        GameObject managerObject = GameObject.Find("Game Manager");
        gameManager = managerObject.GetComponent<GameManager>();
    }

    void FixedUpdate()
    {
        if (gameManager.CurrentTime < 0)
            return;

        float progress;
        if (!GlobalVariables.Instance.isPracticeMode)
        {
            progress = (float)(gameManager.CurrentTime / gameManager.SongLength);
        }
        else
        {
            // Practice mode measures from PlayTimeOffset to song end: offset 30, length 130, time
            // 80 gives 0.5.
            progress = (float)((gameManager.CurrentTime - gameManager.PlayTimeOffset) / (gameManager.SongLength - gameManager.PlayTimeOffset));
        }

        progress = Mathf.Clamp(progress, 0f, 1f);

        // At progress 0.5 the handle sits at 1.3575 and the fill is 1.855 wide.
        handlePosition.x = minHandleX + (maxHandleX - minHandleX) * progress;
        fillScale.x = maxFillWidth * progress;

        fillTransform.localScale = fillScale;
        handleTransform.localPosition = handlePosition;
    }

    void Start()
    {
        fillTransform.localScale = fillScale;
        // Keeps the handle's scene height rather than the default y.
        handlePosition.y = handleTransform.localPosition.y;
        handleTransform.localPosition = handlePosition;
    }
}
