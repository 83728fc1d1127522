/*
 * Builds a fixed-size dialog at run time from the values table. Each row yields a caption label
 * and a text box named section_key, which is filled from config.ini and masked when the key is
 * "password". Clicking Save, or pressing Enter through AcceptButton, writes every box back to its
 * key and section and then closes the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using i_diary.INISettings;

namespace i_diary
{
	/// <summary>
	/// Edits the values the program reads from config.ini, one text box each, showing the current
	/// values; Save writes them back and closes the dialog.
	/// </summary>
	public class settings : Form
	{
		//section, key and caption of each value, in the order of the text boxes
		private static readonly string[,] values =
		{
			{ "api", "url", "URL" },
			{ "api", "key", "API key" },
			{ "api", "username", "User name" },
			{ "api", "password", "Password" },
			{ "proxy", "address", "Proxy address" },
			{ "proxy", "port", "Proxy port" },
			{ "proxy", "username", "Proxy user name" },
			{ "proxy", "password", "Proxy password" }
		};

		private INIFile inif = new INIFile("config.ini");
		/// <summary>
		/// There is one box per table row, and this array's length bounds both loops.
		/// </summary>
		private TextBox[] textBoxes = new TextBox[values.GetLength(0)];
		private Button btnSave = new Button();

		public settings()
		{
			for (int i = 0; i < textBoxes.Length; i++)
			{
				Label label = new Label();
				label.AutoSize = true;
				label.Location = new Point(12, 15 + i * 30);
				label.Text = values[i, 2];

				textBoxes[i] = new TextBox();
				// Row i sits at y = 12 + 30i, so row 2 is at 72, and its label is 3 pixels lower.
				textBoxes[i].Location = new Point(130, 12 + i * 30);
				// A name such as "api_url" lets Controls["api_url"] find the box.
				textBoxes[i].Name = values[i, 0] + "_" + values[i, 1];
				textBoxes[i].Size = new Size(300, 20);
				textBoxes[i].Text = inif.Read(values[i, 1], values[i, 0]);
				textBoxes[i].UseSystemPasswordChar = values[i, 1] == "password";

				Controls.Add(label);
				Controls.Add(textBoxes[i]);
			}

			// With 8 rows the button sits at y 252, and the client area below is 290 high.
			btnSave.Location = new Point(355, 12 + textBoxes.Length * 30);
			btnSave.Name = "btnSave";
			btnSave.Size = new Size(75, 25);
			btnSave.Text = "Save";
			btnSave.Click += new EventHandler(btnSave_Click);
			Controls.Add(btnSave);

			AcceptButton = btnSave;
			ClientSize = new Size(445, 50 + textBoxes.Length * 30);
			FormBorderStyle = FormBorderStyle.FixedSingle;
			MaximizeBox = false;
			MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "i-diary settings";
		}

		private void btnSave_Click(object sender, EventArgs e)
		{
			for (int i = 0; i < textBoxes.Length; i++)
			{
				inif.Write(values[i, 1], textBoxes[i].Text, values[i, 0]);
			}
			Close();
		}
	}
}
