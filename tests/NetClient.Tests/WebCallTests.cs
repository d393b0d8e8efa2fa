namespace NetClient.Tests
{
	using Defines;
	using Xunit;

	/// <summary>
	/// Runs each worker as the program does, against the licence web service stand-in started on
	/// a free loopback port.
	/// </summary>
	public class WebCallTests : System.IDisposable
	{
		private const string szLockingCode = "ABC-";
		private readonly WebServiceStandIn.Server server;
		private readonly Voodoo.Website.WebService service;

		public WebCallTests()
		{
			int port = FreePort();
			server = new WebServiceStandIn.Server(string.Format("http://127.0.0.1:{0}/", port));
			server.Start();
			service = NewService(port);
		}

		public void Dispose()
		{
			server.Stop();
		}

		/// <summary>
		/// Port 0 lets the system pick a free loopback port. The probe is stopped so that the
		/// server can take the port, or, in the failing check, nothing does.
		/// </summary>
		private static int FreePort()
		{
			System.Net.Sockets.TcpListener probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
			probe.Start();
			int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}

		private static Voodoo.Website.WebService NewService(int port)
		{
			Voodoo.Website.WebService webService = new Voodoo.Website.WebService();
			webService.Url = string.Format("http://127.0.0.1:{0}/Service/WebService.asmx", port);
			return webService;
		}

		/// <summary>
		/// Unlike CallWebService, this blocks without pumping messages, which a test does not need.
		/// </summary>
		private static void Run(System.Threading.ThreadStart doWork)
		{
			System.Threading.Thread thread = new System.Threading.Thread(doWork);
			thread.Start();
			thread.Join();
		}

		private static WebServiceError Parse(string szResult, out System.Xml.XmlDocument doc)
		{
			doc = new System.Xml.XmlDocument();
			doc.LoadXml(szResult);
			string szErrorMessage;
			return new Functions(new System.Resources.ResourceManager("NetClient.WinFormStrings", typeof(Functions).Assembly)).ParseWebServiceResult(doc, false, out szErrorMessage);
		}

		private CheckConnection Check(Voodoo.Website.WebService webService)
		{
			CheckConnection check	= new CheckConnection();
			check.WebService		= webService;
			check.LockingCode		= szLockingCode;
			check.DongleType		= "USB";
			check.Product			= "Product";
			Run(check.DoWork);
			return check;
		}

		/// <summary>
		/// Asserts Completion itself, so callers check only the reply. No ContactID is set, so both
		/// registrations in a test send the same contact data.
		/// </summary>
		private ContactRegistration Register(string szEmail)
		{
			ContactRegistration registration	= new ContactRegistration();
			registration.WebService				= service;
			registration.LockingCode			= szLockingCode;
			registration.Product				= "Product";
			registration.CustomerID				= 1;
			registration.Title					= Title.Dr;
			registration.FirstName				= "Ada";
			registration.LastName				= "Byron";
			registration.Email					= szEmail;
			Run(registration.DoWork);
			Assert.True(registration.Completion);
			return registration;
		}

		[Fact]
		public void CheckConnectionGivesACustomerOrFailsToConnect()
		{
			CheckConnection check = Check(service);
			System.Xml.XmlDocument doc;

			Assert.True(check.Completion);
			Assert.Equal(WebServiceError.None, Parse(check.Result, out doc));
			Assert.NotEqual("0", doc.SelectSingleNode("root/CustomerID").InnerText);

			// A port that was free when probed has no listener, so the call fails and Completion
			// is false.
			Assert.False(Check(NewService(FreePort())).Completion);
		}

		[Fact]
		public void ContactRegistrationIsReportedAndNotRegisteredTwice()
		{
			System.Xml.XmlDocument doc;
			Assert.Equal(WebServiceError.None, Parse(Register("ada@example.org").Result, out doc));
			string szContactID = doc.SelectSingleNode("root/ContactID").InnerText;

			// After the registration, the connection check must report the ContactID just
			// registered for this locking code.
			Parse(Check(service).Result, out doc);
			Assert.Equal(szContactID, doc.SelectSingleNode("root/ContactID").InnerText);

			// Registering the same email again must be refused with ContactAlreadyExists.
			Assert.Equal(WebServiceError.ContactAlreadyExists, Parse(Register("ada@example.org").Result, out doc));
		}

		[Fact]
		public void PasswordIsNeitherPostedNorDownloaded()
		{
			System.Xml.XmlDocument doc;

			PostPassword post	= new PostPassword();
			post.WebService		= service;
			post.LockingCode	= szLockingCode;
			post.Product		= "Product";
			post.Releases		= Program.ReleaseToString(2.5m);
			post.FirstName		= "Ada";
			post.LastName		= "Byron";
			post.Email			= "ada@example.org";
			Run(post.DoWork);
			// Completion stays true when the service answers with an error code; only the parsed
			// code shows the refusal.
			Assert.True(post.Completion);
			Assert.Equal(WebServiceError.InvalidLicenseStatus, Parse(post.Result, out doc));

			DownloadPassword download	= new DownloadPassword();
			download.WebService			= service;
			download.LockingCode		= szLockingCode;
			download.Product			= "Product";
			download.DownloadID			= 1;
			Run(download.DoWork);
			Assert.True(download.Completion);
			Assert.Equal(WebServiceError.InvalidLicenseStatus, Parse(download.Result, out doc));
		}
	}
}
