/*
 * Holds one fictitious business-entity record as thirty string fields and renders it as source
 * text in three languages. A randomizer built from the distribution type given to the constructor
 * feeds GenerateRandomData. That method clears the record, fills a key-to-value dictionary with
 * generated values and copies it into the fields by key. Callers can also set any field directly
 * through its property. GenerateTypeScript, GenerateJavascript and GenerateRuby read the same
 * properties in the same order and each emit a class whose members hold the current values.
 */
using FormConversion.Shared.Random;
using System;
using System.Collections.Generic;
using System.Text;

namespace FormConversion.Shared.Profiles
{
    /// <summary>
    /// After construction every field holds an empty string rather than null, and Reset restores
    /// that state. So the generators and callers see empty text for an unset field, unless a
    /// property setter has stored null.
    /// </summary>
    public class EntityProfile
    {        
        /// <summary>
        /// Constructor
        /// </summary>
        public EntityProfile(DistributionType distributionType)
        {
            // The distribution type is taken only here, so every value this instance later
            // generates comes from this one randomizer. To get data from a different distribution,
            // create a new profile.
            _randomizerUtils = new RandomizerUtilities(distributionType);
            // Without this call the thirty string fields would keep their default of null until
            // the first GenerateRandomData or property assignment. Reset leaves the randomizer
            // created on the line above in place.
            this.Reset();
        }
        /// <summary>
        /// If the RandomizerUtilities constructor throws, the object is still finalized with
        /// _randomizerUtils never assigned. The null-conditional call below tolerates that. Because
        /// this runs when the garbage collector finalizes the object, the randomizer is released at
        /// that point and not when the caller stops using the profile.
        /// </summary>
        ~EntityProfile()
        {
            _randomizerUtils?.Dispose();
            _randomizerUtils = null;
        }

        /// <summary>
        /// Each property is a plain pass-through to its backing field with no checks or trimming.
        /// Whatever string is assigned, including null or text with quotes, reaches the generators
        /// unchanged.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string Address
        {
            get { return _address; }
            set { _address = value; }
        }

        public string Address2
        {
            get { return _address2; }
            set { _address2 = value; }
        }

        public string City
        {
            get { return _city; }
            set { _city = value; }
        }

        public string State
        {
            get { return _state; }
            set { _state = value; }
        }

        public string Zip
        {
            get { return _zip; }
            set { _zip = value; }
        }

        public string Phone
        {
            get { return _phone; }
            set { _phone = value; }
        }

        public string Fax
        {
            get { return _fax; }
            set { _fax = value; }
        }

        public string Email
        {
            get { return _email; }
            set { _email = value; }
        }

        public string Fein
        {
            get { return _fein; }
            set { _fein = value; }
        }

        public string StateId
        {
            get { return _stateId; }
            set { _stateId = value; }
        }

        /// <summary>
        /// DateStarted is text, not a date. GenerateRandomValues builds it as month, slash, day,
        /// slash, year, and nothing in this class parses it back.
        /// </summary>
        public string DateStarted
        {
            get { return _dateStarted; }
            set { _dateStarted = value; }
        }

        public string StateOfIncorporation
        {
            get { return _stateOfIncorporation; }
            set { _stateOfIncorporation = value; }
        }

        public string NaicsCode
        {
            get { return _naicsCode; }
            set { _naicsCode = value; }
        }

        public string PrincipalActivity
        {
            get { return _principalActivity; }
            set { _principalActivity = value; }
        }

        public string ContactName
        {
            get { return _contactName; }
            set { _contactName = value; }
        }

        public string ContactTitle
        {
            get { return _contactTitle; }
            set { _contactTitle = value; }
        }

        public string ContactPhone
        {
            get { return _contactPhone; }
            set { _contactPhone = value; }
        }

        public string EstateName
        {
            get { return _estateName; }
            set { _estateName = value; }
        }

        public string EstateSsn
        {
            get { return _estateSsn; }
            set { _estateSsn = value; }
        }

        /// <summary>
        /// EstateDod is stored as text in the same month/day/year shape as DateStarted, but from
        /// its own separate draws.
        /// </summary>
        public string EstateDod
        {
            get { return _estateDod; }
            set { _estateDod = value; }
        }

