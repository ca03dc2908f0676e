// Stand-in for the structural calculation program's interface (CommonDataInterface.DATAInterface),
// which writes a calculation model's results as the .sim file the add-in reads. The program can't
// be had here: this replacement only reports whether that result file is already in its place.
using System.IO;

namespace CommonDataInterface
{
    public static class DATAInterface
    {
        /// <summary>
        /// Asks for the results of the calculation model at <paramref name="modelPath"/> as the file
        /// <paramref name="simPath"/>. Answers 404 when there is no result file there (no design
        /// made yet), else 1.
        /// </summary>
        public static int GetWallInfo(string modelPath, string simPath, string bimPath)
        {
            return File.Exists(simPath) ? 1 : 404;
        }
    }
}
