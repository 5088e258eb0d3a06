using System.Collections.Generic;
using GameCommon;
using UnityEngine;

/// <summary>
/// Constants shared by the game's scenes.
/// </summary>
public static class GlobalConsts
{
    public const float DEFAULT_LINEHEIGHT = 1f;

    /// <summary>
    /// Line heights for locales whose script needs more room than the default.
    /// </summary>
    public static readonly StringFloatInspectorPair[] LINEHEIGHT =
    {
        new StringFloatInspectorPair { key = "ar", value = 1.3f },
        new StringFloatInspectorPair { key = "th", value = 1.4f }
    };

    public static readonly Color TEXT_EMPHASIS_COLOUR = new Color(1f, 0.6f, 0f);

    /// <summary>
    /// Formatted with the game's name and version.
    /// </summary>
    public const string CREDITS_TEXT = "{0}\nVersion {1}\n\nDesign, art and programming by the studio's team.";

    /// <summary>
    /// Formatted with the company's name.
    /// </summary>
    public const string ENDING_GAME_TEXT = "Thank you for completing your tasks at {0}. Your results have been saved.";

    public static readonly Dictionary<string, string> PERSONALITY_LEVEL_ID_TO_SCENE = new Dictionary<string, string>
    {
        { "focus_group", "FocusGroupLevel" },
        { "identity", "IdentityLevel" }
    };

    /// <summary>
    /// No aptitude level is part of this game.
    /// </summary>
    public static readonly Dictionary<string, string> APTITUDE_LEVEL_ID_TO_SCENE = new Dictionary<string, string>();
}
