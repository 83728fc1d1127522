/*
 * Drives each job of the i-diary main form end to end against the harness. Each test writes a
 * config, starts the form, works its controls by name and then checks the config file, the message
 * boxes, the entries held by the server and the grid. Controls are worked by setting values,
 * clicking buttons or calling protected On… handlers through Call. Dialogs are answered through
 * OnDialog and the browser through Browser, so both must be set before the action that brings them
 * up. xUnit builds a new instance for every test, so each test gets a fresh Harness, and Dispose
 * releases it.
 */
using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using DropDownControls;
using Xunit;
using static i_diary.Tests.Harness;

namespace i_diary.Tests
{
	/// <summary>
	/// One test for each job of the program, through its forms as a user drives them.
	/// </summary>
	public class JobTests : IDisposable
	{
		private Harness harness = new Harness();

		public void Dispose()
		{
			harness.Dispose();
		}

		/// <summary>
		/// The entries of object 10 as the grid shows them: date|author|text, newest first, with
		/// the text as plain characters. The stored copy of the first entry keeps &amp;lt; and
		/// &amp;gt; escapes, as the edit test shows.
		/// </summary>
		private static string[] seedRows = { "2026-09-18|Tom Weber|Kernel <6.1> installed", "2026-03-04|Anna Berger|Replaced disk 2 & rebuilt the RAID" };

		[Fact]
		public void FirstStartAsksForTheLoginScansTheDiaryTypesAndFindsTheAuthor()
		{
			// This test writes no config, so it is a first start. The welcome question and the
			// login dialog come up during Start, which is why OnDialog has to be set first.
			harness.OnDialog = harness.EnterLogin;
			main form = harness.Start();

			Assert.Equal("Welcome to i-diary, would you like to enter your login data?", harness.Messages[0]);
			Assert.Equal("This is the first start of the application 'Anna Berger' was selected as default user \nYour configuration was saved \nPlease select now your desired server", harness.Messages[1]);
			Assert.Equal("diarykey", harness.Ini("key", "api"));
			// The space-separated ids of the object types that the scan found to carry the diary
			// category. This cached list decides which objects fill gcmbObjectTypes, as the next
			// test shows by removing 59.
			Assert.Equal("5 59", harness.Ini("ids", "objectTypeIDs"));
			Assert.Equal("20", harness.Ini("id", "author"));
			// Person 20 is chosen as the default author because that person's login matches the
			// API user entered in the login dialog.
			Assert.Equal("Anna Berger", Control<GroupedComboBox>(form, "gcmbAuthor").Text);
			Assert.Equal(new[] { "srv-db01", "srv-web01", "vm-app01" }, Items(Control<GroupedComboBox>(form, "gcmbObjectTypes")));
		}

		[Fact]
		public void SettingsAreSavedAndTheDiaryTypesScannedAgain()
		{
			harness.Config("[object]", "id=10", "[author]", "id=21");
			// Drops type 59 from the cached list, so vm-app01 is missing until the settings are
			// saved. The matched text includes the trailing space that the config is written with.
			File.WriteAllText("config.ini", File.ReadAllText("config.ini").Replace("ids=5 59 ", "ids=5 "));
			main form = harness.Start();
			Assert.Equal(new[] { "srv-db01", "srv-web01" }, Items(Control<GroupedComboBox>(form, "gcmbObjectTypes")));

			string shown = null;
			// The settings dialog is answered inside OnDialog. Changing proxy_port gives the save
			// a changed value to write.
			harness.OnDialog = dialog =>
			{
				shown = dialog.Controls["api_url"].Text;
				dialog.Controls["proxy_port"].Text = "3128";
				((Button)dialog.Controls["btnSave"]).PerformClick();
			};
			Call(Control<PictureBox>(form, "picSettings"), "OnClick", EventArgs.Empty);

			// The dialog opens filled with the saved CMDB URL. Saving stores the proxy port and
			// also rescans the object types, which puts 59 back in the cached list and vm-app01
			// back in the box, while the grid keeps object 10's entries.
			Assert.Equal(harness.Url, shown);
			Assert.Equal("3128", harness.Ini("port", "proxy"));
			Assert.Equal("5 59", harness.Ini("ids", "objectTypeIDs"));
			Assert.Equal(new[] { "srv-db01", "srv-web01", "vm-app01" }, Items(Control<GroupedComboBox>(form, "gcmbObjectTypes")));
			Assert.Equal(seedRows, Rows(Control<DataGridView>(form, "dgvDiary")));
		}

