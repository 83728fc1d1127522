/*
 * Checks the rules behind the jobs against the stub CMDB. These cover refused saves and updates,
 * boxes marked for stored ids that cannot be used, the object search, the first-start variants, a
 * wrong API key, the proxy login and bad settings. Each test ends with the form's message boxes,
 * the config file, the grid and the stored entries. The harness field starts out null: start
 * creates it when needed, while tests that must change the server data or set OnDialog before
 * Start create it themselves. Every test creates a harness before Dispose runs.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DropDownControls;
using Newtonsoft.Json.Linq;
using Xunit;
using static i_diary.Tests.Harness;

namespace i_diary.Tests
{
	/// <summary>
	/// The rules, branches and error paths that the jobs rest on.
	/// </summary>
	public class RuleTests : IDisposable
	{
		private Harness harness;

		public void Dispose()
		{
			harness.Dispose();
		}

		private main start(params string[] config)
		{
			// Reuses a harness that the test has already made, for example to set OnDialog, and
			// creates one only otherwise.
			harness = harness ?? new Harness();
			harness.Config(config);
			return harness.Start();
		}

		[Theory]
		[InlineData("text", "The entry field cannot be empty!")]
		[InlineData("author", "Please select a person!")]
		[InlineData("date", "Please select a valid date!")]
		[InlineData("object", "Please select an object!")]
		public void SavingIsRefused(string wrong, string message)
		{
			main form = start("[object]", "id=10", "[author]", "id=21");
			Control<RichTextBox>(form, "txtEntry").Text = wrong == "text" ? "" : "Fan replaced";
			if (wrong == "author")
			{
				// Index 2 of object 10's author list is Ops Team, the third item. It is not a
				// person, so the save is refused.
				Control<GroupedComboBox>(form, "gcmbAuthor").SelectedIndex = 2;
			}
			if (wrong == "date")
			{
				// A date a year in the past counts as invalid for a new entry.
				Control<DateTimePicker>(form, "dtpDate").Value = DateTime.Now.AddYears(-1);
			}
			if (wrong == "object")
			{
				Control<GroupedComboBox>(form, "gcmbObjectTypes").Text = "";
			}

			Control<Button>(form, "btnSave").PerformClick();

			Assert.Equal(new[] { message }, harness.Messages);
			// Object 10 still holding two entries shows that the refused save wrote nothing.
			Assert.Equal(2, harness.Entries(10).Length);
		}

		[Theory]
		[InlineData(0, "The entry field cannot be empty!")]
		[InlineData(65535, "The entry cannot be longer than 65534 characters!")]
		public void UpdatingAWrongTextIsRefusedAndLeavesEditMode(int length, string message)
		{
			main form = start("[object]", "id=10", "[author]", "id=21");
			JobTests.clickCell(Control<DataGridView>(form, "dgvDiary"), 0, 5);
			// Lengths 0 and 65535 lie just outside the accepted range of 1 to 65534 characters.
			Control<RichTextBox>(form, "txtEntry").Text = new string('a', length);

			Control<Button>(form, "btnUpdate").PerformClick();

			Assert.Equal(new[] { message }, harness.Messages);
			// The stored text is unchanged, escapes included, and the refusal returns the form
			// from edit mode to Save.
			Assert.Contains("2026-09-18|Tom Weber|Kernel &lt;6.1&gt; installed", harness.Entries(10));
			Assert.True(Control<Button>(form, "btnSave").Visible);
		}

		[Theory]
		[InlineData("99", "10", true, false)]
		[InlineData("22", "10", true, false)]
		[InlineData("21", "98", false, true)]
		[InlineData("99", "98", true, true)]
		public void AStoredIdThatCannotBeUsedMarksItsBox(string author, string obj, bool authorRed, bool objectRed)
		{
			// Author and object are checked separately. A bad author leaves object 10 and its two
			// entries in place, a bad object empties the grid, and neither case raises a message
			// box.
			main form = start("[object]", "id=" + obj, "[author]", "id=" + author);

			GroupedComboBox authors = Control<GroupedComboBox>(form, "gcmbAuthor");
			GroupedComboBox objects = Control<GroupedComboBox>(form, "gcmbObjectTypes");
			Assert.Equal(authorRed, authors.BackColor == Color.LightCoral);
			Assert.Equal(authorRed ? "Please select the author!" : "Tom Weber", authors.Text);
			Assert.Equal(objectRed, objects.BackColor == Color.LightCoral);
			Assert.Equal(objectRed ? "Please select the object!" : "srv-web01", objects.Text);
			Assert.Equal(objectRed ? 0 : 2, Control<DataGridView>(form, "dgvDiary").Rows.Count);
			Assert.Empty(harness.Messages);
		}

		[Fact]
		public void AStoredAuthorIdThatIsNoNumberIsReported()
		{
			main form = start("[object]", "id=10", "[author]", "id=abc");

			// The message, including the spaces at both ends, is compared exactly.
			Assert.Equal(new[] { " The object ID of the author has to be a number! " }, harness.Messages);
			Assert.Equal(Color.LightCoral, Control<GroupedComboBox>(form, "gcmbAuthor").BackColor);
		}

		[Theory]
		[InlineData("999", "The object with the ID 999 is not documented in i-doit!")]
		[InlineData("1", "The object is documented in i-doit but the category diary is not assigned to his object type!")]
		[InlineData("nothing", "The object nothing is not documented in i-doit!")]
		[InlineData("Berlin DC", "The category diary is not assigned to the object type of the object Berlin DC !")]
		[InlineData("srv-db01", "All objects with the title: srv-db01 are listed")]
		public void SearchingAnObject(string text, string message)
		{
			main form = start("[object]", "id=10", "[author]", "id=21");
			GroupedComboBox objects = Control<GroupedComboBox>(form, "gcmbObjectTypes");

			objects.Text = text;
			Call(objects, "OnKeyDown", new KeyEventArgs(Keys.Enter));

			// listing the matches selects the first of them
			bool listed = text == "srv-db01";
			Assert.Equal(new[] { message }, harness.Messages);
			Assert.Equal(listed ? "11" : "10", harness.Ini("id", "object"));
			Assert.Equal(listed ? new[] { "srv-db01" } : new[] { "srv-db01", "srv-web01", "vm-app01" }, Items(objects));
			// Entering 1 names an object whose type lacks the diary category: the grid is cleared
			// while object 10 stays saved. A title match selects srv-db01 (id 11), which has no
			// entries. Every other miss keeps object 10's grid.
			Assert.Equal(text == "1" || listed ? 0 : 2, Control<DataGridView>(form, "dgvDiary").Rows.Count);
		}

		/// <summary>
		/// The first start with or without an object titled like this machine and a person whose
		/// login is the API user (the case with a login and no such object is the first start's job test).
		/// </summary>
		[Theory]
		[InlineData(true, true, "This is the first start of the application Anna Berger was selected as default user\nYour configuration was saved and the host was selected as a server")]
		[InlineData(true, false, "This is the first start of the application \nthe host was selected as default server \nYour configuration was saved \nPlease select now your user")]
		[InlineData(false, false, "This is the first start of the application \nPlease select now your desired server and the user")]
		public void FirstStartMessages(bool host, bool login, string message)
		{
			// This Harness constructor lets the test change the server's data before the stub
			// starts.
			harness = new Harness(data =>
			{
				JArray objects = (JArray)data["objects"];
				if (host)
				{
					// Two objects carry the machine's name. The test expects id 30, the
					// server-type one, to be saved.
					objects.Add(new JObject { ["id"] = 30, ["title"] = Dns.GetHostName(), ["type"] = "C__OBJTYPE__SERVER" });
					objects.Add(new JObject { ["id"] = 31, ["title"] = Dns.GetHostName(), ["type"] = "C__OBJTYPE__VIRTUAL_SERVER" });
				}
				if (!login)
				{
					// Changes the login of person 20 so that no person's login equals the API
					// user.
					objects.First(o => (int)o["id"] == 20)["login"] = "anna";
				}
			});
			harness.OnDialog = harness.EnterLogin;
			main form = harness.Start();

			// Only the last message is checked, because the welcome question comes before it.
			Assert.Equal(message, harness.Messages.Last());
			// When nothing is found, the id is saved as an empty value.
			Assert.Equal(login ? "20" : "", harness.Ini("id", "author"));
			Assert.Equal(host ? "30" : "", harness.Ini("id", "object"));
			Assert.Equal(host ? Dns.GetHostName() : "Please select the object!", Control<GroupedComboBox>(form, "gcmbObjectTypes").Text);
		}

		[Fact]
		public void AWrongApiKeyMarksBothBoxes()
		{
			harness = new Harness();
			harness.Config("[object]", "id=10", "[author]", "id=21");
			// The stub rejects every call whose apikey differs from its data. The first check for
			// the diary category therefore fails, and both boxes are marked.
			File.WriteAllText("config.ini", File.ReadAllText("config.ini").Replace("key=diarykey", "key=wrong"));
			main form = harness.Start();

			Assert.Equal(new[] { "An error occurred while confirming whether the Diary category exists or not ." }, harness.Messages);
			Assert.Equal(Color.LightCoral, Control<GroupedComboBox>(form, "gcmbAuthor").BackColor);
			Assert.Equal("Please select the object!", Control<GroupedComboBox>(form, "gcmbObjectTypes").Text);
			Assert.Equal(Color.LightCoral, Control<GroupedComboBox>(form, "gcmbObjectTypes").BackColor);
			Assert.Equal(0, Control<DataGridView>(form, "dgvDiary").Rows.Count);
		}

		[Fact]
		public void TheProxyGetsItsUserName()
		{
			// Port 0 lets the system pick a free port, which is read back from LocalEndpoint
			// below.
			TcpListener proxy = new TcpListener(IPAddress.Loopback, 0);
			proxy.Start();
			string credentials = null;
			new Thread(() =>
			{
				// asks for the proxy login and records the one that comes back, until it is stopped
				try
				{
					// The loop ends only when proxy.Stop makes AcceptTcpClient throw, and that
					// exception is swallowed below.
					while (true)
					{
						using (TcpClient client = proxy.AcceptTcpClient())
						{
							NetworkStream stream = client.GetStream();
							string request = "";
							byte[] buffer = new byte[4096];
							// Reads until the blank line that ends the request headers; any body
							// is not needed.
							while (!request.Contains("\r\n\r\n"))
							{
								request += Encoding.ASCII.GetString(buffer, 0, stream.Read(buffer, 0, buffer.Length));
							}
							string line = request.Split('\n').FirstOrDefault(l => l.StartsWith("Proxy-Authorization: Basic "));
							if (line != null)
							{
								// 27 is the length of "Proxy-Authorization: Basic ". Trim removes
								// the \r left over from splitting on \n, and the decoded text has
								// the form user:password.
								credentials = Encoding.ASCII.GetString(Convert.FromBase64String(line.Substring(27).Trim()));
							}
							// Every request is answered with a Basic challenge, which makes the
							// HTTP client retry with the proxy credentials. Connection: close ends
							// each attempt after one answer.
							byte[] answer = Encoding.ASCII.GetBytes("HTTP/1.1 407 Proxy Authentication Required\r\nProxy-Authenticate: Basic realm=\"proxy\"\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
							stream.Write(answer, 0, answer.Length);
						}
					}
				}
				catch (Exception)
				{
				}
			}) { IsBackground = true }.Start();

			// requests to a loopback address pass by the proxy, so the CMDB gets a name only the proxy sees
			harness = new Harness();
			harness.Config("[proxy]", "address=127.0.0.1", "port=" + ((IPEndPoint)proxy.LocalEndpoint).Port, "username=proxyuser", "password=secret");
			// The .invalid name is reserved, never resolves and is not a loopback address, so the
			// request has to go through the proxy.
			File.WriteAllText("config.ini", File.ReadAllText("config.ini").Replace(harness.Url, "http://cmdb.invalid"));
			harness.Start();
			// The proxy is stopped only after Start returns, so every request made during start
			// can reach it.
			proxy.Stop();

			Assert.Equal("proxyuser:secret", credentials);
		}

		[Fact]
		public void TheInformationWindowShowsNotAvailable()
		{
			string[] shown = null;
			harness = new Harness();
			harness.OnDialog = dialog =>
			{
				shown = JobTests.labels(dialog);
				dialog.Close();
			};
			// OnDialog is set on a harness created beforehand, so start reuses that harness.
			// Object 11 has only a title, a type and a creation time, so the other labels show
			// n/a.
			main form = start("[object]", "id=11", "[author]", "id=21");
			Call(Control<PictureBox>(form, "picInformation"), "OnClick", EventArgs.Empty);

			Assert.Equal(new[] { "srv-db01", "Server", "2025-05-12 14:00:00", "n/a", "n/a", "n/a", "n/a", "n/a" }, shown);

			// After the config is rewritten without an [object] section, the same click gives a
			// message instead of the window.
			harness.Config("[author]", "id=21");
			Call(Control<PictureBox>(form, "picInformation"), "OnClick", EventArgs.Empty);

			Assert.Equal(new[] { "Please select an object first!" }, harness.Messages);
		}

		[Fact]
		public void ABadCmdbAddressOpensTheSettings()
		{
			main form = start("[object]", "id=10", "[author]", "id=21");
			// Writes a URL without a scheme after the form has started. OnDialog is set only then,
			// so it catches just the settings dialog that the failed open brings up.
			File.WriteAllText("config.ini", File.ReadAllText("config.ini").Replace("url=" + harness.Url, "url=cmdb"));
			string dialogShown = null;
			harness.OnDialog = dialog =>
			{
				dialogShown = dialog.Text;
				dialog.Close();
			};

			Call(Control<PictureBox>(form, "picIdoit"), "OnClick", EventArgs.Empty);

			Assert.Equal(new[] { "Please check the url in your settings!" }, harness.Messages);
			Assert.Equal("i-diary settings", dialogShown);
		}
	}
}
