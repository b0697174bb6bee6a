/*
 * Input-field validator that admits a typed character only while the text stays at most six
 * hexadecimal digits, in either case.
 */
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;

[CreateAssetMenu(fileName = "Input Field Validator", menuName = "Clone Hero/Hex Color Input Field Validator")]
public class HexValidator : TMP_InputValidator
{
    public override char Validate(ref string text, ref int pos, char ch)
    {
        string input = text.Insert(pos, ch.ToString());
        
        // Uppercasing first lets lowercase digits pass; a seventh character, as in "FF00AA0",
        // fails the {0,6} bound.
        Match match = Regex.Match(input.ToUpperInvariant(), @"^[0123456789ABCDEF]{0,6}$");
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
