/*
 * Small static helpers used by the screens: tile labels from an index, a one-button message box,
 * character stripping for strings, the puzzle score formula and point distance.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;

namespace DorsaRio
{
    public static class Helpers
    {

        // used for converting number to puzzle piece index for GamePlay drawTiles();
        public static String convertToLetter(int index)
        {
            String alphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            int length = alphabet.Length;
            // Index 0 to 25 gives "A" to "Z". The branches below prefix A to E for each further
            // block of 26, so 27 gives "AB" and 60 gives 60-52=8, which is "BI". Indexes 156 and
            // above give "-", and a negative index throws from Substring.
            if (index < length)
            {
                return alphabet.Substring(index, 1);
            }
            else if ((index >= length) && (index < (length * 2)))
            {
                return "A" + alphabet.Substring((index-length), 1);
            }
            else if ((index >= (length * 2)) && (index < (length * 3)))
            {
                return "B" + alphabet.Substring((index - (length * 2)), 1);
            }
            else if ((index >= (length * 3)) && (index < (length * 4)))
            {
                return "C" + alphabet.Substring((index - (length * 3)), 1);
            }
            else if ((index >= (length * 4)) && (index < (length * 5)))
            {
                return "D" + alphabet.Substring((index - (length * 4)), 1);
            }
            else if ((index >= (length * 5)) && (index < (length * 6)))
            {
                return "E" + alphabet.Substring((index - (length * 5)), 1);
            }
            
            return "-";
        }

        // for SELECTCATEGORYSCREEN only as it has custom functionality on locking premium skus
        public static void showMessageBox(String title, String message)
        {
            // The list holds one "Ok" button label for the dialog.
            IEnumerable<string> buttons = new List<string> { "Ok" };
            MessageBox.Show(title, message, buttons);
        }

        public static String phpCleanString(String tempString)
        {
            // Every listed character is removed wherever it appears, then the ends are trimmed.
            // "a=b & c" becomes "ab  c".
            return tempString.Replace("%", "").Replace("^", "").Replace("&", "").Replace("=", "").Replace("[", "").Replace("{", "").Replace("]", "").Replace("}", "").Replace("\\", "").Replace("<", "").Replace(">", "").Replace("\"", "").Replace("/", "").Replace("?", "").Trim();
        }

        public static float calculateScore(int days, int hours, int minutes, int seconds, int totalMoves)
        {
            //WORTH 100,000 POINTS
            if (days > 0)
            {
                // Days, hours and minutes are folded down into one total in seconds.
                hours = hours + (days * 24);
            }
            if (hours > 0)
            {
                minutes = minutes + (hours * 60);
            }
            if (minutes > 0)
            {
                seconds = seconds + (minutes * 60);
            }

            float tempScore = 0;
            if (seconds == 0 || totalMoves == 0)
            {
                tempScore = 0;
            }
            else
            {
                float weightForSeconds = 1;
                float weightForTotalMoves = 1;
                float maxScoreAchievable = 100000; // HERE IS THE BEST POSSIBLE SCORE A GAMER CAN GET (IF THEY TAKE 1 SECOND AND 1 MOVE)

                // The score is 100000 / (seconds × moves). For 1 minute 40 seconds and 20 moves:
                // seconds = 100, so 100000 / 2000 = 50.
                tempScore = ((weightForSeconds / seconds) * (weightForTotalMoves / totalMoves)) * maxScoreAchievable;
            }

            return tempScore;
        }

        public static double getDistance(Vector2 point1, Vector2 point2)
        {
            double x1 = point2.X - point1.X;
            double x2 = x1 * x1;

            double y1 = point2.Y - point1.Y;
            double y2 = y1 * y1;

            // Euclidean distance in double precision: (0,0) to (3,4) gives 5.
            return Math.Sqrt(x2 + y2);
        }

    }
}
