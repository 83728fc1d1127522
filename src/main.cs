using System;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using Idoit.API.Client;
using Idoit.API.Client.CMDB.ObjectTypes.Response;
using i_diary.CheckTheValidationOfTheInputFields;
using i_diary.INISettings;
using i_diary.CheckTheConnection;
using System.Collections;
using System.Text.RegularExpressions;
using System.Net;
using System.Collections.Generic;
using Idoit.API.Client.CMDB.Object.Response;
using Idoit.API.Client.CMDB.Objects.Response;
using Idoit.API.Client.CMDB.ObjectTypeCategories.Response;
using Idoit.API.Client.CMDB.Category.Response;

namespace i_diary
{
	public partial class main : Form
	{
		private Check check = new Check();
		private INIFile inif = new INIFile("config.ini");
		private ProxySettings proxySettings = new ProxySettings();
		private Client myClient;

		private ArrayList arrayListAuthors;
		private ArrayList arrayListObjects;
		private ArrayList servers;
		private ArrayList virtualServers;
		private int categoryId = 0;

		/// <summary>
		/// Entry text must be shorter than this, so up to 65534 characters pass the save and update
		/// checks.
		/// </summary>
		private const int length = 65535;

		//this is the acctual author id
		private int authorId;

		//this is the acctual object id
		private int objectId;

		/// <summary>
		/// Both start true and are set false when the stored author or object id cannot be used.
		/// callonload sets them back to true after marking the combo box, so later selections are
		/// saved again.
		/// </summary>
		private bool checkServerId = true;
		private bool checkAuthorId = true;

		//check whether the entry field is correctly filled
		private bool checkEntry = false;

		//check whether the author drop down is correctly filled or highlighted
		private bool checkAuthor = false;

		//check whether the date is correctly filled
		private bool checkDate = true;

		//check whether the object type drop down is correctly filled or highlighted
		private bool checkServer = false;

		private Validation validation = new Validation();
		private List<Idoit.API.Client.CMDB.ObjectTypes.Response.Result> objectTypesAssignedToDiary;

		private string author;

		public string apiKey;
		public string url;

		private string userName;
		private string password;

		public main()
		{
			InitializeComponent();
		}

		private void main_Load(object sender, EventArgs e)
		{
			notifyIcon.Text = "notifyIcon.Text";
			notifyIcon.BalloonTipTitle = "i-diary";
			notifyIcon.BalloonTipText = "Minimize i-diary to the system tray";
			check = new Check();
			setTheSettingsForTheFirstTime();
		}

		//Settings opens up
		private void picSettings_Click(object sender, EventArgs e)
		{
			settings sett = new settings();
			sett.ShowDialog();
			// The settings dialog may have changed the address or credentials, so the diary object
			// types are looked up again and the form is reloaded.
			checkIfTheCategoryDiaryExist();
		}

		public bool isInteger(string text)
		{
			int s;
			// Empty text and values outside the int range, such as "2147483648", give false.
			return int.TryParse(text, out s);
		}

		private void callonload()
		{
			setTheSettings();
			try
			{
				// Any exception here or in the lookups below ends in the catch, which clears both
				// lists.
				check.connection(url, apiKey, userName, password, proxySettings);
				checkTheServerAndAuthorIds();

				// The branches differ only in which combo box is marked red. readAllContacts uses
				// the objectId field, so checkTheServerAndAuthorIds must set it first.
				if (checkAuthorId && checkServerId)
				{

					readAllContacts(authorId);

					readAllObjectTypes(objectId);
					// Setting SelectedValue raises gcmbObjectTypes_SelectedIndexChanged, which
					// stores the object id and loads the entries.
					gcmbObjectTypes.SelectedValue = objectId;

					getAllEntries();

					gcmbAuthor.SelectedValue = authorId;
				}
				else if (checkAuthorId && !checkServerId)
				{
					readAllContacts(authorId);

					readAllObjectTypes(objectId);
					dgvDiary.Rows.Clear();
					dgvDiary.Refresh();

					gcmbObjectTypes.Text = "Please select the object!";
					gcmbObjectTypes.BackColor = Color.LightCoral;

					// Reset so the selection handler saves the next choice instead of marking the
					// box red again.
					checkServerId = true;
				}
				else if (!checkAuthorId && checkServerId)
				{
					readAllObjectTypes(objectId);

					readAllContacts(authorId);
					gcmbAuthor.Text = "Please select the author!";
					gcmbAuthor.BackColor = Color.LightCoral;

					checkAuthorId = true;
				}
				else
				{
					readAllContacts(authorId);

					readAllObjectTypes(objectId);
					dgvDiary.Rows.Clear();
					dgvDiary.Refresh();

					gcmbAuthor.Text = "Please select the author!";
					gcmbAuthor.BackColor = Color.LightCoral;

					gcmbObjectTypes.Text = "Please select the object!";
					gcmbObjectTypes.BackColor = Color.LightCoral;

					checkAuthorId = true;
					checkServerId = true;
				}
			}
			catch
			{
				dgvDiary.Rows.Clear();
				dgvDiary.Refresh();

				gcmbAuthor.DataSource = null;
				gcmbObjectTypes.DataSource = null;

				gcmbAuthor.Text = "Please select the author!";
				gcmbAuthor.BackColor = Color.LightCoral;

				gcmbObjectTypes.Text = "Please select the object!";
				gcmbObjectTypes.BackColor = Color.LightCoral;

				return;
			}
		}

