/*
 * Holds one set of applicant, contact and signatory values as 33 string fields and writes that set
 * out as source text in TypeScript, JavaScript or Ruby. Values come in through the property
 * setters, through SetValues from a key/value dictionary, or through GenerateRandomData, which
 * fills a dictionary from the randomizer and passes it to SetValues. The constructor clears every
 * field with ReSet, so a new profile writes empty strings until data is supplied. The three
 * Generate methods only read the properties, so they can be called in any order and any number of
 * times. Each emits a separator comment, one Fcc class and a trailing blank line.
 */
using System;
using System.Collections.Generic;
using System.Text;
using FormConversion.Shared.Random;

namespace FormConversion.Shared.Profiles
{
    public class FccProfile
    {
        /// <summary>
        /// Source of every value made in GenerateRandomValues. It is created once per profile from
        /// the constructor's distribution type, and each later GenerateRandomData call reuses this
        /// same instance instead of building a new one.
        /// </summary>
        private RandomizerUtilities _randomizerUtils;

        /// <summary>
        /// Backing fields for the properties below, one per output key. ReSet sets each to an empty
        /// string and SetValues overwrites each. The declaration order, with the applicant first,
        /// last and entity names placed last, matches the order in which all three generators emit
        /// them.
        /// </summary>
        private string _applicantMiddleInitial;
        private string _applicantSuffix;
        private string _applicantAddress;
        private string _applicantPoBox;
        private string _applicantCity;
        private string _applicantState;
        private string _applicantZip;
        private string _applicantCountry;
        private string _applicantFrn;
        private string _applicantPhone;
        private string _applicantFax;
        private string _applicantEmail;
        private string _contactFirstName;
        private string _contactMiddleInitial;
        private string _contactLastName;
        private string _contactSuffix;
        private string _contactEntityName;
        private string _contactAddress;
        private string _contactPoBox;
        private string _contactCity;
        private string _contactState;
        private string _contactZip;
        private string _contactPhone;
        private string _contactFax;
        private string _contactEmail;
        private string _signatoryFirstName;
        private string _signatoryMiddleInitial;
        private string _signatoryLastName;
        private string _signatorySuffix;
        private string _signatoryTitle;
        private string _applicantFirstName;
        private string _applicantLastName;
        private string _applicantEntityName;

        /// <summary>
        /// Creates the randomizer before ReSet runs. ReSet does not touch it, but
        /// GenerateRandomData needs it, so a profile can be filled with random data as soon as it
        /// exists. After construction every property returns an empty string, not null.
        /// </summary>
        public FccProfile(DistributionType distributionType)
        {
            _randomizerUtils = new RandomizerUtilities(distributionType);
            ReSet();
        }

        /// <summary>
        /// Runs when the garbage collector finalizes the profile and disposes the randomizer. The
        /// null-conditional call skips disposal when the field is already null, and the field is
        /// left null afterward.
        /// </summary>
        ~FccProfile()
        {
            _randomizerUtils?.Dispose();
            _randomizerUtils = null;
        }

        /// <summary>
        /// Every property is a plain pass-through with no validation, trimming or null check. A
        /// setter can store null or any text, and whatever is stored is exactly what the generators
        /// later interpolate into their output.
        /// </summary>
        public string ApplicantMiddleInitial
        {
            get { return _applicantMiddleInitial; }
            set { _applicantMiddleInitial = value; }
        }

        public string ApplicantSuffix
        {
            get { return _applicantSuffix; }
            set { _applicantSuffix = value; }
        }

        public string ApplicantAddress
        {
            get { return _applicantAddress; }
            set { _applicantAddress = value; }
        }

        public string ApplicantPoBox
        {
            get { return _applicantPoBox; }
            set { _applicantPoBox = value; }
        }

        public string ApplicantCity
        {
            get { return _applicantCity; }
            set { _applicantCity = value; }
        }

        public string ApplicantState
        {
            get { return _applicantState; }
            set { _applicantState = value; }
        }

        public string ApplicantZip
        {
            get { return _applicantZip; }
            set { _applicantZip = value; }
        }

        public string ApplicantCountry
        {
            get { return _applicantCountry; }
            set { _applicantCountry = value; }
        }

