using System;
using System.IO;
using BestHTTP.SecureProtocol.Org.BouncyCastle.Asn1;
using BestHTTP.SecureProtocol.Org.BouncyCastle.Asn1.Cms;
using BestHTTP.SecureProtocol.Org.BouncyCastle.Asn1.X509;
using BestHTTP.SecureProtocol.Org.BouncyCastle.Security;
using BestHTTP.SecureProtocol.Org.BouncyCastle.Utilities.IO;
using BestHTTP.SecureProtocol.Org.BouncyCastle.Cms;

namespace BestHTTP.SecureProtocol.Org.BouncyCastle.Cms
{
    /// <summary>
    /// Write may be called more than once, so an implementation must reproduce its data on every
    /// call rather than drain a one-shot stream. GetContent is obsolete.
    /// </summary>
    public interface CmsProcessable
    {
        /// <summary>
        /// Write out the data for processing.
        /// </summary>
        /// <remarks>
        /// This method should be able to be called repeatedly.
        /// </remarks>
        void Write(Stream outStream);

        /// <summary>
        /// Get the underlying object representing the input data.
        /// </summary>
        /// <returns>The underlying data object. <b>Note</b>: if derived from <code>CmsReadable</code>, this may return an input stream.</returns>
        [Obsolete]
        object GetContent();
    }
}
