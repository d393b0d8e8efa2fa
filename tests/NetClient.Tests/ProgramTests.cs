/*
 * Runs the built program as a separate process under mono to check its exit codes, and checks the
 * release conversions under a culture that uses a decimal comma.
 */
namespace NetClient.Tests
{
	using System.Globalization;
	using System.Threading;
	using Xunit;

	public class ProgramTests
	{
		private static int RunNetClient(string szArguments)
		{
			System.Diagnostics.ProcessStartInfo info = new System.Diagnostics.ProcessStartInfo("mono", string.Format("\"{0}\" {1}", typeof(Program).Assembly.Location, szArguments));
			info.UseShellExecute = false;
			using (System.Diagnostics.Process process = System.Diagnostics.Process.Start(info))
			{
				Assert.True(process.WaitForExit(60000));
				return process.ExitCode;
			}
		}

		[Fact]
		public void StartWithoutDestinationFileOrProductExitsWithOne()
		{
			// Leaving out either -f or -p must make the program exit with 1.
			Assert.Equal(1, RunNetClient("-p Product -l ABC"));
			Assert.Equal(1, RunNetClient("-f password.txt -l ABC"));
		}

		[Fact]
		public void ReleaseIsReadAndWrittenWithADotUnderAnyCulture()
		{
			// de-DE reads a dot as a group separator, so culture-dependent parsing would turn
			// "2.5" into 25.
			CultureInfo culture = new CultureInfo("de-DE");
			Thread.CurrentThread.CurrentCulture = culture;

			Assert.Equal(2.5m, Program.StringToRelease("2.5"));
			Assert.Equal("2.5", Program.ReleaseToString(2.5m));
			Assert.Same(culture, Thread.CurrentThread.CurrentCulture);
		}
	}
}
