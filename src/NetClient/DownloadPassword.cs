/*
 * Fetches a posted password from the web service with GetPostedPassword2. The request is
 * identified by the locking code, dongle type and product plus the download, customer and contact
 * IDs set beforehand. DoWork records success in Completion and the reply in Result, then aborts
 * its own thread, so it runs on a thread dedicated to it.
 */
namespace NetClient
{
	public class DownloadPassword
	{
		private string szProduct			= string.Empty;
		private string szLockingCode		= string.Empty;
		private string szDongleType			= string.Empty;
		private string szResult			= string.Empty;

		private Voodoo.Website.WebService objWebService;
		private int nCustomerID;
		private int nContactID;
		private int nDownloadID;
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

		public int CustomerID
		{
			set
			{
				nCustomerID = value;
			}
		}

		public int DownloadID
		{
			set
			{
				nDownloadID = value;
			}
		}

		public int ContactID
		{
			set
			{
				nContactID = value;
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
				szResult = objWebService.GetPostedPassword2(
					szLockingCode, szDongleType, szProduct,
					nDownloadID, nCustomerID, nContactID
					);

				bCompletion = true;
			}
			catch(System.Exception err)
			{                    
				// A failed call leaves Result unchanged and gives no reason.
				bCompletion = false;
			}
			finally
			{
				System.Threading.Thread.CurrentThread.Abort();
			}
		}

	}
}
