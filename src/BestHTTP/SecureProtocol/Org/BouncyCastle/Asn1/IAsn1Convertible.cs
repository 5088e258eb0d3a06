namespace BestHTTP.SecureProtocol.Org.BouncyCastle.Asn1
{
    /// <summary>
    /// Basic Interface for Asn1 types.
    /// </summary>
	public interface IAsn1Convertible
    {
		/// <summary>
        /// Return this object as an Asn1Object.
		/// </summary>
		Asn1Object ToAsn1Object();
    }
}
