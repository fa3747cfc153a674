namespace FormConversion.Shared.ScriptConverter
{
    /// <summary>
    /// The TypeScript that replaces the Ruby helper definitions recognised by the BlockConverter
    /// part BlockConverter.RewritePasses.cs. Each is a complete function under the Ruby name and parameters,
    /// emitted inside refreshCalculations().
    /// </summary>
    public static partial class StaticCode
    {
        /// <summary>
        /// def get_due_date(mon_end, year_end): the 15th of the fourth month after the year end
        /// month, "MM/15/YYYY".
        /// </summary>
        public const string GetDueDate =
@"function get_due_date(mon_end: any, year_end: any): any {
    var month = (parseInt(String(mon_end), 10) || 0) + 4;
    var year = parseInt(String(year_end), 10) || 0;
    if (month > 12) {
        month = month - 12;
        year = year + 1;
    }
    return (month < 10 ? '0' : '') + month + '/15/' + ('000' + year).slice(-4);
}";

        /// <summary>
        /// def get_due_date(mon_end, year_end, months): the 15th of the month that lies the given
        /// number of months after the year end month, "MM/15/YYYY".
        /// </summary>
        public const string GetDueDateVer2 =
@"function get_due_date(mon_end: any, year_end: any, months: any): any {
    var total = (parseInt(String(mon_end), 10) || 0) + (parseInt(String(months), 10) || 0) - 1;
    var month = ((total % 12) + 12) % 12 + 1;
    var year = (parseInt(String(year_end), 10) || 0) + Math.floor(total / 12);
    return (month < 10 ? '0' : '') + month + '/15/' + ('000' + year).slice(-4);
}";

        /// <summary>
        /// def convert_state_from_name_to_usps_abbreviation(state): the postal abbreviation of a
        /// state's name (any case, surrounding spaces ignored); any other value comes back as it
        /// was.
        /// </summary>
        public const string ConvertStateFromNameToUspsAbbreviation =
@"function convert_state_from_name_to_usps_abbreviation(state: any): any {
    var states: any = { 'ALABAMA': 'AL', 'ALASKA': 'AK', 'ARIZONA': 'AZ', 'ARKANSAS': 'AR', 'CALIFORNIA': 'CA', 'COLORADO': 'CO', 'CONNECTICUT': 'CT', 'DELAWARE': 'DE', 'DISTRICT OF COLUMBIA': 'DC', 'FLORIDA': 'FL', 'GEORGIA': 'GA', 'HAWAII': 'HI', 'IDAHO': 'ID', 'ILLINOIS': 'IL', 'INDIANA': 'IN', 'IOWA': 'IA', 'KANSAS': 'KS', 'KENTUCKY': 'KY', 'LOUISIANA': 'LA', 'MAINE': 'ME', 'MARYLAND': 'MD', 'MASSACHUSETTS': 'MA', 'MICHIGAN': 'MI', 'MINNESOTA': 'MN', 'MISSISSIPPI': 'MS', 'MISSOURI': 'MO', 'MONTANA': 'MT', 'NEBRASKA': 'NE', 'NEVADA': 'NV', 'NEW HAMPSHIRE': 'NH', 'NEW JERSEY': 'NJ', 'NEW MEXICO': 'NM', 'NEW YORK': 'NY', 'NORTH CAROLINA': 'NC', 'NORTH DAKOTA': 'ND', 'OHIO': 'OH', 'OKLAHOMA': 'OK', 'OREGON': 'OR', 'PENNSYLVANIA': 'PA', 'RHODE ISLAND': 'RI', 'SOUTH CAROLINA': 'SC', 'SOUTH DAKOTA': 'SD', 'TENNESSEE': 'TN', 'TEXAS': 'TX', 'UTAH': 'UT', 'VERMONT': 'VT', 'VIRGINIA': 'VA', 'WASHINGTON': 'WA', 'WEST VIRGINIA': 'WV', 'WISCONSIN': 'WI', 'WYOMING': 'WY' };
    var name = String(state == null ? '' : state).trim().toUpperCase();
    return Object.prototype.hasOwnProperty.call(states, name) ? states[name] : state;
}";

        /// <summary>
        /// def process_alpha_fields(field): the field's letters and spaces, upper case, with runs
        /// of spaces squeezed and the ends stripped.
        /// </summary>
        public const string ProcessAlphaFields =
@"function process_alpha_fields(field: any): any {
    return String(field == null ? '' : field).toUpperCase().replace(/[^A-Z ]/g, '').replace(/ +/g, ' ').trim();
}";

        /// <summary>
        /// def process_alpha_fields(field, max_len): as ProcessAlphaFields, cut to max_len
        /// characters.
        /// </summary>
        public const string ProcessAlphaFieldsVer2 =
