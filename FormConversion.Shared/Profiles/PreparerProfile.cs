/*
 * Holds one preparer's name, firm, address, phone, identifier and self-employment values as
 * strings. It writes them out as a TypeScript class, a JavaScript constructor registered as
 * Profiles.Preparer, or a Ruby class. Values arrive through the properties, through SetValues with
 * a dictionary keyed by snake_case names, or through GenerateRandomData, which draws them from a
 * RandomizerUtilities built for the DistributionType given to the constructor. The constructor
 * calls ReSet, so every value starts as an empty string rather than null. All three generators
 * read the public properties and emit the 17 values in the same order.
 */
using System.Collections.Generic;
using System.Text;
using FormConversion.Shared.Random;

namespace FormConversion.Shared.Profiles
{
    public class PreparerProfile
    {
        /// <summary>
        /// Created by the constructor, read only by GenerateRandomValues, and disposed by the
        /// finalizer.
        /// </summary>
        private RandomizerUtilities _randomizerUtils;

        /// <summary>
        /// Backing fields for the properties below; ReSet and SetValues each assign every one of
        /// them.
        /// </summary>
        private string _firstName;
        private string _middleInitial;
        private string _lastName;
        private string _firmName;
        private string _address;
        private string _city;
        private string _state;
        private string _zip;
        private string _phone;
        private string _fein;
        private string _ptin;
        private string _ssn;
        private string _selfEmployed;
        private string _workPhone;
        private string _mobilePhone;
        private string _fax;
        private string _email;

        /// <summary>
        /// The randomizer is built here before ReSet clears the values, and only the finalizer
        /// assigns it afterwards.
        /// </summary>
        public PreparerProfile(DistributionType distributionType)
        {
            this._randomizerUtils = new RandomizerUtilities(distributionType);
            this.ReSet();
        }

        /// <summary>
        /// Disposes the randomizer when the object is collected; the null-conditional call skips a
        /// randomizer that is already null.
        /// </summary>
        ~PreparerProfile()
        {
            _randomizerUtils?.Dispose();
            _randomizerUtils = null;
        }

        /// <summary>
        /// Plain pass-through properties with no checks, so a null or multi-line value assigned
        /// here reaches the generators unchanged.
        /// </summary>
        public string FirstName { get { return _firstName; } set { _firstName = value; } }
        public string MiddleInitial { get { return _middleInitial; } set { _middleInitial = value; } }
        public string LastName { get { return _lastName; } set { _lastName = value; } }
        public string FirmName { get { return _firmName; } set { _firmName = value; } }
        public string Address { get { return _address; } set { _address = value; } }
        public string City { get { return _city; } set { _city = value; } }
        public string State { get { return _state; } set { _state = value; } }
        public string Zip { get { return _zip; } set { _zip = value; } }
        public string Phone { get { return _phone; } set { _phone = value; } }
        public string Fein { get { return _fein; } set { _fein = value; } }
        public string Ptin { get { return _ptin; } set { _ptin = value; } }
        public string Ssn { get { return _ssn; } set { _ssn = value; } }
        public string SelfEmployed { get { return _selfEmployed; } set { _selfEmployed = value; } }

        /// <summary>
        /// These four are declared last but are emitted right after phone in every generator, and
        /// SetValues fills them in that same order.
        /// </summary>
        public string WorkPhone { get { return _workPhone; } set { _workPhone = value; } }
        public string MobilePhone { get { return _mobilePhone; } set { _mobilePhone = value; } }
        public string Fax { get { return _fax; } set { _fax = value; } }
        public string Email { get { return _email; } set { _email = value; } }

