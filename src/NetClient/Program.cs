/*
 * Starts the client. Main reads command-line switches into static settings and maps the culture
 * code to a culture name. It exits with code 1 when no destination file or product is given. The
 * web service URL comes from the -w switch, then Config.xml, then a built-in default, before the
 * static proxy is created and MainForm runs. The helpers convert releases to and from text under a
 * fixed en-GB culture, write optional trace lines, and show message boxes titled with the product
 * name.
 */
namespace NetClient
{
	internal class Program : MainForm
	{
		/// <summary>
		/// Replaced by the full command line in Main; element 0 is the executable path, which later
		/// locates Config.xml.
		/// </summary>
		public static string[]	szCommandArgs	= new string[] { string.Empty };
		public static string	szConfigFile	= string.Empty;
		public static string	szWebServiceURL	= string.Empty;

		[System.STAThread]
		static void Main()
		{
			szCommandArgs = System.Environment.GetCommandLineArgs();

			for (int i = 0; i < szCommandArgs.Length - 1; ++i)
			{
				switch (szCommandArgs[i])
				{
					case "-l":
					case "/l":
					case "-L":
					case "/L":
						// Every value switch reads the following argument, so a switch given last
						// on the line has no value and is ignored.
						szLockingCode = szCommandArgs[i + 1];
						// Ensures a trailing hyphen, so both ABC and ABC- are stored as ABC-.
						if( !szLockingCode.EndsWith("-") )
						{
							szLockingCode = szLockingCode + "-";
						}
						break;
					case "-d":
					case "/d":
					case "-D":
					case "/D":
						szDongleType = szCommandArgs[i + 1];
						break;
					case "-p":
					case "/p":
					case "-P":
					case "/P":
						szProduct = szCommandArgs[i + 1];
						break;
					case "-r":
					case "/r":
					case "-R":
					case "/R":
						// Parses with en-GB and . as the decimal separator, then restores the
						// user's culture. This way -r 2.5 gives 2.5 on any locale, and text that
						// fails to parse gives 0.
						System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
						try
						{
							System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-GB", false);
							System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator = ".";

							if (!decimal.TryParse(szCommandArgs[i + 1], out nRequestedRelease))
							{
								nRequestedRelease = 0m;
							}
						}
						catch{}
						finally
						{
							System.Threading.Thread.CurrentThread.CurrentCulture = culture;
						}
						break;
					case "-c":
					case "/c":
					case "-C":
					case "/C":
						szCulture = szCommandArgs[i + 1];
						break;
					case "-f":
					case "/f":
					case "-F":
					case "/F":
						szDestinationFile = szCommandArgs[i + 1];
						break;
					case "-t":
					case "/t":
					case "-T":
					case "/T":
						szTraceFile = szCommandArgs[i + 1];
						break;
					case "-u":
					case "/u":
					case "-U":
					case "/U":
						szPostProcessorFolder = szCommandArgs[i + 1];
						// Guarantees a trailing backslash so file names can be appended directly.
						if( !szPostProcessorFolder.EndsWith("\\") )
						{
							szPostProcessorFolder = szPostProcessorFolder + "\\";
						}
						break;
					case "-w":
					case "/w":
					case "-W":
					case "/W":
						// The argument is a base address: -w base becomes
						// base/Service/WebService.asmx, and it takes priority over Config.xml.
						szWebServiceURL = string.Format("{0}/Service/WebService.asmx", szCommandArgs[i + 1]);
						break;
					case "-b":
					case "/b":
					case "-B":
					case "/B":
						{
							// Non-numeric text and values outside 0 to 2 leave the behaviour unchanged.
							int behaviour;
							if(int.TryParse(szCommandArgs[i + 1], out behaviour) && behaviour >= 0 && behaviour <= 2)
							{
								applBehaviour = (eBehaviour)behaviour;
							}
						}
						break;
				}
			}

			// Maps short language codes to culture names. Any other value, including one already
			// in culture form such as it-IT, falls back to en-GB.
			switch(szCulture.ToLower())
			{
				case "eng":
					szCulture = "en-GB";
					break;
				case "ita":
					szCulture = "it-IT";
					break;
				case "enu":
					szCulture = "en-US";
					break;
				case "chinese":
					szCulture = "zh-CN";
					break;
				case "cht":
					szCulture = "zh-Hant";
					break;
				case "esp":
					szCulture = "es-ES";
					break;
				case "frc":
					szCulture = "fr-FR";
					break;
				case "deu":
					szCulture = "de-DE";
					break;
				case "jpn":
					szCulture = "ja-JP";
					break;
				default:
					szCulture = "en-GB";
					break;
			}

			// Exits with code 1 and no message when the destination file or product is missing,
			// before the config is read.
			if(szDestinationFile == string.Empty)
			{
				System.Environment.Exit(1);
			}

			if(szProduct == string.Empty)
			{
				System.Environment.Exit(1);
			}

			System.IO.FileInfo	f = new System.IO.FileInfo(szDestinationFile);
			// A relative destination file name resolves against the current directory.
			szDestinationFolder	= f.DirectoryName;

			if( !szDestinationFolder.EndsWith("\\") )
			{
				szDestinationFolder = szDestinationFolder + "\\";
			}
			System.Threading.Thread.CurrentThread.CurrentUICulture	= new System.Globalization.CultureInfo(szCulture);
			objResourceManager										= new System.Resources.ResourceManager("NetClient.WinFormStrings", typeof(MainForm).Assembly);

			//#### Read network locations from config.xml

			System.Xml.XmlDocument	xmlDocument	= new System.Xml.XmlDocument();
			// With no resolver, DTDs and external entities referenced by Config.xml are not
			// fetched.
			xmlDocument.XmlResolver				= null;

			try
			{
				System.IO.DirectoryInfo di;

				di				= new System.IO.DirectoryInfo(System.IO.Path.GetDirectoryName(szCommandArgs[0]));
				szConfigFile	= string.Format("{0}\\Config.xml", di.FullName);
				DebugTrace(szTraceFile, string.Format("(Main(0)) szConfigFile : {0}", szConfigFile));

				if( System.IO.File.Exists(szConfigFile) )
				{
					xmlDocument.Load(szConfigFile);
				}
				else
				{
					// The fallback looks two levels up. For C:\a\b\c\app.exe the search is
					// C:\a\b\c\Config.xml, then C:\a\Config.xml, and if neither exists the
					// document stays empty.
					di				= new System.IO.DirectoryInfo(di.Parent.FullName);
					szConfigFile	= string.Format("{0}\\Config.xml", di.Parent.FullName);
					DebugTrace(szTraceFile, string.Format("(Main(1)) szConfigFile : {0}", szConfigFile));

					if( System.IO.File.Exists(szConfigFile) )
					{
						xmlDocument.Load(szConfigFile);
					}
				}


				if( szWebServiceURL == string.Empty )
				{
					// With no Config.xml or no WebServiceURL element the node is null and
					// InnerText throws. The empty catch then leaves the URL empty, so the default
					// below applies.
					System.Xml.XmlNode webServiceURL	= xmlDocument.SelectSingleNode("configuration/WebServiceURL");
					szWebServiceURL						= webServiceURL.InnerText.Trim();

					DebugTrace(szTraceFile, string.Format("(Main(2)) WebServiceURL : {0}", szWebServiceURL));
				}
			}
			catch(System.Exception err)
			{
			}


			//#### fall back to the default webservice address
			if( szWebServiceURL == string.Empty )
			{
				szWebServiceURL = "http://netclient.example/Service/WebService.asmx";
			}

			objWebService			= new Voodoo.Website.WebService();
			objWebService.Url		= szWebServiceURL;
			objWebService.Timeout	= -1;

			System.Windows.Forms.Application.EnableVisualStyles();
			System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
			System.Windows.Forms.Application.Run( new MainForm() );
		}

