namespace FormConversion.Shared.ScriptConverter
{
    /// <summary>
    /// The TypeScript put in place of the Ruby helper definitions that the BlockConverter parts
    /// recognise. Each matcher drops the def block and emits the constant split on '\n', inside
    /// refreshCalculations(), so each constant is a complete function under the Ruby name and
    /// parameters (the df list codes are statements). A constant ends without a newline, since a
    /// trailing one would be emitted as an extra line.
    /// </summary>
    public static partial class StaticCode
    {
        /// <summary>
        /// The parameter list and the start of the amap functions: the text of a and its digit branch
        /// (a digit gives its value).
        /// </summary>
        private const string AmapHead = @"(a: any): any {
    var c: string = (a === null || a === undefined) ? '' : String(a);
    if (c >= '0' && c <= '9') {
        var m = /^[ \t\n\v\f\r]*([+-]?\d+(?:_\d+)*)/.exec(c);
        return m ? parseInt(m[1].replace(/_/g, ''), 10) : 0;
    }";

        /// <summary>
        /// Replaces "def amap(a)" (Check_DefAmapBlock): a digit gives its value, A-Z give 10-35,
        /// anything else 0.
        /// </summary>
        public const string AmapBlock = "function amap" + AmapHead + @"
    if (c >= 'A' && c <= 'Z') {
        return c.charCodeAt(0) - 55;
    }
    return 0;
}";

