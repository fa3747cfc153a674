/*
 * Holds one taxpayer test profile as 89 string fields and writes it out as TypeScript, JavaScript
 * or Ruby source that declares a class named Individual with those values baked in. Data enters in
 * three ways: the property setters, SetValues from a snake_case key map, or GenerateRandomData,
 * which runs Reset, then GenerateRandomValues to draw a full key map from the randomizer, then
 * SetValues. The three generators only read the current fields through the getters and never
 * change them, so they can be called in any order and as often as needed. The randomizer is the
 * one piece of state besides the fields; it is created in the constructor and released in the
 * finalizer.
 */
using System.Collections.Generic;
using System.Text;

using FormConversion.Shared.Random;

namespace FormConversion.Shared.Profiles
{
   /// <summary>
   /// Holds one taxpayer profile as plain strings: the filer, spouse, filing status, bank, six
   /// dependents and business. The snake_case keys read by SetValues are the same names the three
   /// generators write, so renaming a field means changing it in all four places.
   /// </summary>
   public class IndividualProfile
   {
      /// <summary>
      /// Created in the constructor and used only by GenerateRandomValues. It is released in the
      /// finalizer, so random data cannot be drawn after finalization.
      /// </summary>
      private RandomizerUtilities _randomizerUtils;

      /// <summary>
      /// The filer block runs from _firstName to _sixtyFivePlus, 20 fields in all. Every one is a
      /// plain string, including numeric-looking items such as zip and ssn and yes/no items such as
      /// blind, so no format or range is checked anywhere. Each field appears in six parallel
      /// places: its property, a Reset line, a SetValues key, one line in each of the three
      /// generators, and a random-map entry.
      /// </summary>
      string _firstName;
      string _middleInitial;
      string _lastName;
      string _suffix;
      string _address;
      string _apartmentNumber;
      string _city;
      string _state;
      string _zip;
      string _phone;
      string _workPhone;
      string _mobilePhone;
      string _fax;
      string _ssn;
      string _occupation;
      string _county;
      string _schoolCode;
      string _email;
      /// <summary>
      /// Blind and sixty-five-plus are strings, not booleans. Random data fills them with whatever
      /// GetBooleanX returns, and every generator writes them as quoted text, so code that reads
      /// the output has to compare strings.
      /// </summary>
      string _blind;
      string _sixtyFivePlus;
      /// <summary>
      /// The spouse block mirrors the filer block one for one, 20 fields in the same order. The
      /// spouse has separate address, city, state and zip fields, and nothing in this class copies
      /// the filer's values into them. Setting the filer's address therefore leaves the spouse's
      /// address unchanged.
      /// </summary>
      string _spouseFirstName;
      string _spouseMiddleInitial;
      string _spouseLastName;
      string _spouseSuffix;
      string _spouseAddress;
      string _spouseApartmentNumber;
      string _spouseCity;
      string _spouseState;
      string _spouseZip;
      string _spousePhone;
      string _spouseWorkPhone;
      string _spouseMobilePhone;
      string _spouseFax;
      string _spouseSsn;
      string _spouseOccupation;
      string _spouseCounty;
      string _spouseSchoolCode;
      string _spouseEmail;
      string _spouseBlind;
      string _spouse65Plus;
      /// <summary>
      /// The five filing-status fields and the two direct-deposit fields are independent strings.
      /// Nothing here keeps them mutually exclusive.
      /// </summary>
      string _single;
      string _marriedJoint;
      string _marriedSeparate;
      string _headOfHousehold;
      string _widowWidower;
      /// <summary>
      /// The two direct-deposit flags are independent strings, just like the filing-status flags
      /// above them. Both, one or neither may be marked, and nothing here ties either flag to the
      /// routing or account number.
      /// </summary>
      string _directDepositChecking;
      string _directDepositSavings;
      /// <summary>
      /// Because the routing and account numbers are stored as strings, any leading zeros a value
      /// has are kept exactly as given. A numeric type would drop them. The value is written out
      /// unchanged by each generator.
      /// </summary>
      string _routingNumber;
      string _accountNumber;
      /// <summary>
      /// Dependents are six fixed slots of five fields each, numbered 1 to 6, rather than a
      /// collection. Adding a seventh means new fields, properties, Reset lines, SetValues keys,
      /// generator lines and random entries. Nothing keeps the filled slots packed, so slot 3 can
      /// hold data while slot 2 is empty.
      /// </summary>
      string _dependent1FirstName;
      string _dependent1LastName;
      string _dependent1Ssn;
      string _dependent1Relationship;
      /// <summary>
      /// The date of birth is kept as text and never parsed here. Its format is whatever
      /// GetDateOfBirth or the caller supplies, and it is written to the output as is.
      /// </summary>
      string _dependent1Dob;
      string _dependent2FirstName;
      string _dependent2LastName;
      string _dependent2Ssn;
      string _dependent2Relationship;
      string _dependent2Dob;
      string _dependent3FirstName;
      string _dependent3LastName;
      string _dependent3Ssn;
      string _dependent3Relationship;
      string _dependent3Dob;
      string _dependent4FirstName;
      string _dependent4LastName;
      string _dependent4Ssn;
      string _dependent4Relationship;
      string _dependent4Dob;
      string _dependent5FirstName;
      string _dependent5LastName;
      string _dependent5Ssn;
      string _dependent5Relationship;
      string _dependent5Dob;
      string _dependent6FirstName;
      string _dependent6LastName;
      string _dependent6Ssn;
      string _dependent6Relationship;
      string _dependent6Dob;
      /// <summary>
      /// The business block has 10 fields, from _businessName to _businessEmail, and includes
      /// _fein. Unlike the filer and spouse blocks it has no apartment field. Its city, state and
      /// zip are separate from the personal address.
      /// </summary>
      string _businessName;
      string _businessAddress;
      string _businessAddress2;
      string _businessCity;
      string _businessState;
      string _businessZip;
      string _fein;
      string _businessPhone;
      string _businessFax;
      string _businessEmail;

      /// <summary>
      /// The distribution type is passed straight to the randomizer and affects only
      /// GenerateRandomData. Reset runs here so that no field starts as null and every generator
      /// prints '' for unset values.
      /// </summary>
      public IndividualProfile(DistributionType distributionType)
      {
         // Each profile owns its own randomizer built from the given distribution type. Two
         // profiles therefore never share random state, and GenerateRandomData on one does not
         // move the other's sequence.
         _randomizerUtils = new RandomizerUtilities(distributionType);
         // The field declarations carry no initialisers, so this call is what replaces the default
         // null in all 89 fields. Reset does not touch the randomizer, so creating the randomizer
         // first only matters for later calls to GenerateRandomData.
         Reset();
      }
      /// <summary>
      /// This runs on the finalizer thread after the object is unreachable. The null-conditional
      /// call keeps it from throwing if the constructor failed before the randomizer was assigned.
      /// </summary>
      ~IndividualProfile()
      {
        // The class declares no Dispose of its own, so the randomizer is released only when the
        // garbage collector finalizes the profile. A caller cannot release it earlier through this
        // class.
        _randomizerUtils?.Dispose();
        // Clearing the reference after Dispose means that if this finalizer ever runs again on the
        // same object, the null-conditional call finds null and does nothing.
        _randomizerUtils = null;
      }

