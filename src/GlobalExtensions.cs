using UnityEngine;

namespace GlobalExtensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// "score" gives "Score". Null or empty strings come back unchanged.
        /// </summary>
        public static string FirstCharToUpper(this string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return s;
            }
            return char.ToUpper(s[0]) + s.Substring(1);
        }

        public static bool IsNullOrEmpty(this string s)
        {
            return string.IsNullOrEmpty(s);
        }
    }

    public static class ArrayExtensions
    {
        /// <summary>
        /// Fisher-Yates shuffle in place, using Unity's random generator.
        /// </summary>
        public static void Shuffle<T>(this T[] array)
        {
            for (int i = array.Length - 1; i > 0; i--)
            {
                int j = Random.Range(0, i + 1);
                T temp = array[i];
                array[i] = array[j];
                array[j] = temp;
            }
        }
    }

    public static class GameObjectExtensions
    {
        /// <summary>
        /// Fades every character of a charset sprite; see Charset.AnimateAlpha.
        /// </summary>
        public static void AnimateAlpha(this GameObject go, float toAlpha, float duration)
        {
            Charset.AnimateAlpha(go, toAlpha, duration);
        }
    }
}
