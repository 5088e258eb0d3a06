namespace BestHTTP.SecureProtocol.Org.BouncyCastle.Cms
{
    /// <summary>
    /// Keys for the dictionary passed to CmsAttributeTableGenerator.GetAttributes. Each names a
    /// value a generator may base an attribute on.
    /// </summary>
    public enum CmsAttributeTableParameter
    {
        /// <summary>
        /// The content type of the message being signed.
        /// </summary>
        ContentType,

        /// <summary>
        /// The complete content type value being signed.
        /// </summary>
        Digest,

        /// <summary>
        /// A signature using the signer's public key, which, normally, is created from the digest computed over the signed content.
        /// </summary>
        Signature,

        /// <summary>
        /// A digest algorithm identifier for the message being signed.
        /// </summary>
        DigestAlgorithmIdentifier,
    }
}