      /// <summary>
      /// The properties do no validation or trimming. Any string, including null, is stored as
      /// given and later written by the generators inside quoted literals.
      /// </summary>
      public string FirstName { get { return _firstName; } set { _firstName = value; } }
      /// <summary>
      /// The generators read values through these getters, while Reset and SetValues write the
      /// backing fields directly. The accessors add no logic, so both routes always see the same
      /// value. Assigning through a property between SetValues and a generator call changes only
      /// that one field.
      /// </summary>
      public string MiddleInitial { get { return _middleInitial; } set { _middleInitial = value; } }
      public string LastName { get { return _lastName; } set { _lastName = value; } }
      public string Suffix { get { return _suffix; } set { _suffix = value; } }
      public string Address { get { return _address; } set { _address = value; } }
      public string ApartmentNumber { get { return _apartmentNumber; } set { _apartmentNumber = value; } }
      public string City { get { return _city; } set { _city = value; } }
      public string State { get { return _state; } set { _state = value; } }
      public string Zip { get { return _zip; } set { _zip = value; } }
      public string Phone { get { return _phone; } set { _phone = value; } }
      public string WorkPhone { get { return _workPhone; } set { _workPhone = value; } }
      public string MobilePhone { get { return _mobilePhone; } set { _mobilePhone = value; } }
      public string Fax { get { return _fax; } set { _fax = value; } }
      public string Ssn { get { return _ssn; } set { _ssn = value; } }
      public string Occupation { get { return _occupation; } set { _occupation = value; } }
      public string County { get { return _county; } set { _county = value; } }
      public string SchoolCode { get { return _schoolCode; } set { _schoolCode = value; } }
      public string Email { get { return _email; } set { _email = value; } }
      public string Blind { get { return _blind; } set { _blind = value; } }
      public string SixtyFivePlus { get { return _sixtyFivePlus; } set { _sixtyFivePlus = value; } }
      /// <summary>
      /// The spouse properties follow the same order and naming as the spouse fields. Like the
      /// filer properties, they accept null, and that null stays until Reset or SetValues replaces
      /// it.
      /// </summary>
      public string SpouseFirstName { get { return _spouseFirstName; } set { _spouseFirstName = value; } }
      public string SpouseMiddleInitial { get { return _spouseMiddleInitial; } set { _spouseMiddleInitial = value; } }
      public string SpouseLastName { get { return _spouseLastName; } set { _spouseLastName = value; } }
      public string SpouseSuffix { get { return _spouseSuffix; } set { _spouseSuffix = value; } }
      public string SpouseAddress { get { return _spouseAddress; } set { _spouseAddress = value; } }
      public string SpouseApartmentNumber { get { return _spouseApartmentNumber; } set { _spouseApartmentNumber = value; } }
      public string SpouseCity { get { return _spouseCity; } set { _spouseCity = value; } }
      public string SpouseState { get { return _spouseState; } set { _spouseState = value; } }
      public string SpouseZip { get { return _spouseZip; } set { _spouseZip = value; } }
      public string SpousePhone { get { return _spousePhone; } set { _spousePhone = value; } }
      public string SpouseWorkPhone { get { return _spouseWorkPhone; } set { _spouseWorkPhone = value; } }
      public string SpouseMobilePhone { get { return _spouseMobilePhone; } set { _spouseMobilePhone = value; } }
      public string SpouseFax { get { return _spouseFax; } set { _spouseFax = value; } }
      public string SpouseSsn { get { return _spouseSsn; } set { _spouseSsn = value; } }
      public string SpouseOccupation { get { return _spouseOccupation; } set { _spouseOccupation = value; } }
      public string SpouseCounty { get { return _spouseCounty; } set { _spouseCounty = value; } }
      public string SpouseSchoolCode { get { return _spouseSchoolCode; } set { _spouseSchoolCode = value; } }
      public string SpouseEmail { get { return _spouseEmail; } set { _spouseEmail = value; } }
      public string SpouseBlind { get { return _spouseBlind; } set { _spouseBlind = value; } }
      public string Spouse65Plus { get { return _spouse65Plus; } set { _spouse65Plus = value; } }
      /// <summary>
      /// Setting one filing-status property does not clear the other four. A caller that wants
      /// exactly one status marked must clear the rest itself, or call Reset first.
      /// </summary>
      public string Single { get { return _single; } set { _single = value; } }
      public string MarriedJoint { get { return _marriedJoint; } set { _marriedJoint = value; } }
      public string MarriedSeparate { get { return _marriedSeparate; } set { _marriedSeparate = value; } }
      public string HeadOfHousehold { get { return _headOfHousehold; } set { _headOfHousehold = value; } }
      public string WidowWidower { get { return _widowWidower; } set { _widowWidower = value; } }
      /// <summary>
      /// The direct-deposit properties are independent of each other and of RoutingNumber and
      /// AccountNumber. Setting one does not fill or clear any of the others.
      /// </summary>
      public string DirectDepositChecking { get { return _directDepositChecking; } set { _directDepositChecking = value; } }
      public string DirectDepositSavings { get { return _directDepositSavings; } set { _directDepositSavings = value; } }
      public string RoutingNumber { get { return _routingNumber; } set { _routingNumber = value; } }
      public string AccountNumber { get { return _accountNumber; } set { _accountNumber = value; } }
      /// <summary>
      /// The digit in each name is the only link among the five properties of a dependent slot. For
      /// example, Dependent1Ssn and Dependent1FirstName belong together only by naming, not through
      /// any shared object.
      /// </summary>
      public string Dependent1FirstName { get { return _dependent1FirstName; } set { _dependent1FirstName = value; } }
      public string Dependent1LastName { get { return _dependent1LastName; } set { _dependent1LastName = value; } }
      public string Dependent1Ssn { get { return _dependent1Ssn; } set { _dependent1Ssn = value; } }
      public string Dependent1Relationship { get { return _dependent1Relationship; } set { _dependent1Relationship = value; } }
      public string Dependent1Dob { get { return _dependent1Dob; } set { _dependent1Dob = value; } }
      public string Dependent2FirstName { get { return _dependent2FirstName; } set { _dependent2FirstName = value; } }
      public string Dependent2LastName { get { return _dependent2LastName; } set { _dependent2LastName = value; } }
      public string Dependent2Ssn { get { return _dependent2Ssn; } set { _dependent2Ssn = value; } }
      public string Dependent2Relationship { get { return _dependent2Relationship; } set { _dependent2Relationship = value; } }
      public string Dependent2Dob { get { return _dependent2Dob; } set { _dependent2Dob = value; } }
      public string Dependent3FirstName { get { return _dependent3FirstName; } set { _dependent3FirstName = value; } }
      public string Dependent3LastName { get { return _dependent3LastName; } set { _dependent3LastName = value; } }
      public string Dependent3Ssn { get { return _dependent3Ssn; } set { _dependent3Ssn = value; } }
      public string Dependent3Relationship { get { return _dependent3Relationship; } set { _dependent3Relationship = value; } }
      public string Dependent3Dob { get { return _dependent3Dob; } set { _dependent3Dob = value; } }
      public string Dependent4FirstName { get { return _dependent4FirstName; } set { _dependent4FirstName = value; } }
      public string Dependent4LastName { get { return _dependent4LastName; } set { _dependent4LastName = value; } }
      public string Dependent4Ssn { get { return _dependent4Ssn; } set { _dependent4Ssn = value; } }
      public string Dependent4Relationship { get { return _dependent4Relationship; } set { _dependent4Relationship = value; } }
      public string Dependent4Dob { get { return _dependent4Dob; } set { _dependent4Dob = value; } }
      public string Dependent5FirstName { get { return _dependent5FirstName; } set { _dependent5FirstName = value; } }
      public string Dependent5LastName { get { return _dependent5LastName; } set { _dependent5LastName = value; } }
      public string Dependent5Ssn { get { return _dependent5Ssn; } set { _dependent5Ssn = value; } }
      public string Dependent5Relationship { get { return _dependent5Relationship; } set { _dependent5Relationship = value; } }
      public string Dependent5Dob { get { return _dependent5Dob; } set { _dependent5Dob = value; } }
      public string Dependent6FirstName { get { return _dependent6FirstName; } set { _dependent6FirstName = value; } }
      public string Dependent6LastName { get { return _dependent6LastName; } set { _dependent6LastName = value; } }
      public string Dependent6Ssn { get { return _dependent6Ssn; } set { _dependent6Ssn = value; } }
      public string Dependent6Relationship { get { return _dependent6Relationship; } set { _dependent6Relationship = value; } }
      public string Dependent6Dob { get { return _dependent6Dob; } set { _dependent6Dob = value; } }
      /// <summary>
      /// BusinessAddress and BusinessAddress2 are separate strings. Random data puts the street
      /// number in the first and the street name in the second, while a caller may use them in any
      /// way it likes.
      /// </summary>
      public string BusinessName { get { return _businessName; } set { _businessName = value; } }
      public string BusinessAddress { get { return _businessAddress; } set { _businessAddress = value; } }
      public string BusinessAddress2 { get { return _businessAddress2; } set { _businessAddress2 = value; } }
      public string BusinessCity { get { return _businessCity; } set { _businessCity = value; } }
      public string BusinessState { get { return _businessState; } set { _businessState = value; } }
      public string BusinessZip { get { return _businessZip; } set { _businessZip = value; } }
      public string Fein { get { return _fein; } set { _fein = value; } }
      public string BusinessPhone { get { return _businessPhone; } set { _businessPhone = value; } }
      public string BusinessFax { get { return _businessFax; } set { _businessFax = value; } }
      public string BusinessEmail { get { return _businessEmail; } set { _businessEmail = value; } }