        public string AgentFirstName
        {
            get { return _agentFirstName; }
            set { _agentFirstName = value; }
        }

        public string AgentMiddleInitial
        {
            get { return _agentMiddleInitial; }
            set { _agentMiddleInitial = value; }
        }

        public string AgentLastName
        {
            get { return _agentLastName; }
            set { _agentLastName = value; }
        }

        public string AgentBusinessName
        {
            get { return _agentBusinessName; }
            set { _agentBusinessName = value; }
        }

        public string AgentAddress
        {
            get { return _agentAddress; }
            set { _agentAddress = value; }
        }

        public string AgentCity
        {
            get { return _agentCity; }
            set { _agentCity = value; }
        }

        public string AgentState
        {
            get { return _agentState; }
            set { _agentState = value; }
        }

        public string AgentZip
        {
            get { return _agentZip; }
            set { _agentZip = value; }
        }

        public string AgentPhone
        {
            get { return _agentPhone; }
            set { _agentPhone = value; }
        }

        /// <summary>
        /// Reset clears every data field but leaves the randomizer alone. A profile can therefore
        /// be cleared and regenerated any number of times and keep its distribution setting.
        /// </summary>
        public void Reset()
        {
            _name = String.Empty;
            _address = String.Empty;
            _address2 = String.Empty;
            _city = String.Empty;
            _state = String.Empty;
            _zip = String.Empty;
            _phone = String.Empty;
            _fax = String.Empty;
            _email = String.Empty;
            _fein = String.Empty;
            _stateId = String.Empty;
            _dateStarted = String.Empty;
            _stateOfIncorporation = String.Empty;
            _naicsCode = String.Empty;
            _principalActivity = String.Empty;
            _contactName = String.Empty;
            _contactTitle = String.Empty;
            _contactPhone = String.Empty;
            //==================================
            _estateName = String.Empty;
            // The fields below the divider are cleared exactly like those above it; the divider
            // only groups them.
            _estateSsn = String.Empty;
            _estateDod = String.Empty;
            _agentFirstName = String.Empty;
            _agentMiddleInitial = String.Empty;
            _agentLastName = String.Empty;
            _agentBusinessName = String.Empty;
            _agentAddress = String.Empty;
            _agentCity = String.Empty;
            _agentState = String.Empty;
            _agentZip = String.Empty;
            _agentPhone = String.Empty;
        }

        /// <summary>
        /// Produces a fresh random record in place. Any values set earlier through the properties
        /// are discarded.
        /// </summary>
        public void GenerateRandomData()
        {
            // Clearing first means that if GenerateRandomValues throws, for example when a month
            // string fails Int32.Parse, the profile is left empty. It does not keep a mix of old
            // values.
            this.Reset();

            Dictionary<string, string> fieldEntries = GenerateRandomValues();
            // SetValues assigns every field, so a key missing from the dictionary leaves that
            // field as empty text rather than its old value.
            this.SetValues(fieldEntries);         
        }