		public static void DebugTrace(string szTraceFile, string szMessage)
		{
			// Tracing is off when no trace file was given. Otherwise each message goes to the
			// console and is appended to the file.
			if (szTraceFile != string.Empty)
			{
				System.Console.WriteLine(szMessage);

				try
				{
					System.DateTime		today		= System.DateTime.Now;
					System.IO.FileStream	stream		= new System.IO.FileStream( szTraceFile, System.IO.FileMode.Append, System.IO.FileAccess.Write, System.IO.FileShare.Read );
					System.IO.StreamWriter	writer		= new System.IO.StreamWriter(stream);
					// Milliseconds are not zero-padded, so 5 ms appears as .5 after the long time.
					// Any I/O failure is ignored, and the message is then missing only from the
					// file.
					string				szTraceLine	= today.ToLongDateString() + " " + today.ToLongTimeString() + "." + System.Convert.ToString( today.Millisecond ) + " : ";

					szTraceLine = szTraceLine + szMessage;

					writer.WriteLine(szTraceLine);

					writer.Close();
					stream.Close();
				}
				catch(System.Exception err)
				{
				}
			}
		}

		public static decimal StringToRelease(string szRelease)
		{
			decimal nRelease = 0m;

			System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;

			try
			{
				System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-GB", false);
				// TryParse leaves 0 on failure, so unparsable text or null returns 0. en-GB reads
				// . as the decimal point, so 3.10 gives 3.10 regardless of the user's locale.
				decimal.TryParse(szRelease, out nRelease);
			}
			catch{}
			finally
			{
				System.Threading.Thread.CurrentThread.CurrentCulture = culture;
			}

			return(nRelease);
		}

		public static string ReleaseToString(decimal nRelease)
		{
			string szRelease = string.Empty;

			System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;

			try
			{
				System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-GB", false);
				// Decimal keeps its scale, so 3.10 formats as 3.10, not 3.1, matching what
				// StringToRelease read.
				szRelease = nRelease.ToString();
			}
			catch{}
			finally
			{
				System.Threading.Thread.CurrentThread.CurrentCulture = culture;
			}

			return(szRelease);
		}

		public static void ShowError(string err)
		{
			// The caption is the product name followed by - Net Client, for example MyProduct -
			// Net Client. Both ShowOK overloads use the same caption with an information icon.
			System.Windows.Forms.MessageBox.Show(err, string.Format("{0} - {1}", szProduct, "Net Client"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
		}

		public static void ShowOK(string msg)
		{
			System.Windows.Forms.MessageBox.Show(msg, string.Format("{0} - {1}", szProduct, "Net Client"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
		}

		public static void ShowOK(System.Windows.Forms.IWin32Window owner, string msg)
		{
			System.Windows.Forms.MessageBox.Show(owner, msg, string.Format("{0} - {1}", szProduct, "Net Client"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
		}
	}
}