        /// <summary>
        /// Replaces "def amap_1(a)" (Check_DefAmap1Block, when the block has the when ("&amp;") : 36
        /// branch): a digit gives its value, A-Z give 10-35, "&amp;" gives 36, anything else 0.
        /// </summary>
        public const string Amap1BlockDefault = "function amap_1" + AmapHead + @"
    if (c >= 'A' && c <= 'Z') {
        return c.charCodeAt(0) - 55;
    }
    if (c === '&') {
        return 36;
    }
    return 0;
}";

        /// <summary>
        /// Replaces "def amap_1(a)" (Check_DefAmap1Block, when the block has no "&amp;" branch): a
        /// digit gives its value, A-Z give 10-35, anything else (also "&amp;") 0.
        /// </summary>
        public const string Amap1BlockWithoutAmpersandRef = "function amap_1" + AmapHead + @"
    if (c >= 'A' && c <= 'Z') {
        return c.charCodeAt(0) - 55;
    }
    return 0;
}";

        /// <summary>
        /// The letter branches and the end of amap_6: A-R give 1-9 twice over, S-Z give 2-9, anything
        /// else 0.
        /// </summary>
        private const string Amap6Letters = @"
    if (c >= 'A' && c <= 'R') {
        return (c.charCodeAt(0) - 65) % 9 + 1;
    }
    if (c >= 'S' && c <= 'Z') {
        return c.charCodeAt(0) - 81;
    }
    return 0;
}";

        /// <summary>
        /// Replaces "def amap_6(a)" (Check_DefAmap6Block, Amap6BlockVersions.Default (the block maps
        /// digits)): a digit gives its value, A-R give 1-9 twice over (A-I, J-R), S-Z give 2-9,
        /// anything else 0.
        /// </summary>
        public const string Amap6BlockDefault = "function amap_6" + AmapHead + Amap6Letters;

        /// <summary>
        /// Replaces "def amap_6(a)" (Check_DefAmap6Block, Amap6BlockVersions.DigitsMustReturnZero (no
        /// digit branch)): A-R give 1-9 twice over, S-Z give 2-9; digits and anything else 0.
        /// </summary>
        public const string Amap6BlockDigitsMustReturnZero = @"function amap_6(a: any): any {
    var c: string = (a === null || a === undefined) ? '' : String(a);" + Amap6Letters;

        /// <summary>
        /// Replaces "def amap_8(a)" (Check_DefAmap8Block): a digit gives its value, A-Z give their
        /// alphabet position modulo 10, anything else 0.
        /// </summary>
        public const string Amap8BlockDefault = "function amap_8" + AmapHead + @"
    if (c >= 'A' && c <= 'Z') {
        return (c.charCodeAt(0) - 64) % 10;
    }
    return 0;
}";

        /// <summary>
        /// Replaces "def amap_9(a)" (Check_DefAmap9Block): upper-cases a; a digit gives its value, A-Z
        /// give 1-26, anything else 0.
        /// </summary>
        public const string Amap9BlockDefault = @"function amap_9(a: any): any {
    var c: string = ((a === null || a === undefined) ? '' : String(a)).replace(/[a-z]/g, function (s: string): string { return s.toUpperCase(); });
    if (c >= '0' && c <= '9') {
        var m = /^[ \t\n\v\f\r]*([+-]?\d+(?:_\d+)*)/.exec(c);
        return m ? parseInt(m[1].replace(/_/g, ''), 10) : 0;
    }
    if (c >= 'A' && c <= 'Z') {
        return c.charCodeAt(0) - 64;
    }
    return 0;
}";

        /// <summary>
        /// Replaces "def delaware_amap(a)" (Check_DefDelawareAmap): a digit gives its value, A-Z give
        /// 1-26, anything else 0.
        /// </summary>
        public const string DelawareAmapDef = "function delaware_amap" + AmapHead + @"
    if (c >= 'A' && c <= 'Z') {
        return c.charCodeAt(0) - 64;
    }
    return 0;
}";

        /// <summary>
        /// Replaces "def delaware_cd(input)" (Check_DefDelawareCd): weights delaware_amap
        /// of each character 2, 1, 2, ... from the left, adds the digit sums of the products and
        /// returns (10 - sum % 10) % 10. Needs delaware_amap.
        /// </summary>
        public const string DelawareCdDef = @"function delaware_cd(input: any): any {
    var text: string = (input === null || input === undefined) ? '' : String(input);
    var sum: number = 0;
    for (var i = 0; i < text.length; i++) {
        var step: number = delaware_amap(text.substr(i, 1)) * (i % 2 === 0 ? 2 : 1);
        sum += Math.floor(step / 10) + (step % 10);
    }
    return (10 - (sum % 10)) % 10;
}";

        /// <summary>
        /// Replaces "def fed_amap(a)" (Check_DefFedAMap): a digit gives its value, A-Z give 1-9
        /// repeating (A-I, J-R, S-Z), anything else 0.
        /// </summary>
        public const string Fed_AMap = "function fed_amap" + AmapHead + @"
    if (c >= 'A' && c <= 'Z') {
        return (c.charCodeAt(0) - 65) % 9 + 1;
    }
    return 0;
}";

        /// <summary>
        /// Replaces "def fed5500_cd(a)" (Check_DefFed5500Cd): the Luhn check digit (as a string) of the
        /// digits in a.
        /// </summary>
        public const string Fed5500_Cd = @"function fed5500_cd(a: any): any {
    var digits: string = ((a === null || a === undefined) ? '' : String(a)).replace(/[^0-9]/g, '');
    var sum: number = 0;
    for (var i = 0; i < digits.length; i++) {
        var step: number = parseInt(digits.charAt(digits.length - 1 - i), 10) * (i % 2 === 0 ? 2 : 1);
        sum += Math.floor(step / 10) + (step % 10);
    }
    return String((10 - (sum % 10)) % 10);
}";

        /// <summary>
        /// Replaces "def check_date(x)" (Check_DefCheckDate): true when x (stripped) is a real date
        /// written mm/dd/yyyy (leap years counted), else false.
        /// </summary>
        public const string CheckDate = @"function check_date(x: any): any {
    var ok: boolean = false;
    var text: string = ((x === null || x === undefined) ? '' : String(x)).replace(/^[\0\t\n\v\f\r ]+|[\0\t\n\v\f\r ]+$/g, '');
    var parts = /^(\d{1,2})\/(\d{1,2})\/(\d{4})$/m.exec(text);
    if (parts) {
        var month: number = parseInt(parts[1], 10);
        var day: number = parseInt(parts[2], 10);
        var year: number = parseInt(parts[3], 10);
        var days: number[] = [31, ((year % 4 === 0 && year % 100 !== 0) || year % 400 === 0) ? 29 : 28, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31];
        ok = (month >= 1 && month <= 12 && day >= 1 && day <= days[month - 1]);
    }
    return ok;
}";

        /// <summary>
        /// The parameter list and the start of check_digit and check_digit1: toI, multiplierDigit (an
        /// Integer multiplier read bit by bit, as Integer#[] reads it), the reversal when rtl and the
        /// loop, up to the first factor of the step.
        /// </summary>
        private const string CheckDigitHead = @"(input: any, multiplier: any, modulus: any, sum_digits: any = false, rtl: any = false): any {
    function toI(v: any): number {
        var m = /^[ \t\n\v\f\r]*([+-]?\d+(?:_\d+)*)/.exec((v === null || v === undefined) ? '' : String(v));
        return m ? parseInt(m[1].replace(/_/g, ''), 10) : 0;
    }
    var text: string = (input === null || input === undefined) ? '' : String(input);
    function multiplierDigit(index: number): number {
        if (typeof multiplier === 'number' && multiplier % 1 === 0) {
            return Math.floor(multiplier / Math.pow(2, index)) % 2 === 0 ? 0 : 1;
        }
        return toI(((multiplier === null || multiplier === undefined) ? '' : String(multiplier)).substr(index, 1));
    }
    var sum: number = 0;
    if (rtl !== false && rtl !== null && rtl !== undefined) {
        text = text.split('').reverse().join('');
    }
    for (var i = 0; i < text.length; i++) {
        var step: number = ";

        /// <summary>
        /// The rest of the check_digit loop after the first factor of the step: times the multiplier
        /// digit, the step's digit sum when sum_digits, added to sum.
        /// </summary>
        private const string CheckDigitSum = @" * multiplierDigit(i);
        if (sum_digits !== false && sum_digits !== null && sum_digits !== undefined) {
            step = Math.floor(step / 10) + (step % 10);
        }
        sum += step;
    }";

        /// <summary>
        /// Replaces "def check_digit1(input, multiplier, modulus, sum_digits = false, rtl = false)"
        /// (Check_DefCheckDigit1): the step is input[i, 1].to_i * multiplier[i, 1].to_i, the result
        /// (sum % 10).to_s[-1,1] (a string). The sum adds the steps as in the check_digit variants.
        /// </summary>
        public const string CheckDigit1Variant = "function check_digit1" + CheckDigitHead + "toI(text.substr(i, 1))" + CheckDigitSum + @"
    return String(sum % 10);
}";

        /// <summary>
        /// Replaces "def check_digit(input, multiplier, modulus, sum_digits = false, rtl = false)"
        /// (Check_DefCheckDigit_Long, DefCheckDigitLongVersions.Version1): the step is amap_6(input[i,
        /// 1]) * multiplier[i, 1].to_i (or with amap_6(...).to_i), the result ((modulus - (sum %
        /// modulus)) % modulus) % 10. The sum adds the steps (each step's digit sum when sum_digits,
        /// the input reversed when rtl; an Integer multiplier is read bit by bit, as Integer#[] reads
        /// it). Needs amap_6.
        /// </summary>
        public const string CheckDigit_Variant3 = "function check_digit" + CheckDigitHead + "toI(amap_6(text.substr(i, 1)))" + CheckDigitSum + @"
    return ((modulus - (sum % modulus)) % modulus) % 10;
}";

        /// <summary>
        /// Replaces "def check_digit(input, multiplier, modulus, sum_digits = false, rtl = false)"
        /// (Check_DefCheckDigit_Long, DefCheckDigitLongVersions.Version2): the step is input[i, 1].to_i
        /// * multiplier[i, 1].to_i, the result (sum % 10).to_s[-1,1] (a string). The sum adds the steps
        /// (each step's digit sum when sum_digits, the input reversed when rtl; an Integer multiplier
        /// is read bit by bit, as Integer#[] reads it).
        /// </summary>
        public const string CheckDigit_Variant4 = "function check_digit" + CheckDigitHead + "toI(text.substr(i, 1))" + CheckDigitSum + @"
    return String(sum % 10);
}";

        /// <summary>
        /// Replaces "def check_digit(input, multiplier, modulus, sum_digits = false, rtl = false)"
        /// (Check_DefCheckDigit_Long, DefCheckDigitLongVersions.Version3): the step is input[i, 1].to_i
        /// * multiplier[i, 1].to_i, the result case (rem = sum % modulus), taken here as 0 for rem 0 or
        /// 1 and modulus - rem otherwise. The sum adds the steps (each step's digit sum when
        /// sum_digits, the input reversed when rtl; an Integer multiplier is read bit by bit, as
        /// Integer#[] reads it).
        /// </summary>
        public const string CheckDigit_Variant5 = "function check_digit" + CheckDigitHead + "toI(text.substr(i, 1))" + CheckDigitSum + @"
    var rem: number = sum % modulus;
    if (rem === 0 || rem === 1) {
        return 0;
    }
    return modulus - rem;
}";

        /// <summary>
        /// Replaces "def check_digit(input, multiplier, modulus, sum_digits = false, rtl = false)"
        /// (Check_DefCheckDigit_Long, DefCheckDigitLongVersions.Version4): the step is input[i, 1].to_i
        /// * multiplier[i, 1].to_i, the result (rem &gt; 1 ? modulus - rem : rem) with rem = sum %
        /// modulus. The sum adds the steps (each step's digit sum when sum_digits, the input reversed
        /// when rtl; an Integer multiplier is read bit by bit, as Integer#[] reads it).
        /// </summary>
        public const string CheckDigit_Variant6 = "function check_digit" + CheckDigitHead + "toI(text.substr(i, 1))" + CheckDigitSum + @"
    var rem: number = sum % modulus;
    return (rem > 1 ? modulus - rem : rem);
}";

        /// <summary>
        /// Replaces "def check_digit(input, multiplier, modulus, sum_digits = false, rtl = false)"
        /// (Check_DefCheckDigit_Long, DefCheckDigitLongVersions.Version5): the step is input[i, 1].to_i
        /// * multiplier[i, 1].to_i, the result return (rem &lt; 2 ? rem : 11 - rem).to_s with rem = sum
        /// % modulus (a string). The sum adds the steps (each step's digit sum when sum_digits, the
        /// input reversed when rtl; an Integer multiplier is read bit by bit, as Integer#[] reads it).
        /// </summary>
        public const string CheckDigit_Variant7 = "function check_digit" + CheckDigitHead + "toI(text.substr(i, 1))" + CheckDigitSum + @"
    var rem: number = sum % modulus;
    return String(rem < 2 ? rem : 11 - rem);
}";

        /// <summary>
        /// Replaces "def check_digit(input, multiplier, modulus, sum_digits = false, rtl = false)"
        /// (Check_DefCheckDigit_Long, DefCheckDigitLongVersions.Version6): the step is input[i, 1].to_i
        /// * multiplier[i, 1].to_i, the result ((modulus - (sum % modulus)) % modulus) formatted with
        /// two places and taken % 10, which gives the number ((modulus - (sum % modulus)) % modulus) %
        /// 10. The sum adds the steps (each step's digit sum when sum_digits, the input reversed when
        /// rtl; an Integer multiplier is read bit by bit, as Integer#[] reads it).
        /// </summary>
        public const string CheckDigit_Variant8 = "function check_digit" + CheckDigitHead + "toI(text.substr(i, 1))" + CheckDigitSum + @"
    return ((modulus - (sum % modulus)) % modulus) % 10;
}";

        /// <summary>
        /// Replaces "def check_digit(input, multiplier, modulus, sum_digits = false, rtl = false)"
        /// (Check_DefCheckDigit_Long, DefCheckDigitLongVersions.Version7): the step is
        /// delaware_amap(input[i, 1]) * multiplier[i, 1].to_i, the result (modulus - (sum % modulus)).
        /// The sum adds the steps (each step's digit sum when sum_digits, the input reversed when rtl;
        /// an Integer multiplier is read bit by bit, as Integer#[] reads it). Needs delaware_amap.
        /// </summary>
        public const string CheckDigit_Variant9 = "function check_digit" + CheckDigitHead + "delaware_amap(text.substr(i, 1))" + CheckDigitSum + @"
    return (modulus - (sum % modulus));
}";

        /// <summary>
        /// Replaces "def check_digit(input, multiplier, modulus, sum_digits = false, rtl = false)"
        /// (Check_DefCheckDigit_Long, DefCheckDigitLongVersions.Version8): the step is input[i, 1].to_i
        /// * multiplier[i, 1].to_i, the result (modulus - (sum % modulus)) % 10. The sum adds the steps
        /// (each step's digit sum when sum_digits, the input reversed when rtl; an Integer multiplier
        /// is read bit by bit, as Integer#[] reads it).
        /// </summary>
        public const string CheckDigit_Variant10 = "function check_digit" + CheckDigitHead + "toI(text.substr(i, 1))" + CheckDigitSum + @"
    return (modulus - (sum % modulus)) % 10;
}";

        /// <summary>
        /// Replaces "def check_digit(input, multiplier, modulus, sum_digits = false, rtl = false)"
        /// (Check_DefCheckDigit_Long, DefCheckDigitLongVersions.Version9): the step is input[i, 1].to_i
        /// * multiplier[i, 1].to_i, the result modulus - (sum % modulus). The sum adds the steps (each
        /// step's digit sum when sum_digits, the input reversed when rtl; an Integer multiplier is read
        /// bit by bit, as Integer#[] reads it).
        /// </summary>
        public const string CheckDigit_Variant11 = "function check_digit" + CheckDigitHead + "toI(text.substr(i, 1))" + CheckDigitSum + @"
    return modulus - (sum % modulus);
}";

        /// <summary>
        /// Replaces "def check_digit(input, multiplier, modulus, sum_digits = false, rtl = false)"
        /// (Check_DefCheckDigit_Long, DefCheckDigitLongVersions.Version10): the step is input[i,
        /// 1].to_i * multiplier[i, 1].to_i, the result return '%02.0f' % (11 - (sum % modulus)) (a
        /// two-digit string). The sum adds the steps (each step's digit sum when sum_digits, the input
        /// reversed when rtl; an Integer multiplier is read bit by bit, as Integer#[] reads it).
        /// </summary>
        public const string CheckDigit_Variant12 = "function check_digit" + CheckDigitHead + "toI(text.substr(i, 1))" + CheckDigitSum + @"
    var n: number = 11 - (sum % modulus);
    return (n >= 0 && n < 10) ? '0' + n : String(n);
}";

        /// <summary>
        /// Replaces "def check_digit(input, multiplier, modulus, sum_digits = false, rtl = false)"
        /// (Check_DefCheckDigit_Long, DefCheckDigitLongVersions.Version11): the step is input[i,
        /// 1].to_i * multiplier[i, 1].to_i, the result if ((modulus - (sum % modulus)) == 10) then 0,
        /// else modulus - (sum % modulus). The sum adds the steps (each step's digit sum when
        /// sum_digits, the input reversed when rtl; an Integer multiplier is read bit by bit, as
        /// Integer#[] reads it).
        /// </summary>
        public const string CheckDigit_Variant13 = "function check_digit" + CheckDigitHead + "toI(text.substr(i, 1))" + CheckDigitSum + @"
    if ((modulus - (sum % modulus)) === 10) {
        return 0;
    }
    return modulus - (sum % modulus);
}";

        /// <summary>
        /// Replaces "def check_digit(input, multiplier, modulus, sum_digits = false, rtl = false)"
        /// (Check_DefCheckDigit_Long, DefCheckDigitLongVersions.Version12): the step is input[i,
        /// 1].to_i * multiplier[i, 1].to_i, the result ((modulus - (sum % modulus)) % modulus) % 10.
        /// The sum adds the steps (each step's digit sum when sum_digits, the input reversed when rtl;
        /// an Integer multiplier is read bit by bit, as Integer#[] reads it).
        /// </summary>
        public const string CheckDigit_Variant14 = "function check_digit" + CheckDigitHead + "toI(text.substr(i, 1))" + CheckDigitSum + @"
    return ((modulus - (sum % modulus)) % modulus) % 10;
}";

        /// <summary>
        /// Replaces "def check_digit(input, multiplier, modulus, sum_digits = false, rtl = false)"
        /// (Check_DefCheckDigit_Long, DefCheckDigitLongVersions.Version15): the step is input[i,
        /// 1].to_i * multiplier[i, 1].to_i, the result '%02.0f' % (modulus - (sum % modulus)) (a
        /// two-digit string). The sum adds the steps (each step's digit sum when sum_digits, the input
        /// reversed when rtl; an Integer multiplier is read bit by bit, as Integer#[] reads it).
        /// </summary>
        public const string CheckDigit_Variant15 = "function check_digit" + CheckDigitHead + "toI(text.substr(i, 1))" + CheckDigitSum + @"
    var n: number = modulus - (sum % modulus);
    return (n >= 0 && n < 10) ? '0' + n : String(n);
}";

        /// <summary>
        /// Replaces "def check_digit(input, multiplier, modulus, sum_digits = false, rtl = false)"
        /// (Check_DefCheckDigit_Long, DefCheckDigitLongVersions.Version16): the step is
        /// fed_amap(input[i, 1]) * multiplier[i, 1].to_i, the result (sum % modulus). The sum adds the
        /// steps (each step's digit sum when sum_digits, the input reversed when rtl; an Integer
        /// multiplier is read bit by bit, as Integer#[] reads it). Needs fed_amap.
        /// </summary>
        public const string CheckDigit_Variant16 = "function check_digit" + CheckDigitHead + "fed_amap(text.substr(i, 1))" + CheckDigitSum + @"
    return (sum % modulus);
}";

        /// <summary>
        /// Replaces "def not_empty(*boxes)" (Check_DefNotEmptyFunction; Check_NotEmptyCall passes the
        /// arguments as one array): true when any box is non-blank after strip.
        /// </summary>
        public const string NotEmpty = @"function not_empty(boxes: any): any {
    var list: any[] = (boxes instanceof Array) ? boxes : [boxes];
    for (var i = 0; i < list.length; i++) {
        var text: string = (list[i] === null || list[i] === undefined) ? '' : String(list[i]);
        if (text.replace(/^[\0\t\n\v\f\r ]+|[\0\t\n\v\f\r ]+$/g, '').length > 0) {
            return true;
        }
    }
    return false;
}";

        /// <summary>
        /// Replaces "def count_not_empty_boxes(*boxes)" (Check_DefCountNotEmptyBoxes;
        /// Check_CountNotEmptyBoxesCall passes the arguments as one array): the number of boxes that
        /// are non-blank after strip.
        /// </summary>
        public const string CountNotEmptyBoxes = @"function count_not_empty_boxes(boxes: any): any {
    var list: any[] = (boxes instanceof Array) ? boxes : [boxes];
    var count: number = 0;
    for (var i = 0; i < list.length; i++) {
        var text: string = (list[i] === null || list[i] === undefined) ? '' : String(list[i]);
        if (text.replace(/^[\0\t\n\v\f\r ]+|[\0\t\n\v\f\r ]+$/g, '').length > 0) {
            count += 1;
        }
    }
    return count;
}";

        /// <summary>
        /// Replaces "def due_date(mon_end, year_end)" (Check_DefDueDate): the 15th day of the fourth
        /// month after the year end, as mm/15/yyyy.
        /// </summary>
        public const string DefDueDate = @"function due_date(mon_end: any, year_end: any): any {
    function toI(v: any): number {
        var m = /^[ \t\n\v\f\r]*([+-]?\d+(?:_\d+)*)/.exec((v === null || v === undefined) ? '' : String(v));
        return m ? parseInt(m[1].replace(/_/g, ''), 10) : 0;
    }
    function pad(n: number, width: number): string {
        var text: string = String(Math.abs(n));
        while (text.length < (n < 0 ? width - 1 : width)) {
            text = '0' + text;
        }
        return (n < 0 ? '-' : '') + text;
    }
    var month: number = toI(mon_end) + 4;
    var year: number = toI(year_end);
    if (month > 12) {
        month -= 12;
        year += 1;
    }
    return pad(month, 2) + '/15/' + pad(year, 4);
}";

        /// <summary>
        /// Replaces "def contribution(amount, limit)" (Check_DefContribution): amount.to_f, at least 0
        /// and at most limit.to_f.
        /// </summary>
        public const string DefContribution = @"function contribution(amount: any, limit: any): any {
    function toF(v: any): number {
        var m = /^[ \t\n\v\f\r]*([+-]?(?:\d+(?:_\d+)*)?(?:\.\d+(?:_\d+)*)?(?:[eE][+-]?\d+)?)/.exec((v === null || v === undefined) ? '' : String(v));
        var f: number = m ? parseFloat(m[1].replace(/_/g, '')) : 0;
        return isNaN(f) ? 0 : f;
    }
    return Math.min(Math.max(toF(amount), 0), toF(limit));
}";

        /// <summary>
        /// Replaces "def invalid_taxnum(taxnum)" (Check_DefInvalidTaxnum): true unless the digits of
        /// taxnum are nine and not all the same digit.
        /// </summary>
        public const string DefInvalidTaxnum = @"function invalid_taxnum(taxnum: any): any {
    var digits: string = ((taxnum === null || taxnum === undefined) ? '' : String(taxnum)).replace(/[^0-9]/g, '');
    return digits.length !== 9 || /^(\d)\1{8}$/.test(digits);
}";

        /// <summary>
        /// Replaces "def tuition(amount, rate, limit)" (Check_DefTuition): amount.to_f * rate.to_f, at
        /// least 0 and at most limit.to_f.
        /// </summary>
        public const string DefTuition = @"function tuition(amount: any, rate: any, limit: any): any {
    function toF(v: any): number {
        var m = /^[ \t\n\v\f\r]*([+-]?(?:\d+(?:_\d+)*)?(?:\.\d+(?:_\d+)*)?(?:[eE][+-]?\d+)?)/.exec((v === null || v === undefined) ? '' : String(v));
        var f: number = m ? parseFloat(m[1].replace(/_/g, '')) : 0;
        return isNaN(f) ? 0 : f;
    }
    return Math.min(Math.max(toF(amount) * toF(rate), 0), toF(limit));
}";

        /// <summary>
        /// The 10-37% rates taken on ti over the brackets in limits, added up in tax.
        /// </summary>
        private const string TaxByRates = @"
    var rates: number[] = [0.10, 0.12, 0.22, 0.24, 0.32, 0.35, 0.37];
    var tax: number = 0;
    for (var i = 0; i < rates.length; i++) {
        var lower: number = (i === 0) ? 0 : limits[i - 1];
        if (ti > lower) {
            tax += (((i < limits.length) ? Math.min(ti, limits[i]) : ti) - lower) * rates[i];
        }
    }";

        /// <summary>
        /// Replaces "def compute_tax(status, taxable_income)" (Check_ComputeTaxWithStatusDef): the
        /// unrounded tax on taxable_income.to_f by the 10-37% rate schedules for status.to_i 1 single,
        /// 2 joint, 3 separate, 4 head of household, 5 widow(er) (as joint); other values as single.
        /// </summary>
        public const string ComputeTaxWithStatus = @"function compute_tax(status: any, taxable_income: any): any {
    function toF(v: any): number {
        var m = /^[ \t\n\v\f\r]*([+-]?(?:\d+(?:_\d+)*)?(?:\.\d+(?:_\d+)*)?(?:[eE][+-]?\d+)?)/.exec((v === null || v === undefined) ? '' : String(v));
        var f: number = m ? parseFloat(m[1].replace(/_/g, '')) : 0;
        return isNaN(f) ? 0 : f;
    }
    var m = /^[ \t\n\v\f\r]*([+-]?\d+(?:_\d+)*)/.exec((status === null || status === undefined) ? '' : String(status));
    var code: number = m ? parseInt(m[1].replace(/_/g, ''), 10) : 0;
    var ti: number = toF(taxable_income);
    var limits: number[];
    if (code === 2 || code === 5) {
        limits = [19050, 77400, 165000, 315000, 400000, 600000];
    } else if (code === 3) {
        limits = [9525, 38700, 82500, 157500, 200000, 300000];
    } else if (code === 4) {
        limits = [13600, 51800, 82500, 157500, 200000, 500000];
    } else {
        limits = [9525, 38700, 82500, 157500, 200000, 500000];
    }" + TaxByRates + @"
    return tax;
}";

        /// <summary>
        /// Replaces "def is_leap_year(x)" (Check_IsLeapYearDef): true when x.to_i is a Gregorian leap
        /// year.
        /// </summary>
        public const string IsLeapYear = @"function is_leap_year(x: any): any {
    var m = /^[ \t\n\v\f\r]*([+-]?\d+(?:_\d+)*)/.exec((x === null || x === undefined) ? '' : String(x));
    var year: number = m ? parseInt(m[1].replace(/_/g, ''), 10) : 0;
    return (year % 4 === 0 && year % 100 !== 0) || year % 400 === 0;
}";

        /// <summary>
        /// Replaces "def make_float(*x)" (Check_MakeFloatDef): the arguments (flattened) without
        /// commas, spaces and "$": one part gives its to_f, several give "&lt;all but the last
        /// joined&gt;.&lt;last&gt;".to_f, none give 0.
        /// </summary>
        public const string MakeFloat = @"function make_float(...x: any[]): any {
    function toF(v: any): number {
        var m = /^[ \t\n\v\f\r]*([+-]?(?:\d+(?:_\d+)*)?(?:\.\d+(?:_\d+)*)?(?:[eE][+-]?\d+)?)/.exec(v);
        var f: number = m ? parseFloat(m[1].replace(/_/g, '')) : 0;
        return isNaN(f) ? 0 : f;
    }
    function flatten(list: any[], into: string[]): string[] {
        for (var i = 0; i < list.length; i++) {
            if (list[i] instanceof Array) {
                flatten(list[i], into);
            } else {
                into.push(((list[i] === null || list[i] === undefined) ? '' : String(list[i])).replace(/[, $]/g, ''));
            }
        }
        return into;
    }
    var parts: string[] = flatten(x, []);
    if (parts.length === 0) {
        return 0;
    }
    return parts.length === 1 ? toF(parts[0]) : toF(parts.slice(0, parts.length - 1).join('') + '.' + parts[parts.length - 1]);
}";

        /// <summary>
        /// Replaces "def process_id(x)" (Check_ProcessIdDef): the digits of x as a string.
        /// </summary>
        public const string ProcessId = @"function process_id(x: any): any {
    return ((x === null || x === undefined) ? '' : String(x)).replace(/[^0-9]/g, '');
}";

        /// <summary>
        /// Replaces "def field_formatter(type, field)" (Check_FieldFormatterDef): type 'ssn' gives
        /// ddd-dd-dddd, 'ein' dd-ddddddd, 'phone' (ddd) ddd-dddd, 'zip' ddddd-dddd or ddddd, from the
        /// digits of field when their count fits; otherwise field unchanged.
        /// </summary>
        public const string FieldFormatter = @"function field_formatter(type: any, field: any): any {
    var d: string = ((field === null || field === undefined) ? '' : String(field)).replace(/[^0-9]/g, '');
    switch (type) {
        case 'ssn':
            return d.length === 9 ? d.substr(0, 3) + '-' + d.substr(3, 2) + '-' + d.substr(5, 4) : field;
        case 'ein':
            return d.length === 9 ? d.substr(0, 2) + '-' + d.substr(2, 7) : field;
        case 'phone':
            return d.length === 10 ? '(' + d.substr(0, 3) + ') ' + d.substr(3, 3) + '-' + d.substr(6, 4) : field;
        case 'zip':
            return d.length === 9 ? d.substr(0, 5) + '-' + d.substr(5, 4) : (d.length === 5 ? d : field);
        default:
            return field;
    }
}";

        /// <summary>
        /// Replaces "def compute_max_credit(adj_tax_estate)" (Check_ComputeMaxCreditDef): the maximum
        /// credit for state death taxes (IRC 2011(b) table) on the adjusted taxable estate: 0 below
        /// 40,000, then base plus 0.8%-16% of the excess over each bracket.
        /// </summary>
        public const string ComputeMaxCredit = @"function compute_max_credit(adj_tax_estate: any): any {
    function toF(v: any): number {
        var m = /^[ \t\n\v\f\r]*([+-]?(?:\d+(?:_\d+)*)?(?:\.\d+(?:_\d+)*)?(?:[eE][+-]?\d+)?)/.exec((v === null || v === undefined) ? '' : String(v));
        var f: number = m ? parseFloat(m[1].replace(/_/g, '')) : 0;
        return isNaN(f) ? 0 : f;
    }
    var x: number = toF(adj_tax_estate);
    var table: number[][] = [
        [40000, 0, 0.008], [90000, 400, 0.016], [140000, 1200, 0.024], [240000, 3600, 0.032],
        [440000, 10000, 0.04], [640000, 18000, 0.048], [840000, 27600, 0.056], [1040000, 38800, 0.064],
        [1540000, 70800, 0.072], [2040000, 106800, 0.08], [2540000, 146800, 0.088], [3040000, 190800, 0.096],
        [3540000, 238800, 0.104], [4040000, 290800, 0.112], [5040000, 402800, 0.12], [6040000, 522800, 0.128],
        [7040000, 650800, 0.136], [8040000, 786800, 0.144], [9040000, 930800, 0.152], [10040000, 1082800, 0.16]];
    for (var i = table.length - 1; i >= 0; i--) {
        if (x >= table[i][0]) {
            return table[i][1] + (x - table[i][0]) * table[i][2];
        }
    }
    return 0;
}";

        /// <summary>
        /// Replaces "def get_avg_retail_sales_rate(fuel_type)" (Check_GetAvgRetailSalesRateDef): the
        /// rate for fuel_type (stripped, lower case): gasoline 0.095, diesel 0.21, aviation 0.097, jet
        /// 0.097, other 0.
        /// </summary>
        public const string GetAvgRetailSalesRate = @"function get_avg_retail_sales_rate(fuel_type: any): any {
    var fuel: string = ((fuel_type === null || fuel_type === undefined) ? '' : String(fuel_type)).replace(/^[\0\t\n\v\f\r ]+|[\0\t\n\v\f\r ]+$/g, '').toLowerCase();
    switch (fuel) {
        case 'gasoline':
            return 0.095;
        case 'diesel':
            return 0.21;
        case 'aviation':
            return 0.097;
        case 'jet':
            return 0.097;
        default:
            return 0;
    }
}";

        /// <summary>
        /// Replaces "def invalid_dates(date1, date2)" (Check_InvalidDatesDef, which puts the source
        /// block's own MessageBox(...) call in place of the one here): when both dates are filled in:
        /// true (after the message box) if either is not mm/dd/yyyy or date1 is after date2; else
        /// false.
        /// </summary>
        public const string InvalidDates = @"function invalid_dates(date1: any, date2: any): any {
    function strip(v: any): string {
        return ((v === null || v === undefined) ? '' : String(v)).replace(/^[\0\t\n\v\f\r ]+|[\0\t\n\v\f\r ]+$/g, '');
    }
    function dateValue(text: string): number {
        var parts = /^(\d{1,2})\/(\d{1,2})\/(\d{4})$/m.exec(text);
        return parts ? parseInt(parts[3], 10) * 10000 + parseInt(parts[1], 10) * 100 + parseInt(parts[2], 10) : -1;
    }
    var first: string = strip(date1);
    var second: string = strip(date2);
    var bad: boolean = false;
    if (first.length > 0 && second.length > 0) {
        var value1: number = dateValue(first);
        var value2: number = dateValue(second);
        bad = (value1 < 0 || value2 < 0 || value1 > value2);
    }
    if (bad) {
        SFForms.Utilities.MessageBox('The beginning date must be a valid mm/dd/yyyy date before the ending date.', 'Invalid Dates', 48);
    }
    return bad;
}";

        /// <summary>
        /// Replaces "def bad_fein(id_number)" (Check_BadFeinDef): true unless id_number (stripped) is
        /// dd-ddddddd or nine digits and does not start with 00.
        /// </summary>
        public const string BadFein = @"function bad_fein(id_number: any): any {
    var id: string = ((id_number === null || id_number === undefined) ? '' : String(id_number)).replace(/^[\0\t\n\v\f\r ]+|[\0\t\n\v\f\r ]+$/g, '');
    return !/^\d{2}-?\d{7}$/m.test(id) || id.substr(0, 2) === '00';
}";

        /// <summary>
        /// Replaces "def invalid_fid(fid_number)" (Check_InvalidFidDef): true unless fid_number
        /// (stripped, dashes removed) is nine digits.
        /// </summary>
        public const string InvalidFid = @"function invalid_fid(fid_number: any): any {
    var fid: string = ((fid_number === null || fid_number === undefined) ? '' : String(fid_number)).replace(/^[\0\t\n\v\f\r ]+|[\0\t\n\v\f\r ]+$/g, '').replace(/-/g, '');
    return !/^\d{9}$/m.test(fid);
}";

        /// <summary>
        /// Replaces "def bad_taxnum(number)" (Check_BadTaxNumDef): true unless number (stripped) is
        /// ddd-dd-dddd, dd-ddddddd or nine digits.
        /// </summary>
        public const string BadTaxnum = @"function bad_taxnum(number: any): any {
    var text: string = ((number === null || number === undefined) ? '' : String(number)).replace(/^[\0\t\n\v\f\r ]+|[\0\t\n\v\f\r ]+$/g, '');
    return !/^(\d{3}-\d{2}-\d{4}|\d{2}-\d{7}|\d{9})$/m.test(text);
}";

        /// <summary>
        /// The end of get_addr_and_overflow: past maxLength characters addr is cut at the last space
        /// within maxLength + 1 (or at maxLength) and the rest, up to overLength characters, is the
        /// overflow; returns [addr, over].
        /// </summary>
        private const string AddrOverflowCut = @"
    var over: string = '';
    if (addr.length > maxLength) {
        var cut: number = addr.substr(0, maxLength + 1).lastIndexOf(' ');
        if (cut <= 0) {
            cut = maxLength;
        }
        over = strip(addr.substr(cut)).substr(0, overLength);
        addr = strip(addr.substr(0, cut));
    }
    return [addr, over];
}";

        /// <summary>
        /// Replaces "def get_addr_and_overflow(addr1, addr2, len1, len2)" (Check_GetAddrAndOverflowDef;
        /// Check_GetAddrAndOverflowCall unpacks the result by index): [address, overflow]: addr1 and
        /// addr2 joined by one space (runs of spaces squeezed); past len1 characters the text is cut at
        /// the last space within len1 + 1 (or at len1) and the rest, up to len2 characters, is the
        /// overflow.
        /// </summary>
        public const string GetAddrAndOverflow = @"function get_addr_and_overflow(addr1: any, addr2: any, len1: any, len2: any): any {
    function strip(v: any): string {
        return ((v === null || v === undefined) ? '' : String(v)).replace(/^[\0\t\n\v\f\r ]+|[\0\t\n\v\f\r ]+$/g, '');
    }
    var maxLength: number = Number(len1);
    var overLength: number = Number(len2);
    var addr: string = strip(strip(addr1) + ' ' + strip(addr2)).replace(/ +/g, ' ');" + AddrOverflowCut;

        /// <summary>
        /// Replaces "def get_addr_and_overflow(mail_len, over_len, *units)"
        /// (Check_GetAddrAndOverflowDef_2; Check_GetAddrAndOverflowCall unpacks the result by index):
        /// [address, overflow]: the non-blank units joined by one space, cut as in GetAddrAndOverflow
        /// with mail_len and over_len.
        /// </summary>
        public const string DefGetAddrAndOverflowV2 = @"function get_addr_and_overflow(mail_len: any, over_len: any, ...units: any[]): any {
    function strip(v: any): string {
        return ((v === null || v === undefined) ? '' : String(v)).replace(/^[\0\t\n\v\f\r ]+|[\0\t\n\v\f\r ]+$/g, '');
    }
    var maxLength: number = Number(mail_len);
    var overLength: number = Number(over_len);
    var parts: string[] = [];
    for (var i = 0; i < units.length; i++) {
        var unit: string = strip(units[i]);
        if (unit.length > 0) {
            parts.push(unit);
        }
    }
    var addr: string = parts.join(' ').replace(/ +/g, ' ');" + AddrOverflowCut;

        /// <summary>
        /// Replaces "def make_date(x)" (Check_MakeDateDef): mm/dd/yyyy from the digits of x when there
        /// are eight of them, else x unchanged.
        /// </summary>
        public const string MakeDateDef = @"function make_date(x: any): any {
    var digits: string = ((x === null || x === undefined) ? '' : String(x)).replace(/[^0-9]/g, '');
    return digits.length === 8 ? digits.substr(0, 2) + '/' + digits.substr(2, 2) + '/' + digits.substr(4, 4) : x;
}";

        /// <summary>
        /// Replaces "def print_box(str, offset, limit, box_prefix)" (Check_DefPrintBox): prints
        /// character i of str (or "") to box_prefix + (offset + i) for i below limit; returns limit.
        /// </summary>
        public const string DefPrintBox1 = @"function print_box(str: any, offset: any, limit: any, box_prefix: any): any {
    var text: string = (str === null || str === undefined) ? '' : String(str);
    for (var i = 0; i < Number(limit); i++) {
        SFForms.StorageManager.setValue(formInstanceId, String(box_prefix) + (Number(offset) + i), text.substr(i, 1));
    }
    return limit;
}";

        /// <summary>
        /// Replaces "def print_box(str, start, offset, limit, box_prefix)" (Check_DefPrintBox): prints
        /// character start + i of str (or "") to box_prefix + (offset + i) for i below limit; returns
        /// limit.
        /// </summary>
        public const string DefPrintBox2 = @"function print_box(str: any, start: any, offset: any, limit: any, box_prefix: any): any {
    var text: string = (str === null || str === undefined) ? '' : String(str);
    for (var i = 0; i < Number(limit); i++) {
        SFForms.StorageManager.setValue(formInstanceId, String(box_prefix) + (Number(offset) + i), text.substr(Number(start) + i, 1));
    }
    return limit;
}";

        /// <summary>
        /// The parameter list and the start of federal_tax and federal_decimal: the unrounded tax on
        /// taxable_income.to_f by the single rate schedule, in tax.
        /// </summary>
        private const string FederalTaxHead = @"(taxable_income: any): any {
    function toF(v: any): number {
        var m = /^[ \t\n\v\f\r]*([+-]?(?:\d+(?:_\d+)*)?(?:\.\d+(?:_\d+)*)?(?:[eE][+-]?\d+)?)/.exec((v === null || v === undefined) ? '' : String(v));
        var f: number = m ? parseFloat(m[1].replace(/_/g, '')) : 0;
        return isNaN(f) ? 0 : f;
    }
    var ti: number = toF(taxable_income);
    var limits: number[] = [9525, 38700, 82500, 157500, 200000, 500000];" + TaxByRates;

        /// <summary>
        /// Replaces "def federal_tax(taxable_income)" (Check_DefFederalTax): the tax on
        /// taxable_income.to_f by the single 10-37% rate schedule, rounded to whole dollars (half away
        /// from zero).
        /// </summary>
        public const string DefFederalTax = "function federal_tax" + FederalTaxHead + @"
    return (tax < 0 ? -1 : 1) * Math.round(Math.abs(tax));
}";

        /// <summary>
        /// Replaces "def federal_decimal(taxable_income)" (Check_DefFederalDecimal): the same tax
        /// rounded to cents as Ruby's Float#round(2) does.
        /// </summary>
        public const string DefFederalDecimal = "function federal_decimal" + FederalTaxHead + @"
    var cents: number = (tax < 0 ? -1 : 1) * Math.round(Math.abs(tax * 100));
    if (tax > 0 && (cents + 0.5) / 100 <= tax) {
        cents += 1;
    } else if (tax < 0 && (cents - 0.5) / 100 >= tax) {
        cents -= 1;
    }
    return cents / 100;
}";

        /// <summary>
        /// Replaces "def lob_nontax_amount(gross, taxable)" (Check_DefLobNontaxAmount): gross.to_f -
        /// taxable.to_f, at least 0.
        /// </summary>
        public const string LobNontaxAmountDefault = @"function lob_nontax_amount(gross: any, taxable: any): any {
    function toF(v: any): number {
        var m = /^[ \t\n\v\f\r]*([+-]?(?:\d+(?:_\d+)*)?(?:\.\d+(?:_\d+)*)?(?:[eE][+-]?\d+)?)/.exec((v === null || v === undefined) ? '' : String(v));
        var f: number = m ? parseFloat(m[1].replace(/_/g, '')) : 0;
        return isNaN(f) ? 0 : f;
    }
    return Math.max(toF(gross) - toF(taxable), 0);
}";

        /// <summary>
        /// Replaces the df_list.each block for Individual. Statements, not a function: for each [field,
        /// code] pair of df_list, prints the individual profile datum for the code into the field: 1
        /// full name, 2 first name, 3 middle initial, 4 last name, 5 ssn, 6 spouse full name, 7 spouse
        /// ssn, 8 address with apartment, 9 city, 10 state, 11 zip, 12 "city, state zip", 13 phone, 14
        /// account number, 15 fein, 16 email, other "". Uses acct_id, tmp, tmpEval, addr, city, state
        /// and zip, which GenerateDfListIndividualCode declares before these lines.
        /// </summary>
        public const string DfListIndividualCode = @"var dfText = function (v: any): string { return (v === null || v === undefined) ? '' : String(v).replace(/^[\0\t\n\v\f\r ]+|[\0\t\n\v\f\r ]+$/g, ''); };
