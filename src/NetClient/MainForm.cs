/*
 * Collects a contact's details and fetches a licence password through a chain of web calls. Load
 * runs CheckConnection and keeps the customer and contact IDs of its reply, or closes the dialog
 * if that call fails. Request then runs ContactRegistration, PostPassword and DownloadPassword in
 * that order, each through CallWebService, and carries the IDs of each reply into the calls after
 * it. All calls read the static settings, which every instance shares; the constructor already
 * reads szProduct, for the caption.
 */
namespace NetClient
{
	using System.Windows.Forms;

	/// <summary>
	/// The password request form: checks the connection on Load, then Request registers the
	/// contact, posts the password request and downloads the password into szDestinationFile.
	/// </summary>
	public class MainForm : Form
	{
		/// <summary>
		/// Selected by the -b option; nothing reads it yet.
		/// </summary>
		protected enum eBehaviour
		{
			Normal	= 0,
			Mode1	= 1,
			Mode2	= 2
		}

		protected static string		szLockingCode			= string.Empty;
		protected static string		szDongleType			= string.Empty;
		protected static string		szProduct				= string.Empty;
		protected static decimal	nRequestedRelease		= 0m;
		protected static string		szCulture				= string.Empty;
		protected static string		szDestinationFile		= string.Empty;
		protected static string		szDestinationFolder		= string.Empty;
		protected static string		szTraceFile				= string.Empty;
		protected static string		szPostProcessorFolder	= string.Empty;
		protected static eBehaviour	applBehaviour			= eBehaviour.Normal;
		protected static System.Resources.ResourceManager	objResourceManager;
		protected static Voodoo.Website.WebService			objWebService;

		/// <summary>
		/// Zero until Load reads them. The registration then replaces nContactID with the ContactID
		/// it returns, so the post and the download name the contact just registered.
		/// </summary>
		private int nCustomerID;
		private int nContactID;

		private ComboBox	cboTitle;
		private TextBox		txtFirstName;
		private TextBox		txtLastName;
		private TextBox		txtEmail;
		private TextBox		txtPosition;
		private TextBox		txtDepartment;
		private TextBox		txtTelephone;
		private TextBox		txtFax;
		private TextBox		txtMobile;
		private Button		btnRequest;
		private Button		btnCancel;

		public MainForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The buttons are added after all rows because AddRow places each row by counting the
		/// controls already added. DropDownList with the first Title selected means SelectedItem is
		/// always a Title when Request casts it.
		/// </summary>
		private void InitializeComponent()
		{
			cboTitle				= new ComboBox();
			cboTitle.DropDownStyle	= ComboBoxStyle.DropDownList;
			foreach (Defines.Title title in System.Enum.GetValues(typeof(Defines.Title)))
			{
				cboTitle.Items.Add(title);
			}
			cboTitle.SelectedIndex	= 0;
			AddRow("Title", cboTitle);

			txtFirstName	= AddTextBox("First name");
			txtLastName		= AddTextBox("Last name");
			txtEmail		= AddTextBox("Email");
			txtPosition		= AddTextBox("Position");
			txtDepartment	= AddTextBox("Department");
			txtTelephone	= AddTextBox("Telephone");
			txtFax			= AddTextBox("Fax");
			txtMobile		= AddTextBox("Mobile");

			btnRequest			= new Button();
			btnRequest.Text		= "Request";
			btnRequest.Location	= new System.Drawing.Point(174, 260);
			btnRequest.Click	+= new System.EventHandler(btnRequest_Click);

			btnCancel			= new Button();
			btnCancel.Text		= "Cancel";
			btnCancel.Location	= new System.Drawing.Point(255, 260);
			btnCancel.Click		+= new System.EventHandler(btnCancel_Click);

			Controls.Add(btnRequest);
			Controls.Add(btnCancel);
			AcceptButton	= btnRequest;
			CancelButton	= btnCancel;
			ClientSize		= new System.Drawing.Size(342, 295);
			FormBorderStyle	= FormBorderStyle.FixedDialog;
			MaximizeBox		= false;
			StartPosition	= FormStartPosition.CenterScreen;
			Text			= string.Format("{0} - {1}", szProduct, "Net Client");
			Load			+= new System.EventHandler(MainForm_Load);
		}

		private TextBox AddTextBox(string szLabel)
		{
			TextBox box = new TextBox();
			AddRow(szLabel, box);
			return(box);
		}

		// Each row is a label and its control, placed below the rows already added.
		private void AddRow(string szLabel, Control control)
		{
			// Each row adds two controls, so Count / 2 is the row index: Title gets y = 12 and
			// First name 39. Mobile, the ninth row, gets 12 + 8 * 27 = 228, which is above the
			// buttons at 260.
			int y = 12 + Controls.Count / 2 * 27;

			Label label		= new Label();
			label.Text		= szLabel;
			label.AutoSize	= true;
			label.Location	= new System.Drawing.Point(12, y + 3);

			control.Location	= new System.Drawing.Point(110, y);
			control.Width		= 220;

			Controls.Add(label);
			Controls.Add(control);
		}

