/*
 * Checks a 16-character code by recomputing its last character from the first 15. Each character
 * maps to a number that depends on whether its zero-based position is even or odd. The numbers are
 * summed, and the sum modulo 26 picks a letter from A to Z that must equal the 16th character.
 * Only the length and this check letter are tested; the shape of the other characters is not.
 */
using System;

namespace Pelritro.Mobile.LorlaRex.TheApp.Utils
{
    internal static class VerificaFormaleCodiceFiscale
    {
        /// <summary>
        /// Returns true only when the input has 16 characters and its last one matches the computed
        /// check letter. The argument must not be null, because ToUpper is called on it first.
        /// </summary>
        public static bool VerificaCodiceFiscale(string Codice)
        {
            bool VerificaCodiceFiscale = false;
            // Upper-casing lets a lower-case code pass and makes the letter lookup in
            // ValoreDelCarattere match.
            Codice = Codice.ToUpper();
            // The length check must come first, because the Substring calls below would throw on
            // shorter input.
            if (Codice.Length != 16)
            {
                VerificaCodiceFiscale = false;
                return VerificaCodiceFiscale;
            }

            // Substring(15, 1) is the last character as a string. For example, if the first 15
            // characters add up to 27, then 27 % 26 = 1 gives "B", so the code is valid only if it
            // ends in B.
            if (Codice.Substring(15, 1) == CalcolaCodiceControllo(Codice.Substring(0, 15)))
            {
                VerificaCodiceFiscale = true;
                return VerificaCodiceFiscale;
            }
            else
            {
                VerificaCodiceFiscale = false;
                return VerificaCodiceFiscale;
            }
        }

        /// <summary>
        /// Given exactly 15 characters, returns the expected check letter as a one-character
        /// string. The "0" branch is not reached from VerificaCodiceFiscale, which always passes
        /// exactly 15 characters.
        /// </summary>
        private static string CalcolaCodiceControllo(string Codice)
        {
            int Totale = 0;
            Codice = Codice.ToUpper();
            if (Codice.Length != 15)
            {
                return "0";
            }
            
            // Positions start at 0, so the first, third, fifth and later odd-numbered characters
            // use the even-position values.
            for (int i = 0; i <= Codice.Length - 1; i++)
            {
                Totale = Totale + ValoreDelCarattere(Codice.Substring(i, 1), i);
            }

            // The largest value is 25, so the sum is at most 15 × 25 = 375, and the remainder is 0
            // to 25. Adding 65 maps this onto the character codes for 'A' to 'Z', so 0 gives 'A'
            // and 25 gives 'Z'.
            Totale = Totale % 26;
            return Convert.ToChar(Totale + 65).ToString();
        }

