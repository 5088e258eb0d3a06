/*
 * The session and logging calls that game code makes on the metrics client, which API implements.
 */
namespace GameMetricsApi
{
    public interface IAPI
    {
        bool gameStarted { get; }
        INetworkResponse ValidateSession(string token);
        void CreateSession(string token = "", string sessionKey = "", string playerId = "");
        void Log(string eventName, string levelId = null, int? value = null);
    }
}
