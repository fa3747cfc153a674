/*
 * Translates a quoted character-set string into a JavaScript-style regex literal with the global
 * flag, such as "/[^0-9]/g", by looking it up in a fixed table that is rebuilt on every call. The
 * input is compared against each key, and also against a double-quoted form of any single-quoted
 * key. The first match ends the search and its value is returned. If nothing matches, the input
 * comes back unchanged. Either way the result is written to both the logger and the notification
 * channel, and the method keeps no state between calls.
 */
using System;
using System.Collections.Generic;

#region " FormConversion "

namespace FormConversion.Converter.Scripts
{
    public static partial class BlockConverter
    {
        /// <summary>
        /// Takes the raw delete-set text as it appears in the source, quotes included, and returns
        /// either the mapped regex literal or the same text when no entry fits. Only an exact,
        /// case-sensitive string match counts, so extra spaces or a different order of characters
        /// inside the quotes will not be found.
        /// </summary>
        private static string SubstituteDeleteRegexString(string strRegexString)
        {
            // Stays false unless the loop finds a match. After the loop it selects whether a debug
            // message or a warning is logged.
            bool bSubstituted = false;

            // The only exception handled here is ArgumentException, which includes a dictionary
            // initializer rejecting a duplicate key. Any other exception passes straight through
            // without being logged here.
            try
            {
                // Keys keep the source quoting, either "..." or '...', and a few have no quotes at
                // all, such as ^0-9A-Z. A leading caret inside the quotes becomes a negated class
                // in the value, so "\"^A-Z0-9-\"" maps to /[^A-Z0-9\-]/g, which matches every
                // character other than A–Z, 0–9 and hyphen. Not every value is a bracket class: '
                // ' becomes /\s/g, and ' -' becomes the alternation /\-|\s/g. Keys must be
                // distinct, because adding a repeated key throws ArgumentException while the table
                // is built.
                Dictionary<string, string> dictionary = new Dictionary<string, string>
                {

                    #region " Dictionary...Populate [2020-08-18] "

                    { "\"^A-Z0-9 #/@-\"", @"/[^A-Z0-9 #/@\-]/g" },
                    { "\"^A-Z0-9 ,-.#/&@\"", @"/[^A-Z0-9 ,\-.#/&@]/g" },
                    { "\"^A-Za-z0-9 #/@-\"", @"/[^A-Za-z0-9 #/@\-]/g" },
                    { "\"^A-Za-z0-9 ,-.#/&@\"", @"/[^A-Za-z0-9 ,\-.#/&@]/g" },
                    { "\"^A-Za-z0-9 ,.#/&@-\"", @"/[^A-Za-z0-9 ,.#/&@\-]/g" },
                    { "\"^A-Z0-9 &/-\"", @"/[^A-Z0-9 &/\-]/g" },
                    { "\"^A-Z0-9 ,.#/&@-\"", @"/[^A-Z0-9 ,.#/&@\-]/g" },
                    { "\"^A-Z0-9 -\"", @"/[^A-Z0-9 \-]/g" },
                    { "\"^A-Z0-9 /#-\"", @"/[^A-Z0-9 /#\-]/g" },
                    { "\"^A-Z0-9&\"", @"/[^A-Z0-9&]/g" },
                    { "\"^A-Za-z0-9/& -\"", @"/[^A-Za-z0-9/& \-]/g" },
                    { "\"^NL0-9\"", @"/[^NL0-9]/g" },
                    { "'-'", @"/\-/g" },
                    { "'* '", @"/[* ]/g" },
                    { "','", @"/[,]/g" },
                    { "'-/'", @"/[\-/]/g" },
                    { "'/'", @"/[/]/g" },
                    { "'^0-9'", @"/[^0-9]/g" },
                    { "\"^A-Z0-9%/ \"", @"/[^A-Z0-9%/ ]/g" },
                    { "\"^A-Z0-9&-\"", @"/[^A-Z0-9&\-]/g" },
                    { "\"^A-Z0-9-\"", @"/[^A-Z0-9\-]/g" },
                    { "\"^A-Z0-9/ \"", @"/[^A-Z0-9/ ]/g" },
                    { "'^A-Z0-9'", @"/[^A-Z0-9]/g" },
                    { "'^A-Z'", @"/[^A-Z]/g" },
                    { "\"^A-Za-z \"", @"/[^A-Za-z ]/g" },
                    { "\"^A-Za-z0-9/ \"", @"/[^A-Za-z0-9/ ]/g" },
                    { "'^A-Za-z'", @"/[^A-Za-z]/g" },
                    { "'^P0-9'", @"/[^P0-9]/g" },
                    { "' '", @"/\s/g" },
                    { "'.'", @"/\./g" },
                    { "'*'", @"/\*/g" },
                    { "\"^a-zA-Z0-9 /#\"", @"/[^a-zA-Z0-9 \/#]/g" },
                    { "'^A-Za-z0-9 '", @"/[^A-Za-z0-9\s]/g" },
                    { "'^A-Za-z0-9/ -'", @"/[^A-Za-z0-9/\-\s]/g" },
                    { "\"^A-Za-z0-9 %/\"", @"/[^A-Za-z0-9 %\/]/g" },
                    { "'^A-Z '", @"/[^A-Z\s]/g" },
                    { "'^A-Z0-9 '", @"/[^A-Z0-9\s]/g" },
                    { "'^A-Z0-9 &-'", @"/[^A-Z0-9\s&\-]/g" },
                    { "'^A-Z0-9 /-'", @"/[^A-Z0-9/\-\s]/g" },
                    { "\"^A-Z0-9&-/\"", @"/[^A-Z0-9&\-\/]/g" },
                    { "\"^A-Z0-9 %/\"", @"/[^A-Z0-9 %\/]/g" },
                    { "\"^0-9-\"", @"/[^0-9\-]/g" },
                    { "' -'", @"/\-|\s/g" },
                    { "'- '", @"/[\-\s]/g" },
                    { "'-/ '", @"/[\-\/ ]/g" },
                    { "\"^0-9.\"", @"/[^0-9.]/g" },
                    { "\"^A-Z0-9 &.-\"", @"/[^A-Z0-9 &.\-]/g" },
                    { "\"^A-Z0-9 .&-\"", @"/[^A-Z0-9 .&\-]/g" },
                    { "\"^A-Z0-9 &.-,#\"", @"/[^A-Z0-9 &.\-,#]/g" },
                    { "\"^A-Z0-9 .@&-\"", @"/[^A-Z0-9 .@&\-]/g" },
                    { "'\\\\'", @"/\\/g" },
                    { "\"^A-Za-z0-9 /-\"", @"/[^A-Za-z0-9 /\-]/g" },
                    { "\"^A-Z &/-\"", @"/[^A-Z &/\-]/g" },
                    { "\"^A-Z&-\"", @"/[^A-Z&\-]/g" },
                    { "\"^A-Z0-9/\\ -\"", @"/[^A-Z0-9/\ \-]/g" },
                    { "\"^0-9/.\"", @"/[^0-9/.]/g" },
                    { "\"^ A-Z0-9\"", @"/[^ A-Z0-9]/g" },
                    { "\"^A-Za-z0-9 -\"", @"/[^A-Za-z0-9 \-]/g" },
                    { "'^A-Z0-9 -'", @"/[^A-Z0-9 \-]/g" },
                    { "',.'", @"/[,.]/g" },
                    { "\"^A-Z0-9 /-#\"", @"/[^A-Z0-9 /\-#]/g" },
                    { "' *'", @"/[ *]/g" },
                    { "\"^ A-Z0-9&-\"", @"/[^ A-Z0-9&\-]/g" },
                    { "'*+'", @"/[*+]/g" },
                    { "\"^A-Z0-9 /-&\"", @"/[^A-Z0-9 /\-&]/g" },
                    { "\"^A-Za-z0-9\"", @"/[^A-Za-z0-9]/g" },
                    { "\"^A-Za-z0-9 /&-\"", @"/[^A-Za-z0-9 /&\-]/g" },
                    { "\"^A-Z0-9 /&-\"", @"/[^A-Z0-9 /&\-]/g" },
                    { "\"^A-Za-z -\"", @"/[^A-Za-z \-]/g" },
                    { "\"^A-Za-z- \"", @"/[^A-Za-z\- ]/g" },
                    { "\"^A-Za-z 0-9-/\"", @"/[^A-Za-z 0-9\-/]/g" },
                    { "\"^A-Za-z 0-9-\"", @"/[^A-Za-z 0-9\-]/g" },
                    { "\"^A-Za-z 0-9/-\"", @"/[^A-Za-z 0-9/\-]/g" },
                    { "\"Ww\"", @"/[Ww]/g" },
                    { "\"^0-9 \"", @"/[^0-9 ]/g" },
                    { "\". \"", @"/[. ]/g" },
                    { "\"^A-Za-z&/ -\"", @"/[^A-Za-z&/ \-]/g" },
                    { "\";!\"", @"/[;!]/g" },
                    { "\";\"", @"/[;]/g" },
                    { "\"^0-9PA\"", @"/[^0-9PA]/g" },
                    { "\"^ICSLPXT\"", @"/[^ICSLPXT]/g" },
                    { "\"!\"", @"/!/g" },
                    { "\"^0-9A-Z &-\"", @"/[^0-9A-Z &-]/g" },
                    { "^0-9A-Z", @"/[^0-9A-Z]/g" },
                    { "\"^0-9A-Z\"", @"/[^0-9A-Z]/g" },
                    { "\"^0-9KF\"", @"/[^0-9KF]/g" },
                    { "\"^A-Z .\"", @"/[^A-Z .]/g" },
                    { "\"^A-Z0-9 &-#\"", @"/[^A-Z0-9 &\-#]/g" },
                    { "\"^A-Z0-9 ,\"", @"/[^A-Z0-9 ,]/g" },
                    { "\"^A-Z0-9 ,-.#/\"", @"/[^A-Z0-9 ,-.#\/]/g" },
                    { "\"^A-Z0-9 ,.#/@-\"", @"/[^A-Z0-9 ,.#\/@-]/g" },
                    { "\"^A-Z0-9-,.#/&@ \"", @"/[^A-Z0-9-,.#\/&@ ]/g" },
                    { "\"^a-zA-Z0-9 #/\"", @"/[^a-zA-Z0-9 #\/]/g" },
                    { "\"^a-zA-Z0-9 &-\"", @"/[^a-zA-Z0-9 &-]/g" },
                    { "\"^A-Za-z0-9 ,.#&/@-\"", @"/[^A-Za-z0-9 ,.#&\/@-]/g" },
                    { "\"^A-Za-z0-9 ,.#/@-\"", @"/[^A-Za-z0-9 ,.#\/@-]/g" },
                    { "\"^A-Za-z0-9%/ \"", @"/[^A-Za-z0-9%\/ ]/g" },
                    { "\"^A-Za-z0-9-,.#/ \"", @"/[^A-Za-z0-9-,.#\/ ]/g" },
                    { "\"^A-Za-z0-9-,.#/&@ \"", @"/[^A-Za-z0-9-,.#\/&@ ]/g" },
                    { "\"^ICSLPT\"", @"/[^ICSLPT]/g" },
                    { "\"-/\\ \"", @"/[\-/\ ]/g" },
                    { "\"/\\- \"", @"/[/\- ]/g" },
                    { "\"^A-Z0-9 .,#-\"", @"/[^A-Z0-9 .,#-]/g" },
                    { "^A-Z0-9-.,# /", @"/[^A-Z0-9-.,# \/]/g" },
                    { "\"^A-Z0-9-.,# /\"", @"/[^A-Z0-9-.,# \/]/g" },
                    { "^A-Z0-9.", @"/[^A-Z0-9.]/g" },
                    { "\"^A-Z0-9.\"", @"/[^A-Z0-9.]/g" },
                    { "^A-Z0-9/ ,.#-", @"/[^A-Z0-9\/ ,.#-]/g" },
                    { "\"^A-Z0-9/ ,.#-\"", @"/[^A-Z0-9\/ ,.#-]/g" },
                    { "\"^^A-Z0-9 .,#/-\"", @"/[^^A-Z0-9 .,#/-]/g" },
                    { "\"^0-9-.\"", @"/[^0-9-.]/g" },
                    { "\"^0-9A-Z&-\"", @"/[^0-9A-Z&-]/g" },
                    { "\"^0-9P\"", @"/[^0-9P]/g" },
                    { "\"^A-Z &-\"", @"/[^A-Z &-]/g" },
                    { "\"^A-Z &-/\"", @"/[^A-Z &-\/]/g" },
                    { "\"^A-Z&\"", @"/[^A-Z&]/g" },
                    { "\"^a-zA-Z\"", @"/[^a-zA-Z]/g" },
                    { "\"^a-zA-Z0-9 -/\"", @"/[^a-zA-Z0-9 -\/]/g" },
                    { "\"^A-Za-z0-9-/ \"", @"/[^A-Za-z0-9-\/ ]/g" },
                    { "\"^A-Za-z0-9-/& \"", @"/[^A-Za-z0-9-\/& ]/g" },
                    { "\"^Y\"", @"/[^Y]/g" },
                    { "\"^A-Z*\"", @"/[^A-Z*]/g" },
                    { "\"$.,\"", @"/[$.,]/g" },
                    { "\"^A-Z /-\"", @"/[^A-Z /\-]/g" },
                    { "\"^A-Za-z0-9 ,/&\"", @"/[^A-Za-z0-9 ,\/&]/g" },
                    { "\"^ A-Z\"", @"/[^ A-Z]/g" },
                    { "\"^ A-Z0-9&/\"", @"/[^ A-Z0-9&/]/g" },
                    { "\"^0-9A-Z \"", @"/[^0-9A-Z ]/g" },
                    { "\"^A-Z -\"", @"/[^A-Z -]/g" },
                    { "\"^A-Z-\"", @"/[^A-Z-]/g" },
                    { "\"^A-Z0-9 %#/-\"", @"/[^A-Z0-9 %#/-]/g" },
                    { "\"^A-Z0-9 %&-\"", @"/[^A-Z0-9 %&-]/g" },
                    { "\"^A-Z0-9 %/-\"", @"/[^A-Z0-9 %/-]/g" },
                    { "\"^A-Z0-9 ,-\"", @"/[^A-Z0-9 ,-]/g" },
                    { "\"^A-Z0-9 ,./@&#-\"", @"/[^A-Z0-9 ,./@&#-]/g" },
                    { "\"^A-Z0-9 ,/&-\"", @"/[^A-Z0-9 ,/&-]/g" },
                    { "\"^A-Z0-9 /\"", @"/[^A-Z0-9 /]/g" },
                    { "\"^A-Z0-9&,. -\"", @"/[^A-Z0-9&,. -]/g" },
                    { "\"^A-Z0-9,-\"", @"/[^A-Z0-9,-]/g" },
                    { "\"^A-Z0-9-#/@ \"", @"/[^A-Z0-9-#/@ ]/g" },
                    { "\"^A-Z0-9a-z\"", @"/[^A-Z0-9a-z]/g" },
                    { "\"^a-zA-Z -\"", @"/[^a-zA-Z -]/g" },
                    { "\"^a-zA-Z0-9 -\"", @"/[^a-zA-Z0-9 -]/g" },
                    { "\"Kk\"", @"/[Kk]/g" },
                    { "'. '", @"/[. ]/g" },
                    { "'/#-'", @"/[/#-]/g" },
                    { "'0'", @"/[0]/g" },
                    { "'^0-9A-Z '", @"/[^0-9A-Z ]/g" },
                    { "'^A-Za-z, -&/\\'", @"/[^A-Za-z, -&/\\]/g" },
                    { "'^A-Za-z0-9, -&/\\'", @"/[^A-Za-z0-9, -&/\\]/g" },
                    { "'P'", @"/[P]/g" },
                    { "\"^A-Za-z0-9 ,-/&\"", @"/[^A-Za-z0-9 ,-/&]/g" },
                    { "\"^A-Za-z0-9 ,/&-\"", @"/[^A-Za-z0-9 ,/&-]/g" },
                    { "\"^A-Z0-9-.,#/ \"", @"/[^A-Z0-9-.,#/ ]/g" },
                    { "\"^A-Za-z 0-9\"", @"/[^A-Za-z 0-9]/g" },
                    { "\"^a-zA-Z0-9 \"", @"/[^a-zA-Z0-9 ]/g" },
                    { "\"^A-Za-z0-9 -/#\"", @"/[^A-Za-z0-9 -/#]/g" },
                    { "\"^A-Za-z0-9 /-#\"", @"/[^A-Za-z0-9 /\-#]/g" },
                    { "\"^EP\"", @"/[^EP]/g" },
                    { "\"^PS0-9\"", @"/[^PS0-9]/g" },
                    { "' /-'", @"/[ /-]/g" },
                    { "'/-'", @"/[/-]/g" },

                    #endregion
                };

                #region " RegexString...Delete "

                // This is a linear scan rather than a keyed lookup, because each entry must also
                // be tested under a second spelling that TryGetValue could not find.
                foreach (KeyValuePair<string, string> regexMap in dictionary)
                {
                    var regexstringKey = regexMap.Key;

                    // altKey starts out equal to the key, so for double-quoted or unquoted keys
                    // both comparisons below test the same string.
                    var altKey = regexstringKey;
                    // The Length >= 2 check keeps a lone quote character from reaching Substring
                    // with a negative length. A key of exactly '' (length 2) would become "".
                    if (altKey.StartsWith("'") && altKey.EndsWith("'") && altKey.Length >= 2) {
                        // Swaps the outer single quotes for double quotes and leaves the inside
                        // alone. For example, '^0-9' becomes "^0-9", so the input "\"^0-9\"" also
                        // maps to /[^0-9]/g. The swap only goes one way: a single-quoted input
                        // never matches a double-quoted key.
                        altKey = "\"" + altKey.Substring(1, altKey.Length - 2) + "\"";
                    }

                    // Both comparisons use ordinal, case-sensitive string equality, so "\"Ww\""
                    // and "\"ww\"" are different inputs.
                    if (strRegexString.Equals(regexstringKey) || strRegexString.Equals(altKey))
                    {
                        // Overwrites the parameter, so after a match the original key text is
                        // gone. The log line below therefore shows the regex literal, not the
                        // source string.
                        strRegexString = regexMap.Value;
                        bSubstituted = true;

                        // Stops at the first hit, so if two entries could match the same input,
                        // the one reached first in the dictionary's enumeration wins.
                        break;
                    }
                }
                // When there is no match, strRegexString still holds the caller's text. The
                // warning therefore shows exactly what failed to match, and that same text is
                // returned.
                if (bSubstituted){
                    LoggerUtility.LogDebug($"Found DeleteCall: [{strRegexString}]");
                    NotificationUtility.NotifyDebug($"Found DeleteCall: [{strRegexString}]");
                }
                else{
                    LoggerUtility.LogWarning($"Delete Regex NotFound: [{strRegexString}]");
                    NotificationUtility.NotifyWarning($"Delete Regex NotFound: [{strRegexString}]");
                }

                #endregion
            }
            catch (ArgumentException ex)
            {
                // Records the exception both in the log and through the notification channel
                // before it leaves the method.
                LoggerUtility.LogException(ex, ex.Message);
                NotificationUtility.NotifyException(ex, ex.Message);

                // A bare throw rethrows the same exception with its original stack trace, so the
                // caller still sees the failure and gets no fallback value.
                throw;
            }

            // Returns the regex literal after a match, or the unchanged input otherwise. The
            // caller can tell the two apart only by comparing the result with what it passed in.
            return (strRegexString);
        }
    }
}

#endregion
