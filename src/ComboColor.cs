using UnityEngine;

/// <summary>
/// Draws the combo meter: the combo count picks a multiplier and a fill digit, and these choose the
/// sprites and colors of three layered renderers.
/// </summary>
public class ComboColor : MonoBehaviour, IColorCombo
{
    private Color currentColor;

    private Color currentGlowColor;

    public SpriteRenderer BaseRenderer;

    public SpriteRenderer MainRenderer;

    public SpriteRenderer MiddleRenderer;

    public SpriteRenderer OuterRenderer;

    private bool starPowerActive;

    private int combo;

    public Sprite[] MainSprites;

    public Sprite[] MiddleSprites;

    public Sprite[] OuterSprites;

    private ColorProfile settings;

    /// <summary>
    /// Indexed by multiplier 1 to 4; index 5 is the star power color, and LoadColors fills the
    /// array.
    /// </summary>
    private Color[] comboColors = new Color[6];

    private Color[] glowColors = new Color[6];

    public ColorProfile Settings
    {
        get
        {
            return settings;
        }
        set
        {
            settings = value;
        }
    }

    ColorProfile IColorCombo.Palette { get => Settings; set => Settings = value; }

    private int maxMultiplier = 4;

    private void Start()
    {
        // This runs before LoadColors, so the first draw uses color entries that are not set yet,
        // and they stay until the next update.
        UpdateCombo(0);
        LoadColors(Settings);
    }

    public void StartStarPower()
    {
        starPowerActive = true;
        UpdateCombo(combo);
    }

    public void UpdateCombo(int newCombo)
    {
        combo = newCombo;
        // Ten hits per multiplier step: combo 25 gives multiplier 3 and digit 5, and combo 30 or
        // more is capped at 4 with digit 10.
        int multiplier = newCombo / 10 + 1;
        int digit;
        if (multiplier >= maxMultiplier)
        {
            multiplier = maxMultiplier;
            digit = 10;
        }
        else
        {
            digit = newCombo % 10;
            // An exact multiple of ten above zero shows a full meter: combo 20 gives multiplier 3
            // with digit 10, not 0.
            if (multiplier > 1 && digit == 0)
            {
                digit = 10;
            }
        }
        if (starPowerActive)
        {
            if (GameSettings.ˁʿʼʴʾʷʽʼʵʼʷ)
            {
                currentColor = comboColors[5];
                currentGlowColor = glowColors[5];
            }
            else
            {
                currentColor = comboColors[multiplier];
                currentGlowColor = glowColors[multiplier];
            }
            // Doubling happens after the color is chosen, so a capped 4 becomes 8, and
            // MiddleSprites and OuterSprites must reach index 8.
            if (multiplier == 0)
            {
                multiplier = 2;
            }
            else
            {
                multiplier *= 2;
            }
        }
        else
        {
            currentColor = comboColors[multiplier];
            currentGlowColor = glowColors[multiplier];
        }
        MainRenderer.sprite = MainSprites[digit];
        // Without star power, multiplier 1 clears the middle and outer layers.
        if (multiplier > 1)
        {
            MiddleRenderer.sprite = MiddleSprites[multiplier];
            OuterRenderer.sprite = OuterSprites[multiplier];
        }
        else
        {
            MiddleRenderer.sprite = null;
            OuterRenderer.sprite = null;
        }
        SpriteRenderer spriteRenderer = MiddleRenderer;
        Color color;
        // The main and middle layers share the combo color, while the outer layer takes the glow
        // color.
        MainRenderer.color = (color = MainRenderer.color = currentColor);
        spriteRenderer.color = color;
        OuterRenderer.color = currentGlowColor;
    }

    public void ActivateStarPower()
    {
        starPowerActive = true;
        UpdateCombo(combo);
    }

    protected void LoadColors(ColorProfile profile)
    {
        comboColors[0] = Color.black;
        comboColors[1] = profile.ComboOne;
        comboColors[2] = profile.ComboTwo;
        comboColors[3] = profile.ComboThree;
        comboColors[4] = profile.ComboFour;
        comboColors[5] = profile.ComboSpActive;
        glowColors[0] = new Color(0f, 0f, 0f, 0f);
        glowColors[1] = new Color(0f, 0f, 0f, 0f);
        glowColors[2] = profile.ComboTwoGlow;
        glowColors[3] = profile.ComboThreeGlow;
        glowColors[4] = profile.ComboFourGlow;
        glowColors[5] = profile.ComboSpActiveGlow;
        // This sets alpha to 0.85 on every entry, including the zero-alpha glows at 0 and 1.
        for (int i = 0; i < comboColors.Length; i++)
        {
            Color color = glowColors[i];
            color.a = 0.85f;
            glowColors[i] = color;
            color = comboColors[i];
            color.a = 0.85f;
            comboColors[i] = color;
        }
    }

    /// <summary>
    /// Clearing the flag and redrawing drops the doubled multiplier at once.
    /// </summary>
    public void EndStarPower()
    {
        starPowerActive = false;
        UpdateCombo(combo);
    }
}