var dfJoin = function (parts: any[]): string { var kept: string[] = []; for (var p = 0; p < parts.length; p++) { if (dfText(parts[p]).length > 0) { kept.push(dfText(parts[p])); } } return kept.join(' '); };
for (var dfIndex = 0; dfIndex < df_list.length; dfIndex++) {
    tmpEval = df_list[dfIndex][0];
    addr = dfJoin([individual.address, individual.apartment_number]);
    city = dfText(individual.city);
    state = dfText(individual.state);
    zip = dfText(individual.zip);
    acct_id = dfText(individual.account_number);
    switch (Number(df_list[dfIndex][1])) {
        case 1: tmp = dfJoin([individual.first_name, individual.middle_initial, individual.last_name, individual.suffix]); break;
        case 2: tmp = dfText(individual.first_name); break;
        case 3: tmp = dfText(individual.middle_initial); break;
        case 4: tmp = dfText(individual.last_name); break;
        case 5: tmp = dfText(individual.ssn); break;
        case 6: tmp = dfJoin([individual.spouse_first_name, individual.spouse_middle_initial, individual.spouse_last_name, individual.spouse_suffix]); break;
        case 7: tmp = dfText(individual.spouse_ssn); break;
        case 8: tmp = addr; break;
        case 9: tmp = city; break;
        case 10: tmp = state; break;
        case 11: tmp = zip; break;
        case 12: tmp = dfJoin([city + (city.length > 0 && (state + zip).length > 0 ? ',' : ''), state, zip]); break;
        case 13: tmp = dfText(individual.phone); break;
        case 14: tmp = acct_id; break;
        case 15: tmp = dfText(individual.fein); break;
        case 16: tmp = dfText(individual.email); break;
        default: tmp = ''; break;
    }
    SFForms.StorageManager.setValue(formInstanceId, tmpEval, tmp);
}";

        /// <summary>
        /// Replaces the df_list.each block for Entity. Statements: for each [field, code] pair of
        /// df_list, prints the entity datum: 1 name, 2 fein, 3 address and address2, 4 city, 5 state, 6
        /// zip, 7 "city, state zip", 8 phone, 9 state id, 10 contact name, 11 email, other "". Uses
        /// acct_id, tmp and tmpEval, which GenerateDfListEntityCode declares before these lines.
        /// </summary>
        public const string DfListEntityCode = @"var dfText = function (v: any): string { return (v === null || v === undefined) ? '' : String(v).replace(/^[\0\t\n\v\f\r ]+|[\0\t\n\v\f\r ]+$/g, ''); };
