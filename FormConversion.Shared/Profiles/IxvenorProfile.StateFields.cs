/*
 * Holds per-prefix string values as private auto-properties of IxvenorProfile, with no logic of
 * its own. There is one region per two-letter prefix: 24 blocks in alphabetical order, ten
 * properties each, 240 in all. Because the members are private, only code in the parts of
 * IxvenorProfile can set or read them, so that code decides when each value is filled and read.
 * Each IxvenorProfile instance has its own independent set, and nothing here links one block or
 * property to another.
 */
using FormConversion.Shared;
using FormConversion.Shared.Profiles;

namespace FormConversion.Shared.Profiles
{
    public partial class IxvenorProfile
    {
        #region NE FIELD VALUES
        /// <summary>
        /// Every per-region block in this partial class has the same ten private string
        /// auto-properties in the same order, keyed by a two-letter prefix. Each one stays null
        /// until code inside IxvenorProfile assigns it, so a field that is never set reaches
        /// readers as null, not as an empty string.
        /// </summary>
        private string NE_pred_unemp_acct_number { get; set; }
        /// <summary>
        /// Stored apart from NE_pred_unemp_acct_number with no tie between the two, so setting one
        /// leaves the other unchanged; code that needs both has to assign both.
        /// </summary>
        private string NE_succ_unemp_acct_number { get; set; }
        private string NE_pred_wh_acct_number { get; set; }
        private string NE_address1 { get; set; }
        private string NE_city { get; set; }
        /// <summary>
        /// Typed as string, so a value like "68102" or "02101" keeps any leading zero, which an int
        /// would drop (2101); nothing checks its length or format.
        /// </summary>
        private string NE_zip { get; set; }
        /// <summary>
        /// Held as text, not a number: adding this to NE_number_emp_retained needs both parsed
        /// first, because "12" + "3" concatenates to "123" rather than 15.
        /// </summary>
        private string NE_number_emp_transferred { get; set; }
        private string NE_number_emp_retained { get; set; }
        /// <summary>
        /// Kept exactly as assigned, with any commas, signs or decimal places intact, because the
        /// auto-property setter does no normalizing.
        /// </summary>
        private string NE_est_mo_wages { get; set; }
        private string NE_est_state_wh_tax { get; set; }
        #endregion

        #region NH FIELD VALUES
        /// <summary>
        /// Every name in this block must differ from every other member of IxvenorProfile across
        /// all its partial files, or the class will not compile.
        /// </summary>
        private string NH_pred_unemp_acct_number { get; set; }
        private string NH_succ_unemp_acct_number { get; set; }
        private string NH_pred_wh_acct_number { get; set; }
        private string NH_address1 { get; set; }
        private string NH_city { get; set; }
        private string NH_zip { get; set; }
        private string NH_number_emp_transferred { get; set; }
        private string NH_number_emp_retained { get; set; }
        private string NH_est_mo_wages { get; set; }
        private string NH_est_state_wh_tax { get; set; }
        #endregion

        #region NJ FIELD VALUES
        private string NJ_pred_unemp_acct_number { get; set; }
        private string NJ_succ_unemp_acct_number { get; set; }
        private string NJ_pred_wh_acct_number { get; set; }
        private string NJ_address1 { get; set; }
        private string NJ_city { get; set; }
        /// <summary>
        /// A value such as "07030" survives with its leading zero only because the type is string;
        /// converting it to int and back yields "7030".
        /// </summary>
        private string NJ_zip { get; set; }
        private string NJ_number_emp_transferred { get; set; }
        private string NJ_number_emp_retained { get; set; }
        private string NJ_est_mo_wages { get; set; }
        private string NJ_est_state_wh_tax { get; set; }
        #endregion

        #region NM FIELD VALUES
        private string NM_pred_unemp_acct_number { get; set; }
        private string NM_succ_unemp_acct_number { get; set; }
        private string NM_pred_wh_acct_number { get; set; }
        private string NM_address1 { get; set; }
        private string NM_city { get; set; }
        private string NM_zip { get; set; }
        /// <summary>
        /// Nothing ties this to NM_number_emp_retained: either can be set without the other, and no
        /// check applies to their sizes or their sum.
        /// </summary>
        private string NM_number_emp_transferred { get; set; }
        private string NM_number_emp_retained { get; set; }
        private string NM_est_mo_wages { get; set; }
        private string NM_est_state_wh_tax { get; set; }
        #endregion

