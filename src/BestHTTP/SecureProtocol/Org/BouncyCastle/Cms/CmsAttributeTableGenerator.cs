using BestHTTP.SecureProtocol.Org.BouncyCastle.Asn1.Cms;

namespace BestHTTP.SecureProtocol.Org.BouncyCastle.Cms
{
    /// <summary>
    ///  The base interface implemented by CMS signed attribute generators.
    /// </summary>
    public interface CmsAttributeTableGenerator
    {
        /// <summary>
        /// Return a table of attributes suitable for inclusion in a SignerInfo object.
        /// </summary>
        /// <param name="parameters">A dictionary containing any parameter values the generator may need to base an attribute on.</param>
        /// <returns>An <code>AttributeTable</code> containing the resulting attributes.</returns>
        AttributeTable GetAttributes(System.Collections.IDictionary parameters);
    }
}