var dfJoin = function (parts: any[]): string { var kept: string[] = []; for (var p = 0; p < parts.length; p++) { if (dfText(parts[p]).length > 0) { kept.push(dfText(parts[p])); } } return kept.join(' '); };
for (var dfIndex = 0; dfIndex < df_list.length; dfIndex++) {
    tmpEval = df_list[dfIndex][0];
    acct_id = dfText(entity.state_id);
    switch (Number(df_list[dfIndex][1])) {
        case 1: tmp = dfText(entity.name); break;
        case 2: tmp = dfText(entity.fein); break;
        case 3: tmp = dfJoin([entity.address, entity.address2]); break;
        case 4: tmp = dfText(entity.city); break;
        case 5: tmp = dfText(entity.state); break;
        case 6: tmp = dfText(entity.zip); break;
        case 7: tmp = dfJoin([dfText(entity.city) + (dfText(entity.city).length > 0 && (dfText(entity.state) + dfText(entity.zip)).length > 0 ? ',' : ''), entity.state, entity.zip]); break;
        case 8: tmp = dfText(entity.phone); break;
        case 9: tmp = acct_id; break;
        case 10: tmp = dfText(entity.contact_name); break;
        case 11: tmp = dfText(entity.email); break;
        default: tmp = ''; break;
    }
    SFForms.StorageManager.setValue(formInstanceId, tmpEval, tmp);
}";

        /// <summary>
        /// The df_list.each block for Preparer up to code 3 (name, firm name, address).
        /// </summary>
        private const string DfListPreparerHead = @"var dfText = function (v: any): string { return (v === null || v === undefined) ? '' : String(v).replace(/^[\0\t\n\v\f\r ]+|[\0\t\n\v\f\r ]+$/g, ''); };
