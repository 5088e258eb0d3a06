namespace BestHTTP
{
    namespace Forms
    {
        /// <summary>
        /// Automatic is 0, so an unset field selects automatic mode. RawJSon sends a JSON body
        /// instead of form fields.
        /// </summary>
        public enum HTTPFormUsage
        {
            /// <summary>
            /// Automatic discovery mode. If every fiels are added as a text, uses the UrlEncoded mode, otherwise selects Multipart mode.
            /// </summary>
            Automatic,

            /// <summary>
            /// Simple url encoded form to send key-value pairs.
            /// </summary>
            UrlEncoded,

            /// <summary>
            /// Multipart form to send binary data.
            /// </summary>
            Multipart,

            /// <summary>
            /// Raw JSon object sent in the request's body.
            /// </summary>
            RawJSon,
        }
    }
}