        #region NV FIELD VALUES
        /// <summary>
        /// Being private, these properties can be named only inside IxvenorProfile, so renaming or
        /// removing one breaks code only within that class.
        /// </summary>
        private string NV_pred_unemp_acct_number { get; set; }
        private string NV_succ_unemp_acct_number { get; set; }
        private string NV_pred_wh_acct_number { get; set; }
        private string NV_address1 { get; set; }
        private string NV_city { get; set; }
        private string NV_zip { get; set; }
        private string NV_number_emp_transferred { get; set; }
        private string NV_number_emp_retained { get; set; }
        private string NV_est_mo_wages { get; set; }
        private string NV_est_state_wh_tax { get; set; }
        #endregion

        #region NY FIELD VALUES
        private string NY_pred_unemp_acct_number { get; set; }
        private string NY_succ_unemp_acct_number { get; set; }
        private string NY_pred_wh_acct_number { get; set; }
        /// <summary>
        /// An assigned "" stays "" and differs from an unset null: a test like == null treats them
        /// differently, while string.IsNullOrEmpty treats both alike.
        /// </summary>
        private string NY_address1 { get; set; }
        private string NY_city { get; set; }
        private string NY_zip { get; set; }
        private string NY_number_emp_transferred { get; set; }
        private string NY_number_emp_retained { get; set; }
        private string NY_est_mo_wages { get; set; }
        private string NY_est_state_wh_tax { get; set; }
        #endregion

        #region OH FIELD VALUES
        /// <summary>
        /// Holds the same ten suffixes as every other block; a new prefix needs all ten declared to
        /// match the pattern.
        /// </summary>
        private string OH_pred_unemp_acct_number { get; set; }
        private string OH_succ_unemp_acct_number { get; set; }
        private string OH_pred_wh_acct_number { get; set; }
        private string OH_address1 { get; set; }
        private string OH_city { get; set; }
        private string OH_zip { get; set; }
        private string OH_number_emp_transferred { get; set; }
        private string OH_number_emp_retained { get; set; }
        private string OH_est_mo_wages { get; set; }
        /// <summary>
        /// Compared as text, values sort by character, so "1000" orders before "900" because '1'
        /// precedes '9'; numeric comparison needs parsing first.
        /// </summary>
        private string OH_est_state_wh_tax { get; set; }
        #endregion

        #region OK FIELD VALUES
        private string OK_pred_unemp_acct_number { get; set; }
        private string OK_succ_unemp_acct_number { get; set; }
        private string OK_pred_wh_acct_number { get; set; }
        private string OK_address1 { get; set; }
        private string OK_city { get; set; }
        private string OK_zip { get; set; }
        private string OK_number_emp_transferred { get; set; }
        private string OK_number_emp_retained { get; set; }
        private string OK_est_mo_wages { get; set; }
        private string OK_est_state_wh_tax { get; set; }
        #endregion

        #region OR FIELD VALUES
        /// <summary>
        /// Stored as text, so dashes, spaces or leading zeros in the assigned value are kept as
        /// given.
        /// </summary>
        private string OR_pred_unemp_acct_number { get; set; }
        private string OR_succ_unemp_acct_number { get; set; }
        private string OR_pred_wh_acct_number { get; set; }
        private string OR_address1 { get; set; }
        private string OR_city { get; set; }
        private string OR_zip { get; set; }
        private string OR_number_emp_transferred { get; set; }
        private string OR_number_emp_retained { get; set; }
        private string OR_est_mo_wages { get; set; }
        private string OR_est_state_wh_tax { get; set; }
        #endregion

        #region PA FIELD VALUES
        private string PA_pred_unemp_acct_number { get; set; }
        private string PA_succ_unemp_acct_number { get; set; }
        private string PA_pred_wh_acct_number { get; set; }
        private string PA_address1 { get; set; }
        private string PA_city { get; set; }
        private string PA_zip { get; set; }
        /// <summary>
        /// int.TryParse returns false for null, for "" and, under default integer parsing, for
        /// "1,200", so a thousands separator alone makes parsing fail.
        /// </summary>
        private string PA_number_emp_transferred { get; set; }
        private string PA_number_emp_retained { get; set; }
        private string PA_est_mo_wages { get; set; }
        private string PA_est_state_wh_tax { get; set; }
        #endregion

        #region PR FIELD VALUES
        private string PR_pred_unemp_acct_number { get; set; }
        private string PR_succ_unemp_acct_number { get; set; }
        private string PR_pred_wh_acct_number { get; set; }
        private string PR_address1 { get; set; }
        private string PR_city { get; set; }
        /// <summary>
        /// No trimming happens, so " 00901 " keeps its spaces and compares unequal to "00901" under
        /// ordinary string equality.
        /// </summary>
        private string PR_zip { get; set; }
        private string PR_number_emp_transferred { get; set; }
        private string PR_number_emp_retained { get; set; }
        private string PR_est_mo_wages { get; set; }
        private string PR_est_state_wh_tax { get; set; }
        #endregion

