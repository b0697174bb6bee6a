/*
 * Input-field validator that admits a typed character only when the whole resulting text fits a
 * letter-first name pattern of letters, digits, underscores or hyphens.
 */
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;

[CreateAssetMenu(fileName = "Input Field Validator", menuName = "Clone Hero/Filename Input Field Validator")]
public class FilenameValidator : TMP_InputValidator
{
    public override char Validate(ref string text, ref int pos, char ch)
    {
        string input = text.Insert(pos, ch.ToString());
        
        // The pattern is unanchored, so the length test rejects partial matches: "1a" matches only
        // "a", length 1 versus 2.
        Match match = Regex.Match(input, @"[a-zA-Z][\w-]*");
        if (match.Success && match.Value.Length == input.Length)
        {
            text = text.Insert(pos, ch.ToString());
            pos++;
            return ch;
        }
        else
        {
            return (char)0;
        }
    }
}