      /// <summary>
      /// Sets every field to string.Empty rather than null. The generators and SetValues rely on
      /// empty meaning "no value". Add any new field here too, or it will keep its old value across
      /// resets.
      /// </summary>
      public void Reset()
      {
         // Each assignment stands alone, so the order of these lines has no effect on the result.
         // They follow the declaration order so that a field missing from this list is easy to
         // spot when the two are compared side by side.
         _firstName = string.Empty;
         _middleInitial = string.Empty;
         _lastName = string.Empty;
         _suffix = string.Empty;
         _address = string.Empty;
         _apartmentNumber = string.Empty;
         _city = string.Empty;
         _state = string.Empty;
         _zip = string.Empty;
         _phone = string.Empty;
         _workPhone = string.Empty;
         _mobilePhone = string.Empty;
         _fax = string.Empty;
         _ssn = string.Empty;
         _occupation = string.Empty;
         _county = string.Empty;
         _schoolCode = string.Empty;
         _email = string.Empty;
         _blind = string.Empty;
         _sixtyFivePlus = string.Empty;
         // The spouse fields are cleared along with the filer's. After Reset a profile has no
         // spouse data at all, and the generators write '' for every spouse item.
         _spouseFirstName = string.Empty;
         _spouseMiddleInitial = string.Empty;
         _spouseLastName = string.Empty;
         _spouseSuffix = string.Empty;
         _spouseAddress = string.Empty;
         _spouseApartmentNumber = string.Empty;
         _spouseCity = string.Empty;
         _spouseState = string.Empty;
         _spouseZip = string.Empty;
         _spousePhone = string.Empty;
         _spouseWorkPhone = string.Empty;
         _spouseMobilePhone = string.Empty;
         _spouseFax = string.Empty;
         _spouseSsn = string.Empty;
         _spouseOccupation = string.Empty;
         _spouseCounty = string.Empty;
         _spouseSchoolCode = string.Empty;
         _spouseEmail = string.Empty;
         _spouseBlind = string.Empty;
         _spouse65Plus = string.Empty;
         // After Reset none of the five filing-status flags is marked and both direct-deposit
         // flags are empty. Whatever marks a status later comes only from a setter, SetValues or
         // the random draw.
         _single = string.Empty;
         _marriedJoint = string.Empty;
         _marriedSeparate = string.Empty;
         _headOfHousehold = string.Empty;
         _widowWidower = string.Empty;
         _directDepositChecking = string.Empty;
         _directDepositSavings = string.Empty;
         _routingNumber = string.Empty;
         _accountNumber = string.Empty;
         // All six dependent slots are cleared, not just the ones that held data. Empty strings
         // are then written for every dependent item in the generated output.
         _dependent1FirstName = string.Empty;
         _dependent1LastName = string.Empty;
         _dependent1Ssn = string.Empty;
         _dependent1Relationship = string.Empty;
         _dependent1Dob = string.Empty;
         _dependent2FirstName = string.Empty;
         _dependent2LastName = string.Empty;
         _dependent2Ssn = string.Empty;
         _dependent2Relationship = string.Empty;
         _dependent2Dob = string.Empty;
         _dependent3FirstName = string.Empty;
         _dependent3LastName = string.Empty;
         _dependent3Ssn = string.Empty;
         _dependent3Relationship = string.Empty;
         _dependent3Dob = string.Empty;
         _dependent4FirstName = string.Empty;
         _dependent4LastName = string.Empty;
         _dependent4Ssn = string.Empty;
         _dependent4Relationship = string.Empty;
         _dependent4Dob = string.Empty;
         _dependent5FirstName = string.Empty;
         _dependent5LastName = string.Empty;
         _dependent5Ssn = string.Empty;
         _dependent5Relationship = string.Empty;
         _dependent5Dob = string.Empty;
         _dependent6FirstName = string.Empty;
         _dependent6LastName = string.Empty;
         _dependent6Ssn = string.Empty;
         _dependent6Relationship = string.Empty;
         _dependent6Dob = string.Empty;
         // The business block is cleared last, ending the list in the same order used by SetValues
         // and the three generators.
         _businessName = string.Empty;
         _businessAddress = string.Empty;
         _businessAddress2 = string.Empty;
         _businessCity = string.Empty;
         _businessState = string.Empty;
         _businessZip = string.Empty;
         _fein = string.Empty;
         _businessPhone = string.Empty;
         _businessFax = string.Empty;
         // Once this line runs, no field is null. That holds until a setter is given null, or
         // SetValues receives a key whose value is null.
         _businessEmail = string.Empty;
      }

      /// <summary>
      /// Writes a TypeScript class with one string property per field, each initialised to the
      /// current value. Values go inside single quotes, with quotes, backslashes and line breaks
      /// escaped. The line order follows the field order used by the other two generators.
      /// </summary>
      public string GenerateTypescript()
      {
         // Each call builds its text in a fresh LiteralBuilder and returns it. Calls therefore
         // share no output, and repeated calls on an unchanged profile return equal strings. The
         // TypeScript and JavaScript generators both pass false to the builder.
         LiteralBuilder sb = new LiteralBuilder(false);

         // The dashed // line is a TypeScript comment and does not affect the class. It only marks
         // where this block starts when several outputs are joined.
         sb.AppendLine("//-------------------------");
         // The class name is fixed as Individual for every profile. Outputs differ only in their
         // literal values, not in the names they declare. The spaces after the brace are written
         // into the output as they stand.
         sb.AppendLine("class Individual {                          ");
         // Each line ends with "\n", while the AppendLine calls use Environment.NewLine. On
         // Windows the output therefore mixes line endings.
         sb.AppendFormat("     first_name : string = '{0}';\n", FirstName);
         // Each property name is exactly the snake_case key that SetValues reads. The generated
         // source can therefore be mapped back to a dictionary by name. For example, MiddleInitial
         // "Q" produces the line `middle_initial : string = 'Q';`.
         sb.AppendFormat("     middle_initial : string = '{0}';\n", MiddleInitial);
         sb.AppendFormat("     last_name : string = '{0}';\n", LastName);
         sb.AppendFormat("     suffix : string = '{0}';\n", Suffix);
         sb.AppendFormat("     address : string = '{0}';\n", Address);
         sb.AppendFormat("     apartment_number : string = '{0}';\n", ApartmentNumber);
         sb.AppendFormat("     city : string = '{0}';\n", City);
         sb.AppendFormat("     state : string = '{0}';\n", State);
         sb.AppendFormat("     zip : string = '{0}';\n", Zip);
         sb.AppendFormat("     phone : string = '{0}';\n", Phone);
         sb.AppendFormat("     work_phone : string = '{0}';\n", WorkPhone);
         sb.AppendFormat("     mobile_phone : string = '{0}';\n", MobilePhone);
         sb.AppendFormat("     fax : string = '{0}';\n", Fax);
         sb.AppendFormat("     ssn : string = '{0}';\n", Ssn);
         sb.AppendFormat("     occupation : string = '{0}';\n", Occupation);
         sb.AppendFormat("     county : string = '{0}';\n", County);
         sb.AppendFormat("     school_code : string = '{0}';\n", SchoolCode);
         sb.AppendFormat("     email : string = '{0}';\n", Email);
         sb.AppendFormat("     blind : string = '{0}';\n", Blind);
         sb.AppendFormat("     sixty_five_plus : string = '{0}';\n", SixtyFivePlus);
         // The spouse lines come right after the filer's and use the same names with a spouse_
         // prefix. The one exception is spouse_65_plus, which does not follow the filer's
         // sixty_five_plus spelling.
         sb.AppendFormat("     spouse_first_name : string = '{0}';\n", SpouseFirstName);
         sb.AppendFormat("     spouse_middle_initial : string = '{0}';\n", SpouseMiddleInitial);
         sb.AppendFormat("     spouse_last_name : string = '{0}';\n", SpouseLastName);
         sb.AppendFormat("     spouse_suffix : string = '{0}';\n", SpouseSuffix);
         sb.AppendFormat("     spouse_address : string = '{0}';\n", SpouseAddress);
         sb.AppendFormat("     spouse_apartment_number : string = '{0}';\n", SpouseApartmentNumber);
         sb.AppendFormat("     spouse_city : string = '{0}';\n", SpouseCity);
         sb.AppendFormat("     spouse_state : string = '{0}';\n", SpouseState);
         sb.AppendFormat("     spouse_zip : string = '{0}';\n", SpouseZip);
         sb.AppendFormat("     spouse_phone : string = '{0}';\n", SpousePhone);
         sb.AppendFormat("     spouse_work_phone : string = '{0}';\n", SpouseWorkPhone);
         sb.AppendFormat("     spouse_mobile_phone : string = '{0}';\n", SpouseMobilePhone);
         sb.AppendFormat("     spouse_fax : string = '{0}';\n", SpouseFax);
         sb.AppendFormat("     spouse_ssn : string = '{0}';\n", SpouseSsn);
         sb.AppendFormat("     spouse_occupation : string = '{0}';\n", SpouseOccupation);
         sb.AppendFormat("     spouse_county : string = '{0}';\n", SpouseCounty);
         sb.AppendFormat("     spouse_school_code : string = '{0}';\n", SpouseSchoolCode);
         sb.AppendFormat("     spouse_email : string = '{0}';\n", SpouseEmail);
         sb.AppendFormat("     spouse_blind : string = '{0}';\n", SpouseBlind);
         sb.AppendFormat("     spouse_65_plus : string = '{0}';\n", Spouse65Plus);
         // The five filing-status flags are written as ordinary string properties. Any marking is
         // carried only by the text of each value, and several flags may be non-empty in the same
         // output.
         sb.AppendFormat("     single : string = '{0}';\n", Single);
         sb.AppendFormat("     married_joint : string = '{0}';\n", MarriedJoint);
         sb.AppendFormat("     married_separate : string = '{0}';\n", MarriedSeparate);
         sb.AppendFormat("     head_of_household : string = '{0}';\n", HeadOfHousehold);
         sb.AppendFormat("     widow_widower : string = '{0}';\n", WidowWidower);
         sb.AppendFormat("     direct_deposit_checking : string = '{0}';\n", DirectDepositChecking);
         sb.AppendFormat("     direct_deposit_savings : string = '{0}';\n", DirectDepositSavings);
         sb.AppendFormat("     routing_number : string = '{0}';\n", RoutingNumber);
         sb.AppendFormat("     account_number : string = '{0}';\n", AccountNumber);
         // The dependent properties are written for all six slots every time, in slot order, with
         // empty slots giving ''. The output never omits a property, so its shape is the same for
         // every profile.
         sb.AppendFormat("     dependent1_first_name : string = '{0}';\n", Dependent1FirstName);
         sb.AppendFormat("     dependent1_last_name : string = '{0}';\n", Dependent1LastName);
         sb.AppendFormat("     dependent1_ssn : string = '{0}';\n", Dependent1Ssn);
         sb.AppendFormat("     dependent1_relationship : string = '{0}';\n", Dependent1Relationship);
         sb.AppendFormat("     dependent1_dob : string = '{0}';\n", Dependent1Dob);
         sb.AppendFormat("     dependent2_first_name : string = '{0}';\n", Dependent2FirstName);
         sb.AppendFormat("     dependent2_last_name : string = '{0}';\n", Dependent2LastName);
         sb.AppendFormat("     dependent2_ssn : string = '{0}';\n", Dependent2Ssn);
         sb.AppendFormat("     dependent2_relationship : string = '{0}';\n", Dependent2Relationship);
         sb.AppendFormat("     dependent2_dob : string = '{0}';\n", Dependent2Dob);
         sb.AppendFormat("     dependent3_first_name : string = '{0}';\n", Dependent3FirstName);
         sb.AppendFormat("     dependent3_last_name : string = '{0}';\n", Dependent3LastName);
         sb.AppendFormat("     dependent3_ssn : string = '{0}';\n", Dependent3Ssn);
         sb.AppendFormat("     dependent3_relationship : string = '{0}';\n", Dependent3Relationship);
         sb.AppendFormat("     dependent3_dob : string = '{0}';\n", Dependent3Dob);
         sb.AppendFormat("     dependent4_first_name : string = '{0}';\n", Dependent4FirstName);
         sb.AppendFormat("     dependent4_last_name : string = '{0}';\n", Dependent4LastName);
         sb.AppendFormat("     dependent4_ssn : string = '{0}';\n", Dependent4Ssn);
         sb.AppendFormat("     dependent4_relationship : string = '{0}';\n", Dependent4Relationship);
         sb.AppendFormat("     dependent4_dob : string = '{0}';\n", Dependent4Dob);
         sb.AppendFormat("     dependent5_first_name : string = '{0}';\n", Dependent5FirstName);
         sb.AppendFormat("     dependent5_last_name : string = '{0}';\n", Dependent5LastName);
         sb.AppendFormat("     dependent5_ssn : string = '{0}';\n", Dependent5Ssn);
         sb.AppendFormat("     dependent5_relationship : string = '{0}';\n", Dependent5Relationship);
         sb.AppendFormat("     dependent5_dob : string = '{0}';\n", Dependent5Dob);
         sb.AppendFormat("     dependent6_first_name : string = '{0}';\n", Dependent6FirstName);
         sb.AppendFormat("     dependent6_last_name : string = '{0}';\n", Dependent6LastName);
         sb.AppendFormat("     dependent6_ssn : string = '{0}';\n", Dependent6Ssn);
         sb.AppendFormat("     dependent6_relationship : string = '{0}';\n", Dependent6Relationship);
         sb.AppendFormat("     dependent6_dob : string = '{0}';\n", Dependent6Dob);
         // The business lines close the property list. Their names, including business_address2
         // and fein, must stay identical to the SetValues keys for the mapping back to hold.
         sb.AppendFormat("     business_name : string = '{0}';\n", BusinessName);
         sb.AppendFormat("     business_address : string = '{0}';\n", BusinessAddress);
         sb.AppendFormat("     business_address2 : string = '{0}';\n", BusinessAddress2);
         sb.AppendFormat("     business_city : string = '{0}';\n", BusinessCity);
         sb.AppendFormat("     business_state : string = '{0}';\n", BusinessState);
         sb.AppendFormat("     business_zip : string = '{0}';\n", BusinessZip);
         sb.AppendFormat("     fein : string = '{0}';\n", Fein);
         sb.AppendFormat("     business_phone : string = '{0}';\n", BusinessPhone);
         sb.AppendFormat("     business_fax : string = '{0}';\n", BusinessFax);
         // This is the last property, and it matches the last field in Reset and SetValues. A new
         // field added to the class needs a line here at the matching position.
         sb.AppendFormat("     business_email : string = '{0}';\n", BusinessEmail);
         // The trailing blank line separates this class from whatever output is appended after it.
         sb.AppendLine("}");
         sb.AppendLine(string.Empty);

         // The string is returned and nothing is cached. Changing a property and calling again
         // produces new output that reflects the change.
         return sb.ToString();
      }

