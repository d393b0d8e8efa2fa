/*
 * Calls the licence web service over SOAP. Each method sends its arguments, in declared order, as
 * child elements named after its parameters inside an element named after the method, and returns
 * the one string of the reply. Renaming a parameter therefore renames the element the service
 * receives. The caller sets Url before any call.
 */
namespace Voodoo.Website
{
	using System.Web.Services;
	using System.Web.Services.Description;
	using System.Web.Services.Protocols;

	/// <summary>
	/// Web reference proxy for the licence web service (SOAP 1.1, document/literal). Every method
	/// answers a string that holds an XML document with ErrorCode and ErrorString.
	/// </summary>
	[WebServiceBinding(Name = "WebServiceSoap", Namespace = "http://tempuri.org/")]
	public class WebService : SoapHttpClientProtocol
	{
		[SoapDocumentMethod("http://tempuri.org/CheckConnection2", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public string CheckConnection2(string szLockingCode, string szDongleType, string szProduct, string szClientRelease)
		{
			// Invoke looks up this method's SOAP attribute by the name it is given, so that name
			// must match the C# method name. It returns the reply's values as an array whose
			// element 0 is the return value.
			return (string)Invoke("CheckConnection2", new object[] { szLockingCode, szDongleType, szProduct, szClientRelease })[0];
		}

		[SoapDocumentMethod("http://tempuri.org/ContactRegistration2", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public string ContactRegistration2(string szLockingCode, string szDongleType, string szProduct, int nCustomerID, int nContactID, int nTitle, string szFirstName, string szLastName, string szEmail, string szPosition, string szDepartment, string szTelephone, string szFax, string szMobile)
		{
			// nTitle is the Title's integer, counted from Mr = 0, so Dr is sent as 4.
			return (string)Invoke("ContactRegistration2", new object[] { szLockingCode, szDongleType, szProduct, nCustomerID, nContactID, nTitle, szFirstName, szLastName, szEmail, szPosition, szDepartment, szTelephone, szFax, szMobile })[0];
		}

		[SoapDocumentMethod("http://tempuri.org/PostPassword2", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public string PostPassword2(string szLockingCode, string szDongleType, string szProduct, string szReleases, int nCustomerID, int nContactID, string szFirstName, string szLastName, string szEmail)
		{
			return (string)Invoke("PostPassword2", new object[] { szLockingCode, szDongleType, szProduct, szReleases, nCustomerID, nContactID, szFirstName, szLastName, szEmail })[0];
		}

		[SoapDocumentMethod("http://tempuri.org/GetPostedPassword2", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public string GetPostedPassword2(string szLockingCode, string szDongleType, string szProduct, int nDownloadID, int nCustomerID, int nContactID)
		{
			// nDownloadID comes from the reply of PostPassword2.
			return (string)Invoke("GetPostedPassword2", new object[] { szLockingCode, szDongleType, szProduct, nDownloadID, nCustomerID, nContactID })[0];
		}
	}
}
