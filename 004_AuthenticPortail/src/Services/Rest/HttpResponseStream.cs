/*
 * A response read in full: its status, its headers and its body as a stream that holds no
 * connection open, so a caller that never closes it loses nothing.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using RestSharp;

namespace Authentic.Portail.Services.Rest
{
	public class HttpResponseStream
	{
		public HttpStatusCode StatusCode { get; set; }

		public string StatusDescription { get; set; }

		public IList<Parameter> Headers { get; set; }

		public Stream ResponseStream { get; set; }
	}
}
