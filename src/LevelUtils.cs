/*
 * Static helpers over the shared SessionInfo.instance and scene loading: the current level's id
 * and type, a coroutine back to the title scene, and a new SessionUploader for each metrics
 * channel. The level helpers need SessionInfo.instance to be set first.
 */
using System.Collections;
using GameMetricsApi;
using UnityEngine.SceneManagement;

public static class LevelUtils
{
    /// <summary>
    /// The level being played: the session's first level not yet completed.
    /// </summary>
    public static string GetCurrentLevelId()
    {
        return SessionInfo.instance.GetNextLevelId();
    }

    public static LevelType? GetCurrentLevelType()
    {
        return SessionInfo.instance.GetLevelTypeById(GetCurrentLevelId());
    }

    public static IEnumerator ReturnToTitleScreen()
    {
        yield return SceneManager.LoadSceneAsync("TitleScreen");
    }

    public static SessionUploader PersonalitySessionUploader()
    {
        return new SessionUploader(SCAPI.personalityInstance, "personality_sessions");
    }

    public static SessionUploader AptitudeSessionUploader()
    {
        return new SessionUploader(SCAPI.aptitudeInstance, "aptitude_sessions");
    }
}