        /// <summary>
        /// Sets all 17 values to empty strings and leaves the randomizer as it is.
        /// </summary>
        public void ReSet()
        {
            this._firstName = string.Empty;
            this._middleInitial = string.Empty;
            this._lastName = string.Empty;
            this._firmName = string.Empty;
            this._address = string.Empty;
            this._city = string.Empty;
            this._state = string.Empty;
            this._zip = string.Empty;
            this._phone = string.Empty;
            this._workPhone = string.Empty;
            this._mobilePhone = string.Empty;
            this._fax = string.Empty;
            this._email = string.Empty;
            this._fein = string.Empty;
            this._ptin = string.Empty;
            this._ssn = string.Empty;
            this._selfEmployed = string.Empty;
        }

        /// <summary>
        /// Each value is placed between single quotes, with apostrophes, backslashes and newlines
        /// escaped.
        /// </summary>
        public string GenerateTypescript()
        {

            // The false flag matches GenerateJavascript; only GenerateRuby passes true.
            LiteralBuilder profileBuilder = new LiteralBuilder(false);

            profileBuilder.AppendLine("//---------------------------");
            profileBuilder.AppendLine("class Preparer {");

            // Each field line carries its own \n in the format string, so a FirstName of abc
            // yields the class property initializer first_name: string = 'abc';.
            profileBuilder.AppendFormat("    first_name: string = '{0}';\n", FirstName);
            profileBuilder.AppendFormat("    middle_initial: string = '{0}';\n", MiddleInitial);
            profileBuilder.AppendFormat("    last_name: string = '{0}';\n", LastName);
            profileBuilder.AppendFormat("    firm_name: string = '{0}';\n", FirmName);
            profileBuilder.AppendFormat("    address: string = '{0}';\n", Address);
            profileBuilder.AppendFormat("    city: string = '{0}';\n", City);
            profileBuilder.AppendFormat("    state: string = '{0}';\n", State);
            profileBuilder.AppendFormat("    zip: string = '{0}';\n", Zip);
            profileBuilder.AppendFormat("    phone: string = '{0}';\n", Phone);
            profileBuilder.AppendFormat("    work_phone: string = '{0}';\n", WorkPhone);
            profileBuilder.AppendFormat("    mobile_phone: string = '{0}';\n", MobilePhone);
            profileBuilder.AppendFormat("    fax: string = '{0}';\n", Fax);
            profileBuilder.AppendFormat("    email: string = '{0}';\n", Email);
            profileBuilder.AppendFormat("    fein: string = '{0}';\n", Fein);
            profileBuilder.AppendFormat("    ptin: string = '{0}';\n", Ptin);
            profileBuilder.AppendFormat("    ssn: string = '{0}';\n", Ssn);
            profileBuilder.AppendFormat("    self_employed: string = '{0}';\n", SelfEmployed);

            // The closing brace is followed by an empty line, as in the other two generators.
            profileBuilder.AppendLine("}");
            profileBuilder.AppendLine(string.Empty);

            // The text starts with a comment separator line and ends with the empty line.
            return profileBuilder.ToString();
        }

