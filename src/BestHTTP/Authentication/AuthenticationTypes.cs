/*
 * Names HTTP authentication schemes; Unknown, the zero value, is the default.
 */
using BestHTTP.Extensions;

namespace BestHTTP.Authentication
{
    public enum AuthenticationTypes
    {
        Unknown,

        Basic,
        Digest
    }
}