var dfJoin = function (parts: any[]): string { var kept: string[] = []; for (var p = 0; p < parts.length; p++) { if (dfText(parts[p]).length > 0) { kept.push(dfText(parts[p])); } } return kept.join(' '); };
for (var dfIndex = 0; dfIndex < df_list.length; dfIndex++) {
    switch (Number(df_list[dfIndex][1])) {
        case 1: tmpEval = dfJoin([preparer.first_name, preparer.middle_initial, preparer.last_name]); break;
        case 2: tmpEval = dfText(preparer.firm_name); break;
        case 3: tmpEval = dfText(preparer.address); break;";

        /// <summary>
        /// The df_list.each block for Preparer from code 5 (city) on.
        /// </summary>
        private const string DfListPreparerTail = @"
        case 5: tmpEval = dfText(preparer.city); break;
        case 6: tmpEval = dfText(preparer.state); break;
        case 7: tmpEval = dfText(preparer.zip); break;
        case 8: tmpEval = dfText(preparer.phone); break;
        case 9: tmpEval = dfText(preparer.fein); break;
        case 10: tmpEval = dfText(preparer.ssn); break;
        case 11: tmpEval = dfText(preparer.email); break;
        default: tmpEval = ''; break;
    }
    SFForms.StorageManager.setValue(formInstanceId, df_list[dfIndex][0], tmpEval);
}";

        /// <summary>
        /// Replaces the df_list.each block for Preparer. Statements (GenerateDfListPreparerCode without
        /// the "when (4): tmp = (case" marker): for each [field, code] pair of df_list, prints the
        /// preparer datum: 1 name, 2 firm name, 3 address, 4 ptin, 5 city, 6 state, 7 zip, 8 phone, 9
        /// fein, 10 ssn, 11 email, other "". Uses tmpEval, which GenerateDfListPreparerCode declares
        /// before these lines.
        /// </summary>
        public const string DfListPreparerCode_A = DfListPreparerHead + @"
        case 4: tmpEval = dfText(preparer.ptin); break;" + DfListPreparerTail;

        /// <summary>
        /// Replaces the df_list.each block for Preparer. Statements (with the "when (4): tmp = (case"
        /// marker): as DfListPreparerCode_A, but code 4 gives the ptin, else the fein, else the ssn,
        /// whichever is first non-blank. Uses tmpEval, which GenerateDfListPreparerCode declares before
        /// these lines.
        /// </summary>
        public const string DfListPreparerCode_B = DfListPreparerHead + @"
        case 4: tmpEval = dfText(preparer.ptin).length > 0 ? dfText(preparer.ptin) : (dfText(preparer.fein).length > 0 ? dfText(preparer.fein) : dfText(preparer.ssn)); break;" + DfListPreparerTail;

        /// <summary>
        /// Replaces the df_val_list.each block for Individual. Statements: df_val_list holds box names
        /// (InitialRubyRefactor quotes them); each box whose value (stripped, upper case) is NAME, SSN,
        /// SPOUSE_NAME, SPOUSE_SSN, ADDRESS, CITY, STATE, ZIP, CSZ, PHONE, FEIN or EMAIL gets that
        /// individual datum; other values stay. Uses tmp, tmpEval, addr, city, state, zip, fein and
        /// ssn, which GenerateDfValListIndividualCode declares before these lines.
        /// </summary>
        public const string DfValListIndividualCode = @"var dfText = function (v: any): string { return (v === null || v === undefined) ? '' : String(v).replace(/^[\0\t\n\v\f\r ]+|[\0\t\n\v\f\r ]+$/g, ''); };