@"function process_alpha_fields(field: any, max_len: any): any {
    return String(field == null ? '' : field).toUpperCase().replace(/[^A-Z ]/g, '').replace(/ +/g, ' ').trim().substring(0, parseInt(String(max_len), 10) || 0);
}";

        /// <summary>
        /// def process_alpha_fields(*fields): each field as ProcessAlphaFields, the non-empty
        /// ones joined with one space.
        /// </summary>
        public const string ProcessAlphaFieldsVer3 =
@"function process_alpha_fields(...fields: any[]): any {
    var parts: string[] = [];
    for (var i = 0; i < fields.length; i++) {
        var part = String(fields[i] == null ? '' : fields[i]).toUpperCase().replace(/[^A-Z ]/g, '').replace(/ +/g, ' ').trim();
        if (part.length > 0) {
            parts.push(part);
        }
    }
    return parts.join(' ');
}";

        /// <summary>
        /// def address(city, state, zip): "City, ST 12345", each part stripped and the empty ones
        /// left out.
        /// </summary>
        public const string AddressDef =
@"function address(city: any, state: any, zip: any): any {
    var strip = function (value: any): string { return String(value == null ? '' : value).trim(); };
    var stateZip = [strip(state), strip(zip)].filter(function (part: string): boolean { return part.length > 0; }).join(' ');
    return [strip(city), stateZip].filter(function (part: string): boolean { return part.length > 0; }).join(', ');
}";

        /// <summary>
        /// def a_larger_than_b(a, b): a.to_f &gt; b.to_f.
        /// </summary>
        public const string DefALargerThanB =
@"function a_larger_than_b(a: any, b: any): any {
    return (parseFloat(String(a)) || 0) > (parseFloat(String(b)) || 0);
}";

        /// <summary>
        /// def name_block(profile), default version: the taxpayer's first name, middle initial,
        /// last name and suffix, single spaced.
        /// </summary>
        public const string NameBlockDefault =
@"function name_block(profile: any): any {
    var address1 = [profile.first_name, profile.middle_initial, profile.last_name, profile.suffix].map(function (part: any): string { return String(part == null ? '' : part); }).join(' ');
    return address1.replace(/ +/g, ' ').trim();
}";

        /// <summary>
        /// def name_block(profile), spouse version: the spouse's name in the same shape.
        /// </summary>
        public const string NameBlockSpouse =
@"function name_block(profile: any): any {
    var address1 = [profile.spouse_first_name, profile.spouse_middle_initial, profile.spouse_last_name, profile.spouse_suffix].map(function (part: any): string { return String(part == null ? '' : part); }).join(' ');
    return address1.replace(/ +/g, ' ').trim();
}";

        /// <summary>
        /// def name_block(profile), spouse-if-joint version: the spouse's name when
        /// married_joint is not blank, else the taxpayer's.
        /// </summary>
        public const string NameBlockSpouseIfJoint =
@"function name_block(profile: any): any {
    var address1 = [profile.first_name, profile.middle_initial, profile.last_name, profile.suffix].map(function (part: any): string { return String(part == null ? '' : part); }).join(' ');
    if (String(profile.married_joint == null ? '' : profile.married_joint).trim().length > 0) {
        address1 = [profile.spouse_first_name, profile.spouse_middle_initial, profile.spouse_last_name, profile.spouse_suffix].map(function (part: any): string { return String(part == null ? '' : part); }).join(' ');
    }
    return address1.replace(/ +/g, ' ').trim();
}";

        /// <summary>
        /// def check_digit(input, multiplier, modulus), one-digit version: the sum of each digit
        /// of input times the digit of multiplier at the same place, and
        /// ((modulus - (sum % modulus)) % 10) as text.
        /// </summary>
        public const string CheckDigit_Variant1 =
@"function check_digit(input: any, multiplier: any, modulus: any): any {
    var digits = String(input), weights = String(multiplier), sum = 0;
    for (var i = 0; i < digits.length; i++) {
        sum += (parseInt(digits.charAt(i), 10) || 0) * (parseInt(weights.charAt(i), 10) || 0);
    }
    return ((modulus - (sum % modulus)) % 10).toString();
}";

        /// <summary>
        /// def check_digit(input, multiplier, modulus), padded version: the same sum, and sum %
        /// modulus as text padded with zeros to &lt;&lt;&lt;DIGITS&gt;&gt;&gt; digits (the
        /// matcher puts the count in).
        /// </summary>
        public const string CheckDigit_Variant2 =
@"function check_digit(input: any, multiplier: any, modulus: any): any {
    var digits = String(input), weights = String(multiplier), sum = 0;
    for (var i = 0; i < digits.length; i++) {
        sum += (parseInt(digits.charAt(i), 10) || 0) * (parseInt(weights.charAt(i), 10) || 0);
    }
    var result = (sum % modulus).toString();
    while (result.length < <<<DIGITS>>>) {
        result = '0' + result;
    }
    return result;
}";
    }
}
