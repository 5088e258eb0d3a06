using BestHTTP.SecureProtocol.Org.BouncyCastle.Asn1;

namespace BestHTTP.SecureProtocol.Org.BouncyCastle.Asn1
{
    /// <summary>
    /// Base interface for types of ASN.1 that can be parsed in an incremental fashion.
    /// </summary>
	public interface Asn1SequenceParser
        : IAsn1Convertible
    {
        /// <summary>
        /// Each call returns the next element in encoding order.
        /// </summary>
        IAsn1Convertible ReadObject();
    }
}
