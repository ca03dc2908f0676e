/*
 * Writes timestamped entries to one log file, which is opened on the first WriteLog call and stays
 * open until CloseLogFile.
 */
using System;
using System.IO;

namespace WallDesign
{
    public class LogHelper
    {
        /// <summary>
        /// Must be set before the first WriteLog, which strips any extension and writes the result
        /// back here; for example, C:\logs\run.txt becomes C:\logs\run and the writer opens
        /// C:\logs\run.log.
        /// </summary>
        public static string strFilePath = null;
        public static string strTitle = null;
        private static StreamWriter m_LogSw = null;

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static void WriteLog(string strMessage, Exception exception = null, bool isAppend = false)
		{
			try
			{
				if (null == m_LogSw)
				{
					string tempFilePath = strFilePath;
					string strExt = Path.GetExtension(tempFilePath);
					if (!string.IsNullOrEmpty(strExt))
					{
						strFilePath = strFilePath.Replace(strExt, "");
					}
					// isAppend matters only on the call that opens the writer; later calls reuse
					// the open writer.
					m_LogSw = new StreamWriter(strFilePath + ".log", isAppend);
				}
				if (null == m_LogSw)
				{
					return;
				}
				// Each entry is a blank line, the time, the message (plus the exception message
				// and stack trace when an exception is given), and then a dashed separator.
				m_LogSw.WriteLine("");
				if (null == exception)
				{
					WriteLog_1(strMessage);
				}
				else
				{
					WriteLog_Main(strMessage, exception);
				}
				m_LogSw.WriteLine("------------------");
			}
			catch (Exception e)
			{
				string s1 = e.Message;
			}

		}

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static void WriteLog_1(string strMessage)
		{
			string strLog = DateTime.Now.ToString() + "\nException:";
			strLog += strMessage + "\n";
			m_LogSw.WriteLine(strLog);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static void WriteLog_Main(string strMessage, Exception exception)
		{
			string strLog = DateTime.Now.ToString() + "\nException:";
			strLog += strMessage + "\n" + exception.Message + "\n" + exception.StackTrace;
			m_LogSw.WriteLine(strLog);
		}


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void CloseLogFile()
        {
            // Resetting the writer to null lets the next WriteLog reopen the file; if that call
            // passes isAppend false, the reopen overwrites the file.
            if (null != m_LogSw)
            {
                m_LogSw.Close();
                m_LogSw = null;
            }
        }
    }
}
