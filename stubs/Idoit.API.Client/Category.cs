// Stand-in for the Idoit.API.Client library: the category readers and writers that i-diary calls,
// through cmdb.category.read, create and update.
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Idoit.API.Client.CMDB.Category.Request
{
	public interface IRequest
	{
	}

	/// <summary>
	/// An entry of the custom category "Diary"; the field keys are the category's own.
	/// </summary>
	public class Diary : IRequest
	{
		public const string Category = "C__CATG__CUSTOM_FIELDS_DIARY";

		// entry text
		public string f_wysiwyg_c_1581927732804;
		// date
		public string f_popup_c_1581927717973;
		// author object id
		public int f_popup_c_1581927723207;
		// entry id, on update
		public int category_id;
	}
}

namespace Idoit.API.Client.CMDB.Category.Response
{
	public class Reference
	{
		public string id;
		public string title;
	}

	public class DateValue
	{
		public string date;
	}

	public class HostAddress
	{
		[JsonProperty("ref_title")]
		public string refTitle;
	}

	public class Diary
	{
		public int id;
		[JsonProperty("f_popup_c_1581927717973")]
		public DateValue date;
		[JsonProperty("f_popup_c_1581927723207")]
		public Reference author;
		[JsonProperty("f_wysiwyg_c_1581927732804")]
		public string entry;
	}

	public class Global
	{
		public string title;
		public Reference type;
		public string created;
		public string changed;
		public Reference purpose;
	}

	public class Location
	{
		public Reference parent;
	}

	public class IP
	{
		public Reference primary;
		[JsonProperty("primary_hostaddress")]
		public HostAddress primaryHostAddress;
	}

	public class ContactAssignment
	{
		public Reference contact;
		public Reference primary;
	}

	public class PersonsLogin
	{
		public string title;
	}
}

namespace Idoit.API.Client.CMDB.Category
{
	/// <summary>
	/// Reads the entries of one category of an object.
	/// </summary>
	public class CategoryReader<T>
	{
		protected Client client;
		protected string category;

		public CategoryReader(Client client, string category)
		{
			this.client = client;
			this.category = category;
		}

		public List<T[]> Read(int objectId)
		{
			return client.ReadList<T>("cmdb.category.read", new JObject { ["objID"] = objectId, ["category"] = category });
		}
	}

	public class Diary : CategoryReader<Response.Diary>
	{
		public Diary(Client client) : base(client, Request.Diary.Category) { }

		// gives the id of the new entry
		public int Create(int objectId, Request.IRequest request)
		{
			return (int)client.Call("cmdb.category.create", new JObject { ["objID"] = objectId, ["category"] = category, ["data"] = JObject.FromObject(request) })["id"];
		}

		public void Update(int objectId, Request.IRequest request)
		{
			client.Call("cmdb.category.update", new JObject { ["objID"] = objectId, ["category"] = category, ["data"] = JObject.FromObject(request) });
		}
	}

	public class Global : CategoryReader<Response.Global>
	{
		public Global(Client client) : base(client, "C__CATG__GLOBAL") { }
	}

	public class Location : CategoryReader<Response.Location>
	{
		public Location(Client client) : base(client, "C__CATG__LOCATION") { }
	}

	public class IP : CategoryReader<Response.IP>
	{
		public IP(Client client) : base(client, "C__CATG__IP") { }
	}

	public class ContactAssignment : CategoryReader<Response.ContactAssignment>
	{
		public ContactAssignment(Client client) : base(client, "C__CATG__CONTACT") { }
	}

	public class PersonsLogin : CategoryReader<Response.PersonsLogin>
	{
		public PersonsLogin(Client client) : base(client, "C__CATS__PERSON_LOGIN") { }
	}
}
