using Idoit.API.Client;
using Idoit.API.Client.CMDB.Objects.Request;
using Idoit.API.Client.CMDB.Category.Response;
using Idoit.API.Client.CMDB.ObjectTypes.Response;
using Idoit.API.Client.CMDB.ObjectTypeCategories.Response;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using i_diary.INISettings;
using System.Net;
using Idoit.API.Client.CMDB.ObjectTypes;
using Idoit.API.Client.CMDB.Object.Response;
using System.Drawing;
using Idoit.API.Client.CMDB.Object;
using System.Diagnostics;

namespace i_diary
{
	public partial class main : Form
	{
		/// <summary>
		/// Scans every object type for a custom category titled "Diary", keeps the matches in
		/// objectTypesAssignedToDiary, caches their ids in the config and then reloads the form.
		/// Sends one categories request per object type.
		/// </summary>
		public void checkIfTheCategoryDiaryExist()
		{
			try
			{
				bool diaryCat = false;
				dgvDiary.Rows.Clear();
				dgvDiary.Refresh();

				setTheSettings();
				myClient = new Client(url, apiKey, "en", proxySettings);
				myClient.Username = userName;
				myClient.Password = password;
				List<Customs> results = new List<Customs>();
				Idoit.API.Client.CMDB.ObjectTypes.ObjectTypes objectTypesClient
					= new Idoit.API.Client.CMDB.ObjectTypes.ObjectTypes(myClient);

				Idoit.API.Client.CMDB.ObjectTypeCategories.ObjectTypeCategories objectTypesCategoriesClient
					= new Idoit.API.Client.CMDB.ObjectTypeCategories.ObjectTypeCategories(myClient);

				List<Idoit.API.Client.CMDB.ObjectTypes.Response.Result[]> objectsTypes = objectTypesClient.Read();
				objectTypesAssignedToDiary = new List<Idoit.API.Client.CMDB.ObjectTypes.Response.Result>();
				List<string> Ids = new List<string>();

				// iterate through all object types to get the object type id
				foreach (Idoit.API.Client.CMDB.ObjectTypes.Response.Result[] outerList in objectsTypes)
				{
					foreach (Idoit.API.Client.CMDB.ObjectTypes.Response.Result res in outerList)
					{
						//get all entries of the object type
						results = objectTypesCategoriesClient.Read(res.constant).Custom;

						if (results != null)
						{
							// iterate through all entries of object type res
							foreach (Customs custom in results)
							{
								//chose the object type that has the diary category
								if (custom.title == "Diary")
								{
									diaryCat = true;
									objectTypesAssignedToDiary.Add(res);

									//write the ID of the object type in the config
									Ids.Add(res.id.ToString());
									string thisId = "";

									//enter all the ids in one line with " " between the ids
									foreach (string value in Ids)
									{
										thisId = thisId + value + " ";
									}

									// Rewritten on every hit with the whole list so far, each id
									// followed by a space: type ids 5 and 31 give "5 31 ".
									// readObjectTypes splits this on spaces and skips the empty
									// parts, so the two formats must stay in step.
									inif.Write("ids", thisId, "objectTypeIDs");
								}
							}
						}
					}
				}

				// callonload runs only when at least one type has the category. Otherwise both
				// flags become false, so the selection handlers write nothing to the config.
				if (diaryCat == true)
				{
					//read the objects of config settings
					callonload();
				}
				else
				{
					MessageBox.Show("The category diary does not exist! Please make sure that you have installed i-diary properly.", "i-diary error", MessageBoxButtons.OK, MessageBoxIcon.Error);

					//Idoit connection is failed --> avoids getting an author or server id
					checkAuthorId = false;
					checkServerId = false;

					gcmbAuthor.DataSource = null;
					gcmbObjectTypes.DataSource = null;

					gcmbAuthor.Text = "Please select the author!";
					gcmbObjectTypes.Text = "Please select the object!";

					gcmbAuthor.BackColor = Color.LightCoral;
					gcmbObjectTypes.BackColor = Color.LightCoral;
				}
			}
			catch (Exception)
			{
				MessageBox.Show("An error occurred while confirming whether the Diary category exists or not .", "i-diary error", MessageBoxButtons.OK, MessageBoxIcon.Error);

				//Idoit connection is failed --> avoids getting an author or server id
				checkAuthorId = false;
				checkServerId = false;

				gcmbAuthor.DataSource = null;
				gcmbObjectTypes.DataSource = null;

				gcmbAuthor.Text = "Please select the author!";
				gcmbObjectTypes.Text = "Please select the object!";

				gcmbAuthor.BackColor = Color.LightCoral;
				gcmbObjectTypes.BackColor = Color.LightCoral;
			}
		}

