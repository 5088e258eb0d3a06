using GameMetricsApi;

/// <summary>
/// The metrics sessions of the game in progress: one for personality levels, one for aptitude
/// levels.
/// </summary>
public static class SCAPI
{
    public static API personalityInstance;
    public static API aptitudeInstance;

    static SCAPI()
    {
        NewGame();
    }

    /// <summary>
    /// Fresh sessions on the server of the current SessionInfo.
    /// </summary>
    public static void NewGame()
    {
        personalityInstance = new API(SessionInfo.instance.serverUrl, "personality");
        aptitudeInstance = new API(SessionInfo.instance.serverUrl, "aptitude");
    }

    public static void LogBoth(string eventName)
    {
        personalityInstance.Log(eventName);
        aptitudeInstance.Log(eventName);
    }
}
