using BestHTTP.SecureProtocol.Org.BouncyCastle.Asn1;

namespace BestHTTP.SecureProtocol.Org.BouncyCastle.Asn1
{
    /// <summary>
    /// Base interface for types of ASN.1 that can be parsed in an incremental fashion.
    /// </summary>
	public interface Asn1SetParser
        : IAsn1Convertible
    {
        /// <summary>
        /// Elements come back in encoded order, one per call.
        /// </summary>
        IAsn1Convertible ReadObject();
    }
}