		/// <summary>
		/// this method checks if it is the first time loading the application
		/// </summary>
		public void checkTheSettingsForTheFirstTime()
		{
			// Must run after checkIfTheCategoryDiaryExist, because author and the stored ids are
			// filled by the load it triggers. author is set only when the author was found
			// automatically.
			if (inif.Read("id", "author") == "" || inif.Read("id", "author") == "0")
			{
				if (!isInteger(inif.Read("id", "object")) || inif.Read("id", "object") == "" || inif.Read("id", "object") == "0")
				{
					MessageBox.Show("This is the first start of the application \nPlease select now your desired server and the user", "i-diary Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				else
				{
					MessageBox.Show("This is the first start of the application \nthe host was selected as default server \nYour configuration was saved \nPlease select now your user", "i-diary Information", MessageBoxButtons.OK, MessageBoxIcon.Information);

				}
			}
			else 
			{
				if (!isInteger(inif.Read("id", "object")) || inif.Read("id", "object") == "" || inif.Read("id", "object") == "0")
				{
					MessageBox.Show("This is the first start of the application '" + author + "' was selected as default user \nYour configuration was saved \nPlease select now your desired server", "i-diary Information", MessageBoxButtons.OK, MessageBoxIcon.Information);

				}
				else
				{
					MessageBox.Show("This is the first start of the application " + author + " was selected as default user\nYour configuration was saved and the host was selected as a server", "i-diary Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}			
		}

		//when the app is minimized the tool icon tray will be shown
		private void main_Resize(object sender, EventArgs e)
		{
			if (WindowState == FormWindowState.Minimized)
			{
				// A hidden window leaves the taskbar; the tray icon is then the only way back.
				this.Hide();
				notifyIcon.Visible = true;
				// 1000 is the balloon timeout in milliseconds, which Windows may adjust.
				notifyIcon.ShowBalloonTip(1000);
			}
			else if ((this.WindowState == FormWindowState.Normal))
			{
				notifyIcon.Visible = false;
			}
		}

		//opens the login page in the browser
		private void picIdoit_Click(object sender, EventArgs e)
		{
			// Reads the raw config value. This local shadows the url field.
			string url = inif.Read("url", "api");

			try
			{
				if (check.checkValidationOfUrl(check.checkTheUrl(url)))
				{
					Process.Start(url);
				}
				else
				{
					MessageBox.Show("Please check the url in your settings!", "i-diary error", MessageBoxButtons.OK, MessageBoxIcon.Error);

					//Settings opens up
					settings sett = new settings();
					sett.ShowDialog();
					// Reload after the dialog so changed settings take effect.
					callonload();
				}
			}
			catch
			{
				MessageBox.Show("Please check the url in your settings!", "i-diary error", MessageBoxButtons.OK, MessageBoxIcon.Error);

				//Settings opens up
				settings sett = new settings();
				sett.ShowDialog();
				callonload();
			}
		}

		private void readAllContactsAssignment(int objectID)
		{
			// Binding a new DataSource can raise gcmbAuthor_SelectedIndexChanged, which overwrites
			// authorId and the config. The saved value is selected again at the end.
			int bufferAuthorId = authorId;
			// Sets the objectId field as a side effect, which getAllEntries reads afterwards.
			objectId = objectID;
			ArrayList contactAssignment = new ArrayList();
			arrayListAuthors = new ArrayList();
			gcmbAuthor.ValueMember = "Value";
			gcmbAuthor.DisplayMember = "Display";
			gcmbAuthor.GroupMember = "Group";
			myClient = new Client(url, apiKey, "en", proxySettings);
			myClient.Username = userName;
			myClient.Password = password;

			if (objectId != 0)
			{
				Idoit.API.Client.CMDB.Category.ContactAssignment contactAssignmentclient = new Idoit.API.Client.CMDB.Category.ContactAssignment(myClient);

				foreach (ContactAssignment[] outerList in contactAssignmentclient.Read(objectId))
				{
					foreach (ContactAssignment res in outerList)
					{
						contactAssignment.Add(new { Value = Convert.ToInt32(res.contact.id), Display = res.contact.title, Group = "Contact assignment" });
					}
				}
			}

			//find person objects
			List<Idoit.API.Client.CMDB.Objects.Response.Result[]> results = readObjects("C__OBJTYPE__PERSON");

			//write person objects in the array
			foreach (Idoit.API.Client.CMDB.Objects.Response.Result[] outerList in results)
			{
				foreach (Idoit.API.Client.CMDB.Objects.Response.Result res in outerList)
				{
					arrayListAuthors.Add(new { Value = res.id, Display = res.title, Group = "Persons" });
				}
			}

			//add the contact assignment if they do not exist in the persons object
			foreach (dynamic item in contactAssignment)
			{
				// Anonymous objects compare by Value, Display and Group together, so a contact is
				// looked for once more with the group of the persons.
				if (!arrayListAuthors.Contains(item) && !arrayListAuthors.Contains(new { Value = (int)item.Value, Display = (string)item.Display, Group = "Persons" }))
				{
					arrayListAuthors.Add(item);
				}
			}

			// set the data source for combo box
			gcmbAuthor.DataSource = arrayListAuthors;
			gcmbAuthor.SelectedValue = bufferAuthorId;
		}

		/// <summary>
		/// id is the author to preselect. The contact-assignment part uses the objectId field, not
		/// id, and runs only when it is nonzero.
		/// </summary>
		private void readAllContacts(int id)
		{
			// set names and values of combo box
			gcmbAuthor.ValueMember = "Value";
			gcmbAuthor.DisplayMember = "Display";
			gcmbAuthor.GroupMember = "Group";

			//clear the arrayListAuthors otherwise the data source is false
			arrayListAuthors = new ArrayList();

			myClient = new Client(url, apiKey, "en", proxySettings);
			myClient.Username = userName;
			myClient.Password = password;

			//find person objects
			List<Idoit.API.Client.CMDB.Objects.Response.Result[]> results = readObjects("C__OBJTYPE__PERSON");

			//write person objects in the array
			foreach (Idoit.API.Client.CMDB.Objects.Response.Result[] outerList in results)
			{
				foreach (Idoit.API.Client.CMDB.Objects.Response.Result res in outerList)
				{
					arrayListAuthors.Add(new { Value = res.id, Display = res.title, Group = "Persons" });
				}
			}

			if (objectId != 0)
			{
				Idoit.API.Client.CMDB.Category.ContactAssignment contactAssignmentclient = new Idoit.API.Client.CMDB.Category.ContactAssignment(myClient);

				foreach (ContactAssignment[] outerList in contactAssignmentclient.Read(objectId))
				{
					foreach (ContactAssignment res in outerList)
					{
						// a contact that is listed among the persons already is not added again
						if (!arrayListAuthors.Contains(new { Value = Convert.ToInt32(res.contact.id), Display = res.contact.title, Group = "Persons" }))
						{
							arrayListAuthors.Add(new { Value = Convert.ToInt32(res.contact.id), Display = res.contact.title, Group = "Contact assignment" });
						}
					}
				}
			}

			// set the data source for combo box
			gcmbAuthor.DataSource = arrayListAuthors;
			gcmbAuthor.SelectedValue = id;
		}

		/// <summary>
		/// Needs objectTypesAssignedToDiary filled first and sends one objects request per
		/// assignable type. Sets checkServerId to whether id is among the listed objects; id 0
		/// always gives false.
		/// </summary>
		private void readAllObjectTypes(int id)
		{
			int objectIDExists = 0;
			arrayListObjects = new ArrayList();

			gcmbObjectTypes.ValueMember = "Value";
			gcmbObjectTypes.DisplayMember = "Display";
			gcmbObjectTypes.GroupMember = "Group";
			myClient = new Client(url, apiKey, "en", proxySettings);
			myClient.Username = userName;
			myClient.Password = password;
			Idoit.API.Client.CMDB.Objects.Objects objectsClient = new Idoit.API.Client.CMDB.Objects.Objects(myClient);
			List<Idoit.API.Client.CMDB.Objects.Response.Result[]> typeResults = new List<Idoit.API.Client.CMDB.Objects.Response.Result[]>();

			Idoit.API.Client.CMDB.Objects.Request.Filter objectfilter = new Idoit.API.Client.CMDB.Objects.Request.Filter();

			//set sorting
			objectsClient.orderBy = "title";
			objectsClient.sort = "ASC";

			foreach (Idoit.API.Client.CMDB.ObjectTypes.Response.Result objectTypeResult in objectTypesAssignedToDiary)
			{
				//find only objects of this object type
				objectfilter.type = objectTypeResult.constant;
				typeResults = objectsClient.Read(objectfilter);

				//write the objects in the combobox
				foreach (Idoit.API.Client.CMDB.Objects.Response.Result[] outerList in typeResults)
				{
					foreach (Idoit.API.Client.CMDB.Objects.Response.Result res in outerList)
					{
						arrayListObjects.Add(new { Value = res.id, Display = res.title, Group = res.typeTitle });

						if(res.id == id)
						{
							objectIDExists++;
						}
					}
				}
			}

			// checkServerId is set before the DataSource because binding can raise
			// gcmbObjectTypes_SelectedIndexChanged, which saves the selection only while the flag
			// is true.
			if (id != 0 && objectIDExists != 0)
			{
				checkServerId = true;

				// set the data source for combo box
				gcmbObjectTypes.DataSource = arrayListObjects;
				gcmbObjectTypes.SelectedValue = id;
			}
			else
			{
				//object id was deleted
				checkServerId = false;

				// set the data source for combo box
				gcmbObjectTypes.DataSource = arrayListObjects;
			}
		}

		private void checkTheServerAndAuthorIds()
		{
			// When no author id is stored, the API user name from the config is matched against
			// person logins.
			string apiUserName = inif.Read("username", "api");

			//check if the authorID is a number
			if (isInteger(inif.Read("id", "author")) || inif.Read("id", "author") == "" || inif.Read("id", "author") == "0")
			{
				// Lookup failures are swallowed, and the flags keep their current values.
				try
				{
					// count shows whether any person matched. With no match, the author box is
					// marked red.
					int count = 0;

					//check if the authorID is 0
					if (inif.Read("id", "author") == "" || inif.Read("id", "author") == "0")
					{
						//find person objects
						List<Idoit.API.Client.CMDB.Objects.Response.Result[]> results = readObjects("C__OBJTYPE__PERSON");

						//write person objects in the array
						foreach (Idoit.API.Client.CMDB.Objects.Response.Result[] outerList in results)
						{
							foreach (Idoit.API.Client.CMDB.Objects.Response.Result res in outerList)
							{
								if (findTheAuthorAutomatically(res.id, apiUserName))
								{
									inif.Write("id", res.id.ToString(), "author");
									authorId = res.id;
									author = res.title;
									count++;

									break;
								}
							}
						}
						if (count == 0)
						{
							checkAuthorId = false;
							gcmbAuthor.Text = "Please select the author!";
							gcmbAuthor.BackColor = Color.LightCoral;
						}
					}
					else
					{
						//check if the authorId still exists
						if (findTheAuthorWithTheId(inif.Read("id", "author")))
						{
							authorId = Convert.ToInt32(inif.Read("id", "author"));
						}
						else
						{
							//the author id is not found
							checkAuthorId = false;
							gcmbAuthor.Text = "Please select the author!";
							gcmbAuthor.BackColor = Color.LightCoral;
						}
					}
				}
				catch
				{
				}
			}
			else
			{
				// Reached only for a stored author id that is not an int, such as text or a value
				// above 2147483647.
				MessageBox.Show(" The object ID of the author has to be a number! ", "i-diary warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);

				//the author id is not found
				checkAuthorId = false;

				gcmbAuthor.Text = "Please select the author!";
				gcmbAuthor.BackColor = Color.LightCoral;
			}

			//check if objectID is a number
			if (isInteger(inif.Read("id", "object")) || inif.Read("id", "object") == "" || inif.Read("id", "object") == "0")
			{
				try
				{
					//check if the objectID is 0
					if (inif.Read("id", "object") == "" || inif.Read("id", "object") == "0")
					{
						// With no stored object, objects titled like this machine's host name are
						// offered. Binding a non-empty list normally selects its first entry, and
						// the selection handler then stores that id in the config.
						ArrayList result = getHostObject(Dns.GetHostName());

						if(result != null)
						{
							gcmbObjectTypes.DataSource = result;
						}
						else if (result == null)
						{
							// With no host match, all assignable objects are listed and none is
							// selected. id 0 leaves checkServerId false.
							readAllObjectTypes(0);
						}
					}
					else
					{
						//check if the objectId still exists
						if (findTheObjectWithTheId(inif.Read("id", "object")))
						{
							objectId = Convert.ToInt32(inif.Read("id", "object"));
						}
						else
						{
							//the server id can't be found
							checkServerId = false;

							gcmbObjectTypes.Text = "Please select the object!";
							gcmbObjectTypes.BackColor = Color.LightCoral;
						}
					}
				}
				catch
				{
				}
			}
			else
			{
				//the server id can't be found
				checkServerId = false;

				gcmbObjectTypes.Text = "Please select the object!";
				gcmbObjectTypes.BackColor = Color.LightCoral;
			}
		}

		/// <summary>
		/// True only when the object still exists with the same id text and its type title is
		/// "Persons". "007" fails even when object 7 is a person. Any failed read gives false.
		/// </summary>
		public bool findTheAuthorWithTheId(string id)
		{
			myClient = new Client(url, apiKey, "en", proxySettings);
			myClient.Username = userName;
			myClient.Password = password;
			Idoit.API.Client.CMDB.Object.Object objectClient = new Idoit.API.Client.CMDB.Object.Object(myClient);

			try
			{
				//get the object
				Idoit.API.Client.CMDB.Object.Response.Result result = objectClient.Read(System.Convert.ToInt32(id));

				//check if the id is still the same and check if the id is a person id
				return id == result.id.ToString() && result.typeTitle == "Persons";
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Same check as findTheAuthorWithTheId without the type test, so any object type passes.
		/// </summary>
		public bool findTheObjectWithTheId(string id)
		{
			myClient = new Client(url, apiKey, "en", proxySettings);
			myClient.Username = userName;
			myClient.Password = password;
			Idoit.API.Client.CMDB.Object.Response.Result result = new Idoit.API.Client.CMDB.Object.Response.Result();
			Idoit.API.Client.CMDB.Object.Object objectClient = new Idoit.API.Client.CMDB.Object.Object(myClient);

			try
			{
				//get the object
				result = objectClient.Read(System.Convert.ToInt32(id));

				//check if the id is still the same
				if(id == result.id.ToString())
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// True when any login entry of the person has a title exactly equal to apiUserName,
		/// case-sensitive.
		/// </summary>
		public bool findTheAuthorAutomatically(int personObjectID, string apiUserName)
		{
			int count = 0;
			myClient = new Client(url, apiKey, "en", proxySettings);
			myClient.Username = userName;
			myClient.Password = password;
			Idoit.API.Client.CMDB.Category.PersonsLogin personsLoginClient = new Idoit.API.Client.CMDB.Category.PersonsLogin(myClient);

			foreach (PersonsLogin[] outerList in personsLoginClient.Read(personObjectID))
			{
				foreach (PersonsLogin res in outerList)
				{
					//get the author with the configuration username
					if (apiUserName == res.title)
					{
						count++;
						break;
					}
				}
			}
			if (count == 0)
			{
				return false;
			}
			else
			{
				return true;
			}
		}

		/// <summary>
		/// get the settings from the config.ini
		/// </summary>
		private void setTheSettings()
		{
			// All values are read again on every call, so edits to the file apply to the next
			// request.
			url = check.checkTheUrl(inif.Read("url", "api"));
			apiKey = inif.Read("key", "api");
			userName = inif.Read("username", "api");
			password = inif.Read("password", "api");

			// The proxy fields are replaced only when an address is set. With no address, values
			// loaded earlier in this session stay in proxySettings.
			if (inif.Read("address", "proxy") != "")
			{
				proxySettings.proxyAddress = inif.Read("address", "proxy");
				proxySettings.proxyPort = inif.Read("port", "proxy");
				proxySettings.proxyUserName = inif.Read("username", "proxy");
				proxySettings.proxyPassword = inif.Read("password", "proxy");
			}
		}

		/// <summary>
		/// this method is checked if it is the first time to start the application or the settings are deleted
		/// </summary>
		private void setTheSettingsForTheFirstTime()
		{
			//the settings were never entered before
			if(inif.KeyExists("key", "api") == false)
			{
				// A missing api key marks a first start. Answering No ends the process at once
				// from inside the Load handler.
				if (MessageBox.Show("Welcome to i-diary, would you like to enter your login data?", "i-diary login", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
				{
					//Settings are open to enter
					settings sett = new settings();
					sett.ShowDialog();
					// The full scan runs first, so the id cache exists before the first-start
					// message reads the config.
					checkIfTheCategoryDiaryExist();
					checkTheSettingsForTheFirstTime();
				}
				else
				{
					//i-diary does not connect to i-doit
					Environment.Exit(0);
				}
			}
			else
			{
				//get all object types that has the diary diary category
				readObjectTypes();
				// readObjectTypes must run first, because callonload lists objects from
				// objectTypesAssignedToDiary.
				callonload();
			}
		}

		/// <summary>
		/// get all objects types that has the diary category and are checked in i-doit
		/// </summary>
		private void readObjectTypes()
		{
			// Rebuilds objectTypesAssignedToDiary from the ids cached in the config instead of
			// scanning categories. A type that gained the diary category appears only after
			// checkIfTheCategoryDiaryExist runs again, for example after the settings dialog
			// closes.
			try
			{
				//first the datagridview is cleared
				dgvDiary.Rows.Clear();
				dgvDiary.Refresh();

				setTheSettings();
				myClient = new Client(url, apiKey, "en", proxySettings);
				myClient.Username = userName;
				myClient.Password = password;

				Idoit.API.Client.CMDB.ObjectTypes.ObjectTypes objectTypesClient
					= new Idoit.API.Client.CMDB.ObjectTypes.ObjectTypes(myClient);

				List<Idoit.API.Client.CMDB.ObjectTypes.Response.Result[]> results = objectTypesClient.Read();
				objectTypesAssignedToDiary = new List<Idoit.API.Client.CMDB.ObjectTypes.Response.Result>();

				//read the object ids that has the diary category
				string[] objectTypeIDs = inif.Read("ids", "objectTypeIDs").Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

				foreach (Idoit.API.Client.CMDB.ObjectTypes.Response.Result[] outerList in results)
				{
					foreach (Idoit.API.Client.CMDB.ObjectTypes.Response.Result res in outerList)
					{
						foreach (string id in objectTypeIDs)
						{
							// A cached id whose type no longer exists matches nothing here.
							if (res.id == System.Convert.ToInt32(id))
							{
								objectTypesAssignedToDiary.Add(res);
							}
						}
					}
				}
			}
			catch (Exception)
			{
				MessageBox.Show("An error occurred while confirming whether the Diary category exists or not .", "i-diary error", MessageBoxButtons.OK, MessageBoxIcon.Error);

				//Idoit connection is failed --> avoids getting an author or server id
				checkAuthorId = false;
				checkServerId = false;

				gcmbAuthor.DataSource = null;
				gcmbObjectTypes.DataSource = null;

				gcmbAuthor.Text = "Please select the author!";
				gcmbObjectTypes.Text = "Please select the object!";

				gcmbAuthor.BackColor = Color.LightCoral;
				gcmbObjectTypes.BackColor = Color.LightCoral;
			}
		}

		private void txtEntry_TextChanged(object sender, EventArgs e)
		{
			if (txtEntry.Text == "")
			{
				checkEntry = validation.checkRichTextBox(false, txtEntry);
			}
			else
			{
				checkEntry = validation.checkRichTextBox(true, txtEntry);
			}
		}

		private void gcmbObjectTypes_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				//checkServerId is true only when all objectTypes are right
				if (checkServerId == false)
				{
					gcmbObjectTypes.Text = "Please select the object!";
					gcmbObjectTypes.BackColor = System.Drawing.Color.LightCoral;
				}
				else
				{
					// SelectedValue is null when nothing is selected. ToString then throws, and
					// the empty catch ignores the event.
					string id = gcmbObjectTypes.SelectedValue.ToString();
					//safe the selection in the config
					inif.Write("id", id, "object");
					// The id is read back from the config, so objectId holds exactly what was
					// stored.
					objectId = System.Convert.ToInt32(inif.Read("id", "object"));
					// Settings are reloaded before the contact and entry requests so that they use
					// the current config.
					setTheSettings();
					readAllContactsAssignment(System.Convert.ToInt32(id));
					getAllEntries();
				}
			}
			catch
			{
			}
		}

		private void gcmbAuthor_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				//checkAuthorId is true only when the author is right
				if (checkAuthorId == false)
				{
					gcmbAuthor.Text = "Please select the author!";
					gcmbAuthor.BackColor = System.Drawing.Color.LightCoral;
				}
				else
				{
					// As above, a null SelectedValue makes the handler do nothing.
					string id = gcmbAuthor.SelectedValue.ToString();
					//safe the selection in the config
					inif.Write("id", id, "author");
					authorId = System.Convert.ToInt32(inif.Read("id", "author"));
					setTheSettings();
				}
			}
			catch
			{
			}			
		}

		//Quick overview menu
		private void picInformation_Click(object sender, EventArgs e)
		{
			information info = new information();
			info.ShowDialog();
		}

		//Edit is canceled
		private void btnCancel_Click(object sender, EventArgs e)
		{
			txtEntry.Text = " ";
			// Resets the picker to today, which always passes the year check.
			dtpDate.Value = DateTime.Now;

			btnUpdate.Visible = false;
			btnCancel.Visible = false;
			btnSave.Visible = true;
		}

		//Edit new entry
		private void btnUpdate_Click(object sender, EventArgs e)
		{
			// Same checks as btnSave_Click. categoryId is the entry id taken from the link at the
			// last edit click, or 0 if there was none.
			int len = txtEntry.Text.Length;
			try
			{
				//find the author with the text in the gcmbAuthor but only in the persons
				checkAuthor = findTheAuthorWithTheText(gcmbAuthor.Text);

				if (checkEntry == true && len < length && checkAuthor == true && checkDate == true && checkServer == true)
				{
					checkEntry = validation.checkRichTextBox(true, txtEntry);
					checkAuthor = validation.checkComboBox(true, gcmbAuthor);
					checkServer = validation.checkComboBox(true, gcmbObjectTypes);


					Idoit.API.Client.CMDB.Category.Request.Diary diary = new Idoit.API.Client.CMDB.Category.Request.Diary();
					myClient = new Client(url, apiKey, "en", proxySettings);
					myClient.Username = userName;
					myClient.Password = password;
					Idoit.API.Client.CMDB.Category.Diary diaryClient = new Idoit.API.Client.CMDB.Category.Diary(myClient);

					// iterate through all persons to get the author id for the chosen author
					List<Idoit.API.Client.CMDB.Objects.Response.Result[]> results = readObjects("C__OBJTYPE__PERSON");
					foreach (Idoit.API.Client.CMDB.Objects.Response.Result[] outerList in results)
					{
						foreach (Idoit.API.Client.CMDB.Objects.Response.Result res in outerList)
						{
							if (res.title == gcmbAuthor.Text)
							{
								authorId = res.id;
								break;
							}
						}
					}

					//all checks are okay, save the changes
					diary.f_wysiwyg_c_1581927732804 = txtEntry.Text;
					diary.f_popup_c_1581927717973 = dtpDate.Text;
					diary.f_popup_c_1581927723207 = authorId;
					diary.category_id = categoryId;

					diaryClient.Update(objectId, diary);

					// The update is sent even when categoryId is 0. Only a nonzero id clears the
					// text and reloads the grid.
					if (categoryId != 0)
					{
						//clear the richtextbox
						txtEntry.Text = " ";

						getAllEntries();
					}
				}
				else if (checkEntry == false)
				{
					//text box is empty
					checkEntry = validation.checkRichTextBox(false, txtEntry);
					MessageBox.Show("The entry field cannot be empty!", "i-diary error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				else if (checkAuthor == false)
				{
					//the author was deleted
					checkAuthor = validation.checkComboBox(false, gcmbAuthor);
					MessageBox.Show("Please select a person!", "i-diary error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				else if (checkDate == false)
				{
					//the date wasn't selected correctly
					checkDate = false;
					MessageBox.Show("Please select a valid date!", "i-diary error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				else if (checkServer == false)
				{
					checkServer = false;
					MessageBox.Show("Please select an object!", "i-diary error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				else if (len >= length)
				{
					MessageBox.Show("The entry cannot be longer than " + (length - 1) + " characters!", "i-diary error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
			catch
			{
				MessageBox.Show("Please check your config file!", "i-diary error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			// Runs after every outcome, including failed checks and errors, so the form always
			// leaves edit mode and the typed text is dropped.
			txtEntry.Text = " ";

			btnUpdate.Visible = false;
			btnCancel.Visible = false;
			btnSave.Visible = true;
		}
	}
}