        /// <summary>
        /// Each value is placed between single quotes, escaped. Field order and names
        /// match GenerateJavascript and GenerateRuby, so the three outputs describe the same
        /// record.
        /// </summary>
        public string GenerateTypeScript()
        {
            // The TypeScript and JavaScript generators both pass false here while GenerateRuby
            // passes true. The flag's effect lives in LiteralBuilder, so a new generator should
            // pass the value matching the language it emits.
            LiteralBuilder buffer = new LiteralBuilder(false);

            buffer.AppendLine("class Entity {");

            // Member names are snake_case and match the dictionary keys used by SetValues and
            // GenerateRandomValues; for example StateId is emitted as state_id. Each format string
            // ends with its own \n, so the member lines do not depend on how AppendLine ends a
            // line.
            buffer.AppendFormat("    name: string = '{0}';\n", this.Name);
            buffer.AppendFormat("    address: string = '{0}';\n", this.Address);
            buffer.AppendFormat("    address2: string = '{0}';\n", this.Address2);
            buffer.AppendFormat("    city: string = '{0}';\n", this.City);
            buffer.AppendFormat("    state: string = '{0}';\n", this.State);
            buffer.AppendFormat("    zip: string = '{0}';\n", this.Zip);
            buffer.AppendFormat("    phone: string = '{0}';\n", this.Phone);
            buffer.AppendFormat("    fax: string = '{0}';\n", this.Fax);
            buffer.AppendFormat("    email: string = '{0}';\n", this.Email);
            buffer.AppendFormat("    fein: string = '{0}';\n", this.Fein);
            buffer.AppendFormat("    state_id: string = '{0}';\n", this.StateId);
            buffer.AppendFormat("    date_started: string = '{0}';\n", this.DateStarted);
            buffer.AppendFormat("    state_of_incorporation: string = '{0}';\n", this.StateOfIncorporation);
            buffer.AppendFormat("    naics_code: string = '{0}';\n", this.NaicsCode);
            buffer.AppendFormat("    principal_activity: string = '{0}';\n", this.PrincipalActivity);
            buffer.AppendFormat("    contact_name: string = '{0}';\n", this.ContactName);
            buffer.AppendFormat("    contact_title: string = '{0}';\n", this.ContactTitle);
            buffer.AppendFormat("    contact_phone: string = '{0}';\n", this.ContactPhone);
            buffer.AppendFormat("    estate_name: string = '{0}';\n", this.EstateName);
            buffer.AppendFormat("    estate_ssn: string = '{0}';\n", this.EstateSsn);
            buffer.AppendFormat("    estate_dod: string = '{0}';\n", this.EstateDod);
            buffer.AppendFormat("    agent_first_name: string = '{0}';\n", this.AgentFirstName);
            buffer.AppendFormat("    agent_middle_initial: string = '{0}';\n", this.AgentMiddleInitial);
            buffer.AppendFormat("    agent_last_name: string = '{0}';\n", this.AgentLastName);
            buffer.AppendFormat("    agent_business_name: string = '{0}';\n", this.AgentBusinessName);
            buffer.AppendFormat("    agent_address: string = '{0}';\n", this.AgentAddress);
            buffer.AppendFormat("    agent_city: string = '{0}';\n", this.AgentCity);
            buffer.AppendFormat("    agent_state: string = '{0}';\n", this.AgentState);
            buffer.AppendFormat("    agent_zip: string = '{0}';\n", this.AgentZip);
            buffer.AppendFormat("    agent_phone: string = '{0}';\n", this.AgentPhone);

            // The class is emitted without an export or module wrapper, so the consuming code
            // decides how it is brought into scope.
            buffer.AppendLine("}");

            return buffer.ToString();
        }

