using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace FormConversion.Shared.Random
{
    /// <summary>
    /// Random sample values for the profile classes, drawn afresh on each call from small built-in
    /// lists or from digits, in the shape the named field takes. The profiles paste the values into
    /// single-quoted JavaScript and Ruby literals, so no value holds a quote, a backslash or a line
    /// break. Dates are MM/dd/yyyy.
    /// </summary>
    public class RandomizerUtilities : IDisposable
    {
        private static readonly string[] FirstNames =
            { "James", "Mary", "John", "Linda", "Robert", "Susan", "Michael", "Karen", "David", "Nancy", "Carlos", "Mei" };

        private static readonly string[] LastNames =
            { "Smith", "Johnson", "Williams", "Brown", "Jones", "Garcia", "Miller", "Davis", "Lopez", "Wilson", "Nguyen", "Clark" };

        private static readonly string[] Suffixes = { "Jr", "Sr", "II", "III", string.Empty };

        private static readonly string[] StreetNames =
            { "Main", "Oak", "Maple", "Cedar", "Elm", "Washington", "Lake", "Hill", "Park", "Church", "Mill", "River" };

        private static readonly string[] StreetTypes = { "St", "Ave", "Rd", "Blvd", "Ln", "Dr", "Ct", "Way" };

        private static readonly string[] CityNames =
            { "Springfield", "Riverside", "Franklin", "Greenville", "Bristol", "Clinton", "Fairview", "Salem", "Madison", "Georgetown" };

        private static readonly string[] StateAbbreviations =
            { "AL", "AZ", "CA", "CO", "FL", "GA", "IL", "MA", "NJ", "NY", "OH", "PA", "TX", "VA", "WA" };

        private static readonly string[] StateNames =
            { "Alabama", "Arizona", "California", "Colorado", "Florida", "Georgia", "Illinois", "Massachusetts", "New Jersey", "New York", "Ohio", "Pennsylvania", "Texas", "Virginia", "Washington" };

        private static readonly string[] Counties =
            { "Albany", "Kings", "Orange", "Suffolk", "Monroe", "Erie", "Jefferson", "Franklin", "Washington", "Madison" };

        private static readonly string[] Occupations =
            { "Teacher", "Engineer", "Nurse", "Accountant", "Electrician", "Sales Manager", "Carpenter", "Physician", "Retired", "Student" };

        private static readonly string[] Relationships =
            { "Son", "Daughter", "Stepson", "Stepdaughter", "Foster Child", "Grandchild", "Niece", "Nephew", "Parent", "Brother", "Sister" };

        private static readonly string[] BusinessWords =
            { "Acme", "Summit", "Pioneer", "Blue Ridge", "Evergreen", "Liberty", "Harbor", "Keystone", "Granite", "Northstar" };

        private static readonly string[] BusinessKinds =
            { "Supply", "Industries", "Consulting", "Services", "Foods", "Logistics", "Builders", "Marketing" };

        private static readonly string[] EntityForms = { "LLC", "Inc", "Corp", "LP", "LLP", "Trust", "Co" };

        private static readonly string[] FirmKinds = { "CPAs", "Tax Services", "Accounting", "and Associates" };

        private static readonly string[] PersonalTitles =
            { "President", "Vice President", "Secretary", "Treasurer", "Manager", "Partner", "Trustee", "Executor", "Director" };

        private static readonly string[] EmailDomains = { "example.com", "example.net", "example.org" };

        /// <summary>
        /// A small list of real six-digit NAICS codes.
        /// </summary>
        private static readonly string[] NaicsCodes =
            { "111110", "236115", "238220", "311811", "423430", "445110", "484110", "522110", "531210", "541211", "541511", "621111", "722511", "811111" };

        private const string Letters = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";

        private RandomNumberGenerator _generator;

        public RandomizerUtilities(DistributionType distributionType)
        {
            // Normal, the only distribution, draws every value with equal chance (see Next).
            _generator = RandomNumberGenerator.Create();
        }

        /// <summary>
        /// Called from the profiles' finalizers: safe to call more than once, and never throws.
        /// </summary>
        public void Dispose()
        {
            _generator?.Dispose();
            _generator = null;
        }

        public string GetFirstName()
        {
            return Pick(FirstNames);
        }

        public string GetLastName()
        {
            return Pick(LastNames);
        }

        /// <summary>
        /// One upper-case letter.
        /// </summary>
        public string GetInitial()
        {
            return Letters[Next(0, 26)].ToString();
        }

        /// <summary>
        /// "Jr", "Sr", "II", "III" or empty.
        /// </summary>
        public string GetSuffix()
        {
            return Pick(Suffixes);
        }

        /// <summary>
        /// Number and street, for example "482 Maple Ave".
        /// </summary>
        public string GetStreetAddress()
        {
            return GetStreetNumber() + " " + GetStreetName();
        }

        public string GetStreetNumber()
        {
            return Next(1, 10000).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Street name and type, for example "Maple Ave".
        /// </summary>
        public string GetStreetName()
        {
            return Pick(StreetNames) + " " + Pick(StreetTypes);
        }

        /// <summary>
        /// For example "Apt 12".
        /// </summary>
        public string GetApartmentNumber()
        {
            return "Apt " + Next(1, 500).ToString(CultureInfo.InvariantCulture);
        }

        public string GetCityName()
        {
            return Pick(CityNames);
        }

        /// <summary>
        /// Two-letter postal abbreviation, for example "NY".
        /// </summary>
        public string GetState2LetterAbreviation()
        {
            return Pick(StateAbbreviations);
        }

        /// <summary>
        /// Full state name, for example "New York".
        /// </summary>
        public string GetStateName()
        {
            return Pick(StateNames);
        }

        /// <summary>
        /// Five digits.
        /// </summary>
        public string GetZipCode()
        {
            return GetDigits(0, 9, 5);
        }

        public string GetCounty()
        {
            return Pick(Counties);
        }

        /// <summary>
        /// A three-digit school district code.
        /// </summary>
        public string GetSchoolCode()
        {
            return Next(1, 1000).ToString("000", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// For example "516-555-0147"; the area code and exchange do not start with 0 or 1.
        /// </summary>
        public string GetPhoneNumber()
        {
            return GetDigits(2, 9, 1) + GetDigits(0, 9, 2) + "-" + GetDigits(2, 9, 1) + GetDigits(0, 9, 2) + "-" + GetDigits(0, 9, 4);
        }

        /// <summary>
        /// For example "mary.lopez12@example.org", on the domains reserved for examples.
        /// </summary>
        public string GetEmail()
        {
            return (GetFirstName() + "." + GetLastName()).ToLowerInvariant() + Next(1, 100).ToString(CultureInfo.InvariantCulture)
                   + "@" + Pick(EmailDomains);
        }

        /// <summary>
        /// "123-45-6789": the area is 001-899 but never 666, the group and serial never all zeros.
        /// </summary>
        public string GetSsn()
        {
            int area = Next(1, 899);
            if (area >= 666)
            {
                area++;
            }
            return area.ToString("000", CultureInfo.InvariantCulture) + "-"
                   + Next(1, 100).ToString("00", CultureInfo.InvariantCulture) + "-"
                   + Next(1, 10000).ToString("0000", CultureInfo.InvariantCulture);
        }

        public string GetOccupation()
        {
            return Pick(Occupations);
        }

        /// <summary>
        /// Employer identification number, "12-3456789".
        /// </summary>
        public string GetFein()
        {
            return Next(10, 100).ToString(CultureInfo.InvariantCulture) + "-" + GetDigits(0, 9, 7);
        }

        /// <summary>
        /// Same shape as GetFein.
        /// </summary>
        public string GetEin()
        {
            return GetFein();
        }

        /// <summary>
        /// Preparer tax identification number, "P" and eight digits.
        /// </summary>
        public string GetPTin()
        {
            return "P" + GetDigits(0, 9, 8);
        }

        /// <summary>
        /// A check-box value: "X" or empty.
        /// </summary>
        public string GetBooleanX()
        {
            return Next(0, 2) == 0 ? "X" : string.Empty;
        }

        /// <summary>
        /// Nine-digit ABA routing number: the first two digits 01-12, the last a valid check digit
        /// (3, 7, 1 weights summing to a multiple of ten).
        /// </summary>
        public string GetRoutingNumber()
        {
            string digits = Next(1, 13).ToString("00", CultureInfo.InvariantCulture) + GetDigits(0, 9, 6);
            int[] weights = { 3, 7, 1, 3, 7, 1, 3, 7 };
            int sum = 0;
            for (int i = 0; i < weights.Length; i++)
            {
                sum += (digits[i] - '0') * weights[i];
            }
            return digits + ((10 - sum % 10) % 10).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Eight to twelve digits.
        /// </summary>
        public string GetAccountNumber()
        {
            return GetDigits(1, 9, 1) + GetDigits(0, 9, Next(7, 12));
        }

        public string GetDependentRelationship()
        {
            return Pick(Relationships);
        }

        /// <summary>
        /// Between three and ninety years ago, so it precedes GetDateOfDeath and GetRecentDate.
        /// </summary>
        public string GetDateOfBirth()
        {
            return DaysAgo(Next(3 * 366, 90 * 365));
        }

        /// <summary>
        /// Within the last two years.
        /// </summary>
        public string GetDateOfDeath()
        {
            return DaysAgo(Next(1, 2 * 365));
        }

        /// <summary>
        /// Within the last year.
        /// </summary>
        public string GetRecentDate()
        {
            return DaysAgo(Next(0, 365));
        }

        /// <summary>
        /// For example "Summit Foods".
        /// </summary>
        public string GetBusinessName()
        {
            return Pick(BusinessWords) + " " + Pick(BusinessKinds);
        }

        /// <summary>
        /// A business name with its legal form, for example "Summit Foods LLC".
        /// </summary>
        public string GetEntityName()
        {
            return GetBusinessName() + " " + Pick(EntityForms);
        }

        /// <summary>
        /// For example "Clark and Davis CPAs".
        /// </summary>
        public string GetFirmName()
        {
            return GetLastName() + " and " + GetLastName() + " " + Pick(FirmKinds);
        }

        /// <summary>
        /// For example "Estate of Mary Lopez".
        /// </summary>
        public string GetEstateName()
        {
            return "Estate of " + GetFirstName() + " " + GetLastName();
        }

        public string GetPersonalTitle()
        {
            return Pick(PersonalTitles);
        }

        /// <summary>
        /// For example "PO Box 1234".
        /// </summary>
        public string GetPoBox()
        {
            return "PO Box " + Next(1, 10000).ToString(CultureInfo.InvariantCulture);
        }

        public string GetNaics()
        {
            return Pick(NaicsCodes);
        }

        /// <summary>
        /// count letters from A-Z and a-z.
        /// </summary>
        public string GetLettersUpperAndLowerCase(int count)
        {
            var builder = new StringBuilder(count);
            for (int i = 0; i < count; i++)
            {
                builder.Append(Letters[Next(0, Letters.Length)]);
            }
            return builder.ToString();
        }

        /// <summary>
        /// count digits, each from min to max inclusive (0-9).
        /// </summary>
        public string GetDigits(int min, int max, int count)
        {
            var builder = new StringBuilder(count);
            for (int i = 0; i < count; i++)
            {
                builder.Append((char)('0' + Next(min, max + 1)));
            }
            return builder.ToString();
        }

        /// <summary>
        /// "01" to "12".
        /// </summary>
        public string GetTwoDigitMonth()
        {
            return Next(1, 13).ToString("00", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A two-digit day that exists in the given month (1-12) of any year: the month lengths of
        /// 2001, a common year, so February stops at 28, since the year is drawn separately.
        /// </summary>
        public string GetTwoDigitDay(int month)
        {
            return Next(1, DateTime.DaysInMonth(2001, month) + 1).ToString("00", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A year from fifty years ago up to this year.
        /// </summary>
        public string GetFourDigitYear()
        {
            int year = DateTime.Today.Year;
            return Next(year - 50, year + 1).ToString(CultureInfo.InvariantCulture);
        }

        private string DaysAgo(int days)
        {
            return DateTime.Today.AddDays(-days).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
        }

        private string Pick(string[] values)
        {
            return values[Next(0, values.Length)];
        }

        /// <summary>
        /// A number from minValue up to but not including maxValue, every one equally likely
        /// (the modulo bias over 2^32 is negligible for these small ranges).
        /// </summary>
        private int Next(int minValue, int maxValue)
        {
            var bytes = new byte[4];
            _generator.GetBytes(bytes);
            return minValue + (int)(BitConverter.ToUInt32(bytes, 0) % (uint)(maxValue - minValue));
        }
    }
}
