/*
 * Shows a translated personal-best banner: Start disables the whole object when a global flag is
 * set, otherwise sets the text and hides the children until ShowBaseAnimation reactivates them.
 */
using TMPro;
using UnityEngine;

public class HighScoreDisplay : MonoBehaviour
{
	[SerializeField]
    private UnityEngine.Animator animator;
	
	[SerializeField]
	private TextMeshProUGUI displayText;
	
	[SerializeField]
	private GameObject objects;
	    
    public void ShowBaseAnimation(bool reverse = false)
    {
        // Reactivated before Play so the children are visible when either animation state starts.
        objects.SetActive(true);
        animator.Play(reverse ? "BaseAnimationBackwards" : "BaseAnimation");
    }
    
    private void Start()
    {
        if (GlobalVariables.ʷʲʺʷʻʳʾʶˁˀʷ.ʽʹʷʵʿʼʿʺʾʶʴ)
        {
            gameObject.SetActive(false);
        }
        else
        {
            displayText.text = LanguageManager.Instance.Translate("New Personal Best!");
            objects.SetActive(false);
        }
    }
}
