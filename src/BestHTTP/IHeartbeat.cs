using System;

namespace BestHTTP
{
    namespace Extensions
    {
        /// <summary>
        /// Common interface for HeartbeatManager and chidren like WebSocketResponse or EventSourceResponse
        /// </summary>
        public interface IHeartbeat
        {
            /// <summary>
            /// Called on each heartbeat tick with a TimeSpan argument.
            /// </summary>
            void OnHeartbeatUpdate(TimeSpan dif);
        }
    }
}
