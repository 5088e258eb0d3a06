// Stand-in for the vendored HTTP library (and its bundled BouncyCastle): empty types that the
// library's files under src/BestHTTP name. Nothing in the game calls into them.
namespace BestHTTP
{
    public class HTTPRequest {}
    public class HTTPResponse {}
    public class ConnectionBase {}

    namespace Futures
    {
        public interface IFuture<T> {}
    }
}

namespace BestHTTP.SecureProtocol.Org.BouncyCastle.Asn1
{
    public class Asn1Object {}
    public class DerObjectIdentifier {}
}

namespace BestHTTP.SecureProtocol.Org.BouncyCastle.Asn1.Cms
{
    public class AttributeTable {}
    public class SignerInfo {}
    public class RecipientInfo {}
}

namespace BestHTTP.SecureProtocol.Org.BouncyCastle.Asn1.X509
{
    public class AlgorithmIdentifier {}
}

namespace BestHTTP.SecureProtocol.Org.BouncyCastle.Crypto
{
    public class KeyGenerationParameters {}
    public class AsymmetricCipherKeyPair {}
}

namespace BestHTTP.SecureProtocol.Org.BouncyCastle.Crypto.Parameters
{
    public class KeyParameter {}
}

namespace BestHTTP.SecureProtocol.Org.BouncyCastle.Security
{
    public class SecureRandom {}
}

namespace BestHTTP.SecureProtocol.Org.BouncyCastle.Utilities.IO
{
    public class Streams {}
}

namespace BestHTTP.SecureProtocol.Org.BouncyCastle.Math
{
    public class BigInteger {}
}