var dfJoin = function (parts: any[]): string { var kept: string[] = []; for (var p = 0; p < parts.length; p++) { if (dfText(parts[p]).length > 0) { kept.push(dfText(parts[p])); } } return kept.join(' '); };
for (var dfIndex = 0; dfIndex < df_val_list.length; dfIndex++) {
    tmpEval = dfText(SFForms.StorageManager.getValue(formInstanceId, df_val_list[dfIndex])).toUpperCase();
    addr = dfJoin([individual.address, individual.apartment_number]);
    city = dfText(individual.city);
    state = dfText(individual.state);
    zip = dfText(individual.zip);
    fein = dfText(individual.fein);
    ssn = dfText(individual.ssn);
    switch (tmpEval) {
        case 'NAME': tmp = dfJoin([individual.first_name, individual.middle_initial, individual.last_name, individual.suffix]); break;
        case 'SSN': tmp = ssn; break;
        case 'SPOUSE_NAME': tmp = dfJoin([individual.spouse_first_name, individual.spouse_middle_initial, individual.spouse_last_name, individual.spouse_suffix]); break;
        case 'SPOUSE_SSN': tmp = dfText(individual.spouse_ssn); break;
        case 'ADDRESS': tmp = addr; break;
        case 'CITY': tmp = city; break;
        case 'STATE': tmp = state; break;
        case 'ZIP': tmp = zip; break;
        case 'CSZ': tmp = dfJoin([city + (city.length > 0 && (state + zip).length > 0 ? ',' : ''), state, zip]); break;
        case 'PHONE': tmp = dfText(individual.phone); break;
        case 'FEIN': tmp = fein; break;
        case 'EMAIL': tmp = dfText(individual.email); break;
        default: tmp = SFForms.StorageManager.getValue(formInstanceId, df_val_list[dfIndex]); break;
    }
    SFForms.StorageManager.setValue(formInstanceId, df_val_list[dfIndex], tmp);
}";

        /// <summary>
        /// Replaces the df_val_list.each block for Entity. Statements: each box of df_val_list whose
        /// value is NAME, FEIN, ADDRESS, CITY, STATE, ZIP, CSZ, PHONE, ACCOUNT (state id) or EMAIL gets
        /// that entity datum; other values stay. Uses acct_id, tmp and tmpEval, which
        /// GenerateDfValListEntityCode declares before these lines.
        /// </summary>
        public const string DfValListEntityCode = @"var dfText = function (v: any): string { return (v === null || v === undefined) ? '' : String(v).replace(/^[\0\t\n\v\f\r ]+|[\0\t\n\v\f\r ]+$/g, ''); };
