// Stand-in for the usage-report service: the add-in reports each operation it starts
// (new LinkFtp.RegUserOperToFtp(code)) to the maker's FTP server, which can't be had. The stand-in
// server, LinkFtpServer.UserOperationLog, appends the code and the time to a local log file instead.
using System;
using System.Globalization;
using System.IO;

namespace LinkFtp
{
    public class RegUserOperToFtp
    {
        public RegUserOperToFtp(int operationCode)
        {
            LinkFtpServer.UserOperationLog.Append(operationCode);
        }
    }
}

namespace LinkFtpServer
{
    public static class UserOperationLog
    {
        /// <summary>The log file: WallDesign/UserOperations.log in the user's local application data.</summary>
        public static string FilePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "WallDesign", "UserOperations.log");

        public static void Append(int operationCode)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.AppendAllText(FilePath, operationCode.ToString(CultureInfo.InvariantCulture) + "\t" + DateTime.Now.ToString("s", CultureInfo.InvariantCulture) + Environment.NewLine);
        }
    }
}