        public string ApplicantFrn
        {
            get { return _applicantFrn; }
            set { _applicantFrn = value; }
        }

        public string ApplicantPhone
        {
            get { return _applicantPhone; }
            set { _applicantPhone = value; }
        }

        public string ApplicantFax
        {
            get { return _applicantFax; }
            set { _applicantFax = value; }
        }

        public string ApplicantEmail
        {
            get { return _applicantEmail; }
            set { _applicantEmail = value; }
        }

        public string ContactFirstName
        {
            get { return _contactFirstName; }
            set { _contactFirstName = value; }
        }

        public string ContactMiddleInitial
        {
            get { return _contactMiddleInitial; }
            set { _contactMiddleInitial = value; }
        }

        public string ContactLastName
        {
            get { return _contactLastName; }
            set { _contactLastName = value; }
        }

        public string ContactSuffix
        {
            get { return _contactSuffix; }
            set { _contactSuffix = value; }
        }

        public string ContactEntityName
        {
            get { return _contactEntityName; }
            set { _contactEntityName = value; }
        }

        public string ContactAddress
        {
            get { return _contactAddress; }
            set { _contactAddress = value; }
        }

        public string ContactPoBox
        {
            get { return _contactPoBox; }
            set { _contactPoBox = value; }
        }

        public string ContactCity
        {
            get { return _contactCity; }
            set { _contactCity = value; }
        }

        public string ContactState
        {
            get { return _contactState; }
            set { _contactState = value; }
        }

        public string ContactZip
        {
            get { return _contactZip; }
            set { _contactZip = value; }
        }

        public string ContactPhone
        {
            get { return _contactPhone; }
            set { _contactPhone = value; }
        }

        public string ContactFax
        {
            get { return _contactFax; }
            set { _contactFax = value; }
        }

        public string ContactEmail
        {
            get { return _contactEmail; }
            set { _contactEmail = value; }
        }

        public string SignatoryFirstName
        {
            get { return _signatoryFirstName; }
            set { _signatoryFirstName = value; }
        }

        public string SignatoryMiddleInitial
        {
            get { return _signatoryMiddleInitial; }
            set { _signatoryMiddleInitial = value; }
        }

        public string SignatoryLastName
        {
            get { return _signatoryLastName; }
            set { _signatoryLastName = value; }
        }

        public string SignatorySuffix
        {
            get { return _signatorySuffix; }
            set { _signatorySuffix = value; }
        }

        public string SignatoryTitle
        {
            get { return _signatoryTitle; }
            set { _signatoryTitle = value; }
        }

        public string ApplicantFirstName
        {
            get { return _applicantFirstName; }
            set { _applicantFirstName = value; }
        }

        public string ApplicantLastName
        {
            get { return _applicantLastName; }
            set { _applicantLastName = value; }
        }

        public string ApplicantEntityName
        {
            get { return _applicantEntityName; }
            set { _applicantEntityName = value; }
        }

        /// <summary>
        /// Clears all 33 fields to empty strings, which is the same default SetValues uses for a
        /// missing key. It leaves the randomizer alone, so random data can be generated again after
        /// a reset. The constructor calls it, so a fresh profile never holds a null field unless a
        /// setter or SetValues stores one.
        /// </summary>
        public void ReSet()
        {
            _applicantMiddleInitial = String.Empty;
            _applicantSuffix = String.Empty;
            _applicantAddress = String.Empty;
            _applicantPoBox = String.Empty;
            _applicantCity = String.Empty;
            _applicantState = String.Empty;
            _applicantZip = String.Empty;
            _applicantCountry = String.Empty;
            _applicantFrn = String.Empty;
            _applicantPhone = String.Empty;
            _applicantFax = String.Empty;
            _applicantEmail = String.Empty;
            _contactFirstName = String.Empty;
            _contactMiddleInitial = String.Empty;
            _contactLastName = String.Empty;
            _contactSuffix = String.Empty;
            _contactEntityName = String.Empty;
            _contactAddress = String.Empty;
            _contactPoBox = String.Empty;
            _contactCity = String.Empty;
            _contactState = String.Empty;
            _contactZip = String.Empty;
            _contactPhone = String.Empty;
            _contactFax = String.Empty;
            _contactEmail = String.Empty;
            _signatoryFirstName = String.Empty;
            _signatoryMiddleInitial = String.Empty;
            _signatoryLastName = String.Empty;
            _signatorySuffix = String.Empty;
            _signatoryTitle = String.Empty;
            _applicantFirstName = String.Empty;
            _applicantLastName = String.Empty;
            _applicantEntityName = String.Empty;
        }

