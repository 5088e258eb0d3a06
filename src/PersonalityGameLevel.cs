/*
 * Ties a GameLevel to the personality channel: its API, its uploader and its level_start and
 * level_end events, each carrying levelId, all go through SCAPI.personalityInstance.
 */
using GameMetricsApi;

/// <summary>
/// A level logged to the personality session.
/// </summary>
public abstract class PersonalityGameLevel : GameLevel
{
    protected override IAPI GetApi()
    {
        return SCAPI.personalityInstance;
    }

    protected override SessionUploader GetSessionUploader()
    {
        return LevelUtils.PersonalitySessionUploader();
    }

    protected override void LogLevelStart()
    {
        GetApi().Log("level_start", levelId);
    }

    protected override void LogLevelEnd()
    {
        GetApi().Log("level_end", levelId);
    }
}