        /// <summary>
        /// Returns one character's value at a zero-based position. The digits 0 to 9 share the
        /// values of the letters A to J. At odd positions a letter's value is its place in the
        /// alphabet counting from zero (A = 0, Z = 25), and a digit's is itself. Even positions use
        /// a separate table that is not in order.
        /// </summary>
        private static int ValoreDelCarattere(string Carattere, int Posizione)
        {
            int SottoTotale = 0;
            switch (Carattere)
            {
                // For example, "A" or "0" at position 0 adds 1, and at position 1 adds 0.
                case "A": case "0":
                    if (Posizione % 2 == 0)
                    {
                        SottoTotale = 1;
                    }
                    else
                    {
                        SottoTotale = 0;
                    }

                    break;
                case "B": case "1":
                    if (Posizione % 2 == 0)
                    {
                        SottoTotale = 0;
                    }
                    else
                    {
                        SottoTotale = 1;
                    }

                    break;
                case "C": case "2":
                    if (Posizione % 2 == 0)
                    {
                        SottoTotale = 5;
                    }
                    else
                    {
                        SottoTotale = 2;
                    }

                    break;
                case "D": case "3":
                    if (Posizione % 2 == 0)
                    {
                        SottoTotale = 7;
                    }
                    else
                    {
                        SottoTotale = 3;
                    }

                    break;
                case "E": case "4":
                    if (Posizione % 2 == 0)
                    {
                        SottoTotale = 9;
                    }
                    else
                    {
                        SottoTotale = 4;
                    }

                    break;
                case "F": case "5":
                    if (Posizione % 2 == 0)
                    {
                        SottoTotale = 13;
                    }
                    else
                    {
                        SottoTotale = 5;
                    }

                    break;
                case "G": case "6":
                    if (Posizione % 2 == 0)
                    {
                        SottoTotale = 15;
                    }
                    else
                    {
                        SottoTotale = 6;
                    }

                    break;
                case "H": case "7":
                    if (Posizione % 2 == 0)
                    {
                        SottoTotale = 17;
                    }
                    else
                    {
                        SottoTotale = 7;
                    }

                    break;
                case "I": case "8":
                    if (Posizione % 2 == 0)
                    {
                        SottoTotale = 19;
                    }
                    else
                    {
                        SottoTotale = 8;
                    }

                    break;
                case "J": case "9":
                    if (Posizione % 2 == 0)
                    {
                        SottoTotale = 21;
                    }
                    else
                    {
                        SottoTotale = 9;
                    }

                    break;
                // From K on, each case holds a single letter, because the ten digits pair only
                // with A to J.
                case "K":
                    if (Posizione % 2 == 0)
                    {
                        SottoTotale = 2;
                    }
                    else
                    {
                        SottoTotale = 10;
                    }

                    break;
                case "L":
                    if (Posizione % 2 == 0)
                    {
                        SottoTotale = 4;
                    }
                    else
                    {
                        SottoTotale = 11;
                    }

                    break;
                case "M":
                    if (Posizione % 2 == 0)
                    {
                        SottoTotale = 18; 
                    }
                    else
                    {
                        SottoTotale = 12;
                    }

                    break;
                case "N":
                    if (Posizione % 2 == 0)
                    {
                        SottoTotale = 20;
                    }
                    else
                    {
                        SottoTotale = 13;
                    }

                    break;
                case "O":
                    if (Posizione % 2 == 0)
                    {
                        SottoTotale = 11; 
                    }
                    else
                    {
                        SottoTotale = 14;
                    }

                    break;
                case "P":
                    if (Posizione % 2 == 0)
                    {
                        SottoTotale = 3; 
                    }
                    else
                    {
                        SottoTotale = 15;
                    }

                    break;
                case "Q":
                    if (Posizione % 2 == 0)
                    {
                        SottoTotale = 6;
                    }
                    else
                    {
                        SottoTotale = 16;
                    }

                    break;
                case "R":
                    if (Posizione % 2 == 0)
                    {
                        SottoTotale = 8; 
                    }
                    else
                    {
                        SottoTotale = 17;
                    }

                    break;
                case "S":
                    if (Posizione % 2 == 0)
                    {
                        SottoTotale = 12; 
                    }
                    else
                    {
                        SottoTotale = 18;
                    }

                    break;
                case "T":
                    if (Posizione % 2 == 0)
                    {
                        SottoTotale = 14; 
                    }
                    else
                    {
                        SottoTotale = 19;
                    }

                    break;
                case "U":
                    if (Posizione % 2 == 0)
                    {
                        SottoTotale = 16; 
                    }
                    else
                    {
                        SottoTotale = 20;
                    }

                    break;
                case "V":
                    if (Posizione % 2 == 0)
                    {
                        SottoTotale = 10;
                    }
                    else
                    {
                        SottoTotale = 21;
                    }

                    break;
                // W and Y have the same value at both kinds of position.
                case "W":
                    if (Posizione % 2 == 0)
                    {
                        SottoTotale = 22; 
                    }
                    else
                    {
                        SottoTotale = 22;
                    }

                    break;
                case "X":
                    if (Posizione % 2 == 0)
                    {
                        SottoTotale = 25; 
                    }
                    else
                    {
                        SottoTotale = 23;
                    }

                    break;
                case "Y":
                    if (Posizione % 2 == 0)
                    {
                        SottoTotale = 24;
                    }
                    else
                    {
                        SottoTotale = 24;
                    }

                    break;
                case "Z":
                    if (Posizione % 2 == 0)
                    {
                        SottoTotale = 23;
                    }
                    else
                    {
                        SottoTotale = 25;
                    }

                    break;
                // Any other character adds 0 and so leaves the check letter unchanged.
                default:
                    SottoTotale = 0;
                    break;
            }
            return SottoTotale;
        }
    }
}
