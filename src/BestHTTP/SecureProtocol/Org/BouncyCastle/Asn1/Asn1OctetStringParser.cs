using System.IO;

namespace BestHTTP.SecureProtocol.Org.BouncyCastle.Asn1
{
    /// <summary>
    /// Interface to an ASN.1 octet string - octets block that represents a byte array.
    /// </summary>
    public interface Asn1OctetStringParser
        : IAsn1Convertible
    {
        /// <summary>
        /// Return an OCTET STRING octet data stream.
        /// </summary>
        /// <returns>A stream containing the octets for this string.</returns>
        Stream GetOctetStream();
    }
}
