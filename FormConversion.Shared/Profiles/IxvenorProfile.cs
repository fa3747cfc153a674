/*
 * Declares a profile object that owns one RandomizerUtilities instance, built from the
 * DistributionType passed to the constructor, and a large set of private string auto-properties.
 * The constructor creates the randomizer first and then calls Reset, so the instance is ready for
 * any code that Reset runs. The finalizer disposes the randomizer when the garbage collector
 * reclaims the profile. The properties fall into an unprefixed block, a Succ block, a Pred block
 * and 29 two-letter-prefix blocks of ten members each. Only code inside this partial class can
 * read or write them, because every declaration is private by default.
 */
using FormConversion.Shared.Random;

namespace FormConversion.Shared.Profiles
{
    public partial class IxvenorProfile
    {
        /// <summary>
        /// One randomizer per profile, shared by every member of the partial class. It has no
        /// access modifier, so it is private. It is not readonly because the finalizer sets it to
        /// null after disposing it.
        /// </summary>
        RandomizerUtilities _randomizerUtils;

        /// <summary>
        /// The caller's DistributionType goes straight to the RandomizerUtilities constructor. The
        /// profile keeps no copy of it, so the choice is fixed for the life of this instance unless
        /// the field is replaced.
        /// </summary>
        public IxvenorProfile(DistributionType distributionType)
        {
            // This assignment must come before Reset. If Reset, or anything it calls, touches
            // _randomizerUtils, it then finds a constructed instance and not null. If the
            // RandomizerUtilities constructor throws, the field stays null and the profile is
            // never returned to the caller.
            _randomizerUtils = new RandomizerUtilities(distributionType);

            // Called last, after the field is set, so the object is fully wired before any
            // property values are assigned or cleared.
            Reset();
        }

        /// <summary>
        /// This runs only when the garbage collector finalizes the profile, on the finalizer
        /// thread, at a time the program does not control. Until then the RandomizerUtilities
        /// instance and whatever it holds stay alive. In .NET, the finalizers of other unreachable
        /// objects may run before or after this one.
        /// </summary>
        ~IxvenorProfile()
        {
            // The null-conditional call matters for the case where a constructor throws. .NET
            // still finalizes an object whose constructor threw. If new RandomizerUtilities
            // failed, the field is null here, and a plain call would throw on the finalizer
            // thread.
            _randomizerUtils?.Dispose();
            // Clearing the field drops this object's reference to the disposed instance. If this
            // finalizer ran a second time, the ?. above would then skip Dispose rather than call
            // it twice.
            _randomizerUtils = null;
        }

		#region GUI generated attributes

