/*
 * Describes a finished request's outcome: a success flag, the HTTP status, the parsed JSON body,
 * and whether the network failed.
 */
using LitJson;

namespace GameMetricsApi
{
    public interface INetworkResponse
    {
        bool isFinished { get; }
        bool ok { get; }
        JsonData serverResponse { get; }
        int statusCode { get; }
        bool connectivityError { get; }
    }

    /// <summary>
    /// A settable holder that API.Post fills in and returns.
    /// </summary>
    public class NetworkResponse : INetworkResponse
    {
        public bool isFinished { get; set; }
        public bool ok { get; set; }
        public JsonData serverResponse { get; set; }
        public int statusCode { get; set; }
        public bool connectivityError { get; set; }
    }
}
