/*
 * Submits a customer's contact details to the web service through ContactRegistration2. Every
 * input is a write-only property that must be set before DoWork runs. String inputs left unset are
 * sent as empty strings, and the IDs and Title are sent as 0. DoWork aborts whatever thread runs
 * it in its finally block, so it is started on a separate thread and its outcome is read
 * afterwards from Completion and Result.
 */
namespace NetClient
{
	using Defines;

	public class ContactRegistration
	{
		private string szProduct			= string.Empty;
		private string szLockingCode		= string.Empty;
		private string szDongleType			= string.Empty;

		private string szFirstName			= string.Empty;
		private string szLastName			= string.Empty;
		private string szEmail				= string.Empty;
		private string szPosition			= string.Empty;
		private string szDepartment			= string.Empty;
		private string szTelephone			= string.Empty;
		private string szFax				= string.Empty;
		private string szMobile				= string.Empty;
		private string szResult				= string.Empty;

		private Voodoo.Website.WebService objWebService;
		private int nCustomerID;
		private int nContactID;
		/// <summary>
		/// Sent to the service as its underlying integer, so reordering or renumbering Title
		/// members changes what the service receives.
		/// </summary>
		private Title nTitle;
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

		public string Position
		{
			set
			{
				szPosition = value;
			}
		}

		public string Department
		{
			set
			{
				szDepartment = value;
			}
		}

		public string Telephone
		{
			set
			{
				szTelephone = value;
			}
		}

		public string Fax
		{
			set
			{
				szFax = value;
			}
		}

		public string Mobile
		{
			set
			{
				szMobile = value;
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

		public Title Title
		{
			set
			{
				nTitle = value;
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
				szResult = objWebService.ContactRegistration2(
					szLockingCode, szDongleType, szProduct,
					nCustomerID, nContactID, (int)nTitle,
					szFirstName, szLastName, szEmail,
					szPosition, szDepartment,
					szTelephone, szFax, szMobile
					);

				// Set only after the call returns, so a thrown exception leaves Completion false.
				bCompletion = true;
			}
			catch(System.Exception err)
			{
				// The exception is discarded. No detail of the failure reaches the caller, and
				// Result keeps whatever it held before.
				bCompletion = false;
			}
			finally
			{
				System.Threading.Thread.CurrentThread.Abort();
			}
		}

	}
}
