/*
 * Runs a request with its own method, segments, headers, body and the client's proxy, and hands
 * back the response as an HttpResponseStream. An HTTP error status is returned, not thrown, for
 * the caller to test; a request that gets no response at all throws its transport error.
 */
using System.IO;
using System.Net;
using RestSharp;

namespace Authentic.Portail.Services.Rest
{
	public static class RestClientHelper
	{
		public static HttpResponseStream ExecuteGetResponseStream(this IRestClient client, IRestRequest request)
		{
			IRestResponse lResponse = client.Execute(request);
			if (lResponse.ResponseStatus != ResponseStatus.Completed)
				throw lResponse.ErrorException ?? new WebException(lResponse.ErrorMessage);
			return new HttpResponseStream
			{
				StatusCode = lResponse.StatusCode,
				StatusDescription = lResponse.StatusDescription,
				Headers = lResponse.Headers,
				ResponseStream = new MemoryStream(lResponse.RawBytes ?? new byte[0], false)
			};
		}
	}
}
