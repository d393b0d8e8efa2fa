/*
 * Checks that ParseWebServiceResult, with its second argument false, returns each reply's
 * ErrorCode as a WebServiceError and its ErrorString as the message.
 */
namespace NetClient.Tests
{
	using System.Linq;
	using Xunit;

	public class FunctionsTests
	{
		/// <summary>
		/// The program's resources, failing the test when Functions asks for a text they lack.
		/// </summary>
		private class CheckedResources : System.Resources.ResourceManager
		{
			public CheckedResources() : base("NetClient.WinFormStrings", typeof(Functions).Assembly)
			{
			}

			public override string GetString(string name)
			{
				string text = base.GetString(name);
				Assert.False(string.IsNullOrEmpty(text), name);
				return text;
			}
		}

		public static System.Collections.Generic.IEnumerable<object[]> Codes()
		{
			// Covers every defined code, 0 to 19, plus 99, which has no name; for 99 the test
			// expects the plain cast value back.
			return System.Enum.GetValues(typeof(Defines.WebServiceError)).Cast<int>().Concat(new[] { 99 }).Select(code => new object[] { code });
		}

		[Theory]
		[MemberData(nameof(Codes))]
		public void ReplyGivesItsCodeAndServerText(int code)
		{
			System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
			doc.LoadXml(string.Format("<root><ErrorCode>{0}</ErrorCode><ErrorString>server text {0}</ErrorString></root>", code));
			string szErrorMessage;

			Defines.WebServiceError result = new Functions(new CheckedResources()).ParseWebServiceResult(doc, false, out szErrorMessage);

			Assert.Equal((Defines.WebServiceError)code, result);
			Assert.Equal("server text " + code, szErrorMessage);
		}
	}
}
