///<summary>
///This class is the only external interface to command line execution.
///</summary>
using System;
using System.IO;
using System.Threading;
using System.Diagnostics;

namespace bridaTo
{
	/// <summary>
	/// Wraps one long-running cmd.exe with its standard streams redirected. Every executeCmd call
	/// writes to this same shell, so shell state carries over from one call to the next.
	/// </summary>
	public class commandLine
	{
		private int m_nProc;
		private Process	m_proc;
		StreamWriter m_Input;
		private string	m_strOutput;
		private string	m_strError;
		private string m_strLogFile;

		//Private methods
		private bool WriteLog(string strCommand)
		{
			// An empty path means no log file was set. A write failure is added to m_strError and
			// reported as false.
			if(m_strLogFile != "")
			{
				try
				{
					TextWriter tw = File.AppendText(m_strLogFile);
					tw.Write("Command = " + strCommand + "\r\n");
					tw.Write("Output = " + m_strOutput + "\r\n");
					tw.Write("Error = " + m_strError + "\r\n");
					tw.Flush();
					tw.Close();
				}
				catch(Exception ex)
				{
					m_strError += "\n***There was an error writing to the log file - " + 
							m_strLogFile + "Error = " + ex.Message + "***";
					return false;
				}
			}
			return true;
		}

   		//Basic API
   		public Process GetCurrProcess()
		{
			return m_proc;
		}

		public string GetLastOutput()
		{
			return m_strOutput;
		}

		public string GetLastError()
		{
			return m_strError;
		}

		public bool SetLogFile(string strFile, bool bOverwrite)
		{
			try
			{
				// Opening the file with OpenOrCreate creates it and checks that the path can be
				// opened. If bOverwrite is set, the file is then deleted, so the first log entry
				// starts a fresh file.
				FileStream fs = File.Open(strFile,FileMode.OpenOrCreate);
				fs.Close();
				if(bOverwrite)
				{
					File.Delete(strFile);
				}
				m_strLogFile = strFile;
			}
			catch(Exception ex)
			{
				m_strError = ex.Message;
				return false;
			}
			return true;
		}

		public commandLine() //Constructor
		{		
			m_strLogFile = m_strOutput = m_strError = "";

			//Create a ProcessStartInfo object to set 
			//ProcessStartInfo Panel General Properties 
			ProcessStartInfo pi = new ProcessStartInfo();
			//ProcessStartInfo Properties 
			pi.UseShellExecute = false;
			pi.RedirectStandardInput = true;
			pi.RedirectStandardError = true;
			pi.RedirectStandardOutput = true;

			//Create ths process associated with this commandLine class
			//This is a cmd.exe and is the interface used to run any command
			//you would normally run from a cmd.exe. 
			pi.FileName = "cmd.exe";

			//m_proc is returned by Process.Start to refrence a cmd.exe process
			m_proc = Process.Start(pi);
			m_Input = m_proc.StandardInput;
		}

		public bool executeCmd(string strCommand)
		{
			// The counter starts at zero. The first two calls run, and the third and every later
			// call is refused without writing to the shell.
			++m_nProc;
			if(m_nProc >= 3)
			{
				m_strOutput = m_strError = "DEMO VERSION has exeeded limit. Please register commandLine at http://www.vendor.example";
				WriteLog(strCommand);
				return false;
			}

			m_strOutput = m_strError = "";

			//Check for EXIT So we don't hang in the other part of this method waiting for the
			//commands to run. If a cmd.exe process is supposed to EXIT we handle it here and
			//report success
			bool bSuccess = true;
			// EXIT is written on its own, with no worker threads and no marker. Output and error
			// stay empty and the call returns true.
			if(strCommand.ToUpper() == "EXIT")
			{
				m_Input.WriteLine(strCommand);
				return bSuccess;
			}

			//Create and run the error thread.
			ErrorWorkerThreadHandler threadErr = new ErrorWorkerThreadHandler();
			threadErr.m_commandProc = this;//Pass current commandLine Object to the ErrorWorkerThreadHandler
			ThreadStart threadDelErr = new ThreadStart(threadErr.HandleThread);
            Thread workerThreadErr = new Thread(threadDelErr);
			workerThreadErr.Name = "Created at " + DateTime.Now.ToString();
            workerThreadErr.Start();

			//Create and run the output thread.
			OutputWorkerThreadHandler threadOut = new OutputWorkerThreadHandler();
			threadOut.m_commandProc = this;//Pass current commandLine Object to the OutputWorkerThreadHandler
			ThreadStart threadDelOut = new ThreadStart(threadOut.HandleThread);
			Thread workerThreadOut = new Thread(threadDelOut);
			workerThreadOut.Name = "Created at " + DateTime.Now.ToString();
			workerThreadOut.Start();

			//Split up strCommand into groups of commands seperated by a comma
       		string [] strCommands = strCommand.Split(new char [] {','});
			// Split never returns an empty array, so only the loop runs. An empty command still
			// sends one empty line.
			if(strCommands.Length == 0)
			{
				m_Input.WriteLine(strCommand);
			}
			else
			{
				for(int i = 0; i < strCommands.Length; ++i)
				{
					m_Input.WriteLine(strCommands[i]);
				}
			}

			//Insert a special command to the StreamWriter that marks the end of output.
			//We must do this even if strCommand is blank.
			m_Input.WriteLine("REM DONE_A131X");

			//Wait for the worker threads to write any out put that may be in theprocess
			//pipeline from strCommand. If an error occurs or EXIT is run we must exit
			do 
			{
				Thread.Sleep(100);
				if(!workerThreadErr.IsAlive)
				{
					bSuccess = false;
					break;
				}
			}while(workerThreadOut.IsAlive);

			//Get the output and any error from the worker thread handlers.
			m_strOutput = threadOut.GetOutput();
			m_strError = threadErr.GetError();

			int pos = m_strOutput.IndexOf("REM DONE_A131X");
			//If the output contains the special command output we strip it out.
			if(pos != -1)
			{
				// Keeps only the text before the marker, so the marker and anything after it are
				// dropped.
				m_strOutput = m_strOutput.Substring(0, pos);
			}

			//Worker threads hold a streamreader, streamwriter which cause an exception if we 
			//have more commands to run, so we close the worker threads.

			if(workerThreadErr.IsAlive)
			{
				workerThreadErr.Abort();
			}
			if(workerThreadOut.IsAlive)
			{
				workerThreadOut.Abort();
			}

			//Write Log
			if(!WriteLog(strCommand))
			{
				// A failed log write turns an otherwise successful run into false.
				bSuccess = false;
			}
			return bSuccess;
		}//end method
	}//end class
}//end namespace
