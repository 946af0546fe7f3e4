/*
 * Holds two machine counts, a total and the number of duplicates, with no checks between them.
 */
namespace DSM.Core
{
    public class sxDSMMachineCounter
    {
        private int _iNumOfTotalMachines;
        private int _iNumOfDuplicatedMachines;

        public int iNumOfTotalMachines
        {
            get
            {
                return _iNumOfTotalMachines;
            }
            set
            {
                _iNumOfTotalMachines = value;
            }
        }

        public int iNumOfDuplicatedMachines
        {
            get
            {
                return _iNumOfDuplicatedMachines;
            }
            set
            {
                _iNumOfDuplicatedMachines = value;
            }
        }

        /// <summary>
        /// Takes the total count first and the duplicate count second.
        /// </summary>
        public sxDSMMachineCounter(int NumOfTotalMachines, int NumOfDupMachines)
        {
            _iNumOfDuplicatedMachines = NumOfDupMachines;
            _iNumOfTotalMachines = NumOfTotalMachines;
        }
    }
}