        /// <summary>
        /// Emits a constructor inside an immediately invoked function. The outer function returns
        /// the inner constructor, so Entity names the constructor, and each new Entity() receives
        /// the thirty values as its own properties.
        /// </summary>
        public string GenerateJavascript()
        {
            LiteralBuilder buffer = new LiteralBuilder(false);

            // The dashed comment line opens the block, just as the Ruby output opens with a #
            // line.
            buffer.AppendLine("//-------------------------");
            buffer.AppendLine("var Entity = (function () {");
            buffer.AppendLine("function Entity() {");
            buffer.AppendFormat("    this.name = '{0}';\n", this.Name);
            buffer.AppendFormat("    this.address = '{0}';\n", this.Address);
            buffer.AppendFormat("    this.address2 = '{0}';\n", this.Address2);
            buffer.AppendFormat("    this.city = '{0}';\n", this.City);
            buffer.AppendFormat("    this.state = '{0}';\n", this.State);
            buffer.AppendFormat("    this.zip = '{0}';\n", this.Zip);
            buffer.AppendFormat("    this.phone = '{0}';\n", this.Phone);
            buffer.AppendFormat("    this.fax = '{0}';\n", this.Fax);
            buffer.AppendFormat("    this.email = '{0}';\n", this.Email);
            buffer.AppendFormat("    this.fein = '{0}';\n", this.Fein);
            buffer.AppendFormat("    this.state_id = '{0}';\n", this.StateId);
            buffer.AppendFormat("    this.date_started = '{0}';\n", this.DateStarted);
            buffer.AppendFormat("    this.state_of_incorporation = '{0}';\n", this.StateOfIncorporation);
            buffer.AppendFormat("    this.naics_code = '{0}';\n", this.NaicsCode);
            buffer.AppendFormat("    this.principal_activity = '{0}';\n", this.PrincipalActivity);
            buffer.AppendFormat("    this.contact_name = '{0}';\n", this.ContactName);
            buffer.AppendFormat("    this.contact_title = '{0}';\n", this.ContactTitle);
            buffer.AppendFormat("    this.contact_phone = '{0}';\n", this.ContactPhone);
            buffer.AppendFormat("    this.estate_name = '{0}';\n", this.EstateName);
            buffer.AppendFormat("    this.estate_ssn = '{0}';\n", this.EstateSsn);
            buffer.AppendFormat("    this.estate_dod = '{0}';\n", this.EstateDod);
            buffer.AppendFormat("    this.agent_first_name = '{0}';\n", this.AgentFirstName);
            buffer.AppendFormat("    this.agent_middle_initial = '{0}';\n", this.AgentMiddleInitial);
            buffer.AppendFormat("    this.agent_last_name = '{0}';\n", this.AgentLastName);
            buffer.AppendFormat("    this.agent_business_name = '{0}';\n", this.AgentBusinessName);
            buffer.AppendFormat("    this.agent_address = '{0}';\n", this.AgentAddress);
            buffer.AppendFormat("    this.agent_city = '{0}';\n", this.AgentCity);
            buffer.AppendFormat("    this.agent_state = '{0}';\n", this.AgentState);
            buffer.AppendFormat("    this.agent_zip = '{0}';\n", this.AgentZip);
            buffer.AppendFormat("    this.agent_phone = '{0}';\n", this.AgentPhone);

            buffer.AppendLine("}");
            buffer.AppendLine("return Entity;");
            buffer.AppendLine("})();");
            // The script ends by assigning to Profiles.Entity. A Profiles object must therefore
            // already exist where the script runs, or this line throws when it is evaluated.
            buffer.AppendLine("Profiles.Entity = Entity;");         

            return buffer.ToString();
        }

        /// <summary>
        /// Each field becomes a zero-argument method returning a fixed single-quoted string. Ruby
        /// does not interpolate single-quoted strings, so the emitted values are read back
        /// literally and cannot be reassigned on an instance.
        /// </summary>
        public string GenerateRuby()
        {
            // Unlike the TypeScript and JavaScript generators, this builder is constructed with
            // true.
            LiteralBuilder buffer = new LiteralBuilder(true);

            buffer.AppendLine("#-------------------------");
            buffer.AppendLine("class Entity");
            buffer.AppendFormat("    def name; '{0}'; end\n", this.Name);
            buffer.AppendFormat("    def address; '{0}'; end\n", this.Address);
            buffer.AppendFormat("    def address2; '{0}'; end\n", this.Address2);
            buffer.AppendFormat("    def city; '{0}'; end\n", this.City);
            buffer.AppendFormat("    def state; '{0}'; end\n", this.State);
            buffer.AppendFormat("    def zip; '{0}'; end\n", this.Zip);
            buffer.AppendFormat("    def phone; '{0}'; end\n", this.Phone);
            buffer.AppendFormat("    def fax; '{0}'; end\n", this.Fax);
            buffer.AppendFormat("    def email; '{0}'; end\n", this.Email);
            buffer.AppendFormat("    def fein; '{0}'; end\n", this.Fein);
            buffer.AppendFormat("    def state_id; '{0}'; end\n", this.StateId);
            buffer.AppendFormat("    def date_started; '{0}'; end\n", this.DateStarted);
            buffer.AppendFormat("    def state_of_incorporation; '{0}'; end\n", this.StateOfIncorporation);
            buffer.AppendFormat("    def naics_code; '{0}'; end\n", this.NaicsCode);
            buffer.AppendFormat("    def principal_activity; '{0}'; end\n", this.PrincipalActivity);
            buffer.AppendFormat("    def contact_name; '{0}'; end\n", this.ContactName);
            buffer.AppendFormat("    def contact_title; '{0}'; end\n", this.ContactTitle);
            buffer.AppendFormat("    def contact_phone; '{0}'; end\n", this.ContactPhone);
            buffer.AppendFormat("    def estate_name; '{0}'; end\n", this.EstateName);
            buffer.AppendFormat("    def estate_ssn; '{0}'; end\n", this.EstateSsn);
            buffer.AppendFormat("    def estate_dod; '{0}'; end\n", this.EstateDod);
            buffer.AppendFormat("    def agent_first_name; '{0}'; end\n", this.AgentFirstName);
            buffer.AppendFormat("    def agent_middle_initial; '{0}'; end\n", this.AgentMiddleInitial);
            buffer.AppendFormat("    def agent_last_name; '{0}'; end\n", this.AgentLastName);
            buffer.AppendFormat("    def agent_business_name; '{0}'; end\n", this.AgentBusinessName);
            buffer.AppendFormat("    def agent_address; '{0}'; end\n", this.AgentAddress);
            buffer.AppendFormat("    def agent_city; '{0}'; end\n", this.AgentCity);
            buffer.AppendFormat("    def agent_state; '{0}'; end\n", this.AgentState);
            buffer.AppendFormat("    def agent_zip; '{0}'; end\n", this.AgentZip);
            buffer.AppendFormat("    def agent_phone; '{0}'; end\n", this.AgentPhone);

            buffer.AppendLine("end");
            // Appending an empty line leaves a blank line after end, so the Ruby block closes with
            // a separating line.
            buffer.AppendLine(String.Empty);

            return buffer.ToString();
        }

