/*
 * Posts a password request to the web service with PostPassword2. Along with the locking code,
 * dongle type and product, it sends the releases text, the customer and contact IDs, and the
 * contact's name and email. Callers fill the write-only properties and start DoWork on its own
 * thread, since it aborts whichever thread runs it. They then check Completion and Result.
 */
namespace NetClient
{
	public class PostPassword
	{
		private string szProduct			= string.Empty;
		private string szLockingCode		= string.Empty;
		private string szDongleType			= string.Empty;
		private string szFirstName			= string.Empty;
		private string szLastName			= string.Empty;
		private string szEmail				= string.Empty;
		/// <summary>
		/// Passed to the service unchanged; no parsing or validation happens here.
		/// </summary>
		private string szReleases			= string.Empty;
		private string szResult				= string.Empty;

		private Voodoo.Website.WebService objWebService;
		private int nCustomerID;
		private int nContactID;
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

		public string Releases
		{
			set
			{
				szReleases = value;
			}
		}

		public string FirstName
		{
			set
			{
				szFirstName = value;
			}
		}

		public string LastName
		{
			set
			{
				szLastName = value;
			}
		}

		public string Email
		{
			set
			{
				szEmail = value;
			}
		}

		public int CustomerID
		{
			set
			{
				nCustomerID = value;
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
				szResult = objWebService.PostPassword2(
					szLockingCode, szDongleType, szProduct, szReleases,
					nCustomerID, nContactID,
					szFirstName, szLastName, szEmail
					);

				bCompletion = true;
			}
			catch(System.Exception err)
			{
				// Swallows every exception, so Completion being false is the only sign of failure.
				bCompletion = false;
			}
			finally
			{
				System.Threading.Thread.CurrentThread.Abort();
			}
		}

	}
}
