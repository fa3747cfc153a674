/*
 * Resets the profile, then passes the string-keyed dictionary from GenerateRandomValues to
 * SetValues, in that order.
 */
using System.Collections.Generic;

namespace FormConversion.Shared.Profiles
{
    public partial class IxvenorProfile
    {
        public void GenerateRandomData()
        {
            Reset();

            Dictionary<string, string> values = GenerateRandomValues();

            SetValues(values);
        }
    }
}
