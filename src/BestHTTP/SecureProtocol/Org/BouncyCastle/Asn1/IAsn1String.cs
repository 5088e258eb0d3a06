namespace BestHTTP.SecureProtocol.Org.BouncyCastle.Asn1
{
    /// <summary>
    /// Basic interface for Der string objects.
    /// </summary>
	public interface IAsn1String
    {
        /// <summary>
        /// Return the content of this string object as a string.
        /// </summary>
        string GetString();
    }
}