        #region RI FIELD VALUES
        private string RI_pred_unemp_acct_number { get; set; }
        private string RI_succ_unemp_acct_number { get; set; }
        private string RI_pred_wh_acct_number { get; set; }
        private string RI_address1 { get; set; }
        private string RI_city { get; set; }
        private string RI_zip { get; set; }
        private string RI_number_emp_transferred { get; set; }
        /// <summary>
        /// Like every property here, this remains null after construction unless some
        /// IxvenorProfile code assigns it.
        /// </summary>
        private string RI_number_emp_retained { get; set; }
        private string RI_est_mo_wages { get; set; }
        private string RI_est_state_wh_tax { get; set; }
        #endregion

        #region SC FIELD VALUES
        /// <summary>
        /// The prefix exists only in the property name; nothing at run time maps a prefix string
        /// such as "SC" to this block, so choosing a block by prefix takes explicit code such as a
        /// switch.
        /// </summary>
        private string SC_pred_unemp_acct_number { get; set; }
        private string SC_succ_unemp_acct_number { get; set; }
        private string SC_pred_wh_acct_number { get; set; }
        private string SC_address1 { get; set; }
        private string SC_city { get; set; }
        private string SC_zip { get; set; }
        private string SC_number_emp_transferred { get; set; }
        private string SC_number_emp_retained { get; set; }
        private string SC_est_mo_wages { get; set; }
        private string SC_est_state_wh_tax { get; set; }
        #endregion

        #region SD FIELD VALUES
        private string SD_pred_unemp_acct_number { get; set; }
        private string SD_succ_unemp_acct_number { get; set; }
        private string SD_pred_wh_acct_number { get; set; }
        private string SD_address1 { get; set; }
        private string SD_city { get; set; }
        /// <summary>
        /// No length limit applies, so a nine-digit form with a hyphen fits as readily as five
        /// digits.
        /// </summary>
        private string SD_zip { get; set; }
        private string SD_number_emp_transferred { get; set; }
        private string SD_number_emp_retained { get; set; }
        private string SD_est_mo_wages { get; set; }
        private string SD_est_state_wh_tax { get; set; }
        #endregion

        #region TN FIELD VALUES
        private string TN_pred_unemp_acct_number { get; set; }
        private string TN_succ_unemp_acct_number { get; set; }
        private string TN_pred_wh_acct_number { get; set; }
        private string TN_address1 { get; set; }
        private string TN_city { get; set; }
        /// <summary>
        /// "37203-1234" is stored as given; code that wants only the first five characters has to
        /// cut them itself.
        /// </summary>
        private string TN_zip { get; set; }
        private string TN_number_emp_transferred { get; set; }
        private string TN_number_emp_retained { get; set; }
        private string TN_est_mo_wages { get; set; }
        private string TN_est_state_wh_tax { get; set; }
        #endregion

        #region TX FIELD VALUES
        private string TX_pred_unemp_acct_number { get; set; }
        private string TX_succ_unemp_acct_number { get; set; }
        private string TX_pred_wh_acct_number { get; set; }
        private string TX_address1 { get; set; }
        private string TX_city { get; set; }
        private string TX_zip { get; set; }
        private string TX_number_emp_transferred { get; set; }
        private string TX_number_emp_retained { get; set; }
        /// <summary>
        /// decimal.Parse without a format provider uses the current culture, so the same text, such
        /// as "1.234,50", can give different numbers or fail depending on the machine's settings.
        /// </summary>
        private string TX_est_mo_wages { get; set; }
        private string TX_est_state_wh_tax { get; set; }
        #endregion

        #region UT FIELD VALUES
        /// <summary>
        /// Belongs to one IxvenorProfile instance; two profiles each keep their own UT values, and
        /// setting one does not touch the other.
        /// </summary>
        private string UT_pred_unemp_acct_number { get; set; }
        private string UT_succ_unemp_acct_number { get; set; }
        private string UT_pred_wh_acct_number { get; set; }
        private string UT_address1 { get; set; }
        private string UT_city { get; set; }
        private string UT_zip { get; set; }
        private string UT_number_emp_transferred { get; set; }
        private string UT_number_emp_retained { get; set; }
        private string UT_est_mo_wages { get; set; }
        private string UT_est_state_wh_tax { get; set; }
        #endregion

        #region VA FIELD VALUES
        private string VA_pred_unemp_acct_number { get; set; }
        private string VA_succ_unemp_acct_number { get; set; }
        private string VA_pred_wh_acct_number { get; set; }
        private string VA_address1 { get; set; }
        /// <summary>
        /// Case is kept as assigned, so an ordinal comparison of "Richmond" and "RICHMOND" finds
        /// them unequal.
        /// </summary>
        private string VA_city { get; set; }
        private string VA_zip { get; set; }
        private string VA_number_emp_transferred { get; set; }
        private string VA_number_emp_retained { get; set; }
        private string VA_est_mo_wages { get; set; }
        private string VA_est_state_wh_tax { get; set; }
        #endregion

