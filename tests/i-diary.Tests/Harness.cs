using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using CmdbStub;
using Idoit.API.Client;
using Newtonsoft.Json.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace i_diary.Tests
{
	/// <summary>
	/// Starts the CMDB stand-in on a free loopback port with the seed data, gives each test a
	/// fresh working folder for config.ini and answers the modal boxes and dialogs the program
	/// opens.
	/// </summary>
	public class Harness : IDisposable
	{
		public static readonly string Folder = Path.Combine(Path.GetTempPath(), "i-diary-tests-" + Guid.NewGuid().ToString("N"));

		public string Url;
		public List<string> Messages = new List<string>();
		public DialogResult Answer = DialogResult.Yes;
		public Action<Form> OnDialog = dialog => dialog.Close();
		private Cmdb cmdb;
		private Timer timer = new Timer();
		private HashSet<Form> answered = new HashSet<Form>();
		private List<main> started = new List<main>();

		public Harness(Action<JObject> changeData = null)
		{
			JObject data = JObject.Parse(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "seed.json")));
			if (changeData != null)
			{
				changeData(data);
			}
			string work = Path.Combine(Folder, Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(work);
			Directory.SetCurrentDirectory(work);
			File.WriteAllText("data.json", data.ToString());

			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			int port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			cmdb = new Cmdb("data.json");
			cmdb.Start("127.0.0.1", port);
			Url = "http://127.0.0.1:" + port;

			timer.Interval = 50;
			timer.Tick += answer;
			timer.Start();
		}

		// config.ini that points at the stand-in, with the given extra lines
		public void Config(params string[] lines)
		{
			File.WriteAllLines("config.ini", new[] { "[api]", "url=" + Url, "key=diarykey", "username=admin", "password=admin", "[objectTypeIDs]", "ids=5 59 " }.Concat(lines));
		}

		/// <summary>
		/// Debian's Mono 6.8 hands no URL to xdg-open: Process.Start only tries to run the URL as a
		/// program path below the working folder. The browser is replaced there by a script that
		/// records the URL it was started as; Opened gives that URL.
		/// </summary>
		public void Browser(string url)
		{
			string path = url.Replace("//", "/");
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
			File.WriteAllText(path, "#!/bin/sh\necho \"$0\" > " + Path.GetFullPath("opened.txt") + "\n");
			System.Diagnostics.Process.Start("chmod", "+x '" + path + "'").WaitForExit();
		}

		public string Opened()
		{
			for (int i = 0; i < 100 && !File.Exists("opened.txt"); i++)
			{
				System.Threading.Thread.Sleep(50);
			}
			string opened = File.ReadAllText("opened.txt").Trim();
			return opened.Substring(opened.IndexOf("/http:") + 1);
		}

		// fills the settings dialog with the stand-in's address and login and saves it
		public void EnterLogin(Form dialog)
		{
			dialog.Controls["api_url"].Text = Url;
			dialog.Controls["api_key"].Text = "diarykey";
			dialog.Controls["api_username"].Text = "admin";
			dialog.Controls["api_password"].Text = "admin";
			((Button)dialog.Controls["btnSave"]).PerformClick();
		}

		public string Ini(string key, string section)
		{
			return new INISettings.INIFile("config.ini").Read(key, section);
		}

		public main Start()
		{
			main form = new main();
			started.Add(form);
			form.Show();
			Application.DoEvents();
			return form;
		}

		// a message box opened while a dialog loads is answered before the dialog
		private void answer(object sender, EventArgs e)
		{
			List<Form> dialogs = Application.OpenForms.Cast<Form>().Where(form => form.Modal && !answered.Contains(form)).ToList();
			List<Form> boxes = dialogs.Where(form => form.GetType().Name == "MessageBoxForm").ToList();
			foreach (Form form in boxes.Count > 0 ? boxes : dialogs)
			{
				answered.Add(form);
				if (boxes.Count > 0)
				{
					Messages.Add((string)Field(form, "msgbox_text"));
					form.DialogResult = (MessageBoxButtons)Field(form, "msgbox_buttons") == MessageBoxButtons.YesNo ? Answer : DialogResult.OK;
				}
				else
				{
					OnDialog(form);
				}
			}
		}

		public static object Field(object target, string name)
		{
			for (Type type = target.GetType(); ; type = type.BaseType)
			{
				FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
				if (field != null)
				{
					return field.GetValue(target);
				}
			}
		}

		public static T Control<T>(Form form, string name)
		{
			return (T)Field(form, name);
		}

		public static object Call(object target, string name, params object[] arguments)
		{
			return target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, arguments);
		}

		public static string[] Items(ComboBox box)
		{
			return box.Items.Cast<object>().Select(box.GetItemText).ToArray();
		}

		public static string[] Rows(DataGridView grid)
		{
			return grid.Rows.Cast<DataGridViewRow>().Select(row => row.Cells[0].Value + "|" + row.Cells[1].Value + "|" + row.Cells[2].Value).ToArray();
		}

		// the diary entries that the stand-in holds for an object, as "date|author|text"
		public string[] Entries(int objectId)
		{
			Client client = new Client(Url + "/src/jsonrpc.php", "diarykey", "en", new ProxySettings());
			return new Idoit.API.Client.CMDB.Category.Diary(client).Read(objectId)[0].Select(entry => entry.date.date + "|" + entry.author.title + "|" + entry.entry).ToArray();
		}

		public void Dispose()
		{
			timer.Dispose();
			// a tray icon left to the finalizer makes Mono fail when the test domain unloads
			foreach (main form in started)
			{
				((NotifyIcon)Field(form, "notifyIcon")).Dispose();
				form.Dispose();
			}
			cmdb.Stop();
		}
	}
}