        /// <summary>
        /// Emits a TypeScript class whose fields are initialized to the current values inside
        /// double quotes, in declaration order. Example: with ApplicantCity set to Dallas, the
        /// output line reads applicant_city = "Dallas"; while an untouched field comes out as "".
        /// The $ prefix on lines with no placeholders has no effect beyond enabling brace escaping.
        /// </summary>
        public string GenerateTypeScript()
        {
            StringBuilder sb = new StringBuilder();

            // The separator is a // comment, which TypeScript accepts, so the block can sit
            // directly after other generated code.
            sb.AppendLine($"//----------------------");
            // A doubled brace in an interpolated string produces one literal brace, so this line
            // writes class Fcc { and the line after the fields writes }.
            sb.AppendLine($"class Fcc {{");
            // Field lines end with a literal \n, whereas AppendLine ends lines with
            // Environment.NewLine. On a platform where that is \r\n, the generated text therefore
            // contains both line-ending styles.
            sb.Append($"    applicant_middle_initial = \"{ApplicantMiddleInitial}\";\n");
            sb.Append($"    applicant_suffix = \"{ApplicantSuffix}\";\n");
            sb.Append($"    applicant_address = \"{ApplicantAddress}\";\n");
            sb.Append($"    applicant_po_box = \"{ApplicantPoBox}\";\n");
            sb.Append($"    applicant_city = \"{ApplicantCity}\";\n");
            sb.Append($"    applicant_state = \"{ApplicantState}\";\n");
            sb.Append($"    applicant_zip = \"{ApplicantZip}\";\n");
            sb.Append($"    applicant_country = \"{ApplicantCountry}\";\n");
            sb.Append($"    applicant_frn = \"{ApplicantFrn}\";\n");
            sb.Append($"    applicant_phone = \"{ApplicantPhone}\";\n");
            sb.Append($"    applicant_fax = \"{ApplicantFax}\";\n");
            sb.Append($"    applicant_email = \"{ApplicantEmail}\";\n");
            sb.Append($"    contact_first_name = \"{ContactFirstName}\";\n");
            sb.Append($"    contact_middle_initial = \"{ContactMiddleInitial}\";\n");
            sb.Append($"    contact_last_name = \"{ContactLastName}\";\n");
            sb.Append($"    contact_suffix = \"{ContactSuffix}\";\n");
            sb.Append($"    contact_entity_name = \"{ContactEntityName}\";\n");
            sb.Append($"    contact_address = \"{ContactAddress}\";\n");
            sb.Append($"    contact_po_box = \"{ContactPoBox}\";\n");
            sb.Append($"    contact_city = \"{ContactCity}\";\n");
            sb.Append($"    contact_state = \"{ContactState}\";\n");
            sb.Append($"    contact_zip = \"{ContactZip}\";\n");
            sb.Append($"    contact_phone = \"{ContactPhone}\";\n");
            sb.Append($"    contact_fax = \"{ContactFax}\";\n");
            sb.Append($"    contact_email = \"{ContactEmail}\";\n");
            sb.Append($"    signatory_first_name = \"{SignatoryFirstName}\";\n");
            sb.Append($"    signatory_middle_initial = \"{SignatoryMiddleInitial}\";\n");
            sb.Append($"    signatory_last_name = \"{SignatoryLastName}\";\n");
            sb.Append($"    signatory_suffix = \"{SignatorySuffix}\";\n");
            sb.Append($"    signatory_title = \"{SignatoryTitle}\";\n");
            sb.Append($"    applicant_first_name = \"{ApplicantFirstName}\";\n");
            sb.Append($"    applicant_last_name = \"{ApplicantLastName}\";\n");
            sb.Append($"    applicant_entity_name = \"{ApplicantEntityName}\";\n");
            // Closes the class body. The following AppendLine with an empty string adds only a
            // line break, which leaves a blank line before whatever is appended after this block.
            sb.AppendLine($"}}");
            sb.AppendLine(String.Empty);

            return sb.ToString();
        }

