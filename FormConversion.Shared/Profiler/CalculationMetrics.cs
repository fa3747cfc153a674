/*
 * Holds line counts for one calculation and grades its complexity from the calculation line count
 * alone. Reset clears the counts, and CopyFrom overwrites them from another instance.
 */
namespace FormConversion.Shared.Profiler
{
    using System;

    [Serializable]
    public class CalculationMetrics
    {
        #region Properties Region
        public int LineCountDataFlow { get; set; }

        public int LineCountCalculations { get; set; }

        public int LineCountComments { get; set; }

        /// <summary>
        /// Computed on every read, so it reflects the current count and is not stored separately.
        /// </summary>
        public string Complexity { get { return GetComplexity(); } }

        #endregion
        #region Methods Region
        public void Reset()
        {
            LineCountDataFlow = 0;
            LineCountCalculations = 0;
            LineCountComments = 0;
        }

        public void CopyFrom(CalculationMetrics source)
        {
            LineCountCalculations = source.LineCountCalculations;
            LineCountComments = source.LineCountComments;
            LineCountDataFlow = source.LineCountDataFlow;
        }

        /// <summary>
        /// Only LineCountCalculations is checked: 10 gives Low, 11 gives Medium and 51 gives High.
        /// A count of 0 or below gives an empty string, which is also what an instance reports
        /// after Reset.
        /// </summary>
        private string GetComplexity()
        {
            string retValue = string.Empty;

            //Low:	    Up to	10 lines of code
            //Medium:	11	to	50 lines of code
            //High:	    51+

            if ((LineCountCalculations > 0) && (LineCountCalculations <= 10))
            {
                retValue = "Low";
            }
            else if ((LineCountCalculations > 10) && (LineCountCalculations <= 50))
            {
                retValue = "Medium";
            }
            else if (LineCountCalculations > 50)
            {
                retValue = "High";
            }

            return retValue;
        }
        #endregion
    }
}
