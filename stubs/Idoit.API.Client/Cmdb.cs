// Stand-in for the Idoit.API.Client library: the cmdb.objects, cmdb.object, cmdb.object_types
// and cmdb.object_type_categories readers that i-diary calls.
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Idoit.API.Client.CMDB.Objects.Request
{
	public class Filter
	{
		// object type id or constant; null reads objects of every type
		public string type;
	}
}

namespace Idoit.API.Client.CMDB.Objects.Response
{
	public class Result
	{
		public int id;
		public string title;
		[JsonProperty("type_title")]
		public string typeTitle;
	}
}

namespace Idoit.API.Client.CMDB.Objects
{
	public class Objects
	{
		public string orderBy;
		public string sort;
		private Client client;

		public Objects(Client client)
		{
			this.client = client;
		}

		public List<Response.Result[]> Read(Request.Filter filter)
		{
			JObject filterObject = filter.type == null ? new JObject() : new JObject { ["type"] = filter.type };
			return client.ReadList<Response.Result>("cmdb.objects.read", new JObject { ["filter"] = filterObject, ["order_by"] = orderBy, ["sort"] = sort });
		}
	}
}

namespace Idoit.API.Client.CMDB.Object.Response
{
	public class Result : Objects.Response.Result
	{
	}
}

namespace Idoit.API.Client.CMDB.Object
{
	public class Object
	{
		private Client client;

		public Object(Client client)
		{
			this.client = client;
		}

		public Response.Result Read(int id)
		{
			return client.Call("cmdb.object.read", new JObject { ["id"] = id }).ToObject<Response.Result>();
		}
	}
}

namespace Idoit.API.Client.CMDB.ObjectTypes.Response
{
	public class Result
	{
		public int id;
		public string title;
		[JsonProperty("const")]
		public string constant;
	}
}

namespace Idoit.API.Client.CMDB.ObjectTypes
{
	public class ObjectTypes
	{
		private Client client;

		public ObjectTypes(Client client)
		{
			this.client = client;
		}

		public List<Response.Result[]> Read()
		{
			return client.ReadList<Response.Result>("cmdb.object_types.read", new JObject());
		}
	}
}

namespace Idoit.API.Client.CMDB.ObjectTypeCategories.Response
{
	public class Customs
	{
		public string id;
		public string title;
	}

	public class Result
	{
		[JsonProperty("custom")]
		public List<Customs> Custom;
	}
}

namespace Idoit.API.Client.CMDB.ObjectTypeCategories
{
	public class ObjectTypeCategories
	{
		private Client client;

		public ObjectTypeCategories(Client client)
		{
			this.client = client;
		}

		// type is an object type id or constant
		public Response.Result Read(string type)
		{
			return client.Call("cmdb.object_type_categories.read", new JObject { ["type"] = type }).ToObject<Response.Result>();
		}
	}
}