      /// <summary>
      /// Writes a JavaScript constructor wrapped in an immediately invoked function, then assigns
      /// it to Profiles.Individual. The code that loads this output must already define a Profiles
      /// object, or the last statement throws.
      /// </summary>
      public string GenerateJavascript()
      {
         // The JavaScript generator uses the same builder setting as the TypeScript one. The two
         // outputs differ only in the surrounding syntax and in how each value is assigned.
         LiteralBuilder sb = new LiteralBuilder(false);

         // A // line is also a comment in JavaScript. The separator works the same way as in the
         // TypeScript output.
         sb.AppendLine("//-----------------------------");
         // The outer function runs at once, and its return value, the inner constructor, becomes
         // the var named Individual. Only that one name is declared at the level where the output
         // is loaded.
         sb.AppendLine("var Individual = (function () {");
         // The constructor takes no arguments because every value is written into its body as a
         // literal. Every `new Individual()` built from one output holds the same strings.
         sb.AppendLine("function Individual() {");
         // A null property formats as an empty string, so the result is '' rather than 'null'.
         sb.AppendFormat("    this.first_name = '{0}';\n", FirstName);
         // Each `this.` assignment creates an own property on the new instance at construction,
         // using the same snake_case names as the SetValues keys.
         sb.AppendFormat("    this.middle_initial = '{0}';\n", MiddleInitial);
         sb.AppendFormat("    this.last_name = '{0}';\n", LastName);
         sb.AppendFormat("    this.suffix = '{0}';\n", Suffix);
         sb.AppendFormat("    this.address = '{0}';\n", Address);
         sb.AppendFormat("    this.apartment_number = '{0}';\n", ApartmentNumber);
         sb.AppendFormat("    this.city = '{0}';\n", City);
         sb.AppendFormat("    this.state = '{0}';\n", State);
         sb.AppendFormat("    this.zip = '{0}';\n", Zip);
         sb.AppendFormat("    this.phone = '{0}';\n", Phone);
         sb.AppendFormat("    this.work_phone = '{0}';\n", WorkPhone);
         sb.AppendFormat("    this.mobile_phone = '{0}';\n", MobilePhone);
         sb.AppendFormat("    this.fax = '{0}';\n", Fax);
         sb.AppendFormat("    this.ssn = '{0}';\n", Ssn);
         sb.AppendFormat("    this.occupation = '{0}';\n", Occupation);
         sb.AppendFormat("    this.county = '{0}';\n", County);
         sb.AppendFormat("    this.school_code = '{0}';\n", SchoolCode);
         sb.AppendFormat("    this.email = '{0}';\n", Email);
         sb.AppendFormat("    this.blind = '{0}';\n", Blind);
         sb.AppendFormat("    this.sixty_five_plus = '{0}';\n", SixtyFivePlus);
         // The spouse assignments mirror the filer's. They include spouse_65_plus, whose spelling
         // differs from the filer's sixty_five_plus, so code that reads the object needs both
         // names as written.
         sb.AppendFormat("    this.spouse_first_name = '{0}';\n", SpouseFirstName);
         sb.AppendFormat("    this.spouse_middle_initial = '{0}';\n", SpouseMiddleInitial);
         sb.AppendFormat("    this.spouse_last_name = '{0}';\n", SpouseLastName);
         sb.AppendFormat("    this.spouse_suffix = '{0}';\n", SpouseSuffix);
         sb.AppendFormat("    this.spouse_address = '{0}';\n", SpouseAddress);
         sb.AppendFormat("    this.spouse_apartment_number = '{0}';\n", SpouseApartmentNumber);
         sb.AppendFormat("    this.spouse_city = '{0}';\n", SpouseCity);
         sb.AppendFormat("    this.spouse_state = '{0}';\n", SpouseState);
         sb.AppendFormat("    this.spouse_zip = '{0}';\n", SpouseZip);
         sb.AppendFormat("    this.spouse_phone = '{0}';\n", SpousePhone);
         sb.AppendFormat("    this.spouse_work_phone = '{0}';\n", SpouseWorkPhone);
         sb.AppendFormat("    this.spouse_mobile_phone = '{0}';\n", SpouseMobilePhone);
         sb.AppendFormat("    this.spouse_fax = '{0}';\n", SpouseFax);
         sb.AppendFormat("    this.spouse_ssn = '{0}';\n", SpouseSsn);
         sb.AppendFormat("    this.spouse_occupation = '{0}';\n", SpouseOccupation);
         sb.AppendFormat("    this.spouse_county = '{0}';\n", SpouseCounty);
         sb.AppendFormat("    this.spouse_school_code = '{0}';\n", SpouseSchoolCode);
         sb.AppendFormat("    this.spouse_email = '{0}';\n", SpouseEmail);
         sb.AppendFormat("    this.spouse_blind = '{0}';\n", SpouseBlind);
         sb.AppendFormat("    this.spouse_65_plus = '{0}';\n", Spouse65Plus);
         // In JavaScript the empty string is falsy and any non-empty string is truthy. A
         // truthiness test on these flags therefore reflects whether any text is stored, not what
         // that text says.
         sb.AppendFormat("    this.single = '{0}';\n", Single);
         sb.AppendFormat("    this.married_joint = '{0}';\n", MarriedJoint);
         sb.AppendFormat("    this.married_separate = '{0}';\n", MarriedSeparate);
         sb.AppendFormat("    this.head_of_household = '{0}';\n", HeadOfHousehold);
         sb.AppendFormat("    this.widow_widower = '{0}';\n", WidowWidower);
         sb.AppendFormat("    this.direct_deposit_checking = '{0}';\n", DirectDepositChecking);
         sb.AppendFormat("    this.direct_deposit_savings = '{0}';\n", DirectDepositSavings);
         sb.AppendFormat("    this.routing_number = '{0}';\n", RoutingNumber);
         sb.AppendFormat("    this.account_number = '{0}';\n", AccountNumber);
         // All six dependent slots are assigned on every instance, and empty slots hold ''. Code
         // that reads the object can test each slot's first name to find which slots carry data.
         sb.AppendFormat("    this.dependent1_first_name = '{0}';\n", Dependent1FirstName);
         sb.AppendFormat("    this.dependent1_last_name = '{0}';\n", Dependent1LastName);
         sb.AppendFormat("    this.dependent1_ssn = '{0}';\n", Dependent1Ssn);
         sb.AppendFormat("    this.dependent1_relationship = '{0}';\n", Dependent1Relationship);
         sb.AppendFormat("    this.dependent1_dob = '{0}';\n", Dependent1Dob);
         sb.AppendFormat("    this.dependent2_first_name = '{0}';\n", Dependent2FirstName);
         sb.AppendFormat("    this.dependent2_last_name = '{0}';\n", Dependent2LastName);
         sb.AppendFormat("    this.dependent2_ssn = '{0}';\n", Dependent2Ssn);
         sb.AppendFormat("    this.dependent2_relationship = '{0}';\n", Dependent2Relationship);
         sb.AppendFormat("    this.dependent2_dob = '{0}';\n", Dependent2Dob);
         sb.AppendFormat("    this.dependent3_first_name = '{0}';\n", Dependent3FirstName);
         sb.AppendFormat("    this.dependent3_last_name = '{0}';\n", Dependent3LastName);
         sb.AppendFormat("    this.dependent3_ssn = '{0}';\n", Dependent3Ssn);
         sb.AppendFormat("    this.dependent3_relationship = '{0}';\n", Dependent3Relationship);
         sb.AppendFormat("    this.dependent3_dob = '{0}';\n", Dependent3Dob);
         sb.AppendFormat("    this.dependent4_first_name = '{0}';\n", Dependent4FirstName);
         sb.AppendFormat("    this.dependent4_last_name = '{0}';\n", Dependent4LastName);
         sb.AppendFormat("    this.dependent4_ssn = '{0}';\n", Dependent4Ssn);
         sb.AppendFormat("    this.dependent4_relationship = '{0}';\n", Dependent4Relationship);
         sb.AppendFormat("    this.dependent4_dob = '{0}';\n", Dependent4Dob);
         sb.AppendFormat("    this.dependent5_first_name = '{0}';\n", Dependent5FirstName);
         sb.AppendFormat("    this.dependent5_last_name = '{0}';\n", Dependent5LastName);
         sb.AppendFormat("    this.dependent5_ssn = '{0}';\n", Dependent5Ssn);
         sb.AppendFormat("    this.dependent5_relationship = '{0}';\n", Dependent5Relationship);
         sb.AppendFormat("    this.dependent5_dob = '{0}';\n", Dependent5Dob);
         sb.AppendFormat("    this.dependent6_first_name = '{0}';\n", Dependent6FirstName);
         sb.AppendFormat("    this.dependent6_last_name = '{0}';\n", Dependent6LastName);
         sb.AppendFormat("    this.dependent6_ssn = '{0}';\n", Dependent6Ssn);
         sb.AppendFormat("    this.dependent6_relationship = '{0}';\n", Dependent6Relationship);
         sb.AppendFormat("    this.dependent6_dob = '{0}';\n", Dependent6Dob);
         // The business assignments end the constructor body. Their order matches the TypeScript
         // and Ruby outputs line for line.
         sb.AppendFormat("    this.business_name = '{0}';\n", BusinessName);
         sb.AppendFormat("    this.business_address = '{0}';\n", BusinessAddress);
         sb.AppendFormat("    this.business_address2 = '{0}';\n", BusinessAddress2);
         sb.AppendFormat("    this.business_city = '{0}';\n", BusinessCity);
         sb.AppendFormat("    this.business_state = '{0}';\n", BusinessState);
         sb.AppendFormat("    this.business_zip = '{0}';\n", BusinessZip);
         sb.AppendFormat("    this.fein = '{0}';\n", Fein);
         sb.AppendFormat("    this.business_phone = '{0}';\n", BusinessPhone);
         sb.AppendFormat("    this.business_fax = '{0}';\n", BusinessFax);
         sb.AppendFormat("    this.business_email = '{0}';\n", BusinessEmail);
         // This brace closes the constructor only. The outer function is still open until the
         // return and the call that follow.
         sb.AppendLine("}");
         // The outer function returns the inner constructor, which is what the enclosing var
         // receives.
         sb.AppendLine("return Individual;");
         // `})();` closes the outer function and calls it straight away. Without the trailing
         // parentheses, Individual would hold the wrapper instead of the constructor.
         sb.AppendLine("})();");
         // This attaches the class to a shared namespace instead of a global. Several generated
         // profile classes can then sit side by side under Profiles.
         sb.AppendLine("Profiles.Individual = Individual;");
         // The blank line ends the block in the same way as the TypeScript output.
         sb.AppendLine(string.Empty);

         // The result is plain text. Nothing here loads or runs it, so the Profiles requirement
         // applies only where this text is later executed.
         return sb.ToString();
      }

