/*
 * Sets every field named in Reset to string.Empty, returning an IxvenorProfile to a blank form
 * state. The one private method is a flat run of assignments with no branches, loops or reads. It
 * first clears the general answers and AccountName, then the Succ-prefixed group, then the
 * Pred-prefixed group, and last 53 blocks of ten fields, one block per two-letter prefix from AK
 * to WY. Because Reset is private, only code inside IxvenorProfile, in any of its partial files,
 * can call it; it takes no input and returns nothing.
 */
namespace FormConversion.Shared.Profiles
{
    public partial class IxvenorProfile
    {
        /// <summary>
        /// Reset's whole effect is the writes below. Each member gets string.Empty, not null, so a
        /// call leaves none of these members holding a value entered earlier. No line reads another
        /// member, so no assignment here depends on the value of another. Anything a property
        /// setter does beyond storing the value is set where that property is declared, not in this
        /// method.
        /// </summary>
        private void Reset()
        {
            // AccountName stands alone, with no Succ, Pred or two-letter prefix, so it is cleared
            // apart from every group that follows.
            AccountName = string.Empty;
            // Each question keeps Yes and No as two separate strings rather than one value, so
            // Reset clears both sides. After a call, neither side of this UnempTax pair, nor of
            // the three pairs that follow, holds a value. Nothing in this method ties the two
            // sides together.
            UnempTaxYes = string.Empty;
            UnempTaxNo = string.Empty;
            LocalWhTaxYes = string.Empty;
            LocalWhTaxNo = string.Empty;
            WhTaxYes = string.Empty;
            WhTaxNo = string.Empty;
            EmpTaxConsultYes = string.Empty;
            EmpTaxConsultNo = string.Empty;
            // OpenNewBusiness through AcctClosures are independent strings, not one shared
            // selection. Clearing each one in turn is what leaves none of these options marked.
            OpenNewBusiness = string.Empty;
            ExistEntityNewInState = string.Empty;
            AcquireExistBusiness = string.Empty;
            ReopenInactivBusiness = string.Empty;
            ChangeOwnerTypeEntity = string.Empty;
            NameChange = string.Empty;
            AcctClosures = string.Empty;
            // OtherCheckbox and OtherList are cleared together. The same Checkbox-and-List pairing
            // recurs below for entity type, nature of business and transaction type, and each pair
            // is cleared as two separate fields.
            OtherCheckbox = string.Empty;
            OtherList = string.Empty;
            // The Succ-prefixed group begins here and runs until PredName. Every member in it is
            // given a string, whatever its name suggests, so dates, counts, codes and flags are
            // all cleared to empty text.
            SuccBusinessName = string.Empty;
            SuccTradeDba = string.Empty;
            // SuccFein and SuccPhone become empty strings rather than placeholder digits, so an
            // empty value means nothing was entered, not a zero.
            SuccFein = string.Empty;
            SuccPhone = string.Empty;
            // The corporate address uses two lines plus city, state and zip, and the mailing
            // address after it has the same five fields. Each of the ten is cleared on its own
            // line, so any new address field needs its own line here to be reset.
            SuccCorpAddress = string.Empty;
            SuccCorpAddress2 = string.Empty;
            SuccCorpCity = string.Empty;
            SuccCorpState = string.Empty;
            SuccCorpZip = string.Empty;
            SuccMailingAddress = string.Empty;
            SuccMailingAddress2 = string.Empty;
            SuccMailingCity = string.Empty;
            SuccMailingState = string.Empty;
            SuccMailingZip = string.Empty;
            // The five contact fields are cleared together. SuccContactFax is its own string among
            // them and is blanked like the rest.
            SuccContactName = string.Empty;
            SuccContactTitle = string.Empty;
            SuccContactPhone = string.Empty;
            SuccContactFax = string.Empty;
            SuccContactEmail = string.Empty;
            // Entity type keeps one string per option rather than a single choice. All the options
            // are cleared one by one, including the Llc taxed-as variants and the
            // disregarded-entity details, so no entity type reads as selected after Reset.
            SuccEntityTypeCorpPublic = string.Empty;
            SuccEntityTypeCorpPrivate = string.Empty;
            SuccEntityTypePartnership = string.Empty;
            SuccEntityTypeLtdPartnership = string.Empty;
            SuccEntityTypeScorp = string.Empty;
            SuccEntityTypeOtherCheckbox = string.Empty;
            SuccEntityTypeOtherList = string.Empty;
            SuccEntityTypeLlc = string.Empty;
            SuccEntityTypeTaxedAsCorp = string.Empty;
            SuccEntityTypeTaxedAsPartnership = string.Empty;
            SuccEntityTypeDisregardedEntity = string.Empty;
            // The member name and FEIN of the disregarded-entity option are cleared along with its
            // flag, so no detail from an earlier entry outlives the option it belongs to.
            SuccEntityTypeDisregardedEntityMemberName = string.Empty;
            SuccEntityTypeDisregardedEntityMemberFein = string.Empty;
            SuccEntityTypeSoleProprietor = string.Empty;
            // SuccStateOfIncorporation is a single text field, separate from the per-prefix blocks
            // at the end, and clearing it touches none of them.
            SuccStateOfIncorporation = string.Empty;
            // Date-named fields such as SuccDateStarted and SuccFiscalYrEndDate receive text here.
            // Reset therefore gives them an empty string rather than a default date value.
            SuccDateStarted = string.Empty;
            SuccFiscalYrEndDate = string.Empty;
            // Cash and Accrual are two separate strings, so both are blanked and neither
            // accounting method is left chosen.
            SuccAcctngMethodCash = string.Empty;
            SuccAcctngMethodAccrual = string.Empty;
            // SuccFirstDayOfEmployment and SuccFirstPayrollDate are cleared as text, the same way
            // as the dates above.
            SuccFirstDayOfEmployment = string.Empty;
            SuccFirstPayrollDate = string.Empty;
            // Nature of business uses one string per option plus an OtherCheckbox and OtherList
            // pair. These eight assignments together leave every option, and the Other text,
            // empty.
            SuccNatureOfBusinessRetail = string.Empty;
            SuccNatureOfBusinessWholesale = string.Empty;
            SuccNatureOfBusinessManufacturing = string.Empty;
            SuccNatureOfBusinessService = string.Empty;
            SuccNatureOfBusinessStaffingTemp = string.Empty;
            SuccNatureOfBusinessProfEmpOrg = string.Empty;
            SuccNatureOfBusinessOtherCheckbox = string.Empty;
            SuccNatureOfBusinessOtherList = string.Empty;
            // The free-text description and SuccNaicsCode both become empty strings. The code is
            // text, so no numeric default or leading-zero handling applies when it is cleared.
            SuccBusinessActivityDescription = string.Empty;
            SuccNaicsCode = string.Empty;
            // Succ501C3Exempt and SuccFuta use the same split Yes and No pattern as the questions
            // at the top, so each pair is blanked on both sides.
            Succ501C3ExemptYes = string.Empty;
            Succ501C3ExemptNo = string.Empty;
            SuccFutaYes = string.Empty;
            SuccFutaNo = string.Empty;
            // SuccFutaDateFirstLiability is cleared separately from the SuccFuta Yes and No
            // strings, so a date entered under an earlier Yes does not survive a reset.
            SuccFutaDateFirstLiability = string.Empty;
            // SuccPspNa is its own string, apart from the seven Psp name, contact and address
            // fields after it. Clearing all eight leaves neither the Na marker nor any Psp detail
            // in place.
            SuccPspNa = string.Empty;
            SuccPspName = string.Empty;
            SuccPspContactName = string.Empty;
            SuccPspPhone = string.Empty;
            SuccPspAddress = string.Empty;
            SuccPspCity = string.Empty;
            SuccPspState = string.Empty;
            SuccPspZip = string.Empty;
            // The bank group has no second address line, unlike the corporate and mailing
            // addresses above. Its seven fields, SuccBankAcctNumber among them, are each set to
            // string.Empty.
            SuccBankName = string.Empty;
            SuccBankAddress = string.Empty;
            SuccBankCity = string.Empty;
            SuccBankState = string.Empty;
            SuccBankZip = string.Empty;
            SuccBankPhone = string.Empty;
            SuccBankAcctNumber = string.Empty;
            // This question uses three separate strings, Yes, No and Multiple, so all three are
            // cleared for none of them to remain marked.
            SuccEmplOtherStatesYes = string.Empty;
            SuccEmplOtherStatesNo = string.Empty;
            SuccEmplOtherStatesMultiple = string.Empty;
            // SuccBreakInEmployment is another Yes and No pair of independent strings, and both
            // are cleared.
            SuccBreakInEmploymentYes = string.Empty;
            SuccBreakInEmploymentNo = string.Empty;
            // Payroll totals are held as text, so after Reset they are empty strings. An empty
            // total is therefore distinct from a total of 0 for any code that reads them.
            SuccTotalPayrollQuarter = string.Empty;
            SuccTotalPayrollYear = string.Empty;
            // Succ20ThWkDateEmp has a digit straight after the prefix, but it is an ordinary
            // member and is cleared like the other dates.
            Succ20ThWkDateEmp = string.Empty;
            // The parent company name and FEIN are cleared as a pair, and a matching pair appears
            // on the Pred side further down.
            SuccParentCompanyName = string.Empty;
            SuccParentCompanyFein = string.Empty;
            // Three officer slots follow, each with the same nine fields: Name, Title, SsnEin,
            // Address, City, State, Zip, Dob and DateOfAppt. That makes 27 assignments for the
            // Succ officers, and the Pred side repeats the same 27 below.
            SuccOfficer1Name = string.Empty;
            SuccOfficer1Title = string.Empty;
            // SsnEin and Dob are handled like every other field. This method does nothing to them
            // beyond assigning the empty string.
            SuccOfficer1SsnEin = string.Empty;
            SuccOfficer1Address = string.Empty;
            SuccOfficer1City = string.Empty;
            SuccOfficer1State = string.Empty;
            SuccOfficer1Zip = string.Empty;
            SuccOfficer1Dob = string.Empty;
            SuccOfficer1DateOfAppt = string.Empty;
            // The second officer slot mirrors the first field for field. A field added to one slot
            // needs a matching line in every slot here for all three to reset alike.
            SuccOfficer2Name = string.Empty;
            SuccOfficer2Title = string.Empty;
            SuccOfficer2SsnEin = string.Empty;
            SuccOfficer2Address = string.Empty;
            SuccOfficer2City = string.Empty;
            SuccOfficer2State = string.Empty;
            SuccOfficer2Zip = string.Empty;
            SuccOfficer2Dob = string.Empty;
            SuccOfficer2DateOfAppt = string.Empty;
            // The third slot completes the Succ officers and holds the last Succ-prefixed
            // assignments before the Pred group begins.
            SuccOfficer3Name = string.Empty;
            SuccOfficer3Title = string.Empty;
            SuccOfficer3SsnEin = string.Empty;
            SuccOfficer3Address = string.Empty;
            SuccOfficer3City = string.Empty;
            SuccOfficer3State = string.Empty;
            SuccOfficer3Zip = string.Empty;
            SuccOfficer3Dob = string.Empty;
            SuccOfficer3DateOfAppt = string.Empty;
            // The Pred-prefixed group starts here and runs to PredOfficer3DateOfAppt. It uses
            // PredName and PredDba where the Succ side uses SuccBusinessName and SuccTradeDba, so
            // matching the two sides by suffix misses these two.
            PredName = string.Empty;
            PredDba = string.Empty;
            PredFein = string.Empty;
            PredPhone = string.Empty;
            // PredCorpAddress has two lines plus city, state and zip, the same five-field shape as
            // the Succ addresses. The contact mailing address below repeats that shape.
            PredCorpAddress = string.Empty;
            PredCorpAddress2 = string.Empty;
            PredCorpCity = string.Empty;
            PredCorpState = string.Empty;
            PredCorpZip = string.Empty;
            // PredContactName and PredContactPhone are followed by a full five-field mailing
            // address for the contact, all cleared as text.
            PredContactName = string.Empty;
            PredContactPhone = string.Empty;
            PredContactMailingAddress = string.Empty;
            PredContactMailingAddress2 = string.Empty;
            PredContactMailingCity = string.Empty;
            PredContactMailingState = string.Empty;
            PredContactMailingZip = string.Empty;
            // PredTransactionDate is cleared to an empty string rather than a default date, the
            // same way as the Succ dates.
            PredTransactionDate = string.Empty;
            // PredOperatingAtTimeOfPurchase is another split Yes and No pair, and both strings are
            // emptied.
            PredOperatingAtTimeOfPurchaseYes = string.Empty;
            PredOperatingAtTimeOfPurchaseNo = string.Empty;
            // Transaction type keeps one string per option plus the OtherCheckbox and OtherList
            // pair, nine assignments in all, so no type reads as chosen after Reset.
            PredTransactionTypeAssetPurchase = string.Empty;
            PredTransactionTypeStockPurchase = string.Empty;
            PredTransactionTypeCompanyReorg = string.Empty;
            PredTransactionTypeSalutoryMerger = string.Empty;
            // The Other pair sits in the middle of the transaction-type options rather than at the
            // end. Its place has no bearing on the result, because no line here reads another
            // member.
            PredTransactionTypeOtherCheckbox = string.Empty;
            PredTransactionTypeOtherList = string.Empty;
            PredTransactionTypeEmployeeReassignment = string.Empty;
            PredTransactionTypeBankruptcyAcq = string.Empty;
            PredTransactionTypeEntityConversion = string.Empty;
            // PredAcqAllEmployment and PredAcqPartialEmployment are two separate strings, so both
            // are cleared and neither option is left marked.
            PredAcqAllEmployment = string.Empty;
            PredAcqPartialEmployment = string.Empty;
            // PredEmpAgency is a split Yes and No pair, cleared on both sides.
            PredEmpAgencyYes = string.Empty;
            PredEmpAgencyNo = string.Empty;
            PredBusinessDescription = string.Empty;
            // The commonly-owned question pairs Yes and No with a percent and a free-text
            // description, and all four are cleared. The percent is text, so after Reset it is
            // empty rather than 0, and a percent entered under an earlier Yes does not remain.
            PredSuccCommonlyOwnedYes = string.Empty;
            PredSuccCommonlyOwnedNo = string.Empty;
            PredSuccCommonlyOwnedPercent = string.Empty;
            PredSuccRelationshipDescribed = string.Empty;
            // Acquired assets are ten independent strings, one per asset kind, so each is cleared
            // and no asset reads as acquired afterwards.
            PredAcquiredAssetsAcctRec = string.Empty;
            PredAcquiredAssetsMachineryEquip = string.Empty;
            PredAcquiredAssetsFurnitureFixtures = string.Empty;
            PredAcquiredAssetsGoodwill = string.Empty;
            PredAcquiredAssetsBuildings = string.Empty;
            PredAcquiredAssetsStock = string.Empty;
            PredAcquiredAssetsOtherRealPropLeases = string.Empty;
            PredAcquiredAssetsCustomerLists = string.Empty;
            PredAcquiredAssetsEmployees = string.Empty;
            PredAcquiredAssetsInventories = string.Empty;
            // PredWillReportWages is the last split Yes and No pair in the Pred group, and both
            // sides are emptied.
            PredWillReportWagesYes = string.Empty;
            PredWillReportWagesNo = string.Empty;
            // PredLastDateOfEmp and PredDateOfLastPayroll are separate text fields, both set to
            // string.Empty.
            PredLastDateOfEmp = string.Empty;
            PredDateOfLastPayroll = string.Empty;
            // This pair matches SuccParentCompanyName and SuccParentCompanyFein above and is
            // cleared the same way.
            PredParentCompanyName = string.Empty;
            PredParentCompanyFein = string.Empty;
            // The Pred officers use the same three slots of nine fields as the Succ officers, so
            // the two groups stay parallel: 27 assignments here and 27 there.
            PredOfficer1Name = string.Empty;
            PredOfficer1Title = string.Empty;
            PredOfficer1SsnEin = string.Empty;
            PredOfficer1Address = string.Empty;
            PredOfficer1City = string.Empty;
            PredOfficer1State = string.Empty;
            PredOfficer1Zip = string.Empty;
            PredOfficer1Dob = string.Empty;
            PredOfficer1DateOfAppt = string.Empty;
            // The second Pred officer slot is field for field the same as the first.
            PredOfficer2Name = string.Empty;
            PredOfficer2Title = string.Empty;
            PredOfficer2SsnEin = string.Empty;
            PredOfficer2Address = string.Empty;
            PredOfficer2City = string.Empty;
            PredOfficer2State = string.Empty;
            PredOfficer2Zip = string.Empty;
            PredOfficer2Dob = string.Empty;
            PredOfficer2DateOfAppt = string.Empty;
            // This is the third and last Pred officer slot. After it, the general, Succ and Pred
            // groups are done and the per-prefix blocks begin.
            PredOfficer3Name = string.Empty;
            PredOfficer3Title = string.Empty;
            PredOfficer3SsnEin = string.Empty;
            PredOfficer3Address = string.Empty;
            PredOfficer3City = string.Empty;
            PredOfficer3State = string.Empty;
            PredOfficer3Zip = string.Empty;
            PredOfficer3Dob = string.Empty;
            PredOfficer3DateOfAppt = string.Empty;

            // From here on, each two-letter prefix gets a block of the same ten fields: the pred
            // and succ unemp account numbers, the pred wh account number, address1, city, zip, the
            // number_emp_transferred and number_emp_retained counts, est_mo_wages and
            // est_state_wh_tax. There are 53 such blocks in alphabetical order of prefix, making
            // 530 assignments.
            AKPredUnempAcctNumber = string.Empty;
            AKSuccUnempAcctNumber = string.Empty;
            // The two AK lines above are named in PascalCase, AKPredUnempAcctNumber and
            // AKSuccUnempAcctNumber. From here the AK block, and every later block, uses the
            // underscore style, so a text search for AK_pred_unemp finds neither of those two
            // lines.
            AK_pred_wh_acct_number = string.Empty;
            AK_address1 = string.Empty;
            AK_city = string.Empty;
            AK_zip = string.Empty;
            // The transferred and retained counts are text, so Reset leaves them empty rather than
            // 0. In every block these two sit side by side and are cleared together.
            AK_number_emp_transferred = string.Empty;
            AK_number_emp_retained = string.Empty;
            // The two estimate fields close each block. They are strings like the counts and are
            // cleared to empty text.
            AK_est_mo_wages = string.Empty;
            AK_est_state_wh_tax = string.Empty;

            // AL is the first block to use the underscore style for all ten names. Each later
            // block repeats this exact ten-name pattern with only the prefix changed.
            AL_pred_unemp_acct_number = string.Empty;
            AL_succ_unemp_acct_number = string.Empty;
            AL_pred_wh_acct_number = string.Empty;
            AL_address1 = string.Empty;
            AL_city = string.Empty;
            AL_zip = string.Empty;
            AL_number_emp_transferred = string.Empty;
            AL_number_emp_retained = string.Empty;
            AL_est_mo_wages = string.Empty;
            AL_est_state_wh_tax = string.Empty;

            AR_pred_unemp_acct_number = string.Empty;
            AR_succ_unemp_acct_number = string.Empty;
            AR_pred_wh_acct_number = string.Empty;
            AR_address1 = string.Empty;
            AR_city = string.Empty;
            AR_zip = string.Empty;
            AR_number_emp_transferred = string.Empty;
            AR_number_emp_retained = string.Empty;
            AR_est_mo_wages = string.Empty;
            AR_est_state_wh_tax = string.Empty;

            AZ_pred_unemp_acct_number = string.Empty;
            AZ_succ_unemp_acct_number = string.Empty;
            AZ_pred_wh_acct_number = string.Empty;
            AZ_address1 = string.Empty;
            AZ_city = string.Empty;
            AZ_zip = string.Empty;
            AZ_number_emp_transferred = string.Empty;
            AZ_number_emp_retained = string.Empty;
            AZ_est_mo_wages = string.Empty;
            AZ_est_state_wh_tax = string.Empty;

            // Each block holds its own address1, city and zip, but no state field or second
            // address line, unlike the Succ and Pred addresses above.
            CA_pred_unemp_acct_number = string.Empty;
            CA_succ_unemp_acct_number = string.Empty;
            CA_pred_wh_acct_number = string.Empty;
            CA_address1 = string.Empty;
            CA_city = string.Empty;
            CA_zip = string.Empty;
            CA_number_emp_transferred = string.Empty;
            CA_number_emp_retained = string.Empty;
            CA_est_mo_wages = string.Empty;
            CA_est_state_wh_tax = string.Empty;

            CO_pred_unemp_acct_number = string.Empty;
            CO_succ_unemp_acct_number = string.Empty;
            CO_pred_wh_acct_number = string.Empty;
            CO_address1 = string.Empty;
            CO_city = string.Empty;
            CO_zip = string.Empty;
            CO_number_emp_transferred = string.Empty;
            CO_number_emp_retained = string.Empty;
            CO_est_mo_wages = string.Empty;
            CO_est_state_wh_tax = string.Empty;

            CT_pred_unemp_acct_number = string.Empty;
            CT_succ_unemp_acct_number = string.Empty;
            CT_pred_wh_acct_number = string.Empty;
            CT_address1 = string.Empty;
            CT_city = string.Empty;
            CT_zip = string.Empty;
            CT_number_emp_transferred = string.Empty;
            CT_number_emp_retained = string.Empty;
            CT_est_mo_wages = string.Empty;
            CT_est_state_wh_tax = string.Empty;

            // DC sits between CT and DE, which keeps the blocks in plain alphabetical order of
            // prefix. Placing any new block by the same rule keeps the list easy to scan.
            DC_pred_unemp_acct_number = string.Empty;
            DC_succ_unemp_acct_number = string.Empty;
            DC_pred_wh_acct_number = string.Empty;
            DC_address1 = string.Empty;
            DC_city = string.Empty;
            DC_zip = string.Empty;
            DC_number_emp_transferred = string.Empty;
            DC_number_emp_retained = string.Empty;
            DC_est_mo_wages = string.Empty;
            DC_est_state_wh_tax = string.Empty;

            DE_pred_unemp_acct_number = string.Empty;
            DE_succ_unemp_acct_number = string.Empty;
            DE_pred_wh_acct_number = string.Empty;
            DE_address1 = string.Empty;
            DE_city = string.Empty;
            DE_zip = string.Empty;
            DE_number_emp_transferred = string.Empty;
            DE_number_emp_retained = string.Empty;
            DE_est_mo_wages = string.Empty;
            DE_est_state_wh_tax = string.Empty;

            FL_pred_unemp_acct_number = string.Empty;
            FL_succ_unemp_acct_number = string.Empty;
            FL_pred_wh_acct_number = string.Empty;
            FL_address1 = string.Empty;
            FL_city = string.Empty;
            FL_zip = string.Empty;
            FL_number_emp_transferred = string.Empty;
            FL_number_emp_retained = string.Empty;
            FL_est_mo_wages = string.Empty;
            FL_est_state_wh_tax = string.Empty;

            GA_pred_unemp_acct_number = string.Empty;
            GA_succ_unemp_acct_number = string.Empty;
            GA_pred_wh_acct_number = string.Empty;
            GA_address1 = string.Empty;
            GA_city = string.Empty;
            GA_zip = string.Empty;
            GA_number_emp_transferred = string.Empty;
            GA_number_emp_retained = string.Empty;
            GA_est_mo_wages = string.Empty;
            GA_est_state_wh_tax = string.Empty;

            HI_pred_unemp_acct_number = string.Empty;
            HI_succ_unemp_acct_number = string.Empty;
            HI_pred_wh_acct_number = string.Empty;
            HI_address1 = string.Empty;
            HI_city = string.Empty;
            HI_zip = string.Empty;
            HI_number_emp_transferred = string.Empty;
            HI_number_emp_retained = string.Empty;
            HI_est_mo_wages = string.Empty;
            HI_est_state_wh_tax = string.Empty;

            // IA, ID, IL and IN follow one another alphabetically. Each block writes only members
            // carrying its own prefix, so clearing one prefix never touches another's fields.
            IA_pred_unemp_acct_number = string.Empty;
            IA_succ_unemp_acct_number = string.Empty;
            IA_pred_wh_acct_number = string.Empty;
            IA_address1 = string.Empty;
            IA_city = string.Empty;
            IA_zip = string.Empty;
            IA_number_emp_transferred = string.Empty;
            IA_number_emp_retained = string.Empty;
            IA_est_mo_wages = string.Empty;
            IA_est_state_wh_tax = string.Empty;

            ID_pred_unemp_acct_number = string.Empty;
            ID_succ_unemp_acct_number = string.Empty;
            ID_pred_wh_acct_number = string.Empty;
            ID_address1 = string.Empty;
            ID_city = string.Empty;
            ID_zip = string.Empty;
            ID_number_emp_transferred = string.Empty;
            ID_number_emp_retained = string.Empty;
            ID_est_mo_wages = string.Empty;
            ID_est_state_wh_tax = string.Empty;

            IL_pred_unemp_acct_number = string.Empty;
            IL_succ_unemp_acct_number = string.Empty;
            IL_pred_wh_acct_number = string.Empty;
            IL_address1 = string.Empty;
            IL_city = string.Empty;
            IL_zip = string.Empty;
            IL_number_emp_transferred = string.Empty;
            IL_number_emp_retained = string.Empty;
            IL_est_mo_wages = string.Empty;
            IL_est_state_wh_tax = string.Empty;

            IN_pred_unemp_acct_number = string.Empty;
            IN_succ_unemp_acct_number = string.Empty;
            IN_pred_wh_acct_number = string.Empty;
            IN_address1 = string.Empty;
            IN_city = string.Empty;
            IN_zip = string.Empty;
            IN_number_emp_transferred = string.Empty;
            IN_number_emp_retained = string.Empty;
            IN_est_mo_wages = string.Empty;
            IN_est_state_wh_tax = string.Empty;

            KS_pred_unemp_acct_number = string.Empty;
            KS_succ_unemp_acct_number = string.Empty;
            KS_pred_wh_acct_number = string.Empty;
            KS_address1 = string.Empty;
            KS_city = string.Empty;
            KS_zip = string.Empty;
            KS_number_emp_transferred = string.Empty;
            KS_number_emp_retained = string.Empty;
            KS_est_mo_wages = string.Empty;
            KS_est_state_wh_tax = string.Empty;

            KY_pred_unemp_acct_number = string.Empty;
            KY_succ_unemp_acct_number = string.Empty;
            KY_pred_wh_acct_number = string.Empty;
            KY_address1 = string.Empty;
            KY_city = string.Empty;
            KY_zip = string.Empty;
            KY_number_emp_transferred = string.Empty;
            KY_number_emp_retained = string.Empty;
            KY_est_mo_wages = string.Empty;
            KY_est_state_wh_tax = string.Empty;

            // In every block, pred_wh_acct_number has no succ partner, while the unemp account
            // numbers come as a pred and succ pair. Reset clears all three the same way.
            LA_pred_unemp_acct_number = string.Empty;
            LA_succ_unemp_acct_number = string.Empty;
            LA_pred_wh_acct_number = string.Empty;
            LA_address1 = string.Empty;
            LA_city = string.Empty;
            LA_zip = string.Empty;
            LA_number_emp_transferred = string.Empty;
            LA_number_emp_retained = string.Empty;
            LA_est_mo_wages = string.Empty;
            LA_est_state_wh_tax = string.Empty;

            MA_pred_unemp_acct_number = string.Empty;
            MA_succ_unemp_acct_number = string.Empty;
            MA_pred_wh_acct_number = string.Empty;
            MA_address1 = string.Empty;
            MA_city = string.Empty;
            MA_zip = string.Empty;
            MA_number_emp_transferred = string.Empty;
            MA_number_emp_retained = string.Empty;
            MA_est_mo_wages = string.Empty;
            MA_est_state_wh_tax = string.Empty;

            MD_pred_unemp_acct_number = string.Empty;
            MD_succ_unemp_acct_number = string.Empty;
            MD_pred_wh_acct_number = string.Empty;
            MD_address1 = string.Empty;
            MD_city = string.Empty;
            MD_zip = string.Empty;
            MD_number_emp_transferred = string.Empty;
            MD_number_emp_retained = string.Empty;
            MD_est_mo_wages = string.Empty;
            MD_est_state_wh_tax = string.Empty;

            ME_pred_unemp_acct_number = string.Empty;
            ME_succ_unemp_acct_number = string.Empty;
            ME_pred_wh_acct_number = string.Empty;
            ME_address1 = string.Empty;
            ME_city = string.Empty;
            ME_zip = string.Empty;
            ME_number_emp_transferred = string.Empty;
            ME_number_emp_retained = string.Empty;
            ME_est_mo_wages = string.Empty;
            ME_est_state_wh_tax = string.Empty;

            MI_pred_unemp_acct_number = string.Empty;
            MI_succ_unemp_acct_number = string.Empty;
            MI_pred_wh_acct_number = string.Empty;
            MI_address1 = string.Empty;
            MI_city = string.Empty;
            MI_zip = string.Empty;
            MI_number_emp_transferred = string.Empty;
            MI_number_emp_retained = string.Empty;
            MI_est_mo_wages = string.Empty;
            MI_est_state_wh_tax = string.Empty;

            MN_pred_unemp_acct_number = string.Empty;
            MN_succ_unemp_acct_number = string.Empty;
            MN_pred_wh_acct_number = string.Empty;
            MN_address1 = string.Empty;
            MN_city = string.Empty;
            MN_zip = string.Empty;
            MN_number_emp_transferred = string.Empty;
            MN_number_emp_retained = string.Empty;
            MN_est_mo_wages = string.Empty;
            MN_est_state_wh_tax = string.Empty;

            // In MO_est_mo_wages, the prefix and the est_mo_wages suffix are separate parts of the
            // name. The suffix is the same one every block uses, so the repeated letters carry no
            // extra meaning here.
            MO_pred_unemp_acct_number = string.Empty;
            MO_succ_unemp_acct_number = string.Empty;
            MO_pred_wh_acct_number = string.Empty;
            MO_address1 = string.Empty;
            MO_city = string.Empty;
            MO_zip = string.Empty;
            MO_number_emp_transferred = string.Empty;
            MO_number_emp_retained = string.Empty;
            MO_est_mo_wages = string.Empty;
            MO_est_state_wh_tax = string.Empty;

            MS_pred_unemp_acct_number = string.Empty;
            MS_succ_unemp_acct_number = string.Empty;
            MS_pred_wh_acct_number = string.Empty;
            MS_address1 = string.Empty;
            MS_city = string.Empty;
            MS_zip = string.Empty;
            MS_number_emp_transferred = string.Empty;
            MS_number_emp_retained = string.Empty;
            MS_est_mo_wages = string.Empty;
            MS_est_state_wh_tax = string.Empty;

            MT_pred_unemp_acct_number = string.Empty;
            MT_succ_unemp_acct_number = string.Empty;
            MT_pred_wh_acct_number = string.Empty;
            MT_address1 = string.Empty;
            MT_city = string.Empty;
            MT_zip = string.Empty;
            MT_number_emp_transferred = string.Empty;
            MT_number_emp_retained = string.Empty;
            MT_est_mo_wages = string.Empty;
            MT_est_state_wh_tax = string.Empty;

            NC_pred_unemp_acct_number = string.Empty;
            NC_succ_unemp_acct_number = string.Empty;
            NC_pred_wh_acct_number = string.Empty;
            NC_address1 = string.Empty;
            NC_city = string.Empty;
            NC_zip = string.Empty;
            NC_number_emp_transferred = string.Empty;
            NC_number_emp_retained = string.Empty;
            NC_est_mo_wages = string.Empty;
            NC_est_state_wh_tax = string.Empty;

            ND_pred_unemp_acct_number = string.Empty;
            ND_succ_unemp_acct_number = string.Empty;
            ND_pred_wh_acct_number = string.Empty;
            ND_address1 = string.Empty;
            ND_city = string.Empty;
            ND_zip = string.Empty;
            ND_number_emp_transferred = string.Empty;
            ND_number_emp_retained = string.Empty;
            ND_est_mo_wages = string.Empty;
            ND_est_state_wh_tax = string.Empty;

            NE_pred_unemp_acct_number = string.Empty;
            NE_succ_unemp_acct_number = string.Empty;
            NE_pred_wh_acct_number = string.Empty;
            NE_address1 = string.Empty;
            NE_city = string.Empty;
            NE_zip = string.Empty;
            NE_number_emp_transferred = string.Empty;
            NE_number_emp_retained = string.Empty;
            NE_est_mo_wages = string.Empty;
            NE_est_state_wh_tax = string.Empty;

            // NH is the 31st of the 53 blocks. Like all the others, it has exactly ten lines in
            // the shape set out above the AK block.
            NH_pred_unemp_acct_number = string.Empty;
            NH_succ_unemp_acct_number = string.Empty;
            NH_pred_wh_acct_number = string.Empty;
            NH_address1 = string.Empty;
            NH_city = string.Empty;
            NH_zip = string.Empty;
            NH_number_emp_transferred = string.Empty;
            NH_number_emp_retained = string.Empty;
            NH_est_mo_wages = string.Empty;
            NH_est_state_wh_tax = string.Empty;

            NJ_pred_unemp_acct_number = string.Empty;
            NJ_succ_unemp_acct_number = string.Empty;
            NJ_pred_wh_acct_number = string.Empty;
            NJ_address1 = string.Empty;
            NJ_city = string.Empty;
            NJ_zip = string.Empty;
            NJ_number_emp_transferred = string.Empty;
            NJ_number_emp_retained = string.Empty;
            NJ_est_mo_wages = string.Empty;
            NJ_est_state_wh_tax = string.Empty;

            NM_pred_unemp_acct_number = string.Empty;
            NM_succ_unemp_acct_number = string.Empty;
            NM_pred_wh_acct_number = string.Empty;
            NM_address1 = string.Empty;
            NM_city = string.Empty;
            NM_zip = string.Empty;
            NM_number_emp_transferred = string.Empty;
            NM_number_emp_retained = string.Empty;
            NM_est_mo_wages = string.Empty;
            NM_est_state_wh_tax = string.Empty;

            NV_pred_unemp_acct_number = string.Empty;
            NV_succ_unemp_acct_number = string.Empty;
            NV_pred_wh_acct_number = string.Empty;
            NV_address1 = string.Empty;
            NV_city = string.Empty;
            NV_zip = string.Empty;
            NV_number_emp_transferred = string.Empty;
            NV_number_emp_retained = string.Empty;
            NV_est_mo_wages = string.Empty;
            NV_est_state_wh_tax = string.Empty;

            NY_pred_unemp_acct_number = string.Empty;
            NY_succ_unemp_acct_number = string.Empty;
            NY_pred_wh_acct_number = string.Empty;
            NY_address1 = string.Empty;
            NY_city = string.Empty;
            NY_zip = string.Empty;
            NY_number_emp_transferred = string.Empty;
            NY_number_emp_retained = string.Empty;
            NY_est_mo_wages = string.Empty;
            NY_est_state_wh_tax = string.Empty;

            // OH, OK and OR are adjacent blocks whose prefixes differ in one letter. Every line
            // spells its prefix in full, so a block copied from a neighbour needs all ten prefixes
            // changed.
            OH_pred_unemp_acct_number = string.Empty;
            OH_succ_unemp_acct_number = string.Empty;
            OH_pred_wh_acct_number = string.Empty;
            OH_address1 = string.Empty;
            OH_city = string.Empty;
            OH_zip = string.Empty;
            OH_number_emp_transferred = string.Empty;
            OH_number_emp_retained = string.Empty;
            OH_est_mo_wages = string.Empty;
            OH_est_state_wh_tax = string.Empty;

            OK_pred_unemp_acct_number = string.Empty;
            OK_succ_unemp_acct_number = string.Empty;
            OK_pred_wh_acct_number = string.Empty;
            OK_address1 = string.Empty;
            OK_city = string.Empty;
            OK_zip = string.Empty;
            OK_number_emp_transferred = string.Empty;
            OK_number_emp_retained = string.Empty;
            OK_est_mo_wages = string.Empty;
            OK_est_state_wh_tax = string.Empty;

            OR_pred_unemp_acct_number = string.Empty;
            OR_succ_unemp_acct_number = string.Empty;
            OR_pred_wh_acct_number = string.Empty;
            OR_address1 = string.Empty;
            OR_city = string.Empty;
            OR_zip = string.Empty;
            OR_number_emp_transferred = string.Empty;
            OR_number_emp_retained = string.Empty;
            OR_est_mo_wages = string.Empty;
            OR_est_state_wh_tax = string.Empty;

            PA_pred_unemp_acct_number = string.Empty;
            PA_succ_unemp_acct_number = string.Empty;
            PA_pred_wh_acct_number = string.Empty;
            PA_address1 = string.Empty;
            PA_city = string.Empty;
            PA_zip = string.Empty;
            PA_number_emp_transferred = string.Empty;
            PA_number_emp_retained = string.Empty;
            PA_est_mo_wages = string.Empty;
            PA_est_state_wh_tax = string.Empty;

            // PR falls between PA and RI by the same alphabetical rule as every other prefix. Its
            // ten fields match those of any other block.
            PR_pred_unemp_acct_number = string.Empty;
            PR_succ_unemp_acct_number = string.Empty;
            PR_pred_wh_acct_number = string.Empty;
            PR_address1 = string.Empty;
            PR_city = string.Empty;
            PR_zip = string.Empty;
            PR_number_emp_transferred = string.Empty;
            PR_number_emp_retained = string.Empty;
            PR_est_mo_wages = string.Empty;
            PR_est_state_wh_tax = string.Empty;

            RI_pred_unemp_acct_number = string.Empty;
            RI_succ_unemp_acct_number = string.Empty;
            RI_pred_wh_acct_number = string.Empty;
            RI_address1 = string.Empty;
            RI_city = string.Empty;
            RI_zip = string.Empty;
            RI_number_emp_transferred = string.Empty;
            RI_number_emp_retained = string.Empty;
            RI_est_mo_wages = string.Empty;
            RI_est_state_wh_tax = string.Empty;

            SC_pred_unemp_acct_number = string.Empty;
            SC_succ_unemp_acct_number = string.Empty;
            SC_pred_wh_acct_number = string.Empty;
            SC_address1 = string.Empty;
            SC_city = string.Empty;
            SC_zip = string.Empty;
            SC_number_emp_transferred = string.Empty;
            SC_number_emp_retained = string.Empty;
            SC_est_mo_wages = string.Empty;
            SC_est_state_wh_tax = string.Empty;

            SD_pred_unemp_acct_number = string.Empty;
            SD_succ_unemp_acct_number = string.Empty;
            SD_pred_wh_acct_number = string.Empty;
            SD_address1 = string.Empty;
            SD_city = string.Empty;
            SD_zip = string.Empty;
            SD_number_emp_transferred = string.Empty;
            SD_number_emp_retained = string.Empty;
            SD_est_mo_wages = string.Empty;
            SD_est_state_wh_tax = string.Empty;

            TN_pred_unemp_acct_number = string.Empty;
            TN_succ_unemp_acct_number = string.Empty;
            TN_pred_wh_acct_number = string.Empty;
            TN_address1 = string.Empty;
            TN_city = string.Empty;
            TN_zip = string.Empty;
            TN_number_emp_transferred = string.Empty;
            TN_number_emp_retained = string.Empty;
            TN_est_mo_wages = string.Empty;
            TN_est_state_wh_tax = string.Empty;

            TX_pred_unemp_acct_number = string.Empty;
            TX_succ_unemp_acct_number = string.Empty;
            TX_pred_wh_acct_number = string.Empty;
            TX_address1 = string.Empty;
            TX_city = string.Empty;
            TX_zip = string.Empty;
            TX_number_emp_transferred = string.Empty;
            TX_number_emp_retained = string.Empty;
            TX_est_mo_wages = string.Empty;
            TX_est_state_wh_tax = string.Empty;

            // UT follows TX alphabetically and clears the same ten fields. Nothing in any block
            // depends on a value written by an earlier block.
            UT_pred_unemp_acct_number = string.Empty;
            UT_succ_unemp_acct_number = string.Empty;
            UT_pred_wh_acct_number = string.Empty;
            UT_address1 = string.Empty;
            UT_city = string.Empty;
            UT_zip = string.Empty;
            UT_number_emp_transferred = string.Empty;
            UT_number_emp_retained = string.Empty;
            UT_est_mo_wages = string.Empty;
            UT_est_state_wh_tax = string.Empty;

            VA_pred_unemp_acct_number = string.Empty;
            VA_succ_unemp_acct_number = string.Empty;
            VA_pred_wh_acct_number = string.Empty;
            VA_address1 = string.Empty;
            VA_city = string.Empty;
            VA_zip = string.Empty;
            VA_number_emp_transferred = string.Empty;
            VA_number_emp_retained = string.Empty;
            VA_est_mo_wages = string.Empty;
            VA_est_state_wh_tax = string.Empty;

            // VI comes between VA and VT, again by the alphabetical order of the two letters.
            VI_pred_unemp_acct_number = string.Empty;
            VI_succ_unemp_acct_number = string.Empty;
            VI_pred_wh_acct_number = string.Empty;
            VI_address1 = string.Empty;
            VI_city = string.Empty;
            VI_zip = string.Empty;
            VI_number_emp_transferred = string.Empty;
            VI_number_emp_retained = string.Empty;
            VI_est_mo_wages = string.Empty;
            VI_est_state_wh_tax = string.Empty;

            VT_pred_unemp_acct_number = string.Empty;
            VT_succ_unemp_acct_number = string.Empty;
            VT_pred_wh_acct_number = string.Empty;
            VT_address1 = string.Empty;
            VT_city = string.Empty;
            VT_zip = string.Empty;
            VT_number_emp_transferred = string.Empty;
            VT_number_emp_retained = string.Empty;
            VT_est_mo_wages = string.Empty;
            VT_est_state_wh_tax = string.Empty;

            WA_pred_unemp_acct_number = string.Empty;
            WA_succ_unemp_acct_number = string.Empty;
            WA_pred_wh_acct_number = string.Empty;
            WA_address1 = string.Empty;
            WA_city = string.Empty;
            WA_zip = string.Empty;
            WA_number_emp_transferred = string.Empty;
            WA_number_emp_retained = string.Empty;
            WA_est_mo_wages = string.Empty;
            WA_est_state_wh_tax = string.Empty;

            WI_pred_unemp_acct_number = string.Empty;
            WI_succ_unemp_acct_number = string.Empty;
            WI_pred_wh_acct_number = string.Empty;
            WI_address1 = string.Empty;
            WI_city = string.Empty;
            WI_zip = string.Empty;
            WI_number_emp_transferred = string.Empty;
            WI_number_emp_retained = string.Empty;
            WI_est_mo_wages = string.Empty;
            WI_est_state_wh_tax = string.Empty;

            WV_pred_unemp_acct_number = string.Empty;
            WV_succ_unemp_acct_number = string.Empty;
            WV_pred_wh_acct_number = string.Empty;
            WV_address1 = string.Empty;
            WV_city = string.Empty;
            WV_zip = string.Empty;
            WV_number_emp_transferred = string.Empty;
            WV_number_emp_retained = string.Empty;
            WV_est_mo_wages = string.Empty;
            WV_est_state_wh_tax = string.Empty;

            // WY is the last block and holds the final assignments of Reset. After them, every
            // field named in this method has been given string.Empty, and the method returns with
            // no further step.
            WY_pred_unemp_acct_number = string.Empty;
            WY_succ_unemp_acct_number = string.Empty;
            WY_pred_wh_acct_number = string.Empty;
            WY_address1 = string.Empty;
            WY_city = string.Empty;
            WY_zip = string.Empty;
            WY_number_emp_transferred = string.Empty;
            WY_number_emp_retained = string.Empty;
            WY_est_mo_wages = string.Empty;
            WY_est_state_wh_tax = string.Empty;
        }
    }
}