        #region -- Implementation ---

        /// <summary>
        /// Copies values from a key-to-value map into the fields, one fixed key per field. The keys
        /// are the same snake_case names the generators emit, so GenerateRandomValues and this
        /// method must use identical spellings.
        /// </summary>
        private void SetValues(Dictionary<string, string> fieldEntries)
        {
            // For example, a dictionary holding only "name" sets Name and leaves the other
            // twenty-nine fields as empty text. Keys with another spelling such as "Name" are
            // ignored, because a Dictionary created without a comparer matches keys
            // case-sensitively. A null dictionary fails on the first ContainsKey, and a key mapped
            // to null stores null.
            _name = fieldEntries.ContainsKey("name") ? fieldEntries["name"] : String.Empty;
            _address = fieldEntries.ContainsKey("address") ? fieldEntries["address"] : String.Empty;
            _address2 = fieldEntries.ContainsKey("address2") ? fieldEntries["address2"] : String.Empty;
            _city = fieldEntries.ContainsKey("city") ? fieldEntries["city"] : String.Empty;
            _state = fieldEntries.ContainsKey("state") ? fieldEntries["state"] : String.Empty;
            _zip = fieldEntries.ContainsKey("zip") ? fieldEntries["zip"] : String.Empty;
            _phone = fieldEntries.ContainsKey("phone") ? fieldEntries["phone"] : String.Empty;
            _fax = fieldEntries.ContainsKey("fax") ? fieldEntries["fax"] : String.Empty;
            _email = fieldEntries.ContainsKey("email") ? fieldEntries["email"] : String.Empty;
            _fein = fieldEntries.ContainsKey("fein") ? fieldEntries["fein"] : String.Empty;
            _stateId = fieldEntries.ContainsKey("state_id") ? fieldEntries["state_id"] : String.Empty;
            _dateStarted = fieldEntries.ContainsKey("date_started") ? fieldEntries["date_started"] : String.Empty;
            _stateOfIncorporation = fieldEntries.ContainsKey("state_of_incorporation") ? fieldEntries["state_of_incorporation"] : String.Empty;
            _naicsCode = fieldEntries.ContainsKey("naics_code") ? fieldEntries["naics_code"] : String.Empty;
            _principalActivity = fieldEntries.ContainsKey("principal_activity") ? fieldEntries["principal_activity"] : String.Empty;
            _contactName = fieldEntries.ContainsKey("contact_name") ? fieldEntries["contact_name"] : String.Empty;
            _contactTitle = fieldEntries.ContainsKey("contact_title") ? fieldEntries["contact_title"] : String.Empty;
            _contactPhone = fieldEntries.ContainsKey("contact_phone") ? fieldEntries["contact_phone"] : String.Empty;
            //==================================
            _estateName = fieldEntries.ContainsKey("estate_name") ? fieldEntries["estate_name"] : String.Empty;
            // Estate and agent keys follow the same rule: a key that is absent gives empty text,
            // and a key that is present copies its value as is.
            _estateSsn = fieldEntries.ContainsKey("estate_ssn") ? fieldEntries["estate_ssn"] : String.Empty;
            _estateDod = fieldEntries.ContainsKey("estate_dod") ? fieldEntries["estate_dod"] : String.Empty;
            _agentFirstName = fieldEntries.ContainsKey("agent_first_name") ? fieldEntries["agent_first_name"] : String.Empty;
            _agentMiddleInitial = fieldEntries.ContainsKey("agent_middle_initial") ? fieldEntries["agent_middle_initial"] : String.Empty;
            _agentLastName = fieldEntries.ContainsKey("agent_last_name") ? fieldEntries["agent_last_name"] : String.Empty;
            _agentBusinessName = fieldEntries.ContainsKey("agent_business_name") ? fieldEntries["agent_business_name"] : String.Empty;
            _agentAddress = fieldEntries.ContainsKey("agent_address") ? fieldEntries["agent_address"] : String.Empty;
            _agentCity = fieldEntries.ContainsKey("agent_city") ? fieldEntries["agent_city"] : String.Empty;
            _agentState = fieldEntries.ContainsKey("agent_state") ? fieldEntries["agent_state"] : String.Empty;
            _agentZip = fieldEntries.ContainsKey("agent_zip") ? fieldEntries["agent_zip"] : String.Empty;
            _agentPhone = fieldEntries.ContainsKey("agent_phone") ? fieldEntries["agent_phone"] : String.Empty;                      
        }

