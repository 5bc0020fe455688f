/*
 * Pairs the REST base URL with the token id that the REST services send as X-Auth-Token.
 */
namespace Authentic.Portail
{
	public class AuthenticToken
	{
		public string RestUrl { get; private set; }

		public string TokenId { get; private set; }

		public AuthenticToken(string pRestUrl, string pTokenId)
		{
			RestUrl = pRestUrl;
			TokenId = pTokenId;
		}
	}
}
