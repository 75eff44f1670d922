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
	internal class ErrorWorkerThreadHandler
	{
		public commandLine m_commandProc;	
		private string m_strError;

		public string GetError()
		{
			return m_strError;
		}

		/* The following method is run in a seperate thread (the worker thread)
		 * and handles all error output comming from the process.
		 * It returns once error output has been read or when the process exits.
		 */
		public void HandleThread()
		{
			Process proc = m_commandProc.GetCurrProcess();
			StreamReader streamerr = proc.StandardError;

			char []Buffer = new char[1];
			bool bGotOutput;

			// Polls for as long as the shell runs. The text is cleared on each pass, but the
			// method returns after the first pass that read anything.
			while(!proc.HasExited)
			{
				m_strError = "";
				bGotOutput = false;
				while(streamerr.Peek() != -1)
				{
					bGotOutput = true;
					streamerr.Read(Buffer,0,1);
					m_strError += Buffer[0];
				}

				// Stops after the first burst of error text, so error text that arrives later for
				// the same command is not collected.
				if(bGotOutput)
				{
					streamerr.DiscardBufferedData();
					return;
				}
			}//end while
		}//end method
	}//end class
}//end namespace