        public string GenerateJavascript()
        {
            LiteralBuilder profileBuilder = new LiteralBuilder(false);

            profileBuilder.AppendLine("//---------------------------");
            // The class is written as an immediately invoked function that returns the Preparer
            // constructor, which sets all 17 values on each new instance.
            profileBuilder.AppendLine("var Preparer = (function () {");
            profileBuilder.AppendLine("function Preparer() {");

            profileBuilder.AppendFormat("    this.first_name = '{0}';\n", FirstName);
            profileBuilder.AppendFormat("    this.middle_initial = '{0}';\n", MiddleInitial);
            profileBuilder.AppendFormat("    this.last_name = '{0}';\n", LastName);
            profileBuilder.AppendFormat("    this.firm_name = '{0}';\n", FirmName);
            profileBuilder.AppendFormat("    this.address = '{0}';\n", Address);
            profileBuilder.AppendFormat("    this.city = '{0}';\n", City);
            profileBuilder.AppendFormat("    this.state = '{0}';\n", State);
            profileBuilder.AppendFormat("    this.zip = '{0}';\n", Zip);
            profileBuilder.AppendFormat("    this.phone = '{0}';\n", Phone);
            profileBuilder.AppendFormat("    this.work_phone = '{0}';\n", WorkPhone);
            profileBuilder.AppendFormat("    this.mobile_phone = '{0}';\n", MobilePhone);
            profileBuilder.AppendFormat("    this.fax = '{0}';\n", Fax);
            profileBuilder.AppendFormat("    this.email = '{0}';\n", Email);
            profileBuilder.AppendFormat("    this.fein = '{0}';\n", Fein);
            profileBuilder.AppendFormat("    this.ptin = '{0}';\n", Ptin);
            profileBuilder.AppendFormat("    this.ssn = '{0}';\n", Ssn);
            profileBuilder.AppendFormat("    this.self_employed = '{0}';\n", SelfEmployed);

            profileBuilder.AppendLine("}");
            // Returning the inner function makes it the value assigned to the outer var Preparer.
            profileBuilder.AppendLine("return Preparer;");
            profileBuilder.AppendLine("})();");

            // The script needs a Profiles object already defined where it runs, or this assignment
            // fails.
            profileBuilder.AppendLine("Profiles.Preparer = Preparer;");
            profileBuilder.AppendLine(string.Empty);

            return profileBuilder.ToString();
        }

        public string GenerateRuby()
        {
            // Passes true, unlike the TypeScript and JavaScript generators.
            LiteralBuilder profileBuilder = new LiteralBuilder(true);

            profileBuilder.AppendLine("#---------------------------");
            profileBuilder.AppendLine("class Preparer");

            // Each value becomes a one-line method returning a single-quoted literal, so a City of
            // abc gives def city; 'abc'; end.
            profileBuilder.AppendFormat("    def first_name; '{0}'; end\n", FirstName);
            profileBuilder.AppendFormat("    def middle_initial; '{0}'; end\n", MiddleInitial);
            profileBuilder.AppendFormat("    def last_name; '{0}'; end\n", LastName);
            profileBuilder.AppendFormat("    def firm_name; '{0}'; end\n", FirmName);
            profileBuilder.AppendFormat("    def address; '{0}'; end\n", Address);
            profileBuilder.AppendFormat("    def city; '{0}'; end\n", City);
            profileBuilder.AppendFormat("    def state; '{0}'; end\n", State);
            profileBuilder.AppendFormat("    def zip; '{0}'; end\n", Zip);
            profileBuilder.AppendFormat("    def phone; '{0}'; end\n", Phone);
            profileBuilder.AppendFormat("    def work_phone; '{0}'; end\n", WorkPhone);
            profileBuilder.AppendFormat("    def mobile_phone; '{0}'; end\n", MobilePhone);
            profileBuilder.AppendFormat("    def fax; '{0}'; end\n", Fax);
            profileBuilder.AppendFormat("    def email; '{0}'; end\n", Email);
            profileBuilder.AppendFormat("    def fein; '{0}'; end\n", Fein);
            profileBuilder.AppendFormat("    def ptin; '{0}'; end\n", Ptin);
            profileBuilder.AppendFormat("    def ssn; '{0}'; end\n", Ssn);
            profileBuilder.AppendFormat("    def self_employed; '{0}'; end\n", SelfEmployed);

            // end closes the Ruby class, and an empty line follows it.
            profileBuilder.AppendLine("end");
            profileBuilder.AppendLine(string.Empty);

            return profileBuilder.ToString();
        }