      /// <summary>
      /// Writes a Ruby class in which each field is a one-line method returning a literal string.
      /// The values are fixed when the source is generated, not read at run time.
      /// </summary>
      public string GenerateRuby()
      {
         // The Ruby generator passes true to the builder, unlike the other two. Whatever that flag
         // changes is decided inside LiteralBuilder, and switching it to false would give Ruby the
         // same builder setting as the TypeScript and JavaScript outputs.
         LiteralBuilder sb = new LiteralBuilder(true);

         // Ruby comments start with #, so the separator line uses that character instead of //.
         sb.AppendLine("#-------------------------");
         // Loading two of these outputs into one Ruby process reopens the same Individual class.
         // The later method definitions then replace the earlier ones, so the last profile loaded
         // wins.
         sb.AppendLine("class Individual");
         // The semicolons let each method fit on one line. These are instance methods, so a caller
         // reads them as Individual.new.first_name. Each body is a single-quoted Ruby string
         // holding the value.
         sb.AppendFormat("     def first_name; '{0}'; end\n", FirstName);
         sb.AppendFormat("     def middle_initial; '{0}'; end\n", MiddleInitial);
         sb.AppendFormat("     def last_name; '{0}'; end\n", LastName);
         sb.AppendFormat("     def suffix; '{0}'; end\n", Suffix);
         sb.AppendFormat("     def address; '{0}'; end\n", Address);
         sb.AppendFormat("     def apartment_number; '{0}'; end\n", ApartmentNumber);
         sb.AppendFormat("     def city; '{0}'; end\n", City);
         sb.AppendFormat("     def state; '{0}'; end\n", State);
         sb.AppendFormat("     def zip; '{0}'; end\n", Zip);
         sb.AppendFormat("     def phone; '{0}'; end\n", Phone);
         sb.AppendFormat("     def work_phone; '{0}'; end\n", WorkPhone);
         sb.AppendFormat("     def mobile_phone; '{0}'; end\n", MobilePhone);
         sb.AppendFormat("     def fax; '{0}'; end\n", Fax);
         sb.AppendFormat("     def ssn; '{0}'; end\n", Ssn);
         sb.AppendFormat("     def occupation; '{0}'; end\n", Occupation);
         sb.AppendFormat("     def county; '{0}'; end\n", County);
         sb.AppendFormat("     def school_code; '{0}'; end\n", SchoolCode);
         sb.AppendFormat("     def email; '{0}'; end\n", Email);
         sb.AppendFormat("     def blind; '{0}'; end\n", Blind);
         sb.AppendFormat("     def sixty_five_plus; '{0}'; end\n", SixtyFivePlus);
         // The spouse methods follow the filer's, including spouse_65_plus. That name is a valid
         // Ruby method name because it starts with a letter.
         sb.AppendFormat("     def spouse_first_name; '{0}'; end\n", SpouseFirstName);
         sb.AppendFormat("     def spouse_middle_initial; '{0}'; end\n", SpouseMiddleInitial);
         sb.AppendFormat("     def spouse_last_name; '{0}'; end\n", SpouseLastName);
         sb.AppendFormat("     def spouse_suffix; '{0}'; end\n", SpouseSuffix);
         sb.AppendFormat("     def spouse_address; '{0}'; end\n", SpouseAddress);
         sb.AppendFormat("     def spouse_apartment_number; '{0}'; end\n", SpouseApartmentNumber);
         sb.AppendFormat("     def spouse_city; '{0}'; end\n", SpouseCity);
         sb.AppendFormat("     def spouse_state; '{0}'; end\n", SpouseState);
         sb.AppendFormat("     def spouse_zip; '{0}'; end\n", SpouseZip);
         sb.AppendFormat("     def spouse_phone; '{0}'; end\n", SpousePhone);
         sb.AppendFormat("     def spouse_work_phone; '{0}'; end\n", SpouseWorkPhone);
         sb.AppendFormat("     def spouse_mobile_phone; '{0}'; end\n", SpouseMobilePhone);
         sb.AppendFormat("     def spouse_fax; '{0}'; end\n", SpouseFax);
         sb.AppendFormat("     def spouse_ssn; '{0}'; end\n", SpouseSsn);
         sb.AppendFormat("     def spouse_occupation; '{0}'; end\n", SpouseOccupation);
         sb.AppendFormat("     def spouse_county; '{0}'; end\n", SpouseCounty);
         sb.AppendFormat("     def spouse_school_code; '{0}'; end\n", SpouseSchoolCode);
         sb.AppendFormat("     def spouse_email; '{0}'; end\n", SpouseEmail);
         sb.AppendFormat("     def spouse_blind; '{0}'; end\n", SpouseBlind);
         sb.AppendFormat("     def spouse_65_plus; '{0}'; end\n", Spouse65Plus);
         // The filing-status flags become methods returning strings. In Ruby both '' and any other
         // string are truthy, so a caller has to compare the text rather than test the value
         // directly.
         sb.AppendFormat("     def single; '{0}'; end\n", Single);
         sb.AppendFormat("     def married_joint; '{0}'; end\n", MarriedJoint);
         sb.AppendFormat("     def married_separate; '{0}'; end\n", MarriedSeparate);
         sb.AppendFormat("     def head_of_household; '{0}'; end\n", HeadOfHousehold);
         sb.AppendFormat("     def widow_widower; '{0}'; end\n", WidowWidower);
         sb.AppendFormat("     def direct_deposit_checking; '{0}'; end\n", DirectDepositChecking);
         sb.AppendFormat("     def direct_deposit_savings; '{0}'; end\n", DirectDepositSavings);
         sb.AppendFormat("     def routing_number; '{0}'; end\n", RoutingNumber);
         sb.AppendFormat("     def account_number; '{0}'; end\n", AccountNumber);
         // All six dependent slots produce methods, empty or not. The Ruby class therefore always
         // has the same 89 methods, whatever data the profile holds.
         sb.AppendFormat("     def dependent1_first_name; '{0}'; end\n", Dependent1FirstName);
         sb.AppendFormat("     def dependent1_last_name; '{0}'; end\n", Dependent1LastName);
         sb.AppendFormat("     def dependent1_ssn; '{0}'; end\n", Dependent1Ssn);
         sb.AppendFormat("     def dependent1_relationship; '{0}'; end\n", Dependent1Relationship);
         sb.AppendFormat("     def dependent1_dob; '{0}'; end\n", Dependent1Dob);
         sb.AppendFormat("     def dependent2_first_name; '{0}'; end\n", Dependent2FirstName);
         sb.AppendFormat("     def dependent2_last_name; '{0}'; end\n", Dependent2LastName);
         sb.AppendFormat("     def dependent2_ssn; '{0}'; end\n", Dependent2Ssn);
         sb.AppendFormat("     def dependent2_relationship; '{0}'; end\n", Dependent2Relationship);
         sb.AppendFormat("     def dependent2_dob; '{0}'; end\n", Dependent2Dob);
         sb.AppendFormat("     def dependent3_first_name; '{0}'; end\n", Dependent3FirstName);
         sb.AppendFormat("     def dependent3_last_name; '{0}'; end\n", Dependent3LastName);
         sb.AppendFormat("     def dependent3_ssn; '{0}'; end\n", Dependent3Ssn);
         sb.AppendFormat("     def dependent3_relationship; '{0}'; end\n", Dependent3Relationship);
         sb.AppendFormat("     def dependent3_dob; '{0}'; end\n", Dependent3Dob);
         sb.AppendFormat("     def dependent4_first_name; '{0}'; end\n", Dependent4FirstName);
         sb.AppendFormat("     def dependent4_last_name; '{0}'; end\n", Dependent4LastName);
         sb.AppendFormat("     def dependent4_ssn; '{0}'; end\n", Dependent4Ssn);
         sb.AppendFormat("     def dependent4_relationship; '{0}'; end\n", Dependent4Relationship);
         sb.AppendFormat("     def dependent4_dob; '{0}'; end\n", Dependent4Dob);
         sb.AppendFormat("     def dependent5_first_name; '{0}'; end\n", Dependent5FirstName);
         sb.AppendFormat("     def dependent5_last_name; '{0}'; end\n", Dependent5LastName);
         sb.AppendFormat("     def dependent5_ssn; '{0}'; end\n", Dependent5Ssn);
         sb.AppendFormat("     def dependent5_relationship; '{0}'; end\n", Dependent5Relationship);
         sb.AppendFormat("     def dependent5_dob; '{0}'; end\n", Dependent5Dob);
         sb.AppendFormat("     def dependent6_first_name; '{0}'; end\n", Dependent6FirstName);
         sb.AppendFormat("     def dependent6_last_name; '{0}'; end\n", Dependent6LastName);
         sb.AppendFormat("     def dependent6_ssn; '{0}'; end\n", Dependent6Ssn);
         sb.AppendFormat("     def dependent6_relationship; '{0}'; end\n", Dependent6Relationship);
         sb.AppendFormat("     def dependent6_dob; '{0}'; end\n", Dependent6Dob);
         // The business methods end the class body, in the same order as the other two outputs.
         sb.AppendFormat("     def business_name; '{0}'; end\n", BusinessName);
         sb.AppendFormat("     def business_address; '{0}'; end\n", BusinessAddress);
         sb.AppendFormat("     def business_address2; '{0}'; end\n", BusinessAddress2);
         sb.AppendFormat("     def business_city; '{0}'; end\n", BusinessCity);
         sb.AppendFormat("     def business_state; '{0}'; end\n", BusinessState);
         sb.AppendFormat("     def business_zip; '{0}'; end\n", BusinessZip);
         sb.AppendFormat("     def fein; '{0}'; end\n", Fein);
         sb.AppendFormat("     def business_phone; '{0}'; end\n", BusinessPhone);
         sb.AppendFormat("     def business_fax; '{0}'; end\n", BusinessFax);
         sb.AppendFormat("     def business_email; '{0}'; end\n", BusinessEmail);
         // Ruby closes the class with end rather than a brace.
         sb.AppendLine("end");
         // The blank line keeps Ruby blocks apart when outputs are joined, the same as in the
         // other generators.
         sb.AppendLine(string.Empty);

         // As with the other generators, the Ruby text is rebuilt from the current fields on each
         // call and is not stored.
         return sb.ToString();
      }

