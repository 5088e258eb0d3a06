/*
 * Turns a failed response into a short code for error messages.
 */
namespace GameMetricsApi
{
    public static class MetricsApiUtils
    {
        public static string FormatErrorCode(INetworkResponse response)
        {
            var data = response.serverResponse;
            if (data != null && data.IsObject && data.ContainsKey("error_code"))
            {
                return data["error_code"].ToString();
            }
            // Without an error_code field the status is used: 500 gives N500, and a connectivity
            // error gives N0.
            return "N" + response.statusCode;
        }
    }
}
