// Stand-in for the licence web service that NetClient calls. It answers the four SOAP methods
// (CheckConnection2, ContactRegistration2, PostPassword2, GetPostedPassword2) on
// System.Net.HttpListener and keeps customers and contacts in memory for its run. It is a
// licence server's stand-in: it never issues a download or a password.
namespace WebServiceStandIn
{
	using System.Collections.Generic;
	using System.Net;
	using System.Xml;

	public class Server
	{
		private const string	szNamespace			= "http://tempuri.org/";
		private const int		nNone				= 0;
		private const int		nInvalidLicenseStatus	= 10;
		private const int		nInvalidRequest		= 13;
		private const int		nContactAlreadyExists	= 18;
		private const int		nInvalidClientRelease	= 19;

		private readonly HttpListener				listener		= new HttpListener();
		private readonly Dictionary<string, int>	customers		= new Dictionary<string, int>();
		private readonly Dictionary<string, int>	lastContacts	= new Dictionary<string, int>();
		private readonly Dictionary<string, int>	emails			= new Dictionary<string, int>();
		private int nLastCustomerID;
		private int nLastContactID;

		/// <summary>
		/// Listens on the prefix, e.g. http://127.0.0.1:8321/; Main answers on its own thread,
		/// Start on a background thread until Stop.
		/// </summary>
		public Server(string szPrefix)
		{
			listener.Prefixes.Add(szPrefix);
			listener.Start();
		}

		public static void Main(string[] args)
		{
			Server server = new Server(args[0]);
			System.Console.WriteLine("Licence web service stand-in listening on {0}", args[0]);
			server.Serve();
		}

		public void Start()
		{
			System.Threading.Thread thread	= new System.Threading.Thread(Serve);
			thread.IsBackground				= true;
			thread.Start();
		}

		public void Stop()
		{
			listener.Close();
		}

		private void Serve()
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = listener.GetContext();
				}
				catch (System.Exception)
				{
					return;
				}

				XmlDocument request = new XmlDocument();
				request.Load(context.Request.InputStream);
				XmlNode call = request.SelectSingleNode("/*[local-name()='Envelope']/*[local-name()='Body']/*");
				Dictionary<string, string> args = new Dictionary<string, string>();
				foreach (XmlNode node in call.ChildNodes)
				{
					args[node.LocalName] = node.InnerText;
				}

				context.Response.ContentType = "text/xml; charset=utf-8";
				XmlWriterSettings settings	= new XmlWriterSettings();
				settings.Encoding			= new System.Text.UTF8Encoding(false);
				using (XmlWriter writer = XmlWriter.Create(context.Response.OutputStream, settings))
				{
					writer.WriteStartElement("soap", "Envelope", "http://schemas.xmlsoap.org/soap/envelope/");
					writer.WriteStartElement("soap", "Body", "http://schemas.xmlsoap.org/soap/envelope/");
					writer.WriteStartElement(call.LocalName + "Response", szNamespace);
					writer.WriteElementString(call.LocalName + "Result", szNamespace, Answer(call.LocalName, args));
					writer.WriteEndDocument();
				}
				context.Response.Close();
			}
		}

		private static string Arg(Dictionary<string, string> args, string szName)
		{
			string szValue;
			return args.TryGetValue(szName, out szValue) ? szValue : string.Empty;
		}

		private static string Reply(int nErrorCode, string szErrorString, string szAdded)
		{
			return string.Format("<root><ErrorCode>{0}</ErrorCode><ErrorString>{1}</ErrorString>{2}</root>", nErrorCode, szErrorString, szAdded);
		}

		private string Answer(string szMethod, Dictionary<string, string> args)
		{
			string szLockingCode = Arg(args, "szLockingCode");
			if (szLockingCode == string.Empty || Arg(args, "szProduct") == string.Empty)
			{
				return Reply(nInvalidRequest, "The locking code and the product are required.", string.Empty);
			}

			int nContactID;
			switch (szMethod)
			{
				case "CheckConnection2":
					if (Arg(args, "szClientRelease") != "1.1")
					{
						return Reply(nInvalidClientRelease, "This client release is not supported.", string.Empty);
					}
					int nCustomerID;
					if (!customers.TryGetValue(szLockingCode, out nCustomerID))
					{
						nCustomerID = ++nLastCustomerID;
						customers[szLockingCode] = nCustomerID;
					}
					lastContacts.TryGetValue(szLockingCode, out nContactID);
					return Reply(nNone, string.Empty, string.Format("<CustomerID>{0}</CustomerID><ContactID>{1}</ContactID>", nCustomerID, nContactID));

				case "ContactRegistration2":
					string szEmail = Arg(args, "szEmail");
					if (Arg(args, "szFirstName") == string.Empty || Arg(args, "szLastName") == string.Empty || szEmail == string.Empty)
					{
						return Reply(nInvalidRequest, "The first name, last name and email are required.", string.Empty);
					}
					nContactID = int.Parse(Arg(args, "nContactID"));
					if (nContactID == 0)
					{
						if (emails.ContainsKey(szEmail))
						{
							return Reply(nContactAlreadyExists, "A contact with this email is already registered.", string.Empty);
						}
						nContactID = ++nLastContactID;
					}
					emails[szEmail]					= nContactID;
					lastContacts[szLockingCode]		= nContactID;
					return Reply(nNone, string.Empty, string.Format("<ContactID>{0}</ContactID>", nContactID));

				case "PostPassword2":
				case "GetPostedPassword2":
					return Reply(nInvalidLicenseStatus, "The licence status does not allow a password.", string.Empty);

				default:
					return Reply(nInvalidRequest, "Unknown method.", string.Empty);
			}
		}
	}
}
