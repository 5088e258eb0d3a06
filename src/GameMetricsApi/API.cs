/*
 * Collects game events in memory and sends JSON to a metrics server. ValidateSession posts a token
 * straight away. CreateSession records the session key and player id and marks the game started,
 * and Log appends timestamped events. SessionJson turns the session fields and all logged events
 * into one document. SessionUploader saves that document to a file named by fileId and later posts
 * it through Post, which is the single route for every request.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using LitJson;

namespace GameMetricsApi
{
    public class API : IAPI
    {
        /// <summary>
        /// One logged event; level and value may be null.
        /// </summary>
        private class Event
        {
            public string name;
            public string level;
            public int? value;
            public string time;
        }

        /// <summary>
        /// One client is shared by all instances. A request that runs past ten seconds is cancelled
        /// and reported as a connectivity error.
        /// </summary>
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        private readonly string serverUrl;
        private readonly List<Event> events = new List<Event>();
        /// <summary>
        /// Stays empty until CreateSession sets it, so JSON built before then carries empty
        /// strings.
        /// </summary>
        private string playerId = "";

        public bool gameStarted { get; private set; }
        private string sessionKey = "";
        internal string game { get; }

        /// <summary>
        /// Names the session's saved file, which keeps its name when the session gets its key.
        /// </summary>
        internal string fileId { get; } = Guid.NewGuid().ToString("N");

        public API(string serverUrl, string game)
        {
            this.serverUrl = serverUrl;
            this.game = game;
        }

        public INetworkResponse ValidateSession(string token)
        {
            // The request body is {"token": <token>}, posted to the validate path.
            var writer = new JsonWriter();
            writer.WriteObjectStart();
            writer.WritePropertyName("token");
            writer.Write(token);
            writer.WriteObjectEnd();
            return Post("validate", writer.ToString());
        }

        public void CreateSession(string token = "", string sessionKey = "", string playerId = "")
        {
            // A null argument is stored as an empty string, which keeps these JSON fields strings.
            this.sessionKey = sessionKey ?? "";
            this.playerId = playerId ?? "";
            gameStarted = true;
        }

        public void Log(string eventName, string levelId = null, int? value = null)
        {
            // The time is UTC in the round-trip ISO 8601 format.
            events.Add(new Event { name = eventName, level = levelId, value = value, time = DateTime.UtcNow.ToString("o") });
        }

        /// <summary>
        /// Builds the upload document: session_key, player_id, game, and an events array. Each
        /// event object has event, level, value and time fields, in the order Log received them.
        /// </summary>
        internal string SessionJson()
        {
            var writer = new JsonWriter();
            writer.WriteObjectStart();
            writer.WritePropertyName("session_key");
            writer.Write(sessionKey);
            writer.WritePropertyName("player_id");
            writer.Write(playerId);
            writer.WritePropertyName("game");
            writer.Write(game);
            writer.WritePropertyName("events");
            writer.WriteArrayStart();
            foreach (Event e in events)
            {
                writer.WriteObjectStart();
                writer.WritePropertyName("event");
                writer.Write(e.name);
                writer.WritePropertyName("level");
                writer.Write(e.level);
                writer.WritePropertyName("value");
                if (e.value.HasValue)
                {
                    writer.Write(e.value.Value);
                }
                else
                {
                    // A missing value is written as null through the string overload, so every
                    // event object has the same four keys.
                    writer.Write((string)null);
                }
                writer.WritePropertyName("time");
                writer.Write(e.time);
                writer.WriteObjectEnd();
            }
            writer.WriteArrayEnd();
            writer.WriteObjectEnd();
            return writer.ToString();
        }

        // Sent synchronously: the engine stand-in runs frames on simulated time, so the response
        // must be finished when returned for runs to be repeatable.
        internal INetworkResponse Post(string path, string json)
        {
            // The URL is serverUrl with path appended as plain text, so serverUrl must end with
            // the separator the server expects.
            var request = new HttpRequestMessage(HttpMethod.Post, serverUrl + path)
            {
                Content = new StringContent(json, Encoding.UTF8, "application/json")
            };
            try
            {
                using (HttpResponseMessage response = client.Send(request))
                {
                    // The whole body is read before the response is disposed.
                    string body = new StreamReader(response.Content.ReadAsStream()).ReadToEnd();
                    JsonData data = null;
                    try
                    {
                        // An empty body leaves serverResponse null. A body that is not JSON is
                        // dropped the same way, without failing the request.
                        data = body.Length > 0 ? JsonMapper.ToObject(body) : null;
                    }
                    catch (JsonException)
                    {
                    }
                    // HTTP error statuses do not throw here. They come back with ok false, their
                    // status code, and any parsed error body.
                    return new NetworkResponse { isFinished = true, ok = response.IsSuccessStatusCode, statusCode = (int)response.StatusCode, serverResponse = data };
                }
            }
            catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException || e is IOException)
            {
                // Network failures, timeouts and stream errors become connectivityError, with ok
                // false and statusCode 0. Any other exception passes to the caller.
                return new NetworkResponse { isFinished = true, connectivityError = true };
            }
        }
    }
}
