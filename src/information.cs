/*
 * Shows a fixed-size window with details about one CMDB object, read through the Idoit API client.
 * On load, setSettings reads the object id, API address, key, credentials and proxy values from
 * config.ini and builds the shared client. The four readers then use that client and objectId to
 * fill the value labels, so setSettings has to run first. Each reader walks the nested arrays the
 * client returns and writes "n/a" where a value is empty or missing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

// i-diary libraries
using Idoit.API.Client;
using i_diary.INISettings;
using i_diary.CheckTheConnection;

namespace i_diary
{
    public class information : Form
    {
        /// <summary>
        /// Created only in setSettings and then shared by every reader, so a reader called before
        /// setSettings gets no built client.
        /// </summary>
        private Idoit.API.Client.Client myClient;
        /// <summary>
        /// Taken from the "id" key of the "object" section; text that is not a number makes
        /// Convert.ToInt32 throw, which information_Load turns into its message box.
        /// </summary>
        private int objectId;
        private Idoit.API.Client.ProxySettings proxySettings = new Idoit.API.Client.ProxySettings();
        private string apiKey = "";
        private string password = "";
        private string url = "";
        private string userName = "";

        private System.ComponentModel.IContainer components = null;
        private Label lblLocation;
        private Label lblLocationValue;
        private Label lblPurpose;
        private Label lblPurposeValue;
        private Label lblPrimaryContact;
        private Label lblPrimaryContactValue;
        private Label lblPrimaryIPAddress;
        private Label lblPrimaryIPAddressValue;
        private Label lblLastChangeValue;
        private Label lblLastChange;
        private Label lblCreatedValue;
        private Label lblCreated;
        private Label lblObjectTypeValue;
        private Label lblObjectType;
        private Label lblTitleValue;
        private Label lblTitle;

        public information()
        {
            InitializeComponent();
        }

        private void getGlobalInformation()
        {
            // This method has no try block, so any exception here, such as a missing type, reaches
            // information_Load. That skips getIPAddress and getLocation, and those labels keep
            // "n/a".
            Idoit.API.Client.CMDB.Category.Global core = new Idoit.API.Client.CMDB.Category.Global(myClient);
            var result = core.Read(objectId);
            // The result is a sequence of arrays, and every item overwrites the same labels, so
            // the last item read is what stays on screen.
            foreach (Idoit.API.Client.CMDB.Category.Response.Global[] array in result)
            {
                foreach (Idoit.API.Client.CMDB.Category.Response.Global item in array)
                {
                    lblTitleValue.Text = item.title;
                    lblObjectTypeValue.Text = item.type.title;
                    lblCreatedValue.Text = item.created;

                    // last change empty or current value
                    if (item.changed == "")
                    {
                        lblLastChangeValue.Text = "n/a";
                    }
                    else
                    {
                        lblLastChangeValue.Text = item.changed;
                    }

                    // purpose empty or current value
                    if (item.purpose == null)
                    {
                        lblPurposeValue.Text = "n/a";
                    }
                    else
                    {
                        // Only a null purpose counts as missing here; a purpose whose title is an
                        // empty string is shown as empty.
                        lblPurposeValue.Text = item.purpose.title;
                    }
                }
            }
        }

        private void getLocation()
        {
            try
            {
                // Any exception in this block is caught, including a missing parent, and the label
                // falls back to "n/a".
                Idoit.API.Client.CMDB.Category.Location location = new Idoit.API.Client.CMDB.Category.Location(myClient);
                var result = location.Read(objectId);
                foreach (Idoit.API.Client.CMDB.Category.Response.Location[] array in result)
                {
                    foreach (Idoit.API.Client.CMDB.Category.Response.Location item in array)
                    {
                        // location empty or current value
                        if (item.parent.title == "")
                        {
                            lblLocationValue.Text = "n/a";
                        }
                        else
                        {
                            // As with the global category, each item overwrites the label, so the
                            // last location item wins.
                            lblLocationValue.Text = item.parent.title;
                        }
                    }
                }
            }
            catch
            {
                lblLocationValue.Text = "n/a";
            }
        }

        private void getIPAddress()
        {
            try
            {
                Idoit.API.Client.CMDB.Category.IP ip = new Idoit.API.Client.CMDB.Category.IP(myClient);
                var result = ip.Read(objectId);
                foreach (Idoit.API.Client.CMDB.Category.Response.IP[] array in result)
                {
                    foreach (Idoit.API.Client.CMDB.Category.Response.IP item in array)
                    {
                        // Primary is detected by comparing the title to the literal "Yes". For
                        // items [No, Yes] the label is first set to "n/a" and then to the address;
                        // for [No, No] it ends as "n/a".
                        if (item.primary.title == "Yes")
                        {
                            lblPrimaryIPAddressValue.Text = item.primaryHostAddress.refTitle;
                            // return leaves both loops, so entries in a later array cannot reset
                            // the address found.
                            return;
                        }
                        else
                        {
                            lblPrimaryIPAddressValue.Text = "n/a";
                        }
                    }
                }
            }
            catch
            {
                lblPrimaryIPAddressValue.Text = "n/a";
            }
        }

        private void getPrimaryContact()
        {
            try
            {
                Idoit.API.Client.CMDB.Category.ContactAssignment contact = new Idoit.API.Client.CMDB.Category.ContactAssignment(myClient);
                var result = contact.Read(objectId);
                foreach (Idoit.API.Client.CMDB.Category.Response.ContactAssignment[] array in result)
                {
                    foreach (Idoit.API.Client.CMDB.Category.Response.ContactAssignment item in array)
                    {
                        if (item.primary.title == "Yes")
                        {
                            lblPrimaryContactValue.Text = item.contact.title;
                            // Stops at the first contact marked "Yes", so later contacts cannot
                            // replace it with "n/a".
                            return;
                        }
                        else
                        {
                            lblPrimaryContactValue.Text = "n/a";
                        }
                    }
                }
            }
            catch
            {
                lblPrimaryContactValue.Text = "n/a";
            }
        }

        private void setSettings()
        {
            // loading some classes
            Check objCheck = new Check();
            // The file is named without a directory, so which config.ini is used depends on how
            // INIFile resolves a bare name.
            INIFile objIni = new INIFile("config.ini");

            // set all variables for the API connection
            objectId = Convert.ToInt32(objIni.Read("id", "object"));
            url = objIni.Read("url", "api");
            apiKey = objIni.Read("key", "api");
            userName = objIni.Read("username", "api");
            password = objIni.Read("password", "api");

            // set all proxy informations
            proxySettings.proxyAddress = objIni.Read("address", "proxy");
            proxySettings.proxyPort = objIni.Read("port", "proxy");
            proxySettings.proxyUserName = objIni.Read("username", "proxy");
            proxySettings.proxyPassword = objIni.Read("password", "proxy");

            // call API connection 
            myClient = new Idoit.API.Client.Client(objCheck.checkTheUrl(url), apiKey, "en", proxySettings);
            myClient.Username = userName;
            myClient.Password = password;
        }

        /// <summary>
        /// All API work runs here when the form loads. A failure in setSettings or
        /// getGlobalInformation stops the remaining steps; the other readers contain their own
        /// failures.
        /// </summary>
        private void information_Load(object sender, EventArgs e)
        {            
            try
            {
                setSettings();
                getPrimaryContact();
                getGlobalInformation();
                getIPAddress();
                getLocation();
            }
            catch
            {
                // Shown for any exception that escapes the steps above, not only when no object
                // has been chosen.
                MessageBox.Show("Please select an object first!", "i-diary information", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// The designer container is released only on an explicit Dispose, not from a finalizer,
        /// and then Form cleans up its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds eight rows of labels 50 pixels apart, from y=51 to y=401: bold captions at x=58
        /// and regular value labels at x=273. Every value label starts as "n/a", so any field a
        /// reader never sets keeps that text. The load handler is wired up at the end.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(information));
            this.lblLocation = new Label();
            this.lblLocationValue = new Label();
            this.lblPurpose = new Label();
            this.lblPurposeValue = new Label();
            this.lblPrimaryContact = new Label();
            this.lblPrimaryContactValue = new Label();
            this.lblPrimaryIPAddress = new Label();
            this.lblPrimaryIPAddressValue = new Label();
            this.lblLastChangeValue = new Label();
            this.lblLastChange = new Label();
            this.lblCreatedValue = new Label();
            this.lblCreated = new Label();
            this.lblObjectTypeValue = new Label();
            this.lblObjectType = new Label();
            this.lblTitleValue = new Label();
            this.lblTitle = new Label();
            this.SuspendLayout();
            // 
            // lblLocation
            // 
            this.lblLocation.AutoSize = true;
            this.lblLocation.Font = new Font("Microsoft Sans Serif", 10.2F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblLocation.Location = new Point(58, 251);
            this.lblLocation.Name = "lblLocation";
            this.lblLocation.Size = new Size(81, 20);
            this.lblLocation.TabIndex = 33;
            this.lblLocation.Text = "Location";
            // 
            // lblLocationValue
            // 
            this.lblLocationValue.AutoSize = true;
            this.lblLocationValue.Font = new Font("Microsoft Sans Serif", 10.2F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblLocationValue.Location = new Point(273, 251);
            this.lblLocationValue.Name = "lblLocationValue";
            this.lblLocationValue.Size = new Size(32, 20);
            this.lblLocationValue.TabIndex = 32;
            this.lblLocationValue.Text = "n/a";
            // 
            // lblPurpose
            // 
            this.lblPurpose.AutoSize = true;
            this.lblPurpose.Font = new Font("Microsoft Sans Serif", 10.2F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblPurpose.Location = new Point(58, 301);
            this.lblPurpose.Name = "lblPurpose";
            this.lblPurpose.Size = new Size(78, 20);
            this.lblPurpose.TabIndex = 31;
            this.lblPurpose.Text = "Purpose";
            // 
            // lblPurposeValue
            // 
            this.lblPurposeValue.AutoSize = true;
            this.lblPurposeValue.Font = new Font("Microsoft Sans Serif", 10.2F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblPurposeValue.Location = new Point(273, 301);
            this.lblPurposeValue.Name = "lblPurposeValue";
            this.lblPurposeValue.Size = new Size(32, 20);
            this.lblPurposeValue.TabIndex = 30;
            this.lblPurposeValue.Text = "n/a";
            // 
            // lblPrimaryContact
            // 
            this.lblPrimaryContact.AutoSize = true;
            this.lblPrimaryContact.Font = new Font("Microsoft Sans Serif", 10.2F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblPrimaryContact.Location = new Point(58, 351);
            this.lblPrimaryContact.Name = "lblPrimaryContact";
            this.lblPrimaryContact.Size = new Size(178, 25);
            this.lblPrimaryContact.TabIndex = 29;
            this.lblPrimaryContact.Text = "Primary contact";
            // 
            // lblPrimaryContactValue
            // 
            this.lblPrimaryContactValue.AutoSize = true;
            this.lblPrimaryContactValue.Font = new Font("Microsoft Sans Serif", 10.2F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblPrimaryContactValue.Location = new Point(273, 351);
            this.lblPrimaryContactValue.Name = "lblPrimaryContactValue";
            this.lblPrimaryContactValue.Size = new Size(32, 20);
            this.lblPrimaryContactValue.TabIndex = 28;
            this.lblPrimaryContactValue.Text = "n/a";
            // 
            // lblPrimaryIPAddress
            // 
            this.lblPrimaryIPAddress.AutoSize = true;
            this.lblPrimaryIPAddress.Font = new Font("Microsoft Sans Serif", 10.2F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblPrimaryIPAddress.Location = new Point(58, 401);
            this.lblPrimaryIPAddress.Name = "lblPrimaryIPAddress";
            this.lblPrimaryIPAddress.Size = new Size(173, 20);
            this.lblPrimaryIPAddress.TabIndex = 27;
            this.lblPrimaryIPAddress.Text = "Primary IP-Address";
            // 
            // lblPrimaryIPAddressValue
            // 
            this.lblPrimaryIPAddressValue.AutoSize = true;
            this.lblPrimaryIPAddressValue.Font = new Font("Microsoft Sans Serif", 10.2F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblPrimaryIPAddressValue.Location = new Point(273, 401);
            this.lblPrimaryIPAddressValue.Name = "lblPrimaryIPAddressValue";
            this.lblPrimaryIPAddressValue.Size = new Size(32, 20);
            this.lblPrimaryIPAddressValue.TabIndex = 26;
            this.lblPrimaryIPAddressValue.Text = "n/a";
            // 
            // lblLastChangeValue
            // 
            this.lblLastChangeValue.AutoSize = true;
            this.lblLastChangeValue.Font = new Font("Microsoft Sans Serif", 10.2F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblLastChangeValue.Location = new Point(273, 201);
            this.lblLastChangeValue.Name = "lblLastChangeValue";
            this.lblLastChangeValue.Size = new Size(32, 20);
            this.lblLastChangeValue.TabIndex = 25;
            this.lblLastChangeValue.Text = "n/a";
            // 
            // lblLastChange
            // 
            this.lblLastChange.AutoSize = true;
            this.lblLastChange.Font = new Font("Microsoft Sans Serif", 10.2F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblLastChange.Location = new Point(58, 201);
            this.lblLastChange.Name = "lblLastChange";
            this.lblLastChange.Size = new Size(112, 20);
            this.lblLastChange.TabIndex = 24;
            this.lblLastChange.Text = "Last change";
            // 
            // lblCreatedValue
            // 
            this.lblCreatedValue.AutoSize = true;
            this.lblCreatedValue.Font = new Font("Microsoft Sans Serif", 10.2F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblCreatedValue.Location = new Point(273, 151);
            this.lblCreatedValue.Name = "lblCreatedValue";
            this.lblCreatedValue.Size = new Size(32, 20);
            this.lblCreatedValue.TabIndex = 23;
            this.lblCreatedValue.Text = "n/a";
            // 
            // lblCreated
            // 
            this.lblCreated.AutoSize = true;
            this.lblCreated.Font = new Font("Microsoft Sans Serif", 10.2F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblCreated.Location = new Point(58, 151);
            this.lblCreated.Name = "lblCreated";
            this.lblCreated.Size = new Size(75, 20);
            this.lblCreated.TabIndex = 22;
            this.lblCreated.Text = "Created";
            // 
            // lblObjectTypeValue
            // 
            this.lblObjectTypeValue.AutoSize = true;
            this.lblObjectTypeValue.Font = new Font("Microsoft Sans Serif", 10.2F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblObjectTypeValue.Location = new Point(273, 101);
            this.lblObjectTypeValue.Name = "lblObjectTypeValue";
            this.lblObjectTypeValue.Size = new Size(32, 20);
            this.lblObjectTypeValue.TabIndex = 21;
            this.lblObjectTypeValue.Text = "n/a";
            // 
            // lblObjectType
            // 
            this.lblObjectType.AutoSize = true;
            this.lblObjectType.Font = new Font("Microsoft Sans Serif", 10.2F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblObjectType.Location = new Point(58, 101);
            this.lblObjectType.Name = "lblObjectType";
            this.lblObjectType.Size = new Size(105, 20);
            this.lblObjectType.TabIndex = 20;
            this.lblObjectType.Text = "Object type";
            // 
            // lblTitleValue
            // 
            this.lblTitleValue.AutoSize = true;
            this.lblTitleValue.Font = new Font("Microsoft Sans Serif", 10.2F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblTitleValue.Location = new Point(273, 51);
            this.lblTitleValue.Name = "lblTitleValue";
            this.lblTitleValue.Size = new Size(32, 20);
            this.lblTitleValue.TabIndex = 19;
            this.lblTitleValue.Text = "n/a";
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new Font("Microsoft Sans Serif", 10.2F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.Location = new Point(58, 51);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new Size(46, 20);
            this.lblTitle.TabIndex = 18;
            this.lblTitle.Text = "Title";
            // 
            // information
            // 
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(649, 482);
            this.Controls.Add(this.lblLocation);
            this.Controls.Add(this.lblLocationValue);
            this.Controls.Add(this.lblPurpose);
            this.Controls.Add(this.lblPurposeValue);
            this.Controls.Add(this.lblPrimaryContact);
            this.Controls.Add(this.lblPrimaryContactValue);
            this.Controls.Add(this.lblPrimaryIPAddress);
            this.Controls.Add(this.lblPrimaryIPAddressValue);
            this.Controls.Add(this.lblLastChangeValue);
            this.Controls.Add(this.lblLastChange);
            this.Controls.Add(this.lblCreatedValue);
            this.Controls.Add(this.lblCreated);
            this.Controls.Add(this.lblObjectTypeValue);
            this.Controls.Add(this.lblObjectType);
            this.Controls.Add(this.lblTitleValue);
            this.Controls.Add(this.lblTitle);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "information";
            this.Text = "host information";
            this.Load += new EventHandler(this.information_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