		/// <summary>
		/// Each member from here on is a private string auto-property with a getter and setter.
		/// Each starts as null, so any other value must be assigned by code in this class. Numbers,
		/// dates, percents and flags are all stored as text, and no declaration checks format or
		/// range.
		/// </summary>
		string AccountName { get; set; }
		/// <summary>
		/// Yes/No questions are modelled as two independent strings, not one bool. The declarations
		/// do not stop both members of a pair from holding values, or both from being null. Any
		/// code that fills them decides how the pair is kept consistent.
		/// </summary>
		string UnempTaxYes { get; set; }
		string UnempTaxNo { get; set; }
		string LocalWhTaxYes { get; set; }
		string LocalWhTaxNo { get; set; }
		string WhTaxYes { get; set; }
		string WhTaxNo { get; set; }
		string EmpTaxConsultYes { get; set; }
		string EmpTaxConsultNo { get; set; }
		/// <summary>
		/// These six reason flags and the Other pair below are separate strings. Nothing here makes
		/// them mutually exclusive, so more than one can be set at once.
		/// </summary>
		string OpenNewBusiness { get; set; }
		string ExistEntityNewInState { get; set; }
		string AcquireExistBusiness { get; set; }
		string ReopenInactivBusiness { get; set; }
		string ChangeOwnerTypeEntity { get; set; }
		string NameChange { get; set; }
		string AcctClosures { get; set; }
		/// <summary>
		/// The Checkbox/List naming pairs a flag with a companion text value. The same pattern
		/// recurs for entity type, nature of business and transaction type further down.
		/// </summary>
		string OtherCheckbox { get; set; }
		string OtherList { get; set; }
		/// <summary>
		/// Start of the Succ-prefixed block. It holds identity, two address sets, a contact,
		/// classification flags, dates, payroll figures, bank details and three officer blocks.
		/// </summary>
		string SuccBusinessName { get; set; }
		string SuccTradeDba { get; set; }
		string SuccFein { get; set; }
		string SuccPhone { get; set; }
		/// <summary>
		/// Corp address set: Address, Address2, City, State, Zip. The Mailing set that follows has
		/// the same five members in the same order, so code that copies one set to the other can
		/// pair them one for one.
		/// </summary>
		string SuccCorpAddress { get; set; }
		string SuccCorpAddress2 { get; set; }
		string SuccCorpCity { get; set; }
		string SuccCorpState { get; set; }
		string SuccCorpZip { get; set; }
		string SuccMailingAddress { get; set; }
		string SuccMailingAddress2 { get; set; }
		string SuccMailingCity { get; set; }
		string SuccMailingState { get; set; }
		string SuccMailingZip { get; set; }
		string SuccContactName { get; set; }
		string SuccContactTitle { get; set; }
		string SuccContactPhone { get; set; }
		string SuccContactFax { get; set; }
		string SuccContactEmail { get; set; }
		/// <summary>
		/// Entity type is a row of independent flag strings. The Llc flag is followed by three
		/// flags and two member detail fields, while SoleProprietor closes the list after them.
		/// </summary>
		string SuccEntityTypeCorpPublic { get; set; }
		string SuccEntityTypeCorpPrivate { get; set; }
		string SuccEntityTypePartnership { get; set; }
		string SuccEntityTypeLtdPartnership { get; set; }
		string SuccEntityTypeScorp { get; set; }
		string SuccEntityTypeOtherCheckbox { get; set; }
		string SuccEntityTypeOtherList { get; set; }
		string SuccEntityTypeLlc { get; set; }
		string SuccEntityTypeTaxedAsCorp { get; set; }
		string SuccEntityTypeTaxedAsPartnership { get; set; }
		string SuccEntityTypeDisregardedEntity { get; set; }
		string SuccEntityTypeDisregardedEntityMemberName { get; set; }
		string SuccEntityTypeDisregardedEntityMemberFein { get; set; }
		string SuccEntityTypeSoleProprietor { get; set; }
		string SuccStateOfIncorporation { get; set; }
		/// <summary>
		/// Dates are plain strings, like all other members here. No format is enforced, so code
		/// that compares or sorts them must parse them first.
		/// </summary>
		string SuccDateStarted { get; set; }
		string SuccFiscalYrEndDate { get; set; }
		/// <summary>
		/// Cash and Accrual are two separate flags, not one choice, under the same pairing rule as
		/// the Yes/No members.
		/// </summary>
		string SuccAcctngMethodCash { get; set; }
		string SuccAcctngMethodAccrual { get; set; }
		string SuccFirstDayOfEmployment { get; set; }
		string SuccFirstPayrollDate { get; set; }
		/// <summary>
		/// Six nature-of-business flags, then the Other Checkbox/List pair, then a free-text
		/// description and a code field. Like the other flag rows, none of these exclude each
		/// other.
		/// </summary>
		string SuccNatureOfBusinessRetail { get; set; }
		string SuccNatureOfBusinessWholesale { get; set; }
		string SuccNatureOfBusinessManufacturing { get; set; }
		string SuccNatureOfBusinessService { get; set; }
		string SuccNatureOfBusinessStaffingTemp { get; set; }
		string SuccNatureOfBusinessProfEmpOrg { get; set; }
		string SuccNatureOfBusinessOtherCheckbox { get; set; }
		string SuccNatureOfBusinessOtherList { get; set; }
		string SuccBusinessActivityDescription { get; set; }
		string SuccNaicsCode { get; set; }
		string Succ501C3ExemptYes { get; set; }
		string Succ501C3ExemptNo { get; set; }
		/// <summary>
		/// The Futa Yes/No pair has a third member for a date. Nothing here ties that date to the
		/// Yes flag being set.
		/// </summary>
		string SuccFutaYes { get; set; }
		string SuccFutaNo { get; set; }
		string SuccFutaDateFirstLiability { get; set; }
		/// <summary>
		/// The Psp block opens with a Na flag, then name, contact, phone and a four-part address.
		/// Unlike the Corp and Mailing sets, it has no second address line.
		/// </summary>
		string SuccPspNa { get; set; }
		string SuccPspName { get; set; }
		string SuccPspContactName { get; set; }
		string SuccPspPhone { get; set; }
		string SuccPspAddress { get; set; }
		string SuccPspCity { get; set; }
		string SuccPspState { get; set; }
		string SuccPspZip { get; set; }
		/// <summary>
		/// Bank details: name, four-part address, phone and account number, all as strings.
		/// </summary>
		string SuccBankName { get; set; }
		string SuccBankAddress { get; set; }
		string SuccBankCity { get; set; }
		string SuccBankState { get; set; }
		string SuccBankZip { get; set; }
		string SuccBankPhone { get; set; }
		string SuccBankAcctNumber { get; set; }
		/// <summary>
		/// This question has three flag strings (Yes, No, Multiple) rather than a pair. Code that
		/// reads it must allow for any combination being set.
		/// </summary>
		string SuccEmplOtherStatesYes { get; set; }
		string SuccEmplOtherStatesNo { get; set; }
		string SuccEmplOtherStatesMultiple { get; set; }
		string SuccBreakInEmploymentYes { get; set; }
		string SuccBreakInEmploymentNo { get; set; }
		/// <summary>
		/// The payroll totals are strings. Summing or comparing them takes a parse step, and an
		/// empty or null value has to be handled by the caller.
		/// </summary>
		string SuccTotalPayrollQuarter { get; set; }
		string SuccTotalPayrollYear { get; set; }
		string Succ20ThWkDateEmp { get; set; }
		string SuccParentCompanyName { get; set; }
		string SuccParentCompanyFein { get; set; }
		/// <summary>
		/// Officer block 1 of 3. Each block has the same nine members in the same order: Name,
		/// Title, SsnEin, Address, City, State, Zip, Dob, DateOfAppt. Code that loops over officers
		/// can rely on only the digit in the name changing.
		/// </summary>
		string SuccOfficer1Name { get; set; }
		string SuccOfficer1Title { get; set; }
		string SuccOfficer1SsnEin { get; set; }
		string SuccOfficer1Address { get; set; }
		string SuccOfficer1City { get; set; }
		string SuccOfficer1State { get; set; }
		string SuccOfficer1Zip { get; set; }
		string SuccOfficer1Dob { get; set; }
		string SuccOfficer1DateOfAppt { get; set; }
		string SuccOfficer2Name { get; set; }
		string SuccOfficer2Title { get; set; }
		string SuccOfficer2SsnEin { get; set; }
		string SuccOfficer2Address { get; set; }
		string SuccOfficer2City { get; set; }
		string SuccOfficer2State { get; set; }
		string SuccOfficer2Zip { get; set; }
		string SuccOfficer2Dob { get; set; }
		string SuccOfficer2DateOfAppt { get; set; }
		string SuccOfficer3Name { get; set; }
		string SuccOfficer3Title { get; set; }
		string SuccOfficer3SsnEin { get; set; }
		string SuccOfficer3Address { get; set; }
		string SuccOfficer3City { get; set; }
		string SuccOfficer3State { get; set; }
		string SuccOfficer3Zip { get; set; }
		string SuccOfficer3Dob { get; set; }
		string SuccOfficer3DateOfAppt { get; set; }
		/// <summary>
		/// Start of the Pred-prefixed block. It mirrors much of the Succ block (identity, address,
		/// contact, parent company, three officer blocks) and adds transaction, ownership and asset
		/// fields.
		/// </summary>
		string PredName { get; set; }
		string PredDba { get; set; }
		string PredFein { get; set; }
		string PredPhone { get; set; }
		string PredCorpAddress { get; set; }
		string PredCorpAddress2 { get; set; }
		string PredCorpCity { get; set; }
		string PredCorpState { get; set; }
		string PredCorpZip { get; set; }
		string PredContactName { get; set; }
		string PredContactPhone { get; set; }
		/// <summary>
		/// Here the second address set is prefixed PredContactMailing, not PredMailing, though it
		/// has the same five parts as the Succ mailing set. Name-based mapping between the two
		/// blocks must account for this.
		/// </summary>
		string PredContactMailingAddress { get; set; }
		string PredContactMailingAddress2 { get; set; }
		string PredContactMailingCity { get; set; }
		string PredContactMailingState { get; set; }
		string PredContactMailingZip { get; set; }
		string PredTransactionDate { get; set; }
		string PredOperatingAtTimeOfPurchaseYes { get; set; }
		string PredOperatingAtTimeOfPurchaseNo { get; set; }
		/// <summary>
		/// Eight transaction-type flags plus the Other Checkbox/List pair. The Other pair sits in
		/// the middle of the list, not at its end.
		/// </summary>
		string PredTransactionTypeAssetPurchase { get; set; }
		string PredTransactionTypeStockPurchase { get; set; }
		string PredTransactionTypeCompanyReorg { get; set; }
		string PredTransactionTypeSalutoryMerger { get; set; }
		string PredTransactionTypeOtherCheckbox { get; set; }
		string PredTransactionTypeOtherList { get; set; }
		string PredTransactionTypeEmployeeReassignment { get; set; }
		string PredTransactionTypeBankruptcyAcq { get; set; }
		string PredTransactionTypeEntityConversion { get; set; }
		/// <summary>
		/// All and Partial are two independent flags, under the same pairing rule as the Yes/No
		/// members.
		/// </summary>
		string PredAcqAllEmployment { get; set; }
		string PredAcqPartialEmployment { get; set; }
		string PredEmpAgencyYes { get; set; }
		string PredEmpAgencyNo { get; set; }
		string PredBusinessDescription { get; set; }
		string PredSuccCommonlyOwnedYes { get; set; }
		string PredSuccCommonlyOwnedNo { get; set; }
		/// <summary>
		/// The percent is kept as text beside its Yes/No pair. A value such as "50" must be parsed
		/// before any range check; nothing here limits it to 0 through 100.
		/// </summary>
		string PredSuccCommonlyOwnedPercent { get; set; }
		string PredSuccRelationshipDescribed { get; set; }
		/// <summary>
		/// Ten asset flags follow, one string each. None excludes another, so any subset may be
		/// set.
		/// </summary>
		string PredAcquiredAssetsAcctRec { get; set; }
		string PredAcquiredAssetsMachineryEquip { get; set; }
		string PredAcquiredAssetsFurnitureFixtures { get; set; }
		string PredAcquiredAssetsGoodwill { get; set; }
		string PredAcquiredAssetsBuildings { get; set; }
		string PredAcquiredAssetsStock { get; set; }
		string PredAcquiredAssetsOtherRealPropLeases { get; set; }
		string PredAcquiredAssetsCustomerLists { get; set; }
		string PredAcquiredAssetsEmployees { get; set; }
		string PredAcquiredAssetsInventories { get; set; }
		string PredWillReportWagesYes { get; set; }
		string PredWillReportWagesNo { get; set; }
		string PredLastDateOfEmp { get; set; }
		string PredDateOfLastPayroll { get; set; }
		string PredParentCompanyName { get; set; }
		string PredParentCompanyFein { get; set; }
		/// <summary>
		/// Three Pred officer blocks. They use the same nine-member layout and order as the Succ
		/// officer blocks, so one routine can handle either prefix.
		/// </summary>
		string PredOfficer1Name { get; set; }
		string PredOfficer1Title { get; set; }
		string PredOfficer1SsnEin { get; set; }
		string PredOfficer1Address { get; set; }
		string PredOfficer1City { get; set; }
		string PredOfficer1State { get; set; }
		string PredOfficer1Zip { get; set; }
		string PredOfficer1Dob { get; set; }
		string PredOfficer1DateOfAppt { get; set; }
		string PredOfficer2Name { get; set; }
		string PredOfficer2Title { get; set; }
		string PredOfficer2SsnEin { get; set; }
		string PredOfficer2Address { get; set; }
		string PredOfficer2City { get; set; }
		string PredOfficer2State { get; set; }
		string PredOfficer2Zip { get; set; }
		string PredOfficer2Dob { get; set; }
		string PredOfficer2DateOfAppt { get; set; }
		string PredOfficer3Name { get; set; }
		string PredOfficer3Title { get; set; }
		string PredOfficer3SsnEin { get; set; }
		string PredOfficer3Address { get; set; }
		string PredOfficer3City { get; set; }
		string PredOfficer3State { get; set; }
		string PredOfficer3Zip { get; set; }
		string PredOfficer3Dob { get; set; }
		string PredOfficer3DateOfAppt { get; set; }
		/// <summary>
		/// First of 29 two-letter-prefix groups, ordered alphabetically from AK to ND. The first
		/// two AK members are spelled in PascalCase, while the other eight AK members and all later
		/// groups use an underscore pattern. Code that reaches these members by name must use each
		/// exact spelling.
		/// </summary>
		string AKPredUnempAcctNumber { get; set; }
		string AKSuccUnempAcctNumber { get; set; }
		/// <summary>
		/// The ten members of every prefix group follow one order: three account numbers (pred
		/// unemp, succ unemp, pred wh), then address1, city and zip, then two employee counts, then
		/// two estimates.
		/// </summary>
		string AK_pred_wh_acct_number { get; set; }
		string AK_address1 { get; set; }
		string AK_city { get; set; }
		string AK_zip { get; set; }
		/// <summary>
		/// The employee counts and estimates are strings like everything else. Arithmetic, such as
		/// transferred plus retained, needs both values parsed, and a null or empty entry must be
		/// handled first.
		/// </summary>
		string AK_number_emp_transferred { get; set; }
		string AK_number_emp_retained { get; set; }
		string AK_est_mo_wages { get; set; }
		string AK_est_state_wh_tax { get; set; }
		/// <summary>
		/// From AL onward, each group repeats the AK layout with underscore names. Only the
		/// two-letter prefix changes, so a name can be formed as prefix, underscore, suffix for
		/// every group except the first two AK members.
		/// </summary>
		string AL_pred_unemp_acct_number { get; set; }
		string AL_succ_unemp_acct_number { get; set; }
		string AL_pred_wh_acct_number { get; set; }
		string AL_address1 { get; set; }
		string AL_city { get; set; }
		string AL_zip { get; set; }
		string AL_number_emp_transferred { get; set; }
		string AL_number_emp_retained { get; set; }
		string AL_est_mo_wages { get; set; }
		string AL_est_state_wh_tax { get; set; }
		string AR_pred_unemp_acct_number { get; set; }
		string AR_succ_unemp_acct_number { get; set; }
		string AR_pred_wh_acct_number { get; set; }
		string AR_address1 { get; set; }
		string AR_city { get; set; }
		string AR_zip { get; set; }
		string AR_number_emp_transferred { get; set; }
		string AR_number_emp_retained { get; set; }
		string AR_est_mo_wages { get; set; }
		string AR_est_state_wh_tax { get; set; }
		/// <summary>
		/// Each group holds a single address line, city and zip and no second address line or state
		/// field. This differs from the five-part address sets in the Succ and Pred blocks.
		/// </summary>
		string AZ_pred_unemp_acct_number { get; set; }
		string AZ_succ_unemp_acct_number { get; set; }
		string AZ_pred_wh_acct_number { get; set; }
		string AZ_address1 { get; set; }
		string AZ_city { get; set; }
		string AZ_zip { get; set; }
		string AZ_number_emp_transferred { get; set; }
		string AZ_number_emp_retained { get; set; }
		string AZ_est_mo_wages { get; set; }
		string AZ_est_state_wh_tax { get; set; }
		string CA_pred_unemp_acct_number { get; set; }
		string CA_succ_unemp_acct_number { get; set; }
		string CA_pred_wh_acct_number { get; set; }
		string CA_address1 { get; set; }
		string CA_city { get; set; }
		string CA_zip { get; set; }
		string CA_number_emp_transferred { get; set; }
		string CA_number_emp_retained { get; set; }
		string CA_est_mo_wages { get; set; }
		string CA_est_state_wh_tax { get; set; }
		string CO_pred_unemp_acct_number { get; set; }
		string CO_succ_unemp_acct_number { get; set; }
		string CO_pred_wh_acct_number { get; set; }
		string CO_address1 { get; set; }
		string CO_city { get; set; }
		string CO_zip { get; set; }
		string CO_number_emp_transferred { get; set; }
		string CO_number_emp_retained { get; set; }
		string CO_est_mo_wages { get; set; }
		string CO_est_state_wh_tax { get; set; }
		string CT_pred_unemp_acct_number { get; set; }
		string CT_succ_unemp_acct_number { get; set; }
		string CT_pred_wh_acct_number { get; set; }
		string CT_address1 { get; set; }
		string CT_city { get; set; }
		string CT_zip { get; set; }
		string CT_number_emp_transferred { get; set; }
		string CT_number_emp_retained { get; set; }
		string CT_est_mo_wages { get; set; }
		string CT_est_state_wh_tax { get; set; }
		/// <summary>
		/// The prefix order is alphabetical by the two letters, so DC falls between CT and DE here.
		/// Code that indexes groups by position rather than by name depends on this order.
		/// </summary>
		string DC_pred_unemp_acct_number { get; set; }
		string DC_succ_unemp_acct_number { get; set; }
		string DC_pred_wh_acct_number { get; set; }
		string DC_address1 { get; set; }
		string DC_city { get; set; }
		string DC_zip { get; set; }
		string DC_number_emp_transferred { get; set; }
		string DC_number_emp_retained { get; set; }
		string DC_est_mo_wages { get; set; }
		string DC_est_state_wh_tax { get; set; }
		string DE_pred_unemp_acct_number { get; set; }
		string DE_succ_unemp_acct_number { get; set; }
		string DE_pred_wh_acct_number { get; set; }
		string DE_address1 { get; set; }
		string DE_city { get; set; }
		string DE_zip { get; set; }
		string DE_number_emp_transferred { get; set; }
		string DE_number_emp_retained { get; set; }
		string DE_est_mo_wages { get; set; }
		string DE_est_state_wh_tax { get; set; }
		string FL_pred_unemp_acct_number { get; set; }
		string FL_succ_unemp_acct_number { get; set; }
		string FL_pred_wh_acct_number { get; set; }
		string FL_address1 { get; set; }
		string FL_city { get; set; }
		string FL_zip { get; set; }
		string FL_number_emp_transferred { get; set; }
		string FL_number_emp_retained { get; set; }
		string FL_est_mo_wages { get; set; }
		string FL_est_state_wh_tax { get; set; }
		string GA_pred_unemp_acct_number { get; set; }
		string GA_succ_unemp_acct_number { get; set; }
		string GA_pred_wh_acct_number { get; set; }
		string GA_address1 { get; set; }
		string GA_city { get; set; }
		string GA_zip { get; set; }
		string GA_number_emp_transferred { get; set; }
		string GA_number_emp_retained { get; set; }
		string GA_est_mo_wages { get; set; }
		string GA_est_state_wh_tax { get; set; }
		string HI_pred_unemp_acct_number { get; set; }
		string HI_succ_unemp_acct_number { get; set; }
		string HI_pred_wh_acct_number { get; set; }
		string HI_address1 { get; set; }
		string HI_city { get; set; }
		string HI_zip { get; set; }
		string HI_number_emp_transferred { get; set; }
		string HI_number_emp_retained { get; set; }
		string HI_est_mo_wages { get; set; }
		string HI_est_state_wh_tax { get; set; }
		string IA_pred_unemp_acct_number { get; set; }
		string IA_succ_unemp_acct_number { get; set; }
		string IA_pred_wh_acct_number { get; set; }
		string IA_address1 { get; set; }
		string IA_city { get; set; }
		string IA_zip { get; set; }
		string IA_number_emp_transferred { get; set; }
		string IA_number_emp_retained { get; set; }
		string IA_est_mo_wages { get; set; }
		string IA_est_state_wh_tax { get; set; }
		string ID_pred_unemp_acct_number { get; set; }
		string ID_succ_unemp_acct_number { get; set; }
		string ID_pred_wh_acct_number { get; set; }
		string ID_address1 { get; set; }
		string ID_city { get; set; }
		string ID_zip { get; set; }
		string ID_number_emp_transferred { get; set; }
		string ID_number_emp_retained { get; set; }
		string ID_est_mo_wages { get; set; }
		string ID_est_state_wh_tax { get; set; }
		string IL_pred_unemp_acct_number { get; set; }
		string IL_succ_unemp_acct_number { get; set; }
		string IL_pred_wh_acct_number { get; set; }
		string IL_address1 { get; set; }
		string IL_city { get; set; }
		string IL_zip { get; set; }
		string IL_number_emp_transferred { get; set; }
		string IL_number_emp_retained { get; set; }
		string IL_est_mo_wages { get; set; }
		string IL_est_state_wh_tax { get; set; }
		string IN_pred_unemp_acct_number { get; set; }
		string IN_succ_unemp_acct_number { get; set; }
		string IN_pred_wh_acct_number { get; set; }
		string IN_address1 { get; set; }
		string IN_city { get; set; }
		string IN_zip { get; set; }
		string IN_number_emp_transferred { get; set; }
		string IN_number_emp_retained { get; set; }
		string IN_est_mo_wages { get; set; }
		string IN_est_state_wh_tax { get; set; }
		string KS_pred_unemp_acct_number { get; set; }
		string KS_succ_unemp_acct_number { get; set; }
		string KS_pred_wh_acct_number { get; set; }
		string KS_address1 { get; set; }
		string KS_city { get; set; }
		string KS_zip { get; set; }
		string KS_number_emp_transferred { get; set; }
		string KS_number_emp_retained { get; set; }
		string KS_est_mo_wages { get; set; }
		string KS_est_state_wh_tax { get; set; }
		/// <summary>
		/// All groups from KY through ND repeat the same ten-member layout. Adding a new prefix
		/// means adding all ten members in this order to keep name-based access uniform.
		/// </summary>
		string KY_pred_unemp_acct_number { get; set; }
		string KY_succ_unemp_acct_number { get; set; }
		string KY_pred_wh_acct_number { get; set; }
		string KY_address1 { get; set; }
		string KY_city { get; set; }
		string KY_zip { get; set; }
		string KY_number_emp_transferred { get; set; }
		string KY_number_emp_retained { get; set; }
		string KY_est_mo_wages { get; set; }
		string KY_est_state_wh_tax { get; set; }
		string LA_pred_unemp_acct_number { get; set; }
		string LA_succ_unemp_acct_number { get; set; }
		string LA_pred_wh_acct_number { get; set; }
		string LA_address1 { get; set; }
		string LA_city { get; set; }
		string LA_zip { get; set; }
		string LA_number_emp_transferred { get; set; }
		string LA_number_emp_retained { get; set; }
		string LA_est_mo_wages { get; set; }
		string LA_est_state_wh_tax { get; set; }
		string MA_pred_unemp_acct_number { get; set; }
		string MA_succ_unemp_acct_number { get; set; }
		string MA_pred_wh_acct_number { get; set; }
		string MA_address1 { get; set; }
		string MA_city { get; set; }
		string MA_zip { get; set; }
		string MA_number_emp_transferred { get; set; }
		string MA_number_emp_retained { get; set; }
		string MA_est_mo_wages { get; set; }
		string MA_est_state_wh_tax { get; set; }
		string MD_pred_unemp_acct_number { get; set; }
		string MD_succ_unemp_acct_number { get; set; }
		string MD_pred_wh_acct_number { get; set; }
		string MD_address1 { get; set; }
		string MD_city { get; set; }
		string MD_zip { get; set; }
		string MD_number_emp_transferred { get; set; }
		string MD_number_emp_retained { get; set; }
		string MD_est_mo_wages { get; set; }
		string MD_est_state_wh_tax { get; set; }
		string ME_pred_unemp_acct_number { get; set; }
		string ME_succ_unemp_acct_number { get; set; }
		string ME_pred_wh_acct_number { get; set; }
		string ME_address1 { get; set; }
		string ME_city { get; set; }
		string ME_zip { get; set; }
		string ME_number_emp_transferred { get; set; }
		string ME_number_emp_retained { get; set; }
		string ME_est_mo_wages { get; set; }
		string ME_est_state_wh_tax { get; set; }
		string MI_pred_unemp_acct_number { get; set; }
		string MI_succ_unemp_acct_number { get; set; }
		string MI_pred_wh_acct_number { get; set; }
		string MI_address1 { get; set; }
		string MI_city { get; set; }
		string MI_zip { get; set; }
		string MI_number_emp_transferred { get; set; }
		string MI_number_emp_retained { get; set; }
		string MI_est_mo_wages { get; set; }
		string MI_est_state_wh_tax { get; set; }
		string MN_pred_unemp_acct_number { get; set; }
		string MN_succ_unemp_acct_number { get; set; }
		string MN_pred_wh_acct_number { get; set; }
		string MN_address1 { get; set; }
		string MN_city { get; set; }
		string MN_zip { get; set; }
		string MN_number_emp_transferred { get; set; }
		string MN_number_emp_retained { get; set; }
		string MN_est_mo_wages { get; set; }
		string MN_est_state_wh_tax { get; set; }
		string MO_pred_unemp_acct_number { get; set; }
		string MO_succ_unemp_acct_number { get; set; }
		string MO_pred_wh_acct_number { get; set; }
		string MO_address1 { get; set; }
		string MO_city { get; set; }
		string MO_zip { get; set; }
		string MO_number_emp_transferred { get; set; }
		string MO_number_emp_retained { get; set; }
		string MO_est_mo_wages { get; set; }
		string MO_est_state_wh_tax { get; set; }
		string MS_pred_unemp_acct_number { get; set; }
		string MS_succ_unemp_acct_number { get; set; }
		string MS_pred_wh_acct_number { get; set; }
		string MS_address1 { get; set; }
		string MS_city { get; set; }
		string MS_zip { get; set; }
		string MS_number_emp_transferred { get; set; }
		string MS_number_emp_retained { get; set; }
		string MS_est_mo_wages { get; set; }
		string MS_est_state_wh_tax { get; set; }
		string MT_pred_unemp_acct_number { get; set; }
		string MT_succ_unemp_acct_number { get; set; }
		string MT_pred_wh_acct_number { get; set; }
		string MT_address1 { get; set; }
		string MT_city { get; set; }
		string MT_zip { get; set; }
		string MT_number_emp_transferred { get; set; }
		string MT_number_emp_retained { get; set; }
		string MT_est_mo_wages { get; set; }
		string MT_est_state_wh_tax { get; set; }
		string NC_pred_unemp_acct_number { get; set; }
		string NC_succ_unemp_acct_number { get; set; }
		string NC_pred_wh_acct_number { get; set; }
		string NC_address1 { get; set; }
		string NC_city { get; set; }
		string NC_zip { get; set; }
		string NC_number_emp_transferred { get; set; }
		string NC_number_emp_retained { get; set; }
		string NC_est_mo_wages { get; set; }
		string NC_est_state_wh_tax { get; set; }
		/// <summary>
		/// ND is the last prefix group declared. Any prefix after it in alphabetical order has no
		/// members in this class, so a lookup for it finds nothing.
		/// </summary>
		string ND_pred_unemp_acct_number { get; set; }
		string ND_succ_unemp_acct_number { get; set; }
		string ND_pred_wh_acct_number { get; set; }
		string ND_address1 { get; set; }
		string ND_city { get; set; }
		string ND_zip { get; set; }
		string ND_number_emp_transferred { get; set; }
		string ND_number_emp_retained { get; set; }
		string ND_est_mo_wages { get; set; }
		string ND_est_state_wh_tax { get; set; }

		#endregion
	}
}
