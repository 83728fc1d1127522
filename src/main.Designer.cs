using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace i_diary
{
	partial class main
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(main));
			this.dgvDiary = new System.Windows.Forms.DataGridView();
			this.Date = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Author = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Entry = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Link = new System.Windows.Forms.DataGridViewLinkColumn();
			this.Image = new System.Windows.Forms.DataGridViewImageColumn();
			this.Edit = new System.Windows.Forms.DataGridViewImageColumn();
			this.txtEntry = new System.Windows.Forms.RichTextBox();
			this.dtpDate = new System.Windows.Forms.DateTimePicker();
			this.btnSave = new System.Windows.Forms.Button();
			this.lblAuthor = new System.Windows.Forms.Label();
			this.lblDate = new System.Windows.Forms.Label();
			this.picIdoit = new System.Windows.Forms.PictureBox();
			this.picSettings = new System.Windows.Forms.PictureBox();
			this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
			this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.closeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.gcmbAuthor = new DropDownControls.GroupedComboBox();
			this.gcmbObjectTypes = new DropDownControls.GroupedComboBox();
			this.picInformation = new System.Windows.Forms.PictureBox();
			this.btnUpdate = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.dgvDiary)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picIdoit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picSettings)).BeginInit();
			this.contextMenuStrip.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picInformation)).BeginInit();
			this.SuspendLayout();
			// 
			// dgvDiary
			// 
			this.dgvDiary.AllowUserToAddRows = false;
			this.dgvDiary.AllowUserToDeleteRows = false;
			this.dgvDiary.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
			this.dgvDiary.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgvDiary.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Date,
            this.Author,
            this.Entry,
            this.Link,
            this.Image,
            this.Edit});
			dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dgvDiary.DefaultCellStyle = dataGridViewCellStyle1;
			this.dgvDiary.Location = new System.Drawing.Point(17, 47);
			this.dgvDiary.Margin = new System.Windows.Forms.Padding(2);
			this.dgvDiary.Name = "dgvDiary";
			this.dgvDiary.RowHeadersVisible = false;
			this.dgvDiary.RowHeadersWidth = 51;
			this.dgvDiary.RowTemplate.Height = 28;
			this.dgvDiary.Size = new System.Drawing.Size(601, 257);
			this.dgvDiary.TabIndex = 1;
			this.dgvDiary.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvDiary_CellClick);
			// 
			// Date
			// 
			this.Date.HeaderText = "Date";
			this.Date.MinimumWidth = 6;
			this.Date.Name = "Date";
			this.Date.ReadOnly = true;
			this.Date.Width = 125;
			// 
			// Author
			// 
			this.Author.HeaderText = "Author";
			this.Author.MinimumWidth = 6;
			this.Author.Name = "Author";
			this.Author.ReadOnly = true;
			this.Author.Width = 125;
			// 
			// Entry
			// 
			this.Entry.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.Entry.HeaderText = "Entry";
			this.Entry.MinimumWidth = 6;
			this.Entry.Name = "Entry";
			this.Entry.ReadOnly = true;
			this.Entry.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			// 
			// Link
			// 
			this.Link.HeaderText = "";
			this.Link.MinimumWidth = 6;
			this.Link.Name = "Link";
			this.Link.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.Link.Visible = false;
			this.Link.Width = 125;
			// 
			// Image
			// 
			this.Image.HeaderText = "";
			this.Image.Image = global::i_diary.Properties.Resources.link;
			this.Image.MinimumWidth = 6;
			this.Image.Name = "Image";
			this.Image.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.Image.Width = 50;
			// 
			// Edit
			// 
			this.Edit.HeaderText = "";
			this.Edit.Image = global::i_diary.Properties.Resources.edit_icon;
			this.Edit.MinimumWidth = 6;
			this.Edit.Name = "Edit";
			this.Edit.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.Edit.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
			this.Edit.Width = 50;
			// 
			// txtEntry
			// 
			this.txtEntry.Location = new System.Drawing.Point(17, 307);
			this.txtEntry.Margin = new System.Windows.Forms.Padding(2);
			this.txtEntry.Name = "txtEntry";
			this.txtEntry.Size = new System.Drawing.Size(601, 84);
			this.txtEntry.TabIndex = 17;
			this.txtEntry.Text = "";
			this.txtEntry.TextChanged += new System.EventHandler(this.txtEntry_TextChanged);
			// 
			// dtpDate
			// 
			this.dtpDate.CustomFormat = "yyyy-MM-dd";
			this.dtpDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.dtpDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpDate.Location = new System.Drawing.Point(321, 408);
			this.dtpDate.Margin = new System.Windows.Forms.Padding(2);
			this.dtpDate.Name = "dtpDate";
			this.dtpDate.Size = new System.Drawing.Size(115, 24);
			this.dtpDate.TabIndex = 20;
			this.dtpDate.ValueChanged += new System.EventHandler(this.dtpDate_ValueChanged);
			// 
			// btnSave
			// 
			this.btnSave.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnSave.Location = new System.Drawing.Point(537, 406);
			this.btnSave.Margin = new System.Windows.Forms.Padding(2);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(81, 29);
			this.btnSave.TabIndex = 18;
			this.btnSave.Text = "Save";
			this.btnSave.UseVisualStyleBackColor = true;
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// lblAuthor
			// 
			this.lblAuthor.AutoSize = true;
			this.lblAuthor.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblAuthor.Location = new System.Drawing.Point(14, 411);
			this.lblAuthor.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.lblAuthor.Name = "lblAuthor";
			this.lblAuthor.Size = new System.Drawing.Size(51, 18);
			this.lblAuthor.TabIndex = 14;
			this.lblAuthor.Text = "Author";
			// 
			// lblDate
			// 
			this.lblDate.AutoSize = true;
			this.lblDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblDate.Location = new System.Drawing.Point(278, 411);
			this.lblDate.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.lblDate.Name = "lblDate";
			this.lblDate.Size = new System.Drawing.Size(39, 18);
			this.lblDate.TabIndex = 12;
			this.lblDate.Text = "Date";
			// 
			// picIdoit
			// 
			this.picIdoit.BackColor = System.Drawing.Color.White;
			this.picIdoit.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.picIdoit.Image = ((System.Drawing.Image)(resources.GetObject("picIdoit.Image")));
			this.picIdoit.Location = new System.Drawing.Point(557, 8);
			this.picIdoit.Name = "picIdoit";
			this.picIdoit.Size = new System.Drawing.Size(61, 34);
			this.picIdoit.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.picIdoit.TabIndex = 19;
			this.picIdoit.TabStop = false;
			this.picIdoit.Click += new System.EventHandler(this.picIdoit_Click);
			// 
			// picSettings
			// 
			this.picSettings.Image = ((System.Drawing.Image)(resources.GetObject("picSettings.Image")));
			this.picSettings.Location = new System.Drawing.Point(514, 8);
			this.picSettings.Margin = new System.Windows.Forms.Padding(2);
			this.picSettings.Name = "picSettings";
			this.picSettings.Size = new System.Drawing.Size(38, 34);
			this.picSettings.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.picSettings.TabIndex = 7;
			this.picSettings.TabStop = false;
			this.picSettings.Click += new System.EventHandler(this.picSettings_Click);
			// 
			// notifyIcon
			// 
			this.notifyIcon.ContextMenuStrip = this.contextMenuStrip;
			this.notifyIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon.Icon")));
			this.notifyIcon.Text = "notifyIcon";
			this.notifyIcon.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon_MouseDoubleClick);
			// 
			// contextMenuStrip
			// 
			this.contextMenuStrip.ImageScalingSize = new System.Drawing.Size(24, 24);
			this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.closeToolStripMenuItem});
			this.contextMenuStrip.Name = "contextMenuStrip";
			this.contextMenuStrip.Size = new System.Drawing.Size(104, 26);
			// 
			// closeToolStripMenuItem
			// 
			this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
			this.closeToolStripMenuItem.Size = new System.Drawing.Size(103, 22);
			this.closeToolStripMenuItem.Text = "Close";
			this.closeToolStripMenuItem.Click += new System.EventHandler(this.closeToolStripMenuItem_Click);
			// 
			// gcmbAuthor
			// 
			this.gcmbAuthor.DataSource = null;
			this.gcmbAuthor.DropDownHeight = 200;
			this.gcmbAuthor.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.gcmbAuthor.FormattingEnabled = true;
			this.gcmbAuthor.IntegralHeight = false;
			this.gcmbAuthor.Location = new System.Drawing.Point(69, 408);
			this.gcmbAuthor.Margin = new System.Windows.Forms.Padding(2);
			this.gcmbAuthor.Name = "gcmbAuthor";
			this.gcmbAuthor.Size = new System.Drawing.Size(193, 25);
			this.gcmbAuthor.TabIndex = 24;
			this.gcmbAuthor.SelectedIndexChanged += new System.EventHandler(this.gcmbAuthor_SelectedIndexChanged);
			this.gcmbAuthor.TextChanged += new System.EventHandler(this.gcmbAuthor_TextChanged);
			// 
			// gcmbObjectTypes
			// 
			this.gcmbObjectTypes.DataSource = null;
			this.gcmbObjectTypes.DropDownHeight = 200;
			this.gcmbObjectTypes.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.gcmbObjectTypes.FormattingEnabled = true;
			this.gcmbObjectTypes.IntegralHeight = false;
			this.gcmbObjectTypes.Location = new System.Drawing.Point(17, 8);
			this.gcmbObjectTypes.Margin = new System.Windows.Forms.Padding(2);
			this.gcmbObjectTypes.Name = "gcmbObjectTypes";
			this.gcmbObjectTypes.Size = new System.Drawing.Size(429, 25);
			this.gcmbObjectTypes.TabIndex = 26;
			this.gcmbObjectTypes.SelectedIndexChanged += new System.EventHandler(this.gcmbObjectTypes_SelectedIndexChanged);
			this.gcmbObjectTypes.TextChanged += new System.EventHandler(this.gcmbObjectTypes_TextChanged);
			this.gcmbObjectTypes.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gcmbObjectTypes_KeyDown);
			// 
			// picInformation
			// 
			this.picInformation.ErrorImage = ((System.Drawing.Image)(resources.GetObject("picInformation.ErrorImage")));
			this.picInformation.Image = ((System.Drawing.Image)(resources.GetObject("picInformation.Image")));
			this.picInformation.Location = new System.Drawing.Point(472, 8);
			this.picInformation.Margin = new System.Windows.Forms.Padding(2);
			this.picInformation.Name = "picInformation";
			this.picInformation.Size = new System.Drawing.Size(38, 34);
			this.picInformation.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.picInformation.TabIndex = 27;
			this.picInformation.TabStop = false;
			this.picInformation.Click += new System.EventHandler(this.picInformation_Click);
			// 
			// btnUpdate
			// 
			this.btnUpdate.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnUpdate.Location = new System.Drawing.Point(452, 406);
			this.btnUpdate.Margin = new System.Windows.Forms.Padding(2);
			this.btnUpdate.Name = "btnUpdate";
			this.btnUpdate.Size = new System.Drawing.Size(81, 29);
			this.btnUpdate.TabIndex = 28;
			this.btnUpdate.Text = "Update";
			this.btnUpdate.UseVisualStyleBackColor = true;
			this.btnUpdate.Visible = false;
			this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnCancel.Location = new System.Drawing.Point(537, 406);
			this.btnCancel.Margin = new System.Windows.Forms.Padding(2);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(81, 29);
			this.btnCancel.TabIndex = 29;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Visible = false;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// main
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(629, 445);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnUpdate);
			this.Controls.Add(this.picInformation);
			this.Controls.Add(this.gcmbObjectTypes);
			this.Controls.Add(this.gcmbAuthor);
			this.Controls.Add(this.picIdoit);
			this.Controls.Add(this.dtpDate);
			this.Controls.Add(this.lblAuthor);
			this.Controls.Add(this.lblDate);
			this.Controls.Add(this.btnSave);
			this.Controls.Add(this.picSettings);
			this.Controls.Add(this.dgvDiary);
			this.Controls.Add(this.txtEntry);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Margin = new System.Windows.Forms.Padding(2);
			this.MaximizeBox = false;
			this.Name = "main";
			this.Text = "i-diary";
			this.Load += new System.EventHandler(this.main_Load);
			this.Resize += new System.EventHandler(this.main_Resize);
			((System.ComponentModel.ISupportInitialize)(this.dgvDiary)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picIdoit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picSettings)).EndInit();
			this.contextMenuStrip.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.picInformation)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private DataGridView dgvDiary;
		private PictureBox picSettings;
		private PictureBox picIdoit;
		private RichTextBox txtEntry;
		private DateTimePicker dtpDate;
		private Button btnSave;
		private Label lblAuthor;
		private Label lblDate;
		private NotifyIcon notifyIcon;

		private DataGridViewTextBoxColumn Date;
		private DataGridViewTextBoxColumn Author;
		private DataGridViewTextBoxColumn Entry;
		private DataGridViewLinkColumn Link;
		private DataGridViewImageColumn Image;
		private DataGridViewImageColumn Edit;
		private ContextMenuStrip contextMenuStrip;
		private ToolStripMenuItem closeToolStripMenuItem;

		private DropDownControls.GroupedComboBox gcmbAuthor;
		private DropDownControls.GroupedComboBox gcmbObjectTypes;
		private PictureBox picInformation;
		private Button btnUpdate;
		private Button btnCancel;
	}
}
