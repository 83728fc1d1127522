// Stand-in for the CMDB's JSON-RPC server, which can't be had here. It serves the methods that
// i-diary calls over HTTP on a loopback address and computes every answer from its data file and
// the request; entries of custom categories created or updated through the API are kept in memory.
// Start: CmdbStub.exe <address> <port> <data file>
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace CmdbStub
{
	public class Cmdb
	{
		private JObject data;
		private HttpListener listener = new HttpListener();

		public Cmdb(string dataFile)
		{
			data = JObject.Parse(File.ReadAllText(dataFile));
		}

		public static void Main(string[] args)
		{
			new Cmdb(args[2]).Start(args[0], int.Parse(args[1]));
			Console.WriteLine("CMDB stand-in serving http://" + args[0] + ":" + args[1] + "/src/jsonrpc.php");
			Thread.Sleep(Timeout.Infinite);
		}

		public void Start(string address, int port)
		{
			listener.Prefixes.Add("http://" + address + ":" + port + "/");
			listener.Start();
			new Thread(serve) { IsBackground = true }.Start();
		}

		public void Stop()
		{
			listener.Close();
		}

		private void serve()
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = listener.GetContext();
				}
				catch
				{
					return;
				}

				JObject request = null;
				JObject response = new JObject { ["jsonrpc"] = "2.0" };
				try
				{
					request = JObject.Parse(new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd());
					response["result"] = answer((string)request["method"], (JObject)request["params"] ?? new JObject(), context.Request.Headers);
				}
				catch (Exception e)
				{
					// Every failure gets code -32603 with the exception's text, whether it is an
					// unparsable body or an unknown method. JSON-RPC 2.0 sets aside -32700 for a
					// parse error and -32601 for a method that is not found.
					response["error"] = new JObject { ["code"] = -32603, ["message"] = e.Message };
				}
				response["id"] = request == null ? null : request["id"];

				byte[] body = Encoding.UTF8.GetBytes(response.ToString());
				context.Response.ContentType = "application/json";
				context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
			}
		}

		private JToken answer(string method, JObject parameters, System.Collections.Specialized.NameValueCollection headers)
		{
			string userName = headers["X-RPC-Auth-Username"];
			string password = headers["X-RPC-Auth-Password"];
			if ((string)parameters["apikey"] != (string)data["apikey"])
			{
				throw new Exception("Invalid api key");
			}
			if ((userName != null && userName != (string)data["username"]) || (password != null && password != (string)data["password"]))
			{
				throw new Exception("Login failed");
			}

			switch (method)
			{
				case "idoit.version":
					return new JObject { ["version"] = data["version"] };
				case "cmdb.object_types.read":
					return new JArray(data["objectTypes"].Select(type => new JObject { ["id"] = type["id"], ["title"] = type["title"], ["const"] = type["const"] }));
				case "cmdb.object_type_categories.read":
					return new JObject { ["custom"] = new JArray(objectType((string)parameters["type"])["custom"].Select(id => customCategory((string)id))) };
				case "cmdb.objects.read":
					return objectsRead((string)parameters["filter"]["type"], (string)parameters["order_by"] ?? "id", (string)parameters["sort"]);
				case "cmdb.object.read":
					return describe(objectById((int)parameters["id"]));
				case "cmdb.category.read":
					return categoryRead(objectById((int)parameters["objID"]), (string)parameters["category"]);
				case "cmdb.category.create":
				case "cmdb.category.update":
					return categoryWrite(objectById((int)parameters["objID"]), (string)parameters["category"], (JObject)parameters["data"], method == "cmdb.category.create");
				default:
					throw new Exception("Method not found: " + method);
			}
		}

		// an object type by id or constant
		private JToken objectType(string type)
		{
			JToken found = data["objectTypes"].FirstOrDefault(t => (string)t["id"] == type || (string)t["const"] == type);
			if (found == null)
			{
				throw new Exception("Object type not found: " + type);
			}
			return found;
		}

		// a custom category by id or constant, as the object type categories list it
		private JObject customCategory(string category)
		{
			JToken found = data["customCategories"].FirstOrDefault(c => (string)c["id"] == category || (string)c["const"] == category);
			return found == null ? null : new JObject { ["id"] = (string)found["id"], ["title"] = found["title"], ["const"] = found["const"] };
		}

		private JToken objectById(int id)
		{
			JToken found = data["objects"].FirstOrDefault(o => (int)o["id"] == id);
			if (found == null)
			{
				throw new Exception("Object not found: " + id);
			}
			return found;
		}

		private JObject describe(JToken obj)
		{
			JToken type = objectType((string)obj["type"]);
			return new JObject { ["id"] = obj["id"], ["title"] = obj["title"], ["type"] = type["id"], ["type_title"] = type["title"] };
		}

		private JArray objectsRead(string type, string orderBy, string sort)
		{
			var objects = data["objects"].Where(o => type == null || objectType((string)o["type"]) == objectType(type)).OrderBy(o => (JValue)o[orderBy]);
			return new JArray((sort == "DESC" ? objects.Reverse() : objects).Select(describe));
		}

		// id and title of the object with this id
		private JObject reference(JToken id)
		{
			JToken found = data["objects"].FirstOrDefault(o => (string)o["id"] == (string)id);
			return new JObject { ["id"] = (string)id, ["title"] = found == null ? null : found["title"] };
		}

		private static JObject yesNo(JToken value)
		{
			return new JObject { ["value"] = (bool)value ? "1" : "0", ["title"] = (bool)value ? "Yes" : "No" };
		}

		private JArray categoryRead(JToken obj, string category)
		{
			switch (category)
			{
				case "C__CATG__GLOBAL":
					JToken type = objectType((string)obj["type"]);
					return new JArray(new JObject { ["id"] = obj["id"], ["title"] = obj["title"], ["type"] = new JObject { ["id"] = (string)type["id"], ["title"] = type["title"] }, ["created"] = obj["created"], ["changed"] = obj["changed"], ["purpose"] = obj["purpose"] == null ? null : new JObject { ["title"] = obj["purpose"] } });
				case "C__CATG__LOCATION":
					return obj["location"] == null ? new JArray() : new JArray(new JObject { ["parent"] = reference(obj["location"]) });
				case "C__CATG__IP":
					return new JArray((obj["ips"] ?? new JArray()).Select(ip => new JObject { ["primary"] = yesNo(ip["primary"]), ["primary_hostaddress"] = new JObject { ["ref_title"] = ip["address"] } }));
				case "C__CATG__CONTACT":
					return new JArray((obj["contacts"] ?? new JArray()).Select(contact => new JObject { ["contact"] = reference(contact["id"]), ["primary"] = yesNo(contact["primary"]) }));
				case "C__CATS__PERSON_LOGIN":
					return obj["login"] == null ? new JArray() : new JArray(new JObject { ["title"] = obj["login"] });
			}

			// a custom category: each field is given as its kind shows it
			JObject fields = (JObject)customFields(category);
			return new JArray(entries(obj, category).Select(entry =>
			{
				JObject result = new JObject { ["id"] = entry["id"] };
				foreach (JProperty field in fields.Properties())
				{
					JToken value = entry[field.Name];
					result[field.Name] = (string)field.Value == "date" ? new JObject { ["date"] = value } : (string)field.Value == "object" ? reference(value) : value;
				}
				return result;
			}));
		}

		private JToken customFields(string category)
		{
			JToken found = data["customCategories"].FirstOrDefault(c => (string)c["const"] == category);
			if (found == null)
			{
				throw new Exception("Category not found: " + category);
			}
			return found["fields"];
		}

		// the entries that the object holds in a custom category
		private JArray entries(JToken obj, string category)
		{
			if (obj["categories"] == null)
			{
				obj["categories"] = new JObject();
			}
			if (obj["categories"][category] == null)
			{
				obj["categories"][category] = new JArray();
			}
			return (JArray)obj["categories"][category];
		}

		private JObject categoryWrite(JToken obj, string category, JObject values, bool create)
		{
			JObject fields = (JObject)customFields(category);
			JToken entry;
			if (create)
			{
				// entry ids count across all objects, as in the CMDB
				int id = data["objects"].SelectMany(o => entries(o, category)).Select(e => (int)e["id"]).DefaultIfEmpty(0).Max() + 1;
				entry = new JObject { ["id"] = id };
				entries(obj, category).Add(entry);
			}
			else
			{
				entry = entries(obj, category).FirstOrDefault(e => (string)e["id"] == (string)values["category_id"]);
				if (entry == null)
				{
					throw new Exception("Category entry not found: " + values["category_id"]);
				}
			}
			foreach (JProperty field in fields.Properties())
			{
				if (values[field.Name] != null)
				{
					entry[field.Name] = values[field.Name];
				}
			}
			return new JObject { ["success"] = true, ["id"] = entry["id"], ["message"] = create ? "Category entry successfully created" : "Category entry successfully saved" };
		}
	}
}
