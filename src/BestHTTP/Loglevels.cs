using System;

namespace BestHTTP
{
    namespace Logger
    {

        /// <summary>
        /// Loglevel for the debug logs.
        /// </summary>
        public enum Loglevels : byte
        {
            /// <summary>
            /// With this level(or leveling value) every log output will be displayed.
            /// </summary>
            All = 0,

            /// <summary>
            /// In addition to the inherited messages, Information and up level log outputs will be displayed.
            /// </summary>
            Information = 1,

            /// <summary>
            /// In addition to the inherited messages, Warning and up level log outputs will be displayed.
            /// </summary>
            Warning = 2,

            /// <summary>
            /// In addition to the inherited messages, Error and up level log outputs will be displayed.
            /// </summary>
            Error = 3,

            /// <summary>
            /// In addition to the inherited messages, Exception and up level log outputs will be displayed.
            /// </summary>
            Exception = 4,

            /// <summary>
            /// With this level(or leveling value) no debug logs will be displayed.
            /// </summary>
            None = 5
        }
    }
}
