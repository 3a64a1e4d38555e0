// Stand-in for the game's text, input, camera, HUD and terrain helpers (the game is the host program and
// is not rebuilt): only the members that the mod calls.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class Localization
{
    public static Localization instance { get; } = new();
    private readonly Dictionary<string, string> m_words = new();

    public void AddWord(string key, string text) => m_words[key] = text;

    /// <summary>Replaces each $word by its text, or by [word] when it has none.</summary>
    public string Localize(string text) => Regex.Replace(text, @"\$(\w+)", match => m_words.TryGetValue(match.Groups[1].Value, out string word) ? word : $"[{match.Groups[1].Value}]");
}

public static class Utils
{
    public static string GetPrefabName(GameObject gameObject)
    {
        int clone = gameObject.name.IndexOf("(Clone)", System.StringComparison.Ordinal);
        return clone < 0 ? gameObject.name : gameObject.name.Substring(0, clone);
    }
}

public static class StringExtensionMethods
{
    /// <summary>The same number for the same text on every run and machine (FNV-1a).</summary>
    public static int GetStableHashCode(this string text)
    {
        unchecked
        {
            uint hash = 2166136261;
            foreach (char c in text)
            {
                hash = (hash ^ c) * 16777619;
            }
            return (int)hash;
        }
    }
}

public class Hud
{
    public static Hud instance;
    public int m_staminaBarFlashes;

    public void StaminaBarEmptyFlash() => m_staminaBarFlashes++;
}

public class GameCamera : MonoBehaviour
{
    public static GameCamera instance;

    private void Awake() => instance = this;
}

public static class ZInput
{
    /// <summary>The buttons released this frame, set by the host as the device would.</summary>
    public static readonly HashSet<string> s_buttonsUp = new();

    public static bool GetButtonUp(string name) => s_buttonsUp.Contains(name);
}

public class Heightmap : MonoBehaviour
{
}

public class TerrainModifier : MonoBehaviour
{
    private static readonly List<TerrainModifier> Modifiers = new();

    private void Awake() => Modifiers.Add(this);

    public static Piece FindClosestModifierPieceInRange(Vector3 point, float range)
    {
        Piece closest = null;
        foreach (TerrainModifier modifier in Modifiers)
        {
            float distance = Vector3.Distance(point, modifier.transform.position);
            Piece piece = modifier ? modifier.GetComponent<Piece>() : null;
            if (piece && distance <= range)
            {
                closest = piece;
                range = distance;
            }
        }
        return closest;
    }
}
