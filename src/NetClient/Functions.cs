/*
 * Turns an XML web-service reply into a typed error code and the server's raw error text, and can
 * show a localized message to the user. The constructor stores a resource manager in a static
 * field. ParseWebServiceResult later reads that field to look up message strings, so an instance
 * must be constructed before parsing. Each new instance replaces the manager that all instances
 * share.
 */
using System;
using System.Xml;

namespace NetClient
{
    public class Functions
    {
        /// <summary>
        /// Static, so the manager passed to the most recent constructor is the one every instance
        /// uses.
        /// </summary>
        public static System.Resources.ResourceManager objResourceManager;

        public Functions(System.Resources.ResourceManager LocRM)
        {
            objResourceManager = LocRM;
        } //end New

        /// <summary>
        /// Reads root/ErrorCode and root/ErrorString from the reply and picks a resource key for
        /// the code. It returns the code, and passes the server text back through szErrorMessage
        /// whether or not a box is shown.
        /// </summary>
        public Defines.WebServiceError ParseWebServiceResult(XmlDocument objResult,
                                                             bool fDisplayMsgBox,
                                                             out string szErrorMessage)
        {
            Defines.WebServiceError iResult = Defines.WebServiceError.None;
            string szError = String.Empty;

            //see if we have any errors to process
            XmlNode objErrorCode = objResult.SelectSingleNode("root/ErrorCode");
            // int.Parse throws FormatException on text that is not a number. The cast accepts any
            // integer, so a number with no named enum member still goes through and reaches the
            // default branch below.
            iResult = (Defines.WebServiceError)int.Parse(objErrorCode.InnerText);

            XmlNode objErrorString = objResult.SelectSingleNode("root/ErrorString");
            // The server's text is kept apart from the localized message, and only the caller sees
            // it.
            szError = objErrorString.InnerText;

            // Stays empty for None, which later keeps the message box from appearing.
            string sTmpMsg = String.Empty;

            switch (iResult)
            {
                case Defines.WebServiceError.SystemError:
                    {
                        sTmpMsg = objResourceManager.GetString("String9");
                    }
                    break;
                case Defines.WebServiceError.InvalidAddress:
                    {
                        sTmpMsg = objResourceManager.GetString("String10");
                    }
                    break;
                // The three login and credential codes share one localized message.
                case Defines.WebServiceError.InvalidLogin:
                case Defines.WebServiceError.InvalidCustomer:
                case Defines.WebServiceError.InvalidCredentials:
                    {
                        sTmpMsg = objResourceManager.GetString("String11");
                    }
                    break;
                // The profile and import-file codes share one localized message.
                case Defines.WebServiceError.InvalidProfile:
                case Defines.WebServiceError.InvalidImportOrdersHeader:
                case Defines.WebServiceError.InvalidFileExtension:
                case Defines.WebServiceError.ParseFileError:
                    {
                        sTmpMsg = objResourceManager.GetString("String12");
                    }
                    break;
                case Defines.WebServiceError.InvalidLicenseStatus:
                    {
                        sTmpMsg = objResourceManager.GetString("String29");
                    }
                    break;
                case Defines.WebServiceError.InvalidLicenseOptions:
                    {
                        sTmpMsg = objResourceManager.GetString("String30");
                    }
                    break;

                case Defines.WebServiceError.PendingRequest:
                    {
                        sTmpMsg = objResourceManager.GetString("String35");
                    }
                    break;
                case Defines.WebServiceError.InvalidRequest:
                    {
                        sTmpMsg = objResourceManager.GetString("String37");
                    }
                    break;
                case Defines.WebServiceError.PasswordGenerationFailure:
                    {
                        sTmpMsg = objResourceManager.GetString("String38");
                    }
                    break;

                case Defines.WebServiceError.ServerBusy:
                    {
                        sTmpMsg = objResourceManager.GetString("String45");
                    }
                    break;

                case Defines.WebServiceError.FloatingLicenseDetected:
                    {
                        sTmpMsg = objResourceManager.GetString("String46");
                    }
                    break;
                case Defines.WebServiceError.NetClientDisabled:
                    {
                        sTmpMsg = objResourceManager.GetString("String50");
                    }
                    break;
                case Defines.WebServiceError.ContactAlreadyExists:
                    {
                        sTmpMsg = objResourceManager.GetString("String51");
                    }
                    break;
                case Defines.WebServiceError.InvalidClientRelease:
                    {
                        sTmpMsg = objResourceManager.GetString("String54");
                    }
                    break;
                // Leaving sTmpMsg empty here is what marks success for the display check below.
                case Defines.WebServiceError.None:
                    {
                        //All good, do nothing
                    }
                    break;
                // Codes with no case of their own get a generic message, including integers
                // outside the enum's defined members.
                default:
                    {
                        sTmpMsg = objResourceManager.GetString("String55");
                    }
                    break;
            } //end switch

            // Because of the length check, a None result never shows a box, even when
            // fDisplayMsgBox is true.
            if (fDisplayMsgBox && sTmpMsg.Length > 0)
            {
                Program.ShowError(sTmpMsg);
            }

            // The out value is the server's ErrorString, not the localized sTmpMsg.
            szErrorMessage = szError;
            return iResult;
        }
    }
}