        /// <summary>
        /// Emits a JavaScript module pattern. An immediately invoked function defines the
        /// constructor Fcc, which sets one this property per field to a single-quoted literal, and
        /// the function returns it. The result is stored in var Fcc and then published as
        /// Profiles.Fcc. Each value goes through EscapeSingleQuoted, so the safety of the quotes
        /// depends on LiteralBuilder.
        /// </summary>
        public string GenerateJavascript()
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine($"//----------------------");
            // Opens the wrapper function. The matching })(); below closes it and calls it at once,
            // so only the returned constructor leaves the wrapper's scope.
            sb.AppendLine($"var Fcc = (function () {{");
            // Inner constructor. Its body assigns the properties, so each new Fcc() gets its own
            // copy of the values fixed into this text at generation time, not the profile's later
            // values.
            sb.AppendLine($"function Fcc() {{");
            // Doubled braces are not needed inside the placeholder itself. The
            // {EscapeSingleQuoted(...)} call runs in C# while this text is generated, so the
            // JavaScript receives only the finished literal.
            sb.Append($"    this.applicant_middle_initial = '{EscapeSingleQuoted(ApplicantMiddleInitial)}';\n");
            sb.Append($"    this.applicant_suffix = '{EscapeSingleQuoted(ApplicantSuffix)}';\n");
            sb.Append($"    this.applicant_address = '{EscapeSingleQuoted(ApplicantAddress)}';\n");
            sb.Append($"    this.applicant_po_box = '{EscapeSingleQuoted(ApplicantPoBox)}';\n");
            sb.Append($"    this.applicant_city = '{EscapeSingleQuoted(ApplicantCity)}';\n");
            sb.Append($"    this.applicant_state = '{EscapeSingleQuoted(ApplicantState)}';\n");
            sb.Append($"    this.applicant_zip = '{EscapeSingleQuoted(ApplicantZip)}';\n");
            sb.Append($"    this.applicant_country = '{EscapeSingleQuoted(ApplicantCountry)}';\n");
            sb.Append($"    this.applicant_frn = '{EscapeSingleQuoted(ApplicantFrn)}';\n");
            sb.Append($"    this.applicant_phone = '{EscapeSingleQuoted(ApplicantPhone)}';\n");
            sb.Append($"    this.applicant_fax = '{EscapeSingleQuoted(ApplicantFax)}';\n");
            sb.Append($"    this.applicant_email = '{EscapeSingleQuoted(ApplicantEmail)}';\n");
            sb.Append($"    this.contact_first_name = '{EscapeSingleQuoted(ContactFirstName)}';\n");
            sb.Append($"    this.contact_middle_initial = '{EscapeSingleQuoted(ContactMiddleInitial)}';\n");
            sb.Append($"    this.contact_last_name = '{EscapeSingleQuoted(ContactLastName)}';\n");
            sb.Append($"    this.contact_suffix = '{EscapeSingleQuoted(ContactSuffix)}';\n");
            sb.Append($"    this.contact_entity_name = '{EscapeSingleQuoted(ContactEntityName)}';\n");
            sb.Append($"    this.contact_address = '{EscapeSingleQuoted(ContactAddress)}';\n");
            sb.Append($"    this.contact_po_box = '{EscapeSingleQuoted(ContactPoBox)}';\n");
            sb.Append($"    this.contact_city = '{EscapeSingleQuoted(ContactCity)}';\n");
            sb.Append($"    this.contact_state = '{EscapeSingleQuoted(ContactState)}';\n");
            sb.Append($"    this.contact_zip = '{EscapeSingleQuoted(ContactZip)}';\n");
            sb.Append($"    this.contact_phone = '{EscapeSingleQuoted(ContactPhone)}';\n");
            sb.Append($"    this.contact_fax = '{EscapeSingleQuoted(ContactFax)}';\n");
            sb.Append($"    this.contact_email = '{EscapeSingleQuoted(ContactEmail)}';\n");
            sb.Append($"    this.signatory_first_name = '{EscapeSingleQuoted(SignatoryFirstName)}';\n");
            sb.Append($"    this.signatory_middle_initial = '{EscapeSingleQuoted(SignatoryMiddleInitial)}';\n");
            sb.Append($"    this.signatory_last_name = '{EscapeSingleQuoted(SignatoryLastName)}';\n");
            sb.Append($"    this.signatory_suffix = '{EscapeSingleQuoted(SignatorySuffix)}';\n");
            sb.Append($"    this.signatory_title = '{EscapeSingleQuoted(SignatoryTitle)}';\n");
            sb.Append($"    this.applicant_first_name = '{EscapeSingleQuoted(ApplicantFirstName)}';\n");
            sb.Append($"    this.applicant_last_name = '{EscapeSingleQuoted(ApplicantLastName)}';\n");
            sb.Append($"    this.applicant_entity_name = '{EscapeSingleQuoted(ApplicantEntityName)}';\n");
            sb.AppendLine($"}}");
            // Returning the inner constructor makes the outer var Fcc refer to it once the wrapper
            // has run.
            sb.AppendLine($"return Fcc;");
            sb.AppendLine($"}})();");
            // Assigns a property on Profiles, so the generated script needs a Profiles object
            // declared before it runs. Without one, this line throws a ReferenceError in
            // JavaScript.
            sb.AppendLine($"Profiles.Fcc = Fcc;");
            sb.AppendLine(String.Empty);

