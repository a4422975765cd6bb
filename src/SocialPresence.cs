/*
 * Static hooks for setting rich presence during play or in menus; both bodies are empty, so calls
 * have no effect.
 */
using UnityEngine;

class SocialPresence : MonoBehaviour
{
    public static void SetRichPresencePlaying(HSGlobals.GameGlobals.GameMode gameMode, HSGlobals.GameGlobals.SkillLevel skillLevel, int level)
    {
    }

    public static void SetRichPresenceInMenu()
    {
    }
}