		[Fact]
		public void LoadWithSavedSettingsFillsObjectsAuthorsAndEntries()
		{
			harness.Config("[object]", "id=10", "[author]", "id=21");
			// the cached type ids as edited by hand, with two spaces between them
			File.WriteAllText("config.ini", File.ReadAllText("config.ini").Replace("ids=5 59 ", "ids=5  59 "));
			main form = harness.Start();

			GroupedComboBox objects = Control<GroupedComboBox>(form, "gcmbObjectTypes");
			GroupedComboBox authors = Control<GroupedComboBox>(form, "gcmbAuthor");
			Assert.Equal(new[] { "srv-db01", "srv-web01", "vm-app01" }, Items(objects));
			// Object 10 and author 21 come from the config written above. The author list depends
			// on the object (object 12 below offers only two), so it is loaded after the object.
			Assert.Equal("srv-web01", objects.Text);
			Assert.Equal(new[] { "Anna Berger", "Tom Weber", "Ops Team" }, Items(authors));
			Assert.Equal("Tom Weber", authors.Text);
			Assert.Equal(seedRows, Rows(Control<DataGridView>(form, "dgvDiary")));
			// The doubled space must not produce an empty type id that would raise a message.
			Assert.Empty(harness.Messages);
		}

		[Fact]
		public void ChoosingAnObjectSavesItAndReloadsAuthorsAndEntries()
		{
			harness.Config("[object]", "id=10", "[author]", "id=21");
			main form = harness.Start();

			// Setting SelectedValue runs the form's selection handling just as a pick from the
			// list does. That handling saves id 12 to the config and reloads the authors and
			// entries for object 12.
			Control<GroupedComboBox>(form, "gcmbObjectTypes").SelectedValue = 12;

			Assert.Equal("12", harness.Ini("id", "object"));
			Assert.Equal(new[] { "Anna Berger", "Tom Weber" }, Items(Control<GroupedComboBox>(form, "gcmbAuthor")));
			Assert.Equal(new[] { "2026-10-02|Anna Berger|Memory raised to 16 GB" }, Rows(Control<DataGridView>(form, "dgvDiary")));
		}

		[Fact]
		public void SearchingAnObjectIdSelectsIt()
		{
			harness.Config("[object]", "id=10", "[author]", "id=21");
			main form = harness.Start();
			GroupedComboBox objects = Control<GroupedComboBox>(form, "gcmbObjectTypes");

			objects.Text = "12";
			// Enter in the object box starts a search. A number is taken as an object id, so
			// object 12 is selected, saved, shown by its title and has its entries loaded.
			Call(objects, "OnKeyDown", new KeyEventArgs(Keys.Enter));

			Assert.Equal(new[] { "The object with the ID 12 is selected!" }, harness.Messages);
			Assert.Equal("12", harness.Ini("id", "object"));
			Assert.Equal("vm-app01", objects.Text);
			Assert.Equal(new[] { "2026-10-02|Anna Berger|Memory raised to 16 GB" }, Rows(Control<DataGridView>(form, "dgvDiary")));
		}

		[Fact]
		public void ChoosingAnAuthorSavesIt()
		{
			harness.Config("[object]", "id=10", "[author]", "id=21");
			main form = harness.Start();

			Control<GroupedComboBox>(form, "gcmbAuthor").SelectedValue = 20;

			// The chosen author is written to the config at once, without any save button.
			Assert.Equal("20", harness.Ini("id", "author"));
		}

		[Fact]
		public void SavingAnEntryCreatesItOnTheServer()
		{
			harness.Config("[object]", "id=10", "[author]", "id=21");
			main form = harness.Start();
			string today = DateTime.Now.ToString("yyyy-MM-dd");

			// Markup in the entry is sent as typed. The server keeps the tags, while the grid
			// shows the text with the tags removed and puts the new entry on top.
			Control<RichTextBox>(form, "txtEntry").Text = "<i>Rack</i> moved";
			Control<Button>(form, "btnSave").PerformClick();

			Assert.Empty(harness.Messages);
			Assert.Contains(today + "|Tom Weber|<i>Rack</i> moved", harness.Entries(10));
			Assert.Equal(today + "|Tom Weber|Rack moved", Rows(Control<DataGridView>(form, "dgvDiary"))[0]);
			// After a save the entry box is reset to a single space, not to an empty string.
			Assert.Equal(" ", Control<RichTextBox>(form, "txtEntry").Text);
		}