var dfJoin = function (parts: any[]): string { var kept: string[] = []; for (var p = 0; p < parts.length; p++) { if (dfText(parts[p]).length > 0) { kept.push(dfText(parts[p])); } } return kept.join(' '); };
for (var dfIndex = 0; dfIndex < df_val_list.length; dfIndex++) {
    tmpEval = dfText(SFForms.StorageManager.getValue(formInstanceId, df_val_list[dfIndex])).toUpperCase();
    acct_id = dfText(entity.state_id);
    switch (tmpEval) {
        case 'NAME': tmp = dfText(entity.name); break;
        case 'FEIN': tmp = dfText(entity.fein); break;
        case 'ADDRESS': tmp = dfJoin([entity.address, entity.address2]); break;
        case 'CITY': tmp = dfText(entity.city); break;
        case 'STATE': tmp = dfText(entity.state); break;
        case 'ZIP': tmp = dfText(entity.zip); break;
        case 'CSZ': tmp = dfJoin([dfText(entity.city) + (dfText(entity.city).length > 0 && (dfText(entity.state) + dfText(entity.zip)).length > 0 ? ',' : ''), entity.state, entity.zip]); break;
        case 'PHONE': tmp = dfText(entity.phone); break;
        case 'ACCOUNT': tmp = acct_id; break;
        case 'EMAIL': tmp = dfText(entity.email); break;
        default: tmp = SFForms.StorageManager.getValue(formInstanceId, df_val_list[dfIndex]); break;
    }
    SFForms.StorageManager.setValue(formInstanceId, df_val_list[dfIndex], tmp);
}";

        /// <summary>
        /// Replaces the df_val_list.each block for Preparer. Statements: each box of df_val_list whose
        /// value is NAME, FIRM, ADDRESS, CITY, STATE, ZIP, CSZ, PHONE, PTIN, FEIN or SSN gets that
        /// preparer datum; other values stay. Uses tmpEval, which GenerateDfValListPreparerCode
        /// declares before these lines.
        /// </summary>
        public const string DfValListPreparerCode = @"var dfText = function (v: any): string { return (v === null || v === undefined) ? '' : String(v).replace(/^[\0\t\n\v\f\r ]+|[\0\t\n\v\f\r ]+$/g, ''); };
