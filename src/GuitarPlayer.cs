/*
 * Builds a button bitmask from a guitar controller's five frets and open strum on each poll, then
 * judges whether a held mask still fits a previously hit chart note. PollButtonState rebuilds
 * pressedButtonMask for the local player before the base class runs, and ApplyInputState passes
 * that mask with each note to the shared gameplay state. IsCompatibleState tolerates extra held
 * buttons differently for chords, hopo/tap chords and single notes, depending on extraRules.
 */
using UnityEngine;

public sealed class GuitarPlayer : BaseGuitarPlayer
{
    public const ushort ButtonGreen  = 1;
    public const ushort ButtonRed    = 2;
    public const ushort ButtonYellow = 4;
    public const ushort ButtonBlue   = 8;
    public const ushort ButtonOrange = 16;
    public const ushort StrumFlag    = 64;

    protected override void ApplyInputState(ChartNote note)
    {
        base.ApplyInputState(note);
        GameplayState.Instance.RegisterNoteInput(this, note, pressedButtonMask);
    }

    public override ushort StrumMask => StrumFlag;

    /// <summary>
    /// Returns the highest set fret bit, or StrumFlag only when no fret is set; for mask 5 (green
    /// and yellow) it returns 4.
    /// </summary>
    private static int GetMaxAllowedPress(int buttons)
    {
        if ((buttons & ButtonOrange) != 0) return ButtonOrange;
        if ((buttons & ButtonBlue) != 0) return ButtonBlue;
        if ((buttons & ButtonYellow) != 0) return ButtonYellow;
        if ((buttons & ButtonRed) != 0) return ButtonRed;
        if ((buttons & ButtonGreen) != 0) return ButtonGreen;
        if ((buttons & StrumFlag) != 0) return StrumFlag;
        return 0;
    }

    /// <summary>
    /// Checks in the reverse order, so it returns the lowest set bit; for mask 5 it returns 1.
    /// </summary>
    private static int GetMaxAllowedPressCompMask(int buttons)
    {
        if ((buttons & StrumFlag) != 0) return StrumFlag;
        if ((buttons & ButtonGreen) != 0) return ButtonGreen;
        if ((buttons & ButtonRed) != 0) return ButtonRed;
        if ((buttons & ButtonYellow) != 0) return ButtonYellow;
        if ((buttons & ButtonBlue) != 0) return ButtonBlue;
        if ((buttons & ButtonOrange) != 0) return ButtonOrange;
        return 0;
    }

    protected override void PollButtonState()
    {
        if (!isBeingPlayed) return;
        if (profile.isRemotePlayer) return;

        // Cleared on every poll so that released buttons drop out of the mask.
        pressedButtonMask = 0;

        // Fret buttons
        if (inputHub.RewiredPlayer.GetButton(0)) pressedButtonMask |= ButtonGreen;
        if (inputHub.RewiredPlayer.GetButton(1)) pressedButtonMask |= ButtonRed;
        if (inputHub.RewiredPlayer.GetButton(2)) pressedButtonMask |= ButtonYellow;
        if (inputHub.RewiredPlayer.GetButton(3)) pressedButtonMask |= ButtonBlue;
        if (inputHub.RewiredPlayer.GetButton(4)) pressedButtonMask |= ButtonOrange;

        // Open strum
        if (pressedButtonMask == 0 && inputHub.RewiredPlayer.GetButton(8))
        {
            strumAnimCounter = 0;
            pressedButtonMask |= StrumFlag;
        }

        base.PollButtonState();
    }

    protected override bool IsCompatibleState(ChartNote prev, ushort packet)
    {
        ushort expected = prev.IsDisjoint ? prev.ChordButtons : prev.Buttons;
        if (packet == expected) return true;

        if (prev.IsChord)
        {
            if (prev.IsHopoOrTap)
            {
                // XOR yields the differing buttons; for packet 7 and expected 3 the delta is 4.
                int pressDelta = packet ^ expected;
                if (extraRules && pressDelta > GetMaxAllowedPress(expected))
                {
                    if (packet == StrumFlag && expected != StrumFlag) return false;
                    // This holds only when every differing bit is an extra press: 7 - 4 = 3
                    // passes, while packet 1 with expected 3 fails.
                    return (packet - pressDelta) == expected;
                }
                int maxPress = GetMaxAllowedPressCompMask(expected);
                if (pressDelta > maxPress) return false;
                return (packet - pressDelta) == expected;
            }
        }
        else if (extraRules)
        {
            if (packet != expected && (packet & expected) == expected)
            {
                if (packet == StrumFlag && expected != StrumFlag) return false;
                if ((packet & StrumFlag) != 0 && packet != StrumFlag && expected == StrumFlag) return false;
                int released = packet & ~expected;
                // For expected 4 this is 3, covering green and red.
                int lowestBit = expected - 1;
                // A higher extra fret passes only with nothing below the expected one held: packet
                // 12, expected 4 gives released 8, and 12 & 3 = 0.
                if (released > expected && (packet & lowestBit) == 0) return true;
                if (released < expected) return true;
                if (released > 0) return false;
            }
        }
        else
        {
            if (packet == StrumFlag && expected != StrumFlag) return false;
            if ((packet & StrumFlag) != 0 && packet != StrumFlag && expected == StrumFlag) return false;
            // For expected 4 and packet 6, the XOR is 2, which is below 4, so the mask is
            // accepted.
            if (packet > expected && (packet ^ expected) < expected) return true;
        }
        return packet == expected;
    }
}
