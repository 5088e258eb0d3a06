/*
 * Internal contract whose GetDigest returns a computed digest as a byte array.
 */
using BestHTTP.SecureProtocol.Org.BouncyCastle.Asn1;
using BestHTTP.SecureProtocol.Org.BouncyCastle.Utilities.IO;
using BestHTTP.SecureProtocol.Org.BouncyCastle.Cms;

namespace BestHTTP.SecureProtocol.Org.BouncyCastle.Cms
{
    internal interface IDigestCalculator
	{
		byte[] GetDigest();
	}
}