      /// <summary>
      /// Overwrites every field. A key missing from the map sets that field to empty, so passing a
      /// partial map clears everything it does not mention. It never merges with the current
      /// values. Lookup uses the dictionary's own comparer, which is case-sensitive by default, so
      /// "First_Name" would not match "first_name". A null map throws on the first ContainsKey
      /// call. A key that is present with a null value stores null. Keys the map has but this
      /// method does not read are ignored.
      /// </summary>
      public void SetValues(Dictionary<string, string> fieldEntries)
      {
         // Each field is set from its own snake_case key, matching the name the generators emit.
         // For example, { "first_name": "Ann" } gives FirstName "Ann" and every other field "".
         _firstName = fieldEntries.ContainsKey("first_name") ? fieldEntries["first_name"] : string.Empty;
         // A key that is present with an empty value and a key that is absent both leave the field
         // as "". After the call the profile cannot tell which of the two happened.
         _middleInitial = fieldEntries.ContainsKey("middle_initial") ? fieldEntries["middle_initial"] : string.Empty;
         _lastName = fieldEntries.ContainsKey("last_name") ? fieldEntries["last_name"] : string.Empty;
         _suffix = fieldEntries.ContainsKey("suffix") ? fieldEntries["suffix"] : string.Empty;
         _address = fieldEntries.ContainsKey("address") ? fieldEntries["address"] : string.Empty;
         _apartmentNumber = fieldEntries.ContainsKey("apartment_number") ? fieldEntries["apartment_number"] : string.Empty;
         _city = fieldEntries.ContainsKey("city") ? fieldEntries["city"] : string.Empty;
         _state = fieldEntries.ContainsKey("state") ? fieldEntries["state"] : string.Empty;
         _zip = fieldEntries.ContainsKey("zip") ? fieldEntries["zip"] : string.Empty;
         _phone = fieldEntries.ContainsKey("phone") ? fieldEntries["phone"] : string.Empty;
         _workPhone = fieldEntries.ContainsKey("work_phone") ? fieldEntries["work_phone"] : string.Empty;
         _mobilePhone = fieldEntries.ContainsKey("mobile_phone") ? fieldEntries["mobile_phone"] : string.Empty;
         _fax = fieldEntries.ContainsKey("fax") ? fieldEntries["fax"] : string.Empty;
         _ssn = fieldEntries.ContainsKey("ssn") ? fieldEntries["ssn"] : string.Empty;
         _occupation = fieldEntries.ContainsKey("occupation") ? fieldEntries["occupation"] : string.Empty;
         _county = fieldEntries.ContainsKey("county") ? fieldEntries["county"] : string.Empty;
         _schoolCode = fieldEntries.ContainsKey("school_code") ? fieldEntries["school_code"] : string.Empty;
         _email = fieldEntries.ContainsKey("email") ? fieldEntries["email"] : string.Empty;
         _blind = fieldEntries.ContainsKey("blind") ? fieldEntries["blind"] : string.Empty;
         // The filer's key is spelled sixty_five_plus, while the spouse's is spouse_65_plus. A
         // caller must use each spelling exactly, because lookup is by exact key.
         _sixtyFivePlus = fieldEntries.ContainsKey("sixty_five_plus") ? fieldEntries["sixty_five_plus"] : string.Empty;
         // The spouse keys are read in the same pass, so a map that holds only filer keys leaves
         // every spouse field empty.
         _spouseFirstName = fieldEntries.ContainsKey("spouse_first_name") ? fieldEntries["spouse_first_name"] : string.Empty;
         _spouseMiddleInitial = fieldEntries.ContainsKey("spouse_middle_initial") ? fieldEntries["spouse_middle_initial"] : string.Empty;
         _spouseLastName = fieldEntries.ContainsKey("spouse_last_name") ? fieldEntries["spouse_last_name"] : string.Empty;
         _spouseSuffix = fieldEntries.ContainsKey("spouse_suffix") ? fieldEntries["spouse_suffix"] : string.Empty;
         _spouseAddress = fieldEntries.ContainsKey("spouse_address") ? fieldEntries["spouse_address"] : string.Empty;
         _spouseApartmentNumber = fieldEntries.ContainsKey("spouse_apartment_number") ? fieldEntries["spouse_apartment_number"] : string.Empty;
         _spouseCity = fieldEntries.ContainsKey("spouse_city") ? fieldEntries["spouse_city"] : string.Empty;
         _spouseState = fieldEntries.ContainsKey("spouse_state") ? fieldEntries["spouse_state"] : string.Empty;
         _spouseZip = fieldEntries.ContainsKey("spouse_zip") ? fieldEntries["spouse_zip"] : string.Empty;
         _spousePhone = fieldEntries.ContainsKey("spouse_phone") ? fieldEntries["spouse_phone"] : string.Empty;
         _spouseWorkPhone = fieldEntries.ContainsKey("spouse_work_phone") ? fieldEntries["spouse_work_phone"] : string.Empty;
         _spouseMobilePhone = fieldEntries.ContainsKey("spouse_mobile_phone") ? fieldEntries["spouse_mobile_phone"] : string.Empty;
         _spouseFax = fieldEntries.ContainsKey("spouse_fax") ? fieldEntries["spouse_fax"] : string.Empty;
         _spouseSsn = fieldEntries.ContainsKey("spouse_ssn") ? fieldEntries["spouse_ssn"] : string.Empty;
         _spouseOccupation = fieldEntries.ContainsKey("spouse_occupation") ? fieldEntries["spouse_occupation"] : string.Empty;
         _spouseCounty = fieldEntries.ContainsKey("spouse_county") ? fieldEntries["spouse_county"] : string.Empty;
         _spouseSchoolCode = fieldEntries.ContainsKey("spouse_school_code") ? fieldEntries["spouse_school_code"] : string.Empty;
         _spouseEmail = fieldEntries.ContainsKey("spouse_email") ? fieldEntries["spouse_email"] : string.Empty;
         _spouseBlind = fieldEntries.ContainsKey("spouse_blind") ? fieldEntries["spouse_blind"] : string.Empty;
         _spouse65Plus = fieldEntries.ContainsKey("spouse_65_plus") ? fieldEntries["spouse_65_plus"] : string.Empty;
         // Each status key is read on its own. A map that marks several statuses is stored as
         // given, and nothing here resolves the conflict.
         _single = fieldEntries.ContainsKey("single") ? fieldEntries["single"] : string.Empty;
         _marriedJoint = fieldEntries.ContainsKey("married_joint") ? fieldEntries["married_joint"] : string.Empty;
         _marriedSeparate = fieldEntries.ContainsKey("married_separate") ? fieldEntries["married_separate"] : string.Empty;
         _headOfHousehold = fieldEntries.ContainsKey("head_of_household") ? fieldEntries["head_of_household"] : string.Empty;
         _widowWidower = fieldEntries.ContainsKey("widow_widower") ? fieldEntries["widow_widower"] : string.Empty;
         // The direct-deposit keys are read independently of routing_number and account_number.
         // Any combination of present and absent keys is accepted.
         _directDepositChecking = fieldEntries.ContainsKey("direct_deposit_checking") ? fieldEntries["direct_deposit_checking"] : string.Empty;
         _directDepositSavings = fieldEntries.ContainsKey("direct_deposit_savings") ? fieldEntries["direct_deposit_savings"] : string.Empty;
         _routingNumber = fieldEntries.ContainsKey("routing_number") ? fieldEntries["routing_number"] : string.Empty;
         _accountNumber = fieldEntries.ContainsKey("account_number") ? fieldEntries["account_number"] : string.Empty;
         // Only the slots dependent1 to dependent6 are read. A key such as dependent7_first_name
         // is ignored without error, because only the keys named in this method are read.
         _dependent1FirstName = fieldEntries.ContainsKey("dependent1_first_name") ? fieldEntries["dependent1_first_name"] : string.Empty;
         _dependent1LastName = fieldEntries.ContainsKey("dependent1_last_name") ? fieldEntries["dependent1_last_name"] : string.Empty;
         _dependent1Ssn = fieldEntries.ContainsKey("dependent1_ssn") ? fieldEntries["dependent1_ssn"] : string.Empty;
         _dependent1Relationship = fieldEntries.ContainsKey("dependent1_relationship") ? fieldEntries["dependent1_relationship"] : string.Empty;
         _dependent1Dob = fieldEntries.ContainsKey("dependent1_dob") ? fieldEntries["dependent1_dob"] : string.Empty;
         _dependent2FirstName = fieldEntries.ContainsKey("dependent2_first_name") ? fieldEntries["dependent2_first_name"] : string.Empty;
         _dependent2LastName = fieldEntries.ContainsKey("dependent2_last_name") ? fieldEntries["dependent2_last_name"] : string.Empty;
         _dependent2Ssn = fieldEntries.ContainsKey("dependent2_ssn") ? fieldEntries["dependent2_ssn"] : string.Empty;
         _dependent2Relationship = fieldEntries.ContainsKey("dependent2_relationship") ? fieldEntries["dependent2_relationship"] : string.Empty;
         _dependent2Dob = fieldEntries.ContainsKey("dependent2_dob") ? fieldEntries["dependent2_dob"] : string.Empty;
         _dependent3FirstName = fieldEntries.ContainsKey("dependent3_first_name") ? fieldEntries["dependent3_first_name"] : string.Empty;
         _dependent3LastName = fieldEntries.ContainsKey("dependent3_last_name") ? fieldEntries["dependent3_last_name"] : string.Empty;
         _dependent3Ssn = fieldEntries.ContainsKey("dependent3_ssn") ? fieldEntries["dependent3_ssn"] : string.Empty;
         _dependent3Relationship = fieldEntries.ContainsKey("dependent3_relationship") ? fieldEntries["dependent3_relationship"] : string.Empty;
         _dependent3Dob = fieldEntries.ContainsKey("dependent3_dob") ? fieldEntries["dependent3_dob"] : string.Empty;
         _dependent4FirstName = fieldEntries.ContainsKey("dependent4_first_name") ? fieldEntries["dependent4_first_name"] : string.Empty;
         _dependent4LastName = fieldEntries.ContainsKey("dependent4_last_name") ? fieldEntries["dependent4_last_name"] : string.Empty;
         _dependent4Ssn = fieldEntries.ContainsKey("dependent4_ssn") ? fieldEntries["dependent4_ssn"] : string.Empty;
         _dependent4Relationship = fieldEntries.ContainsKey("dependent4_relationship") ? fieldEntries["dependent4_relationship"] : string.Empty;
         _dependent4Dob = fieldEntries.ContainsKey("dependent4_dob") ? fieldEntries["dependent4_dob"] : string.Empty;
         _dependent5FirstName = fieldEntries.ContainsKey("dependent5_first_name") ? fieldEntries["dependent5_first_name"] : string.Empty;
         _dependent5LastName = fieldEntries.ContainsKey("dependent5_last_name") ? fieldEntries["dependent5_last_name"] : string.Empty;
         _dependent5Ssn = fieldEntries.ContainsKey("dependent5_ssn") ? fieldEntries["dependent5_ssn"] : string.Empty;
         _dependent5Relationship = fieldEntries.ContainsKey("dependent5_relationship") ? fieldEntries["dependent5_relationship"] : string.Empty;
         _dependent5Dob = fieldEntries.ContainsKey("dependent5_dob") ? fieldEntries["dependent5_dob"] : string.Empty;
         _dependent6FirstName = fieldEntries.ContainsKey("dependent6_first_name") ? fieldEntries["dependent6_first_name"] : string.Empty;
         _dependent6LastName = fieldEntries.ContainsKey("dependent6_last_name") ? fieldEntries["dependent6_last_name"] : string.Empty;
         _dependent6Ssn = fieldEntries.ContainsKey("dependent6_ssn") ? fieldEntries["dependent6_ssn"] : string.Empty;
         _dependent6Relationship = fieldEntries.ContainsKey("dependent6_relationship") ? fieldEntries["dependent6_relationship"] : string.Empty;
         _dependent6Dob = fieldEntries.ContainsKey("dependent6_dob") ? fieldEntries["dependent6_dob"] : string.Empty;
         // The business keys are read last. A map with only personal data clears every business
         // field.
         _businessName = fieldEntries.ContainsKey("business_name") ? fieldEntries["business_name"] : string.Empty;
         _businessAddress = fieldEntries.ContainsKey("business_address") ? fieldEntries["business_address"] : string.Empty;
         // Whatever the map holds under business_address2 is stored as given. Random data places
         // the street name here, but a caller may use it differently.
         _businessAddress2 = fieldEntries.ContainsKey("business_address2") ? fieldEntries["business_address2"] : string.Empty;
         _businessCity = fieldEntries.ContainsKey("business_city") ? fieldEntries["business_city"] : string.Empty;
         _businessState = fieldEntries.ContainsKey("business_state") ? fieldEntries["business_state"] : string.Empty;
         _businessZip = fieldEntries.ContainsKey("business_zip") ? fieldEntries["business_zip"] : string.Empty;
         _fein = fieldEntries.ContainsKey("fein") ? fieldEntries["fein"] : string.Empty;
         _businessPhone = fieldEntries.ContainsKey("business_phone") ? fieldEntries["business_phone"] : string.Empty;
         _businessFax = fieldEntries.ContainsKey("business_fax") ? fieldEntries["business_fax"] : string.Empty;
         // This is the last of the 89 assignments. The method returns nothing and raises no
         // notice, so callers see the new values only the next time they read a property or
         // generate output.
         _businessEmail = fieldEntries.ContainsKey("business_email") ? fieldEntries["business_email"] : string.Empty;
      }