        /// <summary>
        /// Builds one entry for each of the thirty keys SetValues reads, each from its own
        /// randomizer call. The values are not tied to one another: state and
        /// state_of_incorporation are separate draws that can differ, and fax is drawn
        /// independently of phone.
        /// </summary>
        Dictionary<string, string> GenerateRandomValues()
            {
            var fieldEntries = new Dictionary<string, string>();

            // The full name is joined from a first name, an initial and a last name with single
            // spaces. For the agent, the same three parts are stored in three separate fields
            // further down.
            fieldEntries["name"] = _randomizerUtils.GetFirstName() + " " + _randomizerUtils.GetInitial() + " " + _randomizerUtils.GetLastName();
            fieldEntries["address"] = _randomizerUtils.GetStreetNumber();
            fieldEntries["address2"] = _randomizerUtils.GetStreetName();
            fieldEntries["city"] = _randomizerUtils.GetCityName();
            fieldEntries["state"] = _randomizerUtils.GetState2LetterAbreviation();
            fieldEntries["zip"] = _randomizerUtils.GetZipCode();
            fieldEntries["phone"] = _randomizerUtils.GetPhoneNumber();
            fieldEntries["fax"] = _randomizerUtils.GetPhoneNumber();
            fieldEntries["email"] = _randomizerUtils.GetEmail();
            fieldEntries["fein"] = _randomizerUtils.GetFein();
            fieldEntries["state_id"] = _randomizerUtils.GetDigits(0, 9, 12);
            // The month is drawn first because the day drawn below depends on it.
            fieldEntries["date_started"] = _randomizerUtils.GetTwoDigitMonth();;
            // The month text is captured before the slashes are appended so it can be parsed
            // alone. If the randomizer returns "07", the value passed to GetTwoDigitDay is 7. Text
            // that is not an integer makes Int32.Parse throw a FormatException, which escapes
            // through GenerateRandomData.
            var dateStartedMonth = fieldEntries["date_started"].Trim();
            // The field grows in place: for month "07" it becomes "07/", then "07/" plus the day,
            // then another slash and the four-digit year.
            fieldEntries["date_started"] += "/";
            fieldEntries["date_started"] += _randomizerUtils.GetTwoDigitDay(Int32.Parse(dateStartedMonth));
            fieldEntries["date_started"] += "/";
            fieldEntries["date_started"] += _randomizerUtils.GetFourDigitYear();
            fieldEntries["state_of_incorporation"] = _randomizerUtils.GetState2LetterAbreviation();
            fieldEntries["naics_code"] = _randomizerUtils.GetNaics();
            fieldEntries["principal_activity"] = _randomizerUtils.GetLettersUpperAndLowerCase(20);
            // The contact name is built the same way as the entity name but from new draws, so the
            // two names are generally different.
            fieldEntries["contact_name"] = _randomizerUtils.GetFirstName() + " " + _randomizerUtils.GetInitial() + " " + _randomizerUtils.GetLastName();
            fieldEntries["contact_title"] = _randomizerUtils.GetPersonalTitle();
            fieldEntries["contact_phone"] = _randomizerUtils.GetPhoneNumber();
            fieldEntries["estate_name"] = _randomizerUtils.GetEstateName();
            fieldEntries["estate_ssn"] = _randomizerUtils.GetSsn();
            // The date of death repeats the date_started pattern with its own month, day and year.
            // Nothing orders the two dates, so the date of death can fall before the start date.
            fieldEntries["estate_dod"] = _randomizerUtils.GetTwoDigitMonth();
            var dateOfDeathMonth = fieldEntries["estate_dod"].Trim();
            fieldEntries["estate_dod"] += "/";
            fieldEntries["estate_dod"] += _randomizerUtils.GetTwoDigitDay(Int32.Parse(dateOfDeathMonth));
            fieldEntries["estate_dod"] += "/";
            fieldEntries["estate_dod"] += _randomizerUtils.GetFourDigitYear();
            // The agent's name parts come from three independent calls and are stored unjoined,
            // matching the three agent name properties.
            fieldEntries["agent_first_name"] = _randomizerUtils.GetFirstName();
            fieldEntries["agent_middle_initial"] = _randomizerUtils.GetInitial();
            fieldEntries["agent_last_name"] = _randomizerUtils.GetLastName();
            fieldEntries["agent_business_name"] = _randomizerUtils.GetBusinessName();
            // The agent address comes from a single GetStreetAddress call, while the entity's
            // address is spread over address and address2 from two separate calls.
            fieldEntries["agent_address"] = _randomizerUtils.GetStreetAddress();
            fieldEntries["agent_city"] = _randomizerUtils.GetCityName();
            fieldEntries["agent_state"] = _randomizerUtils.GetState2LetterAbreviation();
            fieldEntries["agent_zip"] = _randomizerUtils.GetZipCode();
            fieldEntries["agent_phone"] = _randomizerUtils.GetPhoneNumber();

            // The dictionary is returned, not stored. The profile itself changes only when
            // GenerateRandomData passes this dictionary to SetValues.
            return fieldEntries;
        }
        #endregion