            return sb.ToString();
        }

        /// <summary>
        /// Emits a Ruby class in which each field becomes an instance method returning a
        /// single-quoted string literal. Semicolons let def, body and end share one line. Values
        /// pass through the same EscapeSingleQuoted helper as the JavaScript output.
        /// </summary>
        public string GenerateRuby()
        {
            StringBuilder sb = new StringBuilder();

            // Ruby comments start with #, so this separator replaces the // line used by the other
            // two generators.
            sb.AppendLine($"#----------------------");
            sb.AppendLine($"class Fcc");
            // Example: with ApplicantMiddleInitial set to Q, this writes def
            // applicant_middle_initial; 'Q'; end, and calling that method on an Fcc instance
            // returns Q.
            sb.Append($"    def applicant_middle_initial; '{EscapeSingleQuoted(ApplicantMiddleInitial)}'; end\n");
            sb.Append($"    def applicant_suffix; '{EscapeSingleQuoted(ApplicantSuffix)}'; end\n");
            sb.Append($"    def applicant_address; '{EscapeSingleQuoted(ApplicantAddress)}'; end\n");
            sb.Append($"    def applicant_po_box; '{EscapeSingleQuoted(ApplicantPoBox)}'; end\n");
            sb.Append($"    def applicant_city; '{EscapeSingleQuoted(ApplicantCity)}'; end\n");
            sb.Append($"    def applicant_state; '{EscapeSingleQuoted(ApplicantState)}'; end\n");
            sb.Append($"    def applicant_zip; '{EscapeSingleQuoted(ApplicantZip)}'; end\n");
            sb.Append($"    def applicant_country; '{EscapeSingleQuoted(ApplicantCountry)}'; end\n");
            sb.Append($"    def applicant_frn; '{EscapeSingleQuoted(ApplicantFrn)}'; end\n");
            sb.Append($"    def applicant_phone; '{EscapeSingleQuoted(ApplicantPhone)}'; end\n");
            sb.Append($"    def applicant_fax; '{EscapeSingleQuoted(ApplicantFax)}'; end\n");
            sb.Append($"    def applicant_email; '{EscapeSingleQuoted(ApplicantEmail)}'; end\n");
            sb.Append($"    def contact_first_name; '{EscapeSingleQuoted(ContactFirstName)}'; end\n");
            sb.Append($"    def contact_middle_initial; '{EscapeSingleQuoted(ContactMiddleInitial)}'; end\n");
            sb.Append($"    def contact_last_name; '{EscapeSingleQuoted(ContactLastName)}'; end\n");
            sb.Append($"    def contact_suffix; '{EscapeSingleQuoted(ContactSuffix)}'; end\n");
            sb.Append($"    def contact_entity_name; '{EscapeSingleQuoted(ContactEntityName)}'; end\n");
            sb.Append($"    def contact_address; '{EscapeSingleQuoted(ContactAddress)}'; end\n");
            sb.Append($"    def contact_po_box; '{EscapeSingleQuoted(ContactPoBox)}'; end\n");
            sb.Append($"    def contact_city; '{EscapeSingleQuoted(ContactCity)}'; end\n");
            sb.Append($"    def contact_state; '{EscapeSingleQuoted(ContactState)}'; end\n");
            sb.Append($"    def contact_zip; '{EscapeSingleQuoted(ContactZip)}'; end\n");
            sb.Append($"    def contact_phone; '{EscapeSingleQuoted(ContactPhone)}'; end\n");
            sb.Append($"    def contact_fax; '{EscapeSingleQuoted(ContactFax)}'; end\n");
            sb.Append($"    def contact_email; '{EscapeSingleQuoted(ContactEmail)}'; end\n");
            sb.Append($"    def signatory_first_name; '{EscapeSingleQuoted(SignatoryFirstName)}'; end\n");
            sb.Append($"    def signatory_middle_initial; '{EscapeSingleQuoted(SignatoryMiddleInitial)}'; end\n");
            sb.Append($"    def signatory_last_name; '{EscapeSingleQuoted(SignatoryLastName)}'; end\n");
            sb.Append($"    def signatory_suffix; '{EscapeSingleQuoted(SignatorySuffix)}'; end\n");
            sb.Append($"    def signatory_title; '{EscapeSingleQuoted(SignatoryTitle)}'; end\n");
            sb.Append($"    def applicant_first_name; '{EscapeSingleQuoted(ApplicantFirstName)}'; end\n");
            sb.Append($"    def applicant_last_name; '{EscapeSingleQuoted(ApplicantLastName)}'; end\n");
            sb.Append($"    def applicant_entity_name; '{EscapeSingleQuoted(ApplicantEntityName)}'; end\n");
            // Closes the Ruby class. A blank line follows, as in the other generators.
            sb.AppendLine($"end");
            sb.AppendLine(String.Empty);

            return sb.ToString();
        }