      /// <summary>
      /// Replaces the whole profile with random values. The random map contains every key SetValues
      /// reads, so no field is left over from earlier data.
      /// </summary>
      public void GenerateRandomData()
      {
         // Reset also replaces any null a caller stored through a setter, so no field is null at
         // the point where the draw begins.
         Reset();
         // The values are drawn before any field is assigned. An exception from the randomizer
         // therefore leaves the profile in the state Reset gave it.
         var fields = GenerateRandomValues();
         // The key map is used only here and then dropped; the profile keeps just the strings. If
         // a randomizer method returned null for some key, that null is stored, because SetValues
         // takes a present key's value as it is.
         SetValues(fields);
      }


      /// <summary>
      /// Builds one entry per profile field. The collection initializer calls Add in the order
      /// written, so the sequence of randomizer calls is fixed. With the same randomizer state, the
      /// same profile comes out. A repeated key would make Add throw ArgumentException. Every key
      /// must match a key read by SetValues, or that value is silently dropped.
      /// </summary>
      private Dictionary<string, string> GenerateRandomValues()
      {
         // The spouse and each dependent get their own name draws, so surnames are not forced to
         // match the filer's. Business address holds only a street number and business address2
         // holds the street name. Every yes/no field, including the five filing-status flags, is
         // drawn separately, so more than one status or none may be marked.
         return new Dictionary<string, string>
         {
            { "first_name", _randomizerUtils.GetFirstName() },
            { "middle_initial", _randomizerUtils.GetInitial() },
            { "last_name", _randomizerUtils.GetLastName() },
            { "suffix", _randomizerUtils.GetSuffix() },
            { "address", _randomizerUtils.GetStreetAddress() },
            { "apartment_number", _randomizerUtils.GetApartmentNumber() },
            { "city", _randomizerUtils.GetCityName() },
            { "state", _randomizerUtils.GetState2LetterAbreviation() },
            { "zip", _randomizerUtils.GetZipCode() },
            { "phone", _randomizerUtils.GetPhoneNumber() },
            { "work_phone", _randomizerUtils.GetPhoneNumber() },
            { "mobile_phone", _randomizerUtils.GetPhoneNumber() },
            { "fax", _randomizerUtils.GetPhoneNumber() },
            { "ssn", _randomizerUtils.GetSsn() },
            { "occupation", _randomizerUtils.GetOccupation() },
            { "county", _randomizerUtils.GetCounty() },
            { "school_code", _randomizerUtils.GetSchoolCode() },
            { "email", _randomizerUtils.GetEmail() },
            { "blind", _randomizerUtils.GetBooleanX() },
            { "sixty_five_plus", _randomizerUtils.GetBooleanX() },
            { "spouse_first_name", _randomizerUtils.GetFirstName() },
            { "spouse_middle_initial", _randomizerUtils.GetInitial() },
            { "spouse_last_name", _randomizerUtils.GetLastName() },
            { "spouse_suffix", _randomizerUtils.GetSuffix() },
            { "spouse_address", _randomizerUtils.GetStreetAddress() },
            { "spouse_apartment_number", _randomizerUtils.GetApartmentNumber() },
            { "spouse_city", _randomizerUtils.GetCityName() },
            { "spouse_state", _randomizerUtils.GetState2LetterAbreviation() },
            { "spouse_zip", _randomizerUtils.GetZipCode() },
            { "spouse_phone", _randomizerUtils.GetPhoneNumber() },
            { "spouse_work_phone", _randomizerUtils.GetPhoneNumber() },
            { "spouse_mobile_phone", _randomizerUtils.GetPhoneNumber() },
            { "spouse_fax", _randomizerUtils.GetPhoneNumber() },
            { "spouse_ssn", _randomizerUtils.GetSsn() },
            { "spouse_occupation", _randomizerUtils.GetOccupation() },
            { "spouse_county", _randomizerUtils.GetCounty() },
            { "spouse_school_code", _randomizerUtils.GetSchoolCode() },
            { "spouse_email", _randomizerUtils.GetEmail() },
            { "spouse_blind", _randomizerUtils.GetBooleanX() },
            { "spouse_65_plus", _randomizerUtils.GetBooleanX() },
            { "single", _randomizerUtils.GetBooleanX() },
            { "married_joint", _randomizerUtils.GetBooleanX() },
            { "married_separate", _randomizerUtils.GetBooleanX() },
            { "head_of_household", _randomizerUtils.GetBooleanX() },
            { "widow_widower", _randomizerUtils.GetBooleanX() },
            { "direct_deposit_checking", _randomizerUtils.GetBooleanX() },
            { "direct_deposit_savings", _randomizerUtils.GetBooleanX() },
            { "routing_number", _randomizerUtils.GetRoutingNumber() },
            { "account_number", _randomizerUtils.GetAccountNumber() },
            { "dependent1_first_name", _randomizerUtils.GetFirstName() },
            { "dependent1_last_name", _randomizerUtils.GetLastName() },
            { "dependent1_ssn", _randomizerUtils.GetSsn() },
            { "dependent1_relationship", _randomizerUtils.GetDependentRelationship() },
            { "dependent1_dob", _randomizerUtils.GetDateOfBirth() },
            { "dependent2_first_name", _randomizerUtils.GetFirstName() },
            { "dependent2_last_name", _randomizerUtils.GetLastName() },
            { "dependent2_ssn", _randomizerUtils.GetSsn() },
            { "dependent2_relationship", _randomizerUtils.GetDependentRelationship() },
            { "dependent2_dob", _randomizerUtils.GetDateOfBirth() },
            { "dependent3_first_name", _randomizerUtils.GetFirstName() },
            { "dependent3_last_name", _randomizerUtils.GetLastName() },
            { "dependent3_ssn", _randomizerUtils.GetSsn() },
            { "dependent3_relationship", _randomizerUtils.GetDependentRelationship() },
            { "dependent3_dob", _randomizerUtils.GetDateOfBirth() },
            { "dependent4_first_name", _randomizerUtils.GetFirstName() },
            { "dependent4_last_name", _randomizerUtils.GetLastName() },
            { "dependent4_ssn", _randomizerUtils.GetSsn() },
            { "dependent4_relationship", _randomizerUtils.GetDependentRelationship() },
            { "dependent4_dob", _randomizerUtils.GetDateOfBirth() },
            { "dependent5_first_name", _randomizerUtils.GetFirstName() },
            { "dependent5_last_name", _randomizerUtils.GetLastName() },
            { "dependent5_ssn", _randomizerUtils.GetSsn() },
            { "dependent5_relationship", _randomizerUtils.GetDependentRelationship() },
            { "dependent5_dob", _randomizerUtils.GetDateOfBirth() },
            { "dependent6_first_name", _randomizerUtils.GetFirstName() },
            { "dependent6_last_name", _randomizerUtils.GetLastName() },
            { "dependent6_ssn", _randomizerUtils.GetSsn() },
            { "dependent6_relationship", _randomizerUtils.GetDependentRelationship() },
            { "dependent6_dob", _randomizerUtils.GetDateOfBirth() },
            { "business_name", _randomizerUtils.GetBusinessName() },
            { "business_address", _randomizerUtils.GetStreetNumber() },
            { "business_address2", _randomizerUtils.GetStreetName() },
            { "business_city", _randomizerUtils.GetCityName() },
            { "business_state", _randomizerUtils.GetState2LetterAbreviation() },
            { "business_zip", _randomizerUtils.GetZipCode() },
            { "fein", _randomizerUtils.GetFein() },
            { "business_phone", _randomizerUtils.GetPhoneNumber() },
            { "business_fax", _randomizerUtils.GetPhoneNumber() },
            { "business_email", _randomizerUtils.GetEmail() }
         };
      }
   }
}
