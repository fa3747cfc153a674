/*
 * Counts how many times each of five known profile names has been seen, keeping one tally per
 * name. Set matches a name case-insensitively after trimming and increments its counter. Reset
 * zeroes all counters, and CopyFrom overwrites every tally with another instance's values.
 */
using System;

namespace FormConversion.Shared.Profiler
{
    [Serializable]
    public class FormProfileClasses
    {
        public FormProfileClasses()
        {
            this.Reset();
        }

        public int EntityProfileClass { get; set; }
        public int IndividualProfileClass { get; set; }
        public int FiduciaryProfileClass { get; set; }
        public int PreparerProfileClass { get; set; }
        public int FccProfileClass { get; set; }

        public void Reset()
        {
            // Chained assignment: zero flows right to left into all five counters in one
            // statement.
            this.EntityProfileClass = this.FccProfileClass
                                    = this.FiduciaryProfileClass
                                    = this.IndividualProfileClass
                                    = this.PreparerProfileClass
                                    = 0;
        }

        /// <summary>
        /// Example: " Entity " trims and lowercases to "entity" and raises EntityProfileClass by
        /// one; any other name leaves every counter unchanged. A null profileName throws on Trim.
        /// </summary>
        public void Set(string profileName)
        {
            switch (profileName.Trim().ToLower())
            {
                case "entity":
                    this.EntityProfileClass++;
                    break;

                case "individual":
                    this.IndividualProfileClass++;
                    break;

                case "fiduciary":
                    this.FiduciaryProfileClass++;
                    break;

                case "preparer":
                    this.PreparerProfileClass++;
                    break;

                case "fcc":
                    this.FccProfileClass++;
                    break;

                default:
                    // Unknown so we ignore.
                    break;
            }
        }

        public void CopyFrom(FormProfileClasses source)
        {
            this.EntityProfileClass = source.EntityProfileClass;
            this.FccProfileClass = source.FccProfileClass;
            this.FiduciaryProfileClass = source.FiduciaryProfileClass;
            this.IndividualProfileClass = source.IndividualProfileClass;
            this.PreparerProfileClass = source.PreparerProfileClass;
        }
    }
}
