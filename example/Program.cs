///<summary>
///Example caller of the commandLine dll: example.exe LOGFILE COMMAND...
///Logs to LOGFILE and runs each COMMAND, printing its result, output and error.
///</summary>
using System;
using bridaTo;

namespace example
{
	class Program
	{
		static void Main(string[] args)
		{
			commandLine cmd = new commandLine();
			// The first argument is the log file, so at least one argument is needed. A failed
			// SetLogFile is only reported, and the commands still run.
			if(!cmd.SetLogFile(args[0], true))
			{
				Console.WriteLine("SetLogFile failed: " + cmd.GetLastError());
			}
			// Starts at 1 because args[0] is the log file.
			for(int i = 1; i < args.Length; ++i)
			{
				bool bSuccess = cmd.executeCmd(args[i]);
				Console.WriteLine("Command = " + args[i] + ", result = " + bSuccess);
				Console.WriteLine("Output = " + cmd.GetLastOutput());
				Console.WriteLine("Error = " + cmd.GetLastError());
			}
		}//end method
	}//end class
}//end namespace