var dfJoin = function (parts: any[]): string { var kept: string[] = []; for (var p = 0; p < parts.length; p++) { if (dfText(parts[p]).length > 0) { kept.push(dfText(parts[p])); } } return kept.join(' '); };
for (var dfIndex = 0; dfIndex < df_val_list.length; dfIndex++) {
    tmpEval = dfText(SFForms.StorageManager.getValue(formInstanceId, df_val_list[dfIndex])).toUpperCase();
    switch (tmpEval) {
        case 'NAME': tmpEval = dfJoin([preparer.first_name, preparer.middle_initial, preparer.last_name]); break;
        case 'FIRM': tmpEval = dfText(preparer.firm_name); break;
        case 'ADDRESS': tmpEval = dfText(preparer.address); break;
        case 'CITY': tmpEval = dfText(preparer.city); break;
        case 'STATE': tmpEval = dfText(preparer.state); break;
        case 'ZIP': tmpEval = dfText(preparer.zip); break;
        case 'CSZ': tmpEval = dfJoin([dfText(preparer.city) + (dfText(preparer.city).length > 0 && (dfText(preparer.state) + dfText(preparer.zip)).length > 0 ? ',' : ''), preparer.state, preparer.zip]); break;
        case 'PHONE': tmpEval = dfText(preparer.phone); break;
        case 'PTIN': tmpEval = dfText(preparer.ptin); break;
        case 'FEIN': tmpEval = dfText(preparer.fein); break;
        case 'SSN': tmpEval = dfText(preparer.ssn); break;
        default: tmpEval = SFForms.StorageManager.getValue(formInstanceId, df_val_list[dfIndex]); break;
    }
    SFForms.StorageManager.setValue(formInstanceId, df_val_list[dfIndex], tmpEval);
}";
    }
}
