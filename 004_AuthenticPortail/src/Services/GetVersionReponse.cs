/*
 * Version reply, which reads as up to date with an empty version by default.
 */
using System;

namespace Authentic.Portail.Services
	{
	public class GetVersionReponse
		{
		public Boolean aJour { get; set; } = true;
		public String version { get; set; } = "";
		}
	}
