///<summary>
///This class is only used within commandLine dll and is not part of the public API.
///Commandline controls a process by using redirected output and feeds it commands
///using a StreamWriter. A seperate thread is run to handle output when it becomes
///available. 
///</summary>
using System.IO; //For System.IO
using System.Diagnostics; //For Process

namespace bridaTo
{
	internal class OutputWorkerThreadHandler
	{
		public commandLine m_commandProc;	
		private string m_strOutput;

		public string GetOutput()
		{
			return m_strOutput;
		}

		/* The following method is run in a seperate thread (the worker thread)
		 * and handles all output comming from the process.
		 * It returns once the end-of-output marker has been read or when the process exits.
		 */
		public void HandleThread()
		{
			Process proc = m_commandProc.GetCurrProcess();
			StreamReader streamout = proc.StandardOutput;
			char []Buffer = new char[1];
			bool bGotOutput;
			// Cleared once, before the loop, so text from every burst builds up until the marker
			// shows up.
			m_strOutput = "";
			while(!proc.HasExited)
			{
				bGotOutput = false;
				while(streamout.Peek() != -1)
				{
					bGotOutput = true;
					streamout.Read(Buffer,0,1);
					m_strOutput += Buffer[0];
				}

				if(bGotOutput)
				{
					streamout.DiscardBufferedData();
					// The marker comes back when the shell echoes the REM line that executeCmd
					// writes after the commands. Until it appears, polling continues even after
					// output has been read.
					int pos = m_strOutput.IndexOf("REM DONE_A131X");
					if(pos != -1)
					{
						return;
					}
				}
			}//end while
		}//end method
	}//end class
}//end namespace
