using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// The game in progress: its levels, which are completed, the score and the settings the session
/// was started with. A new game replaces the instance.
/// </summary>
public class SessionInfo
{
    public class LevelScoreItem
    {
        public string name;
        public int? quantityHundredths;
        public int score;
    }

    public static SessionInfo instance = new SessionInfo();

    public List<string> levels;
    public string serverUrl = string.Empty;
    public string supportEmail = string.Empty;
    public string surveyUrl = string.Empty;
    public int gameScore;
    public bool lastSessionUploadSuccessful;
    public List<LevelScoreItem> currentLevelScoreItems = new List<LevelScoreItem>();

    private readonly List<string> completedLevels = new List<string>();

    /// <summary>
    /// A new game from Resources/Settings.json.
    /// </summary>
    public static SessionInfo FromSettings()
    {
        JsonData settings = JsonMapper.ToObject(Resources.Load<TextAsset>("Settings").text);
        var session = new SessionInfo
        {
            levels = new List<string>(),
            serverUrl = (string)settings["serverUrl"],
            supportEmail = (string)settings["supportEmail"],
            surveyUrl = (string)settings["surveyUrl"]
        };
        foreach (JsonData level in settings["levels"])
        {
            session.levels.Add((string)level);
        }
        return session;
    }

    public int numCompletedLevels
    {
        get { return completedLevels.Count; }
    }

    public bool allLevelsCompleted
    {
        get { return GetNextLevelId() == null; }
    }

    public bool hasPersonalityLevels
    {
        get { return HasLevelsOfType(LevelType.PERSONALITY); }
    }

    public bool hasAptitudeLevels
    {
        get { return HasLevelsOfType(LevelType.APTITUDE); }
    }

    public void RecordLevelCompleted(string levelId)
    {
        completedLevels.Add(levelId);
    }

    /// <summary>
    /// The first level not yet completed, or null when there is none.
    /// </summary>
    public string GetNextLevelId()
    {
        return levels == null ? null : levels.Find(level => !completedLevels.Contains(level));
    }

    public LevelType? GetLevelTypeById(string levelId)
    {
        if (levelId != null && GlobalConsts.PERSONALITY_LEVEL_ID_TO_SCENE.ContainsKey(levelId))
        {
            return LevelType.PERSONALITY;
        }
        if (levelId != null && GlobalConsts.APTITUDE_LEVEL_ID_TO_SCENE.ContainsKey(levelId))
        {
            return LevelType.APTITUDE;
        }
        return null;
    }

    /// <summary>
    /// A break comes between a completed level and a next level of the other type.
    /// </summary>
    public bool ShouldShowBreakScreen()
    {
        string nextLevelId = GetNextLevelId();
        if (completedLevels.Count == 0 || nextLevelId == null)
        {
            return false;
        }
        LevelType? completedType = GetLevelTypeById(completedLevels[completedLevels.Count - 1]);
        return completedType != null && GetLevelTypeById(nextLevelId) == completedType.Value.Opposite();
    }

    private bool HasLevelsOfType(LevelType type)
    {
        return levels != null && levels.Exists(level => GetLevelTypeById(level) == type);
    }
}
