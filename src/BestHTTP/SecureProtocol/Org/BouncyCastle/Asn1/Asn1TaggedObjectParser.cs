using BestHTTP.SecureProtocol.Org.BouncyCastle.Asn1;

namespace BestHTTP.SecureProtocol.Org.BouncyCastle.Asn1
{
    /**
    * Asn1 Tagged object parser.
    *
    * Asn1TaggedObjectParser
    *		:	int TagNo
    *		:	construct_object(int TagNo, bool isExplicit)
    */
    public interface Asn1TaggedObjectParser
        : IAsn1Convertible
	{
        /**
        * return the tag number for this object.
        */
        int TagNo { get; }

        /**
        * Return an implicit object of the passed in type.
        *
        * @param tag the type of tagging used on the tagged object
        * @param isExplicit true if the original encoding was explicit, false otherwise.
        * @return a parser for the contained object.
        * @exception IOException if there is an issue parsing the underlying encoding.
        */
        IAsn1Convertible GetObjectParser(int tag, bool isExplicit);
	}
}
