/*
 * Formats typed digits into "(XXX) XXX-XXXX" for a TextMesh Pro input field. Non-digits are
 * rejected. Each digit is appended along with any bracket, space or dash the format needs at that
 * length. The caret then moves to the end. Only the current text length is checked, not the
 * characters already there.
 */
using System;
using UnityEngine;

namespace TMPro
{
    [Serializable]
    public class TMP_PhoneNumberValidator : TMP_InputValidator
    {
        /// <summary>
        /// Writes the new text and caret through the ref parameters and returns the typed char. The
        /// incoming caret position is ignored.
        /// </summary>
        public override char Validate(ref string text, ref int pos, char ch)
        {
            Debug.Log("Trying to validate...");

            // Check if input is a non-digit.

            if (ch < '0' || ch > '9')
            {
                // The null char is returned for anything outside '0' to '9', leaving text and pos
                // unchanged.
                return (char)0;
            }
            else
            {
                // Get the length of the current value of the input field.

                var length = text.Length;
                
                // Build phone number according to format ... "(XXX) XXX-XXXX"
                
                for (var i = 0; i < length + 1; i++)
                {
                    // Only the pass where i equals the length appends anything, but every pass
                    // overwrites pos, so the result matches a single switch on length. At 14 or
                    // more characters no case matches on the last pass, so nothing is appended and
                    // pos stays 14.
                    switch (i)
                    {
                        
                        // Example: empty text and '5' give "(5" with pos 2.
                        case 0:
                        {
                            if (i == length)
                                text = "(" + ch;
                            pos = 2;
                            break;
                        }
                        case 1:
                        {
                            if (i == length)
                                text += ch;
                            pos = 2;
                            break;
                        }
                        case 2:
                        {
                            if (i == length)
                                text += ch;
                            pos = 3;
                            break;
                        }
                        case 3:
                        {
                            // Example: "(55" plus '5' gives "(555) " with pos 6, so the next digit
                            // goes through case 6.
                            if (i == length)
                                text += ch + ") ";
                            pos = 6;
                            break;
                        }
                        case 4:
                        {
                            // Cases 4 and 5 handle text that stops after the third digit or its
                            // bracket. For example, "(555" plus '1' gives "(555) 1".
                            if (i == length)
                                text += ") " + ch;
                            pos = 7;
                            break;
                        }
                        case 5:
                        {
                            if (i == length)
                                text += " " + ch;
                            pos = 7;
                            break;
                        }
                        case 6:
                        {
                            if (i == length)
                                text += ch;
                            pos = 7;
                            break;
                        }
                        case 7:
                        {
                            if (i == length)
                                text += ch;
                            pos = 8;
                            break;
                        }
                        case 8:
                        {
                            // Example: "(555) 12" plus '3' gives "(555) 123-" with pos 10.
                            if (i == length)
                                text += ch + "-";
                            pos = 10;
                            break;
                        }
                        case 9:
                        {
                            if (i == length)
                                text += "-" + ch;
                            pos = 11;
                            break;
                        }
                        case 10:
                        {
                            if (i == length)
                                text += ch;
                            pos = 11;
                            break;
                        }
                        case 11:
                        {
                            if (i == length)
                                text += ch;
                            pos = 12;
                            break;
                        }
                        case 12:
                        {
                            if (i == length)
                                text += ch;
                            pos = 13;
                            break;
                        }
                        case 13:
                        {
                            // This digit completes the format; as in every case, pos equals the
                            // new text length.
                            if (i == length)
                                text += ch;
                            pos = 14;
                            break;
                        }
                    }
                }

                return ch;
            }
        }
    }
}