        /// <summary>
        /// Overwrites all 17 values: a present key supplies the value, a missing key gives an empty
        /// string, and unknown keys are ignored. Lookups use the dictionary's own comparer, so with
        /// the default comparer City is set from the key city but not from the key City. For
        /// example, a dictionary holding only zip set to 12345 leaves every value empty except Zip.
        /// A null dictionary throws on the first ContainsKey call.
        /// </summary>
        public void SetValues(Dictionary<string, string> fieldEntries)
        {
            // ContainsKey and the indexer look the key up twice, and a null stored under a present
            // key is kept as null.
            this._firstName = fieldEntries.ContainsKey("first_name") ? fieldEntries["first_name"] : string.Empty;
            this._middleInitial = fieldEntries.ContainsKey("middle_initial") ? fieldEntries["middle_initial"] : string.Empty;
            this._lastName = fieldEntries.ContainsKey("last_name") ? fieldEntries["last_name"] : string.Empty;
            this._firmName = fieldEntries.ContainsKey("firm_name") ? fieldEntries["firm_name"] : string.Empty;
            this._address = fieldEntries.ContainsKey("address") ? fieldEntries["address"] : string.Empty;
            this._city = fieldEntries.ContainsKey("city") ? fieldEntries["city"] : string.Empty;
            this._state = fieldEntries.ContainsKey("state") ? fieldEntries["state"] : string.Empty;
            this._zip = fieldEntries.ContainsKey("zip") ? fieldEntries["zip"] : string.Empty;
            this._phone = fieldEntries.ContainsKey("phone") ? fieldEntries["phone"] : string.Empty;
            this._workPhone = fieldEntries.ContainsKey("work_phone") ? fieldEntries["work_phone"] : string.Empty;
            this._mobilePhone = fieldEntries.ContainsKey("mobile_phone") ? fieldEntries["mobile_phone"] : string.Empty;
            this._fax = fieldEntries.ContainsKey("fax") ? fieldEntries["fax"] : string.Empty;
            this._email = fieldEntries.ContainsKey("email") ? fieldEntries["email"] : string.Empty;
            this._fein = fieldEntries.ContainsKey("fein") ? fieldEntries["fein"] : string.Empty;
            this._ptin = fieldEntries.ContainsKey("ptin") ? fieldEntries["ptin"] : string.Empty;
            this._ssn = fieldEntries.ContainsKey("ssn") ? fieldEntries["ssn"] : string.Empty;
            this._selfEmployed = fieldEntries.ContainsKey("self_employed") ? fieldEntries["self_employed"] : string.Empty;
        }

        /// <summary>
        /// Clears the values, draws a fresh set from the randomizer and stores it, so each call
        /// replaces all 17 values with new ones.
        /// </summary>
        public void GenerateRandomData()
        {
            this.ReSet();
            // Each call builds a new dictionary, so two calls in a row give independent sets.
            Dictionary<string, string> fieldEntries = GenerateRandomValues();
            this.SetValues(fieldEntries);
        }

        private Dictionary<string, string> GenerateRandomValues()
        {
            // The keys here must match the ones SetValues reads, or that value stays empty. The
            // four phone entries call GetPhoneNumber separately, so each is its own draw. Entries
            // are evaluated in the order listed, which fixes the order of draws from the
            // randomizer.
            return new Dictionary<string, string>
            {
                {"first_name", _randomizerUtils.GetFirstName()},
                {"middle_initial", _randomizerUtils.GetInitial()},
                {"last_name", _randomizerUtils.GetLastName()},
                {"firm_name", _randomizerUtils.GetFirmName()},
                {"address", _randomizerUtils.GetStreetAddress()},
                {"city", _randomizerUtils.GetCityName()},
                {"state", _randomizerUtils.GetState2LetterAbreviation()},
                {"zip", _randomizerUtils.GetZipCode()},
                {"phone", _randomizerUtils.GetPhoneNumber()},
                {"work_phone", _randomizerUtils.GetPhoneNumber()},
                {"mobile_phone", _randomizerUtils.GetPhoneNumber()},
                {"fax", _randomizerUtils.GetPhoneNumber()},
                {"email", _randomizerUtils.GetEmail()},
                {"fein", _randomizerUtils.GetFein()},
                {"ptin", _randomizerUtils.GetPTin()},
                {"ssn", _randomizerUtils.GetSsn()},
                {"self_employed", _randomizerUtils.GetBooleanX()},
            };
        }
    }
}
