using System;
using Idoit.API.Client;

namespace i_diary.CheckTheConnection
{
	/// <summary>
	/// Builds and checks the address of the CMDB's JSON-RPC API.
	/// </summary>
	public class Check
	{
		private const string jsonRpcPath = "/src/jsonrpc.php";

		/// <summary>
		/// The address as the user entered it, with the JSON-RPC path added unless it ends with it.
		/// </summary>
		public string checkTheUrl(string url)
		{
			url = url.Trim().TrimEnd('/');
			return url.EndsWith(jsonRpcPath) ? url : url + jsonRpcPath;
		}

		//true for a well-formed http or https address
		public bool checkValidationOfUrl(string url)
		{
			Uri uri;
			return Uri.TryCreate(url, UriKind.Absolute, out uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
		}

		/// <summary>
		/// Asks the server once for its version. Throws when it cannot be reached or refuses the
		/// api key or the login.
		/// </summary>
		public void connection(string url, string apiKey, string userName, string password, ProxySettings proxySettings)
		{
			Client client = new Client(url, apiKey, "en", proxySettings);
			client.Username = userName;
			client.Password = password;
			new Idoit.API.Client.Idoit.Idoit(client).Version();
		}
	}
}