		/// <summary>
		/// Runs a worker's DoWork on its own thread while the window stays alive, then reads its
		/// Completion and Result. Returns the reply only when its ErrorCode is None; every failure
		/// has been shown to the user.
		/// </summary>
		private System.Xml.XmlDocument CallWebService(System.Threading.ThreadStart doWork, System.Func<bool> completion, System.Func<string> result)
		{
			// Join(10) waits up to 10 ms per turn, and DoEvents handles window messages between
			// turns, so the dialog keeps repainting while the worker blocks in its web call.
			System.Threading.Thread thread = new System.Threading.Thread(doWork);
			thread.Start();
			while (!thread.Join(10))
			{
				Application.DoEvents();
			}

			// Completion is false when the call itself failed, as when nothing listens at the URL
			// (WebCallTests checks this). A reply that carries an error code still completes and
			// is handled below.
			if (!completion())
			{
				Program.ShowError(objResourceManager.GetString("String56"));
				return(null);
			}

			System.Xml.XmlDocument	doc = new System.Xml.XmlDocument();
			string					szErrorMessage;
			doc.LoadXml(result());
			// Any ErrorCode other than None gives null, and each caller then stops; szErrorMessage
			// is not used here.
			if (new Functions(objResourceManager).ParseWebServiceResult(doc, true, out szErrorMessage) != Defines.WebServiceError.None)
			{
				return(null);
			}
			return(doc);
		}

		/// <summary>
		/// For example, &lt;root&gt;&lt;CustomerID&gt;7&lt;/CustomerID&gt;&lt;/root&gt; with
		/// "CustomerID" gives 7. A missing element makes SelectSingleNode return null and the read
		/// throw, and non-numeric text makes int.Parse throw.
		/// </summary>
		private static int ReadID(System.Xml.XmlDocument doc, string szName)
		{
			return(int.Parse(doc.SelectSingleNode(string.Format("root/{0}", szName)).InnerText));
		}

		private void MainForm_Load(object sender, System.EventArgs e)
		{
			CheckConnection check	= new CheckConnection();
			check.WebService		= objWebService;
			check.LockingCode		= szLockingCode;
			check.DongleType		= szDongleType;
			check.Product			= szProduct;

			System.Xml.XmlDocument doc = CallWebService(check.DoWork, () => check.Completion, () => check.Result);
			if (doc == null)
			{
				Close();
				return;
			}
			nCustomerID	= ReadID(doc, "CustomerID");
			nContactID	= ReadID(doc, "ContactID");
		}

		/// <summary>
		/// Each failed step returns and leaves the fields as typed, so the user can correct them
		/// and press Request again.
		/// </summary>
		private void btnRequest_Click(object sender, System.EventArgs e)
		{
			ContactRegistration registration	= new ContactRegistration();
			registration.WebService				= objWebService;
			registration.LockingCode			= szLockingCode;
			registration.DongleType				= szDongleType;
			registration.Product				= szProduct;
			registration.CustomerID				= nCustomerID;
			registration.ContactID				= nContactID;
			registration.Title					= (Defines.Title)cboTitle.SelectedItem;
			registration.FirstName				= txtFirstName.Text;
			registration.LastName				= txtLastName.Text;
			registration.Email					= txtEmail.Text;
			registration.Position				= txtPosition.Text;
			registration.Department				= txtDepartment.Text;
			registration.Telephone				= txtTelephone.Text;
			registration.Fax					= txtFax.Text;
			registration.Mobile					= txtMobile.Text;

			System.Xml.XmlDocument doc = CallWebService(registration.DoWork, () => registration.Completion, () => registration.Result);
			if (doc == null)
			{
				return;
			}
			nContactID = ReadID(doc, "ContactID");

			PostPassword post	= new PostPassword();
			post.WebService		= objWebService;
			post.LockingCode	= szLockingCode;
			post.DongleType		= szDongleType;
			post.Product		= szProduct;
			post.Releases		= Program.ReleaseToString(nRequestedRelease);
			post.CustomerID		= nCustomerID;
			post.ContactID		= nContactID;
			post.FirstName		= txtFirstName.Text;
			post.LastName		= txtLastName.Text;
			post.Email			= txtEmail.Text;

			doc = CallWebService(post.DoWork, () => post.Completion, () => post.Result);
			if (doc == null)
			{
				return;
			}

			DownloadPassword download	= new DownloadPassword();
			download.WebService			= objWebService;
			download.LockingCode		= szLockingCode;
			download.DongleType			= szDongleType;
			download.Product			= szProduct;
			download.DownloadID			= ReadID(doc, "DownloadID");
			download.CustomerID			= nCustomerID;
			download.ContactID			= nContactID;

			doc = CallWebService(download.DoWork, () => download.Completion, () => download.Result);
			if (doc == null)
			{
				return;
			}

			// Creates the file, or replaces its content, with the Password text of the download
			// reply; String57 then gets the path as its {0}.
			System.IO.File.WriteAllText(szDestinationFile, doc.SelectSingleNode("root/Password").InnerText);
			Program.ShowOK(this, string.Format(objResourceManager.GetString("String57"), szDestinationFile));
			Close();
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}
	}
}