        #region -- Data Members --

        /// <summary>
        /// Owned by this instance: it is created in the constructor from the distribution type and
        /// disposed in the finalizer. GenerateRandomValues is its only user here, so it must still
        /// be set whenever GenerateRandomData runs.
        /// </summary>
        private RandomizerUtilities _randomizerUtils;

        /// <summary>
        /// One backing field per property. Each starts non-null after construction and stays so
        /// unless a setter stores null or SetValues receives a null value.
        /// </summary>
        private string _name;
        private string _address;
        private string _address2;
        private string _city;
        private string _state;
        private string _zip;
        private string _phone;
        private string _fax;
        private string _email;
        private string _fein;
        private string _stateId;
        private string _dateStarted;
        private string _stateOfIncorporation;
        private string _naicsCode;
        private string _principalActivity;
        private string _contactName;
        private string _contactTitle;
        private string _contactPhone;
        //================================
        private string _estateName;
        /// <summary>
        /// The estate and agent fields below the divider are grouped the same way in Reset and
        /// SetValues, but they are handled no differently from the fields above it.
        /// </summary>
        private string _estateSsn;
        private string _estateDod;
        private string _agentFirstName;
        private string _agentMiddleInitial;
        private string _agentLastName;
        private string _agentBusinessName;
        private string _agentAddress;
        private string _agentCity;
        private string _agentState;
        private string _agentZip;
        private string _agentPhone;
        #endregion

    }
}
