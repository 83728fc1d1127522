// Stand-in for the Idoit.API.Client library, which no package registry serves. Written from the
// calls that i-diary makes: each call sends one JSON-RPC 2.0 request to the CMDB.
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;

namespace Idoit.API.Client
{
	public class ProxySettings
	{
		public string proxyAddress = "";
		public string proxyPort = "";
		public string proxyUserName = "";
		public string proxyPassword = "";
	}

	public class Client
	{
		public string Username;
		public string Password;

		private string url;
		private string apiKey;
		private string language;
		private ProxySettings proxySettings;
		private static int requestId;

		public Client(string url, string apiKey, string language, ProxySettings proxySettings)
		{
			this.url = url;
			this.apiKey = apiKey;
			this.language = language;
			this.proxySettings = proxySettings;
		}

		/// <summary>
		/// Sends the method with its parameters, the api key and the language, and gives the
		/// result. A JSON-RPC error or an HTTP failure is thrown.
		/// </summary>
		public JToken Call(string method, JObject parameters)
		{
			parameters["apikey"] = apiKey;
			parameters["language"] = language;
			JObject request = new JObject { ["jsonrpc"] = "2.0", ["method"] = method, ["params"] = parameters, ["id"] = ++requestId };

			using (WebClient web = new WebClient())
			{
				web.Encoding = Encoding.UTF8;
				web.Headers[HttpRequestHeader.ContentType] = "application/json";
				if (!String.IsNullOrEmpty(Username))
				{
					web.Headers["X-RPC-Auth-Username"] = Username;
				}
				if (!String.IsNullOrEmpty(Password))
				{
					web.Headers["X-RPC-Auth-Password"] = Password;
				}
				if (proxySettings != null && !String.IsNullOrEmpty(proxySettings.proxyAddress))
				{
					WebProxy proxy = new WebProxy(String.IsNullOrEmpty(proxySettings.proxyPort) ? proxySettings.proxyAddress : proxySettings.proxyAddress + ":" + proxySettings.proxyPort);
					if (!String.IsNullOrEmpty(proxySettings.proxyUserName))
					{
						proxy.Credentials = new NetworkCredential(proxySettings.proxyUserName, proxySettings.proxyPassword);
					}
					web.Proxy = proxy;
				}

				JObject response = JObject.Parse(web.UploadString(url, request.ToString()));
				if (response["error"] != null && response["error"].Type != JTokenType.Null)
				{
					throw new Exception((string)response["error"]["message"]);
				}
				return response["result"];
			}
		}

		/// <summary>
		/// Gives a list result as the one array of the List that callers loop over.
		/// </summary>
		public List<T[]> ReadList<T>(string method, JObject parameters)
		{
			return new List<T[]> { Call(method, parameters).ToObject<T[]>() };
		}
	}
}

namespace Idoit.API.Client.Idoit
{
	public class Idoit
	{
		private Client client;

		public Idoit(Client client)
		{
			this.client = client;
		}

		public string Version()
		{
			return (string)client.Call("idoit.version", new JObject())["version"];
		}
	}
}
