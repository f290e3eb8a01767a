/*
 * Shortens a string to a target length by keeping equal parts of its start and end around a
 * separator.
 */
using System;

namespace DragDropTest2
{
    public static class sTruncater
    {
        public static string truncateToLength(string toTruncate, int target, string seperator)
        {
            // For target 80 and "...", half is 38, giving 38+3+38 = 79 characters; if the
            // separator is longer than the target, half is negative, Substring throws and the
            // catch returns an empty string.
            int t = target - seperator.Length;
            int half = t / 2;

            if (toTruncate.Length <= target)
                return toTruncate;

            try
            {
                return string.Format("{0}{1}{2}", 
                    toTruncate.Substring(0, half),
                    seperator,
                    toTruncate.Substring(toTruncate.Length - half, half));
            }
            catch (Exception)
            {
                return "";
            }
        }

        public static string truncateToLength(string toTruncate, int target)
        {
            return truncateToLength(toTruncate, target, "...");
        }
    }
}
