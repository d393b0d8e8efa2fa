/*
 * Sends one connection check to the web service. Callers set the proxy, locking code, dongle type
 * and product, then run DoWork, which aborts its own thread when it finishes, so it needs a thread
 * of its own. Completion and Result are read after that thread ends.
 */
namespace NetClient
{
	public class CheckConnection
	{
		private string szProduct			= string.Empty;
		private string szLockingCode		= string.Empty;
		private string szDongleType			= string.Empty;

		private string szResult				= string.Empty;

		private Voodoo.Website.WebService objWebService;
		private bool bCompletion			= false;

		public Voodoo.Website.WebService WebService
		{
			set
			{
				objWebService = value;
			}
		}

		public string LockingCode
		{
			set
			{
				szLockingCode = value;
			}
		}

		public string DongleType
		{
			set
			{
				szDongleType = value;
			}
		}

		public string Product
		{
			set
			{
				szProduct = value;
			}
		}

		public bool Completion
		{
			get
			{
				return(bCompletion);
			}
		}

		public string Result
		{
			get
			{
				return(szResult);
			}
		}

		public void DoWork()
		{
			try
			{
				szResult = objWebService.CheckConnection2(szLockingCode, szDongleType, szProduct, "1.1");
				bCompletion = true;
			}
			catch(System.Exception err)
			{
				// Any exception is discarded, and Result keeps its earlier value, which is empty
				// unless an earlier run succeeded.
				bCompletion = false;
			}
			finally
			{
				System.Threading.Thread.CurrentThread.Abort();
			}
		}

	}
}
