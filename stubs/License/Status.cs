// Stand-in for the licence runtime's License.Status (the commercial licensing library FendaZa reads its
// licence state from). It can never be licensed: Licensed is always false and KeyValueList is always empty
// (a fresh key/value table on each read). LoadLicense reads the file it is given, as the real runtime does, but no
// key, file or setting makes Licensed true.
using System.Collections;
using System.IO;

namespace License
{
    public static class Status
    {
        #region External Members

        /// <summary>
        /// Always false: the stand-in holds no licence and cannot check one.
        /// </summary>
        public static bool Licensed
        {
            get { return false; }
        }

        /// <summary>
        /// The values of the loaded licence by key; a new empty table on each read here, so every key reads
        /// as null.
        /// </summary>
        public static SortedList KeyValueList
        {
            get { return new SortedList(); }
        }

        /// <summary>
        /// Reads the licence file. The stand-in cannot validate its contents, so the state stays unlicensed.
        /// </summary>
        public static void LoadLicense(string sFileName)
        {
            File.ReadAllBytes(sFileName);
        }

        #endregion
    }
}