        /// <summary>
        /// Shared by the JavaScript and Ruby generators, which both wrap values in single quotes.
        /// It forwards to LiteralBuilder.Escape with true as the second argument, so any change to
        /// quoting behavior belongs there and affects both languages at once.
        /// </summary>
        private static string EscapeSingleQuoted(string value)
        {
            return LiteralBuilder.Escape(value, true);
        }

        /// <summary>
        /// Replaces all 33 fields from the dictionary. A field whose key is absent becomes an empty
        /// string, so a partial dictionary clears the fields it omits instead of keeping their old
        /// values. Keys not listed here are ignored, lookups use the dictionary's own comparer, and
        /// a present key with a null value stores null. A null dictionary throws a
        /// NullReferenceException at the first ContainsKey call, before any field changes. Example:
        /// a dictionary holding only applicant_city = Austin leaves ApplicantCity as Austin and the
        /// other 32 fields empty.
        /// </summary>
        public void SetValues(Dictionary<string, string> fieldEntries)
        {
            // Each line names its key twice, once for ContainsKey and once for the indexer. Both
            // spellings must match each other and the key GenerateRandomValues writes; otherwise
            // the field silently stays empty or the indexer throws KeyNotFoundException.
            _applicantMiddleInitial = (fieldEntries.ContainsKey("applicant_middle_initial")) ? fieldEntries["applicant_middle_initial"] : String.Empty;
            _applicantSuffix = (fieldEntries.ContainsKey("applicant_suffix")) ? fieldEntries["applicant_suffix"] : String.Empty;
            _applicantAddress = (fieldEntries.ContainsKey("applicant_address")) ? fieldEntries["applicant_address"] : String.Empty;
            _applicantPoBox = (fieldEntries.ContainsKey("applicant_po_box")) ? fieldEntries["applicant_po_box"] : String.Empty;
            _applicantCity = (fieldEntries.ContainsKey("applicant_city")) ? fieldEntries["applicant_city"] : String.Empty;
            _applicantState = (fieldEntries.ContainsKey("applicant_state")) ? fieldEntries["applicant_state"] : String.Empty;
            _applicantZip = (fieldEntries.ContainsKey("applicant_zip")) ? fieldEntries["applicant_zip"] : String.Empty;
            _applicantCountry = (fieldEntries.ContainsKey("applicant_country")) ? fieldEntries["applicant_country"] : String.Empty;
            _applicantFrn = (fieldEntries.ContainsKey("applicant_frn")) ? fieldEntries["applicant_frn"] : String.Empty;
            _applicantPhone = (fieldEntries.ContainsKey("applicant_phone")) ? fieldEntries["applicant_phone"] : String.Empty;
            _applicantFax = (fieldEntries.ContainsKey("applicant_fax")) ? fieldEntries["applicant_fax"] : String.Empty;
            _applicantEmail = (fieldEntries.ContainsKey("applicant_email")) ? fieldEntries["applicant_email"] : String.Empty;
            _contactFirstName = (fieldEntries.ContainsKey("contact_first_name")) ? fieldEntries["contact_first_name"] : String.Empty;
            _contactMiddleInitial = (fieldEntries.ContainsKey("contact_middle_initial")) ? fieldEntries["contact_middle_initial"] : String.Empty;
            _contactLastName = (fieldEntries.ContainsKey("contact_last_name")) ? fieldEntries["contact_last_name"] : String.Empty;
            _contactSuffix = (fieldEntries.ContainsKey("contact_suffix")) ? fieldEntries["contact_suffix"] : String.Empty;
            _contactEntityName = (fieldEntries.ContainsKey("contact_entity_name")) ? fieldEntries["contact_entity_name"] : String.Empty;
            _contactAddress = (fieldEntries.ContainsKey("contact_address")) ? fieldEntries["contact_address"] : String.Empty;
            _contactPoBox = (fieldEntries.ContainsKey("contact_po_box")) ? fieldEntries["contact_po_box"] : String.Empty;
            _contactCity = (fieldEntries.ContainsKey("contact_city")) ? fieldEntries["contact_city"] : String.Empty;
            _contactState = (fieldEntries.ContainsKey("contact_state")) ? fieldEntries["contact_state"] : String.Empty;
            _contactZip = (fieldEntries.ContainsKey("contact_zip")) ? fieldEntries["contact_zip"] : String.Empty;
            _contactPhone = (fieldEntries.ContainsKey("contact_phone")) ? fieldEntries["contact_phone"] : String.Empty;
            _contactFax = (fieldEntries.ContainsKey("contact_fax")) ? fieldEntries["contact_fax"] : String.Empty;
            _contactEmail = (fieldEntries.ContainsKey("contact_email")) ? fieldEntries["contact_email"] : String.Empty;
            _signatoryFirstName = (fieldEntries.ContainsKey("signatory_first_name")) ? fieldEntries["signatory_first_name"] : String.Empty;
            _signatoryMiddleInitial = (fieldEntries.ContainsKey("signatory_middle_initial")) ? fieldEntries["signatory_middle_initial"] : String.Empty;
            _signatoryLastName = (fieldEntries.ContainsKey("signatory_last_name")) ? fieldEntries["signatory_last_name"] : String.Empty;
            _signatorySuffix = (fieldEntries.ContainsKey("signatory_suffix")) ? fieldEntries["signatory_suffix"] : String.Empty;
            _signatoryTitle = (fieldEntries.ContainsKey("signatory_title")) ? fieldEntries["signatory_title"] : String.Empty;
            // The applicant name keys come last here, as in the field declarations. Order has no
            // effect, because each field is looked up by its own key.
            _applicantFirstName = (fieldEntries.ContainsKey("applicant_first_name")) ? fieldEntries["applicant_first_name"] : String.Empty;
            _applicantLastName = (fieldEntries.ContainsKey("applicant_last_name")) ? fieldEntries["applicant_last_name"] : String.Empty;
            _applicantEntityName = (fieldEntries.ContainsKey("applicant_entity_name")) ? fieldEntries["applicant_entity_name"] : String.Empty;
        }