		private void btnSave_Click(object sender, EventArgs e)
		{
			int len = txtEntry.Text.Length;
			try
			{
				//find the author with the text in the gcmbAuthor but only in the persons
				checkAuthor = findTheAuthorWithTheText(gcmbAuthor.Text);

				// Every flag must be true and the text shorter than length, so at most 65534
				// characters are allowed. If something fails, only the first failing check in the
				// chain below is reported.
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
					// Persons are matched by exact title. break ends only the inner loop, so a
					// person with the same title in a later result array replaces the id found
					// earlier.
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
					diary.f_popup_c_1581927717973	= dtpDate.Text;
					diary.f_popup_c_1581927723207   = authorId;

					// A result of 0 counts as not created: the text is kept and the grid is not
					// reloaded.
					int result = diaryClient.Create(objectId, diary);

					// On success the entry box is set to one space. txtEntry_TextChanged counts
					// that as filled, so the box is not marked as missing.
					if (result != 0)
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
		}

		private void closeToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void getAllEntries()
		{
			string id = "";
			string host_ID = "";

			dgvDiary.Rows.Clear();
			dgvDiary.Refresh();

			myClient = new Client(url, apiKey, "en", proxySettings);
			myClient.Username = userName;
			myClient.Password = password;
			Idoit.API.Client.CMDB.Category.Diary diaryClient = new Idoit.API.Client.CMDB.Category.Diary(myClient);

			Idoit.API.Client.CMDB.ObjectTypeCategories.ObjectTypeCategories objectTypeCategoriesClient
				= new Idoit.API.Client.CMDB.ObjectTypeCategories.ObjectTypeCategories(myClient);

			Idoit.API.Client.CMDB.ObjectTypes.ObjectTypes objectTypesClient
				= new Idoit.API.Client.CMDB.ObjectTypes.ObjectTypes(myClient);

			// read all object types to get the object type id for host
			foreach (Idoit.API.Client.CMDB.ObjectTypes.Response.Result[] outerList in objectTypesClient.Read())
			{
				foreach (Idoit.API.Client.CMDB.ObjectTypes.Response.Result res in outerList)
				{
					if (res.title == "Server")
					{
						host_ID = res.id.ToString();
						break;
					}
				}
			}

			// The customID in every link comes from the "Diary" category of the type titled
			// "Server", whatever the type of the selected object. If either title is not found,
			// the id stays empty.
			Idoit.API.Client.CMDB.ObjectTypeCategories.Response.Result result = objectTypeCategoriesClient.Read(host_ID);

			foreach (Idoit.API.Client.CMDB.ObjectTypeCategories.Response.Customs custom in result.Custom)
			{
				if (custom.title == "Diary")
				{
					id = custom.id;
					break;
				}
			}

			// With no object chosen (0) the grid stays empty.
			if (objectId != 0)
			{
				foreach (Idoit.API.Client.CMDB.Category.Response.Diary[] outerList in diaryClient.Read(objectId))
				{
					foreach (Idoit.API.Client.CMDB.Category.Response.Diary diaryEntry in outerList)
					{
						// The link is the API address without its JSON-RPC path, so it points at
						// index.php of the same installation. dgvDiary_CellClick cuts the entry id
						// out of this text after "&catgID=53&cateID=", so both places must change
						// together.
						Link.Name = url.Replace("/src/jsonrpc.php", String.Empty) + "/index.php?objID=" + objectId + "&customID=" + id + "&catgID=53" + "&cateID=" + diaryEntry.id;

						// Tags are stripped before HTML decoding. In the other order, encoded text
						// such as &lt;b&gt; would turn into a tag and be removed. The column order
						// (date, author, entry, link) is what dgvDiary_CellClick reads back by
						// index.
						string[] row = new string[] { diaryEntry.date.date, diaryEntry.author.title, WebUtility.HtmlDecode(Regex.Replace(diaryEntry.entry, "<[^>]*>", "")), Link.Name };
						dgvDiary.Rows.Add(row);
					}
				}

				//sort descending
				dgvDiary.Sort(dgvDiary.Columns[0], System.ComponentModel.ListSortDirection.Descending);
			}
		}

		/// <summary>
		/// Returns null when no server or virtual server has a title equal to hostName. The caller
		/// then lists all assignable objects. Also sets the combo box members as a side effect.
		/// </summary>
		public ArrayList getHostObject(string hostName)
		{
			servers = new ArrayList();
			virtualServers = new ArrayList();

			// set names and values of combo box
			gcmbObjectTypes.ValueMember = "Value";
			gcmbObjectTypes.DisplayMember = "Display";
			gcmbObjectTypes.GroupMember = "Group";

			// iterate through all server objects and add to combo box if the search is found
			List<Idoit.API.Client.CMDB.Objects.Response.Result[]> results = readObjects("C__OBJTYPE__SERVER");
			foreach (Idoit.API.Client.CMDB.Objects.Response.Result[] outerList in results)
			{
				foreach (Idoit.API.Client.CMDB.Objects.Response.Result res in outerList)
				{
					if (res.title == hostName)
					{
						// Both lists use the same anonymous shape and group. Contains below
						// therefore compares by value, and a virtual server with the same id and
						// title as a server is not added twice.
						servers.Add(new { Value = res.id, Display = res.title, Group = "Host Object" });
					}
				}
			}

			// iterate through all virtual server objects and add to combo box if the search is found
			List<Idoit.API.Client.CMDB.Objects.Response.Result[]> virtualServerResults = readObjects("C__OBJTYPE__VIRTUAL_SERVER");
			foreach (Idoit.API.Client.CMDB.Objects.Response.Result[] outerList in virtualServerResults)
			{
				foreach (Idoit.API.Client.CMDB.Objects.Response.Result res in outerList)
				{
					if (res.title == hostName)
					{
						virtualServers.Add(new { Value = res.id, Display = res.title, Group = "Host Object" });
					}
				}
			}

			//virtualServers is 0 and server is 0 --> no host found
			if (servers.Count == 0 && virtualServers.Count == 0)
			{
				return null;
			}
			//servers has objects but not virutal servers
			else if (servers.Count != 0 && virtualServers.Count == 0)
			{
				// set the data source for combo box
				return servers;
			}
			//virutal Servers has objects but not server
			else if (servers.Count == 0 && virtualServers.Count != 0)
			{
				// set the data source for combo box
				return virtualServers;
			}
			//virutal server and servers have objects --> combine and add
			else
			{
				//add virtual server (not exist in server)
				foreach (var item in virtualServers)
				{
					if (!servers.Contains(item))
					{
						servers.Add(item);
					}
				}

				// set the data source for combo box
				return servers;
			}
		}

		private void dtpDate_ValueChanged(object sender, EventArgs e)
		{
			//the year is not before the current year
			if (dtpDate.Value.Year >= DateTime.Now.Year)
			{
				checkDate = true;
			}
			else
			{
				checkDate = false;
			}
		}

		private void dgvDiary_CellClick(object sender, DataGridViewCellEventArgs e)
		{
			try
			{
				// Column indexes follow the designer order: 3 is the hidden link, 4 the link icon
				// and 5 the edit icon. Only the first selected cell is looked at.
				if (dgvDiary.SelectedCells[0].ColumnIndex == 4)
				{
					Process myProcess = new Process();
					// Shell execution lets the default browser open the URL.
					myProcess.StartInfo.UseShellExecute = true;
					myProcess.StartInfo.FileName = dgvDiary.Rows[dgvDiary.SelectedCells[0].RowIndex].Cells[3].Value.ToString();
					myProcess.Start();
				}
				else if (dgvDiary.SelectedCells[0].ColumnIndex == 5)
				{
					btnUpdate.Visible = true;  
					btnCancel.Visible = true;
					btnSave.Visible = false;
					
					dtpDate.Text = dgvDiary.Rows[dgvDiary.SelectedCells[0].RowIndex].Cells[0].Value.ToString();
					gcmbAuthor.Text = dgvDiary.Rows[dgvDiary.SelectedCells[0].RowIndex].Cells[1].Value.ToString();
					txtEntry.Text = dgvDiary.Rows[dgvDiary.SelectedCells[0].RowIndex].Cells[2].Value.ToString();

					string url = dgvDiary.Rows[dgvDiary.SelectedCells[0].RowIndex].Cells[3].Value.ToString();
					// Must match the query text built in getAllEntries. The number after it is the
					// diary entry id that btnUpdate_Click sends as category_id. Any failure in
					// this handler is swallowed and leaves categoryId as it was.
					string slice = "&catgID=53" + "&cateID=";
					categoryId = System.Convert.ToInt32(url.Substring(url.IndexOf(slice) + slice.Length));
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Only person objects are searched, by exact, case-sensitive title. Replaces
		/// arrayListAuthors as a side effect.
		/// </summary>
		public bool findTheAuthorWithTheText(string text)
		{
			arrayListAuthors = new ArrayList();
			List<Idoit.API.Client.CMDB.Objects.Response.Result[]> results = readObjects("C__OBJTYPE__PERSON");
			foreach (Idoit.API.Client.CMDB.Objects.Response.Result[] outerList in results)
			{
				foreach (Idoit.API.Client.CMDB.Objects.Response.Result res in outerList)
				{
					if (text == res.title)
					{
						arrayListAuthors.Add(new { Value = res.id, Display = res.title, Group = "Persons" });

						break;
					}
				}
			}

			//if the count is null then the text is not a person
			return arrayListAuthors.Count > 0;
		}

		private void gcmbAuthor_TextChanged(object sender, EventArgs e)
		{
			if (gcmbAuthor.Text == "")
			{
				checkAuthor = validation.checkComboBox(false, gcmbAuthor);
			}
			else
			{
				checkAuthor = validation.checkComboBox(true, gcmbAuthor);
			}
		}

		/// <summary>
		/// An empty objectTypes means no type filter. Each call builds a new client from the url,
		/// apiKey, userName and password fields, so setTheSettings must have filled them.
		/// </summary>
		public List<Idoit.API.Client.CMDB.Objects.Response.Result[]> readObjects(string objectTypes)
		{
			myClient = new Client(url, apiKey, "en", proxySettings);
			myClient.Username = userName;
			myClient.Password = password;
			Idoit.API.Client.CMDB.Objects.Objects objectsClient = new Idoit.API.Client.CMDB.Objects.Objects(myClient);
			Idoit.API.Client.CMDB.Objects.Request.Filter objectfilter = new Idoit.API.Client.CMDB.Objects.Request.Filter();
			//set the sorting
			objectsClient.orderBy = "title";
			objectsClient.sort = "ASC";

			//find only objects of the given object type
			if (objectTypes != "")
			{
				objectfilter.type = objectTypes;
			}

			return objectsClient.Read(objectfilter);
		}

		private void gcmbObjectTypes_KeyDown(object sender, KeyEventArgs e)
		{
			int number;
			string text = gcmbObjectTypes.Text;

			// Only Enter starts a lookup. Text of digits only is taken as an object id and
			// anything else as a title, so an object whose title is only digits can be found only
			// by its id.
			if (e.KeyCode == Keys.Enter)
			{
				// set names and values of combo box
				gcmbObjectTypes.ValueMember = "Value";
				gcmbObjectTypes.DisplayMember = "Display";
				gcmbObjectTypes.GroupMember = "Group";
				myClient = new Client(url, apiKey, "en", proxySettings);
				myClient.Username = userName;
				myClient.Password = password;


				//check whether the text is a number
				if (int.TryParse(text, out number))
				{
					Idoit.API.Client.CMDB.Object.Response.Result result = new Idoit.API.Client.CMDB.Object.Response.Result();
					Idoit.API.Client.CMDB.Object.Object objectClient = new Idoit.API.Client.CMDB.Object.Object(myClient);
					try
					{
						//get object type id
						result = objectClient.Read(number);

						// Text that parses to the same number but reads differently does nothing:
						// "007" reads object 7, yet "7" != "007".
						if (text == result.id.ToString())
						{
							setTheSettings();

							//read all objects types that can be selected
							readAllObjectTypes(result.id);

							// readAllObjectTypes has just set checkServerId to show whether the
							// object belongs to a type with the diary category.
							if (checkServerId == true)
							{
								MessageBox.Show("The object with the ID " + text + " is selected!", "i-diary Information", MessageBoxButtons.OK, MessageBoxIcon.Information);

								//write the new object id into the ini
								inif.Write("id", result.id.ToString(), "object");
								getAllEntries();

								readAllContactsAssignment(result.id);
							}
							else
							{
								MessageBox.Show("The object is documented in i-doit but the category diary is not assigned to his object type!", "i-diary warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);

								checkServerId = true;

								dgvDiary.Rows.Clear();
								dgvDiary.Refresh();
							}
						}
					}
					catch
					{
						MessageBox.Show("The object with the ID " + text + " is not documented in i-doit!", "i-diary warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
				}
				else
				{
					// objectTypeFound only grows inside a title match, so it is nonzero only when
					// objectFound is too. The final else therefore means at least one assignable
					// match.
					int objectFound = 0;
					int objectTypeFound = 0;

					//clear the arrayListObjects otherwise the data source is false
					arrayListObjects = new ArrayList();

					// If objectTypesAssignedToDiary was never filled, the inner loop throws and
					// the empty catch leaves both counts at zero.
					try
					{
						//object Types
						List<Idoit.API.Client.CMDB.Objects.Response.Result[]> results = readObjects("");

						//result of the object
						foreach (Idoit.API.Client.CMDB.Objects.Response.Result[] outerList in results)
						{
							for (int i = 0; i < outerList.Length; i++)
							{
								Idoit.API.Client.CMDB.Objects.Response.Result obj = outerList[i];

								if (obj.title == text)
								{
									objectFound++;

									//result of the objectType
									foreach (Idoit.API.Client.CMDB.ObjectTypes.Response.Result objectTypeResult in objectTypesAssignedToDiary)
									{
										//the object type ist assigned to the diary category
										if (obj.typeTitle == objectTypeResult.title)
										{
											arrayListObjects.Add(new { Value = obj.id, Display = obj.title, Group = "Search for " + text });

											objectTypeFound++;
										}
									}
								}
							}
						}
					}
					catch
					{
					}

					//the text was not found
					if (objectFound == 0 && objectTypeFound == 0)
					{
						MessageBox.Show("The object " + text + " is not documented in i-doit!", "i-diary warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);

						//clear the combobox
						gcmbObjectTypes.DataSource = null;

						//read all objects types that can be selected
						readAllObjectTypes(objectId);
					}
					//There are objects but without the object type "diary"assigned
					else if (objectFound != 0 && objectTypeFound == 0)
					{
						MessageBox.Show("The category diary is not assigned to the object type of the object " + text + " !", "i-diary warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
						
						//clear the combobox
						gcmbObjectTypes.DataSource = null;

						//read all objects types that can be selected
						readAllObjectTypes(objectId);
					}
					else
					{
						MessageBox.Show("All objects with the title: " + text + " are listed", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);

						// Cleared so that entries of the previous object are not shown while the
						// new results are only listed, not selected.
						dgvDiary.Rows.Clear();
						dgvDiary.Refresh();

						// set the data source for combo box
						gcmbObjectTypes.DataSource = arrayListObjects;
					}
				}
			}
		}

		private void gcmbObjectTypes_TextChanged(object sender, EventArgs e)
		{
			//the input field is empty
			if (gcmbObjectTypes.Text == "")
			{
				checkServer = validation.checkComboBox(false, gcmbObjectTypes);
			}
			else
			{
				checkServer = validation.checkComboBox(true, gcmbObjectTypes);
			}
		}

		private void notifyIcon_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			// main_Resize hides the tray icon once the state is back to Normal.
			Show();
			notifyIcon.Visible = false;
			WindowState = FormWindowState.Normal;
		}		
	}
}