        #region VI FIELD VALUES
        private string VI_pred_unemp_acct_number { get; set; }
        private string VI_succ_unemp_acct_number { get; set; }
        private string VI_pred_wh_acct_number { get; set; }
        private string VI_address1 { get; set; }
        private string VI_city { get; set; }
        /// <summary>
        /// Assigning null later clears a value set earlier, because the setter accepts any string,
        /// null included.
        /// </summary>
        private string VI_zip { get; set; }
        private string VI_number_emp_transferred { get; set; }
        private string VI_number_emp_retained { get; set; }
        private string VI_est_mo_wages { get; set; }
        private string VI_est_state_wh_tax { get; set; }
        #endregion

        #region VT FIELD VALUES
        private string VT_pred_unemp_acct_number { get; set; }
        private string VT_succ_unemp_acct_number { get; set; }
        private string VT_pred_wh_acct_number { get; set; }
        private string VT_address1 { get; set; }
        private string VT_city { get; set; }
        private string VT_zip { get; set; }
        private string VT_number_emp_transferred { get; set; }
        /// <summary>
        /// int.Parse on an unset value here throws ArgumentNullException, so readers that parse
        /// must handle null first.
        /// </summary>
        private string VT_number_emp_retained { get; set; }
        private string VT_est_mo_wages { get; set; }
        private string VT_est_state_wh_tax { get; set; }
        #endregion

        #region WA FIELD VALUES
        private string WA_pred_unemp_acct_number { get; set; }
        private string WA_succ_unemp_acct_number { get; set; }
        private string WA_pred_wh_acct_number { get; set; }
        private string WA_address1 { get; set; }
        private string WA_city { get; set; }
        private string WA_zip { get; set; }
        /// <summary>
        /// int.Parse on "3000000000" throws OverflowException, since it exceeds int.MaxValue of
        /// 2147483647; long holds it.
        /// </summary>
        private string WA_number_emp_transferred { get; set; }
        private string WA_number_emp_retained { get; set; }
        private string WA_est_mo_wages { get; set; }
        private string WA_est_state_wh_tax { get; set; }
        #endregion

        #region WI FIELD VALUES
        private string WI_pred_unemp_acct_number { get; set; }
        private string WI_succ_unemp_acct_number { get; set; }
        private string WI_pred_wh_acct_number { get; set; }
        private string WI_address1 { get; set; }
        private string WI_city { get; set; }
        private string WI_zip { get; set; }
        private string WI_number_emp_transferred { get; set; }
        /// <summary>
        /// Assigned independently of WI_number_emp_transferred, so a stale value from an earlier
        /// assignment stays until overwritten.
        /// </summary>
        private string WI_number_emp_retained { get; set; }
        private string WI_est_mo_wages { get; set; }
        private string WI_est_state_wh_tax { get; set; }
        #endregion

        #region WV FIELD VALUES
        private string WV_pred_unemp_acct_number { get; set; }
        private string WV_succ_unemp_acct_number { get; set; }
        private string WV_pred_wh_acct_number { get; set; }
        /// <summary>
        /// Whatever is stored, whitespace or padding included, is returned on read exactly as
        /// assigned.
        /// </summary>
        private string WV_address1 { get; set; }
        private string WV_city { get; set; }
        private string WV_zip { get; set; }
        private string WV_number_emp_transferred { get; set; }
        private string WV_number_emp_retained { get; set; }
        private string WV_est_mo_wages { get; set; }
        private string WV_est_state_wh_tax { get; set; }
        #endregion

        #region WY FIELD VALUES
        /// <summary>
        /// Opens the last of the 24 blocks; its ten properties follow the same suffix order as the
        /// NE block.
        /// </summary>
        private string WY_pred_unemp_acct_number { get; set; }
        private string WY_succ_unemp_acct_number { get; set; }
        private string WY_pred_wh_acct_number { get; set; }
        private string WY_address1 { get; set; }
        private string WY_city { get; set; }
        private string WY_zip { get; set; }
        private string WY_number_emp_transferred { get; set; }
        private string WY_number_emp_retained { get; set; }
        private string WY_est_mo_wages { get; set; }
        /// <summary>
        /// Last of the 240 properties; like the other tax and wage values it is plain text that any
        /// arithmetic must parse first.
        /// </summary>
        private string WY_est_state_wh_tax { get; set; }
        #endregion
    }
}
