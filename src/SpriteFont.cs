using System.Linq;
using System.Text;
using UnityEngine;

public class SpriteFont : MonoBehaviour
{
    public SpriteRenderer[] DigitRenderers; // displaying digits
    public Sprite[] DigitSprites;           // the numbers
    public int MaxValue;                    // maximum number that can be displayed
    private StringBuilder text;
    public bool UseSpecialSprites;          // controls whether fixed digit positions show the special sprite
    private bool randomize;                 // controls numbers displaying randomly

    private int[] _cachedDigits;
    
    void Awake()
    {
        // Cache codes are 0–9 for a digit, -1 for a blank and -2 for the special sprite. A
        // renderer is only written when its code changes.
        _cachedDigits = Enumerable.Repeat(9, DigitRenderers.Length).ToArray();
    }

    void Start()
    {
        // set up the StringBuilder
        text = new StringBuilder(0, 20);

        // show zero with all leading digits hidden
        SetDisplayValue(0);

        // Read after the initial zero is drawn, so that zero is never randomized.
        randomize = GlobalVariables.localUser.lucky;
    }

    /// <summary>
    /// Starts at -1 so the first call, even with zero, draws.
    /// </summary>
    private int _lastDisplayedNumber = -1;

    public void SetDisplayValue(int number)
    {
        // Calls while inactive are dropped and don't update the last shown value.
        if (!isActiveAndEnabled) return;
        if (number > MaxValue)
        {
            number = MaxValue;
        }
        
        // Performance optimization
        if(number == _lastDisplayedNumber)
            return;
        _lastDisplayedNumber = number;

        var num = number;
        // Renderer 0 holds the least significant digit.
        for (int i = 0; i < DigitRenderers.Length; i++)
        {
            // hide leading zero
            if (num == 0 && i > 0)
            {
                if (_cachedDigits[i] != -1)
                {
                    DigitRenderers[i].sprite = null;
                    _cachedDigits[i] = -1;
                }
            }
            else
            {
                // Special sprite at fixed positions
                if (UseSpecialSprites && (i == 3 || i == 7))
                {
                    if(_cachedDigits[i] == -2)
                        continue;

                    DigitRenderers[i].sprite = DigitSprites[10];
                    _cachedDigits[i] = -2;
                    continue;
                }
                
                // Randomize number
                int result = randomize ? Random.Range(0, 10) : num % 10;
                // Special positions consume no digit, so later positions shift. With
                // UseSpecialSprites, 12345 shows 5, 4, 3 at positions 0–2, the special sprite at
                // 3, then 2 and 1.
                num /= 10;

                if (_cachedDigits[i] != result)
                {
                    DigitRenderers[i].sprite = DigitSprites[result];
                    _cachedDigits[i] = result;
                }
            }
            
        }
    }
}
