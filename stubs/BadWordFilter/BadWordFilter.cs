// Stand-in for the BadWordFilter plug-in: checks a name against a short list of bad words.
using System;

namespace BadWordFilter
{
    public static class WordFilter
    {
        static readonly string[] badWords = { "fuck", "shit", "bitch", "cunt", "asshole", "bastard" };

        public static bool ContainsBadWord(string name)
        {
            string lower = name.ToLowerInvariant();
            return Array.Exists(badWords, w => lower.Contains(w));
        }
    }
}
