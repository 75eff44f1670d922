///<summary>
///Tests of the commandLine dll, each on a new commandLine as a caller uses it.
///They need stubs/cmd.exe (or the real cmd.exe) on PATH.
///</summary>
using System.IO;
using Xunit;

namespace bridaTo.Tests
{
	public class commandLineTests
	{
		[Fact]
		public void ExecuteCmdKeepsOutputOfEachCommandAndPiece()
		{
			commandLine cmd = new commandLine();
			// The sleep between the commas checks that output from the earlier piece is kept along
			// with the later one.
			Assert.True(cmd.executeCmd("echo first,sleep 1,echo second"));
			Assert.Contains("first", cmd.GetLastOutput());
			Assert.Contains("second", cmd.GetLastOutput());
		}//end method

		[Fact]
		public void ExecuteCmdReportsErrorOutput()
		{
			commandLine cmd = new commandLine();
			// Output on the error stream alone makes executeCmd return false, even though echo
			// itself succeeds.
			Assert.False(cmd.executeCmd("echo oops 1>&2"));
			Assert.Contains("oops", cmd.GetLastError());
		}//end method

		[Fact]
		public void SetLogFileOverwritesAndLogsEachCommand()
		{
			string strFile = Path.GetTempFileName();
			File.WriteAllText(strFile, "old line");
			commandLine cmd = new commandLine();
			Assert.True(cmd.SetLogFile(strFile, true));
			cmd.executeCmd("echo logged");
			string strLog = File.ReadAllText(strFile);
			Assert.DoesNotContain("old line", strLog);
			Assert.Contains("Command = echo logged", strLog);
			Assert.Contains("Output = ", strLog);
			Assert.Contains("Error = ", strLog);

			// The directory does not exist, so opening fails, and the reason must show up in
			// GetLastError.
			Assert.False(cmd.SetLogFile(Path.Combine(strFile + ".missing", "log.txt"), false));
			Assert.NotEqual("", cmd.GetLastError());
		}//end method

		[Fact]
		public void ExitEndsTheShell()
		{
			commandLine cmd = new commandLine();
			Assert.True(cmd.executeCmd("EXIT"));
			// The 5000 ms limit makes a shell that never exits fail the test instead of hanging
			// it.
			Assert.True(cmd.GetCurrProcess().WaitForExit(5000));
		}//end method

		[Fact]
		public void ThirdCommandIsRefusedAndLogged()
		{
			string strFile = Path.GetTempFileName();
			commandLine cmd = new commandLine();
			cmd.SetLogFile(strFile, true);
			cmd.executeCmd("echo one");
			cmd.executeCmd("echo two");
			// The third call on the same instance is refused.
			Assert.False(cmd.executeCmd("echo three"));
			Assert.Contains("DEMO VERSION", cmd.GetLastOutput());
			// The refusal is logged in the usual Command/Output layout, with CRLF between the
			// lines.
			Assert.Contains("Command = echo three\r\nOutput = DEMO VERSION", File.ReadAllText(strFile));
		}//end method
	}//end class
}//end namespace
