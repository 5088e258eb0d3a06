/*
 * Defines the protocol kinds and the IProtocol contract, which exposes a closed flag and an
 * event-handling hook. Internal enums follow for retry causes and SOCKS values, with explicit
 * numbers; SOCKSVersions and SOCKSMethods are stored as bytes.
 */
namespace BestHTTP
{
    public enum SupportedProtocols
    {
        Unknown,

        HTTP,
        WebSocket,
        ServerSentEvents,
    }

    public interface IProtocol
    {
        bool IsClosed { get; }

        void HandleEvents();
    }

    internal enum RetryCauses
    {
        None,
        Reconnect,
        Authenticate,
        ProxyAuthenticate,
    }

    internal enum SOCKSVersions : byte
    {
        Unknown = 0,

        V5 = 5
    }

    internal enum SOCKSMethods : byte
    {
        NoAuthenticationRequired = 0,
        GSSAPI = 1,
        UsernameAndPassword = 2,
        //INANA assigned...
        NoAcceptableMethods = 255
    }

    internal enum SOCKSAddressTypes
    {
        IPV4 = 1,
        DomainName = 3,
        IPv6 = 4
    }
}
