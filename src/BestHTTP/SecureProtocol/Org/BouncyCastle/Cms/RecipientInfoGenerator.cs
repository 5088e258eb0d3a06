/*
 * Internal contract that produces an ASN.1 CMS RecipientInfo for a given content-encryption key,
 * with a SecureRandom passed in for any randomness it needs.
 */
using BestHTTP.SecureProtocol.Org.BouncyCastle.Asn1.Cms;
using BestHTTP.SecureProtocol.Org.BouncyCastle.Crypto.Parameters;
using BestHTTP.SecureProtocol.Org.BouncyCastle.Security;
using BestHTTP.SecureProtocol.Org.BouncyCastle.Cms;

namespace BestHTTP.SecureProtocol.Org.BouncyCastle.Cms
{
    internal interface RecipientInfoGenerator
    {
        BestHTTP.SecureProtocol.Org.BouncyCastle.Asn1.Cms.RecipientInfo Generate(KeyParameter contentEncryptionKey, SecureRandom random);
    }
}