        /// <summary>
        /// Fills every field with new random values by building a complete dictionary and passing
        /// it through SetValues, so random and supplied data share one assignment path.
        /// GenerateRandomValues supplies all 33 keys, so no field falls back to an empty string,
        /// and any earlier values, including ones set through the properties, are overwritten.
        /// </summary>
        public void GenerateRandomData()
        {
            Dictionary<string, string> fieldEntries = GenerateRandomValues();
            SetValues(fieldEntries);
        }

        /// <summary>
        /// Builds one entry per field with the same keys that SetValues reads. A key left out here
        /// would make its field empty after GenerateRandomData. A repeated key makes the collection
        /// initializer's Add throw an ArgumentException when this runs. Related fields such as
        /// phone and fax, or the applicant and contact addresses, each get their own randomizer
        /// call, so they are not forced to be equal.
        /// </summary>
        private Dictionary<string, string> GenerateRandomValues()
        {
            // Country is the only fixed value. applicant_state comes from
            // GetState2LetterAbreviation, while contact_state comes from GetStateName.
            // applicant_frn asks GetLettersUpperAndLowerCase for 5. The entries are listed in a
            // different order from the fields, which is harmless because SetValues reads by key.
            Dictionary<string, string> fieldEntries = new Dictionary<string, string>
                {
                    { "applicant_middle_initial", _randomizerUtils.GetInitial() },
                    { "applicant_first_name", _randomizerUtils.GetFirstName() },
                    { "applicant_last_name", _randomizerUtils.GetLastName() },
                    { "applicant_entity_name", _randomizerUtils.GetEntityName() },
                    { "applicant_suffix", _randomizerUtils.GetSuffix() },
                    { "applicant_address", _randomizerUtils.GetStreetAddress() },
                    { "applicant_po_box", _randomizerUtils.GetPoBox() },
                    { "applicant_city", _randomizerUtils.GetCityName() },
                    { "applicant_state", _randomizerUtils.GetState2LetterAbreviation() },
                    { "applicant_zip", _randomizerUtils.GetZipCode() },
                    { "applicant_country", "United States of America" },
                    { "applicant_frn", _randomizerUtils.GetLettersUpperAndLowerCase(5) },
                    { "applicant_phone", _randomizerUtils.GetPhoneNumber() },
                    { "applicant_fax", _randomizerUtils.GetPhoneNumber() },
                    { "applicant_email", _randomizerUtils.GetEmail() },
                    { "contact_first_name", _randomizerUtils.GetFirstName() },
                    { "contact_middle_initial", _randomizerUtils.GetInitial() },
                    { "contact_last_name", _randomizerUtils.GetLastName() },
                    { "contact_suffix", _randomizerUtils.GetSuffix() },
                    { "contact_entity_name", _randomizerUtils.GetEntityName() },
                    { "contact_address", _randomizerUtils.GetStreetAddress() },
                    { "contact_po_box", _randomizerUtils.GetPoBox() },
                    { "contact_city", _randomizerUtils.GetCityName() },
                    { "contact_state", _randomizerUtils.GetStateName() },
                    { "contact_zip", _randomizerUtils.GetZipCode() },
                    { "contact_phone", _randomizerUtils.GetPhoneNumber() },
                    { "contact_fax", _randomizerUtils.GetPhoneNumber() },
                    { "contact_email", _randomizerUtils.GetEmail() },
                    { "signatory_first_name", _randomizerUtils.GetFirstName() },
                    { "signatory_middle_initial", _randomizerUtils.GetInitial() },
                    { "signatory_last_name", _randomizerUtils.GetLastName() },
                    { "signatory_suffix", _randomizerUtils.GetSuffix() },
                    { "signatory_title", _randomizerUtils.GetPersonalTitle() }
                };

            // A new dictionary is returned on each call. GenerateRandomData only passes it to
            // SetValues and keeps no reference to it afterward.
            return fieldEntries;
        }
    }
}