		[Fact]
		public void EditingAnEntryUpdatesItOnTheServer()
		{
			harness.Config("[object]", "id=10", "[author]", "id=21");
			main form = harness.Start();
			DataGridView grid = Control<DataGridView>(form, "dgvDiary");

			// Column 5 of row 1 is the edit cell of the older entry. Clicking it switches the
			// buttons to edit mode and copies that entry's text, author and date into the input
			// controls.
			clickCell(grid, 1, 5);
			Assert.True(Control<Button>(form, "btnUpdate").Visible && Control<Button>(form, "btnCancel").Visible);
			Assert.False(Control<Button>(form, "btnSave").Visible);
			Assert.Equal("Replaced disk 2 & rebuilt the RAID", Control<RichTextBox>(form, "txtEntry").Text);
			Assert.Equal("Anna Berger", Control<GroupedComboBox>(form, "gcmbAuthor").Text);
			Assert.Equal(new DateTime(2026, 3, 4), Control<DateTimePicker>(form, "dtpDate").Value.Date);

			// Cancel leaves edit mode without writing anything. The same cell is then clicked
			// again for the real edit.
			Control<Button>(form, "btnCancel").PerformClick();
			Assert.True(Control<Button>(form, "btnSave").Visible);
			Assert.False(Control<Button>(form, "btnUpdate").Visible);

			clickCell(grid, 1, 5);
			Control<RichTextBox>(form, "txtEntry").Text = "Replaced disk 3";
			Control<DateTimePicker>(form, "dtpDate").Value = DateTime.Now;
			Control<Button>(form, "btnUpdate").PerformClick();

			string today = DateTime.Now.ToString("yyyy-MM-dd");
			Assert.Empty(harness.Messages);
			// The update rewrites the chosen entry in place. The server still holds two entries:
			// the edited one now carries today's date, and the other keeps its stored escapes.
			Assert.Equal(new[] { today + "|Anna Berger|Replaced disk 3", "2026-09-18|Tom Weber|Kernel &lt;6.1&gt; installed" }, harness.Entries(10));
			Assert.Equal(today + "|Anna Berger|Replaced disk 3", Rows(grid)[0]);
			Assert.True(Control<Button>(form, "btnSave").Visible);
		}

		[Fact]
		public void TheLinkIconOpensTheEntryInTheBrowser()
		{
			harness.Config("[object]", "id=10", "[author]", "id=21");
			main form = harness.Start();

			// Browser is given the address to expect before the click, and Opened reports what the
			// form handed over. The link cell of row 0 must therefore yield exactly this address.
			string link = harness.Url + "/index.php?objID=10&customID=50&catgID=53&cateID=2";
			harness.Browser(link);

			clickCell(Control<DataGridView>(form, "dgvDiary"), 0, 4);

			Assert.Equal(link, harness.Opened());
		}

		[Fact]
		public void TheLogoOpensTheCmdbPage()
		{
			harness.Config("[object]", "id=10", "[author]", "id=21");
			main form = harness.Start();

			harness.Browser(harness.Url);

			Call(Control<PictureBox>(form, "picIdoit"), "OnClick", EventArgs.Empty);

			Assert.Equal(harness.Url, harness.Opened());
			Assert.Empty(harness.Messages);
		}

		[Fact]
		public void TheInformationWindowShowsTheSelectedObject()
		{
			harness.Config("[object]", "id=10", "[author]", "id=21");
			main form = harness.Start();
			string[] shown = null;
			harness.OnDialog = dialog =>
			{
				shown = labels(dialog);
				dialog.Close();
			};

			Call(Control<PictureBox>(form, "picInformation"), "OnClick", EventArgs.Empty);

			// The values in the order labels returns them: title, type, creation time, last
			// change, purpose, primary IP, primary contact and location of object 10.
			Assert.Equal(new[] { "srv-web01", "Server", "2025-03-01 10:00:00", "2026-11-20 08:30:00", "Production", "10.0.0.10", "Ops Team", "Berlin DC" }, shown);
		}

		// Up to the hand-over to the tray: restoring by double-click needs a system tray to show
		// the icon in, which the test run under Xvfb has not, so it is checked by hand (see README).
		[Fact]
		public void MinimisingGoesToTheTrayAndItsMenuCloses()
		{
			harness.Config("[object]", "id=10", "[author]", "id=21");
			main form = harness.Start();
			NotifyIcon tray = Control<NotifyIcon>(form, "notifyIcon");

			// Minimising hides the form and shows the tray icon. settle gives the window manager
			// time to deliver the state change before the asserts run.
			form.WindowState = FormWindowState.Minimized;
			settle();
			Assert.False(form.Visible);
			Assert.True(tray.Visible);
			Assert.Equal("Minimize i-diary to the system tray", tray.BalloonTipText);

			// The first item of the tray menu closes the application, so the form ends up
			// disposed.
			tray.ContextMenuStrip.Items[0].PerformClick();
			Assert.True(form.IsDisposed);
		}

		// the window manager answers a change of the window state in its own time
		private static void settle()
		{
			// Pumps the message queue 50 times with a 20 ms pause each time, about one second in
			// all.
			for (int i = 0; i < 50; i++)
			{
				Application.DoEvents();
				Thread.Sleep(20);
			}
		}

		// the values of the information window, top to bottom
		public static string[] labels(Form dialog)
		{
			string[] names = { "lblTitleValue", "lblObjectTypeValue", "lblCreatedValue", "lblLastChangeValue", "lblPurposeValue", "lblPrimaryIPAddressValue", "lblPrimaryContactValue", "lblLocationValue" };
			return Array.ConvertAll(names, name => Control<Label>(dialog, name).Text);
		}

		public static void clickCell(DataGridView grid, int row, int column)
		{
			// OnCellClick alone does not move the current cell, so the cell is set first, as a
			// mouse click would leave it. Note that DataGridViewCellEventArgs takes the column
			// before the row.
			grid.CurrentCell = grid.Rows[row].Cells[column];
			Call(grid, "OnCellClick", new DataGridViewCellEventArgs(column, row));
		}
	}
}
