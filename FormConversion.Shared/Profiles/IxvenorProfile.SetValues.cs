/*
 * Copies a flat map of form field names to text values onto the profile's members, one key per
 * member. Every assignment uses the same guard: when the key is present its value is copied
 * unchanged, and when it is absent the member is set to string.Empty, so no member assigned here
 * keeps a value from before the call. Nothing is parsed, trimmed, validated or cross-checked, so
 * dates, amounts, counts and checkbox marks all arrive and stay as raw text. The keys fall into
 * successor and predecessor sections, followed by 53 blocks of ten keys, each block marked by a
 * two-letter upper-case prefix.
 */
using System.Collections.Generic;

namespace FormConversion.Shared.Profiles {
	public partial class IxvenorProfile {
		/// <summary>
		/// fieldEntries must not be null, because the first ContainsKey call would throw
		/// NullReferenceException before any member is written. Keys are matched with whatever
		/// comparer the caller built the dictionary with. With the default comparer, matching is
		/// ordinal and case-sensitive, so a key "Account_Name" leaves AccountName empty. Keys that
		/// no line here asks for are ignored. Every member listed is written on each call, so a
		/// second call replaces values rather than merging them. For example, a second call with
		/// only {"succ_fein": "12-3456789"} sets SuccFein and resets every other member to empty. A
		/// key that is present with a null value is copied as null, not turned into string.Empty.
		/// </summary>
		public void SetValues(Dictionary<string, string> fieldEntries) {
			// Successor and Predecessor change form
			AccountName = fieldEntries.ContainsKey("account_name") ? fieldEntries["account_name"] : string.Empty;
			// UnempTaxYes and UnempTaxNo come from two separate keys, one per box, and are stored
			// independently. Nothing here makes them exclusive: a map with both keys leaves both
			// members set, and a map with neither leaves both empty. Whatever reads the pair has
			// to decide what each of the four combinations means.
			UnempTaxYes = fieldEntries.ContainsKey("unemp_tax_yes") ? fieldEntries["unemp_tax_yes"] : string.Empty;
			UnempTaxNo = fieldEntries.ContainsKey("unemp_tax_no") ? fieldEntries["unemp_tax_no"] : string.Empty;
			// The local withholding pair follows the same two-key pattern but stays apart from the
			// WhTax pair on the next lines. A value under "local_wh_tax_yes" fills only
			// LocalWhTaxYes and never WhTaxYes, because each line reads its own literal key.
			LocalWhTaxYes = fieldEntries.ContainsKey("local_wh_tax_yes") ? fieldEntries["local_wh_tax_yes"] : string.Empty;
			LocalWhTaxNo = fieldEntries.ContainsKey("local_wh_tax_no") ? fieldEntries["local_wh_tax_no"] : string.Empty;
			// Marks are copied as sent, so whatever text the sender used for a ticked box is
			// stored verbatim. An unticked box can arrive either as a missing key or as an empty
			// value, and both end as string.Empty here, so the two cases cannot be told apart
			// afterwards.
			WhTaxYes = fieldEntries.ContainsKey("wh_tax_yes") ? fieldEntries["wh_tax_yes"] : string.Empty;
			WhTaxNo = fieldEntries.ContainsKey("wh_tax_no") ? fieldEntries["wh_tax_no"] : string.Empty;
			// As with the other yes/no pairs, a value under emp_tax_consult_yes does not clear
			// EmpTaxConsultNo. That member is set only from its own key, so a stale "No" from the
			// sender survives next to a "Yes".
			EmpTaxConsultYes = fieldEntries.ContainsKey("emp_tax_consult_yes") ? fieldEntries["emp_tax_consult_yes"] : string.Empty;
			EmpTaxConsultNo = fieldEntries.ContainsKey("emp_tax_consult_no") ? fieldEntries["emp_tax_consult_no"] : string.Empty;
			// The change-type checkboxes from here down to acct_closures are each read from their
			// own key, so several can be set at once. For example, a map holding open_new_business
			// and name_change leaves OpenNewBusiness and NameChange filled and the other
			// change-type members empty.
			OpenNewBusiness = fieldEntries.ContainsKey("open_new_business") ? fieldEntries["open_new_business"] : string.Empty;
			ExistEntityNewInState = fieldEntries.ContainsKey("exist_entity_new_in_state") ? fieldEntries["exist_entity_new_in_state"] : string.Empty;
			AcquireExistBusiness = fieldEntries.ContainsKey("acquire_exist_business") ? fieldEntries["acquire_exist_business"] : string.Empty;
			// The key text "reopen_inactiv_business" has to match the incoming field name
			// character for character. A sender using any other spelling leaves
			// ReopenInactivBusiness empty, and no error is raised.
			ReopenInactivBusiness = fieldEntries.ContainsKey("reopen_inactiv_business") ? fieldEntries["reopen_inactiv_business"] : string.Empty;
			ChangeOwnerTypeEntity = fieldEntries.ContainsKey("change_owner_type_entity") ? fieldEntries["change_owner_type_entity"] : string.Empty;
			NameChange = fieldEntries.ContainsKey("name_change") ? fieldEntries["name_change"] : string.Empty;
			AcctClosures = fieldEntries.ContainsKey("acct_closures") ? fieldEntries["acct_closures"] : string.Empty;
			// OtherCheckbox and OtherList are read independently. The free-text other_list value
			// is kept even when other_checkbox is absent, and a ticked box sent with no text
			// leaves OtherList empty.
			OtherCheckbox = fieldEntries.ContainsKey("other_checkbox") ? fieldEntries["other_checkbox"] : string.Empty;
			OtherList = fieldEntries.ContainsKey("other_list") ? fieldEntries["other_list"] : string.Empty;

			// Successor Businesss Information
			SuccBusinessName = fieldEntries.ContainsKey("succ_business_name") ? fieldEntries["succ_business_name"] : string.Empty;
			// Successor business identifiers are copied straight through with no numeric
			// conversion. A FEIN such as "01-2345678" keeps its dash and leading zero exactly as
			// sent.
			SuccTradeDba = fieldEntries.ContainsKey("succ_trade_dba") ? fieldEntries["succ_trade_dba"] : string.Empty;
			SuccFein = fieldEntries.ContainsKey("succ_fein") ? fieldEntries["succ_fein"] : string.Empty;
			// Phone numbers are stored in whatever format they arrive, whether written with
			// brackets and a dash or as bare digits. No normalising happens, so two spellings of
			// one number stay different strings.
			SuccPhone = fieldEntries.ContainsKey("succ_phone") ? fieldEntries["succ_phone"] : string.Empty;
			// The corporate address is read as two line keys plus city, state and zip, each on its
			// own. An absent address2 key gives an empty second line; the first line is not
			// repeated into it.
			SuccCorpAddress = fieldEntries.ContainsKey("succ_corp_address") ? fieldEntries["succ_corp_address"] : string.Empty;
			SuccCorpAddress2 = fieldEntries.ContainsKey("succ_corp_address2") ? fieldEntries["succ_corp_address2"] : string.Empty;
			SuccCorpCity = fieldEntries.ContainsKey("succ_corp_city") ? fieldEntries["succ_corp_city"] : string.Empty;
			SuccCorpState = fieldEntries.ContainsKey("succ_corp_state") ? fieldEntries["succ_corp_state"] : string.Empty;
			SuccCorpZip = fieldEntries.ContainsKey("succ_corp_zip") ? fieldEntries["succ_corp_zip"] : string.Empty;
			// The mailing address uses its own set of keys, separate from the corporate address. A
			// map that fills only the corporate fields leaves every SuccMailing member empty,
			// because no line copies one address into the other.
			SuccMailingAddress = fieldEntries.ContainsKey("succ_mailing_address") ? fieldEntries["succ_mailing_address"] : string.Empty;
			SuccMailingAddress2 = fieldEntries.ContainsKey("succ_mailing_address2") ? fieldEntries["succ_mailing_address2"] : string.Empty;
			SuccMailingCity = fieldEntries.ContainsKey("succ_mailing_city") ? fieldEntries["succ_mailing_city"] : string.Empty;
			SuccMailingState = fieldEntries.ContainsKey("succ_mailing_state") ? fieldEntries["succ_mailing_state"] : string.Empty;
			SuccMailingZip = fieldEntries.ContainsKey("succ_mailing_zip") ? fieldEntries["succ_mailing_zip"] : string.Empty;
			// Contact name, title, phone, fax and email are plain text. An email value is not
			// checked for format, so any string under succ_contact_email lands in SuccContactEmail
			// unchanged.
			SuccContactName = fieldEntries.ContainsKey("succ_contact_name") ? fieldEntries["succ_contact_name"] : string.Empty;
			SuccContactTitle = fieldEntries.ContainsKey("succ_contact_title") ? fieldEntries["succ_contact_title"] : string.Empty;
			SuccContactPhone = fieldEntries.ContainsKey("succ_contact_phone") ? fieldEntries["succ_contact_phone"] : string.Empty;
			SuccContactFax = fieldEntries.ContainsKey("succ_contact_fax") ? fieldEntries["succ_contact_fax"] : string.Empty;
			SuccContactEmail = fieldEntries.ContainsKey("succ_contact_email") ? fieldEntries["succ_contact_email"] : string.Empty;

			// Successor Entity Type
			SuccEntityTypeCorpPublic = fieldEntries.ContainsKey("succ_entity_type_corp_public") ? fieldEntries["succ_entity_type_corp_public"] : string.Empty;
			// Each entity-type option has its own key and member, so the stored result is a set of
			// independent marks rather than one chosen type. If a sender marks both corp_public
			// and llc, both members are filled and nothing resolves the overlap.
			SuccEntityTypeCorpPrivate = fieldEntries.ContainsKey("succ_entity_type_corp_private") ? fieldEntries["succ_entity_type_corp_private"] : string.Empty;
			SuccEntityTypePartnership = fieldEntries.ContainsKey("succ_entity_type_partnership") ? fieldEntries["succ_entity_type_partnership"] : string.Empty;
			SuccEntityTypeLtdPartnership = fieldEntries.ContainsKey("succ_entity_type_ltd_partnership") ? fieldEntries["succ_entity_type_ltd_partnership"] : string.Empty;
			SuccEntityTypeScorp = fieldEntries.ContainsKey("succ_entity_type_scorp") ? fieldEntries["succ_entity_type_scorp"] : string.Empty;
			// The entity-type "other" mark and its free-text list are read separately. Text under
			// succ_entity_type_other_list is stored even when the matching checkbox key is
			// missing.
			SuccEntityTypeOtherCheckbox = fieldEntries.ContainsKey("succ_entity_type_other_checkbox") ? fieldEntries["succ_entity_type_other_checkbox"] : string.Empty;
			SuccEntityTypeOtherList = fieldEntries.ContainsKey("succ_entity_type_other_list") ? fieldEntries["succ_entity_type_other_list"] : string.Empty;
			SuccEntityTypeLlc = fieldEntries.ContainsKey("succ_entity_type_llc") ? fieldEntries["succ_entity_type_llc"] : string.Empty;
			// The taxed-as options sit next to the LLC mark but are read from separate keys.
			// SuccEntityTypeTaxedAsCorp can be filled while SuccEntityTypeLlc is empty, since no
			// line here links them.
			SuccEntityTypeTaxedAsCorp = fieldEntries.ContainsKey("succ_entity_type_taxed_as_corp") ? fieldEntries["succ_entity_type_taxed_as_corp"] : string.Empty;
			SuccEntityTypeTaxedAsPartnership = fieldEntries.ContainsKey("succ_entity_type_taxed_as_partnership") ? fieldEntries["succ_entity_type_taxed_as_partnership"] : string.Empty;
			SuccEntityTypeDisregardedEntity = fieldEntries.ContainsKey("succ_entity_type_disregarded_entity") ? fieldEntries["succ_entity_type_disregarded_entity"] : string.Empty;
			// The member name and FEIN for a disregarded entity are read whether or not
			// succ_entity_type_disregarded_entity is present. These two values are stored even
			// when the disregarded-entity box itself was not sent.
			SuccEntityTypeDisregardedEntityMemberName = fieldEntries.ContainsKey("succ_entity_type_disregarded_entity_member_name") ? fieldEntries["succ_entity_type_disregarded_entity_member_name"] : string.Empty;
			SuccEntityTypeDisregardedEntityMemberFein = fieldEntries.ContainsKey("succ_entity_type_disregarded_entity_member_fein") ? fieldEntries["succ_entity_type_disregarded_entity_member_fein"] : string.Empty;
			SuccEntityTypeSoleProprietor = fieldEntries.ContainsKey("succ_entity_type_sole_proprietor") ? fieldEntries["succ_entity_type_sole_proprietor"] : string.Empty;

			// Successor State Coverage
			SuccStateOfIncorporation = fieldEntries.ContainsKey("succ_state_of_incorporation") ? fieldEntries["succ_state_of_incorporation"] : string.Empty;
			
			// Successor Employment
			SuccDateStarted = fieldEntries.ContainsKey("succ_date_started") ? fieldEntries["succ_date_started"] : string.Empty;
			// Dates such as the start date and fiscal year end are not parsed. A month/day string
			// and a full date string are both kept as given, and text that is not a date at all
			// reaches the member unchanged instead of failing here.
			SuccFiscalYrEndDate = fieldEntries.ContainsKey("succ_fiscal_yr_end_date") ? fieldEntries["succ_fiscal_yr_end_date"] : string.Empty;

			// Successor Employment
			SuccAcctngMethodCash = fieldEntries.ContainsKey("succ_acctng_method_cash") ? fieldEntries["succ_acctng_method_cash"] : string.Empty;
			// Cash and accrual marks are two independent keys. If both arrive, both members hold
			// their text, and this method does not pick one.
			SuccAcctngMethodAccrual = fieldEntries.ContainsKey("succ_acctng_method_accrual") ? fieldEntries["succ_acctng_method_accrual"] : string.Empty;
			// The first day of employment and the first payroll date are stored as two separate
			// raw strings. Nothing here checks that one falls before the other.
			SuccFirstDayOfEmployment = fieldEntries.ContainsKey("succ_first_day_of_employment") ? fieldEntries["succ_first_day_of_employment"] : string.Empty;
			SuccFirstPayrollDate = fieldEntries.ContainsKey("succ_first_payroll_date") ? fieldEntries["succ_first_payroll_date"] : string.Empty;
			// Nature-of-business options follow the checkbox pattern: one key per option, stored
			// independently, so several options can be filled together.
			SuccNatureOfBusinessRetail = fieldEntries.ContainsKey("succ_nature_of_business_retail") ? fieldEntries["succ_nature_of_business_retail"] : string.Empty;
			SuccNatureOfBusinessWholesale = fieldEntries.ContainsKey("succ_nature_of_business_wholesale") ? fieldEntries["succ_nature_of_business_wholesale"] : string.Empty;
			SuccNatureOfBusinessManufacturing = fieldEntries.ContainsKey("succ_nature_of_business_manufacturing") ? fieldEntries["succ_nature_of_business_manufacturing"] : string.Empty;
			SuccNatureOfBusinessService = fieldEntries.ContainsKey("succ_nature_of_business_service") ? fieldEntries["succ_nature_of_business_service"] : string.Empty;
			SuccNatureOfBusinessStaffingTemp = fieldEntries.ContainsKey("succ_nature_of_business_staffing_temp") ? fieldEntries["succ_nature_of_business_staffing_temp"] : string.Empty;
			SuccNatureOfBusinessProfEmpOrg = fieldEntries.ContainsKey("succ_nature_of_business_prof_emp_org") ? fieldEntries["succ_nature_of_business_prof_emp_org"] : string.Empty;
			// The nature-of-business "other" checkbox and its list text are independent members. A
			// description sent without the checkbox is still kept in
			// SuccNatureOfBusinessOtherList.
			SuccNatureOfBusinessOtherCheckbox = fieldEntries.ContainsKey("succ_nature_of_business_other_checkbox") ? fieldEntries["succ_nature_of_business_other_checkbox"] : string.Empty;
			SuccNatureOfBusinessOtherList = fieldEntries.ContainsKey("succ_nature_of_business_other_list") ? fieldEntries["succ_nature_of_business_other_list"] : string.Empty;
			SuccBusinessActivityDescription = fieldEntries.ContainsKey("succ_business_activity_description") ? fieldEntries["succ_business_activity_description"] : string.Empty;
			// The NAICS code is stored as text, so a code with a leading zero or trailing spaces
			// keeps them exactly.
			SuccNaicsCode = fieldEntries.ContainsKey("succ_naics_code") ? fieldEntries["succ_naics_code"] : string.Empty;

			// Successor Tax Information
			Succ501C3ExemptYes = fieldEntries.ContainsKey("succ_501_c_3_exempt_yes") ? fieldEntries["succ_501_c_3_exempt_yes"] : string.Empty;
			// The 501(c)(3) answer uses keys spelled succ_501_c_3_exempt_yes and
			// succ_501_c_3_exempt_no, while the member names run the digits together after Succ. A
			// similar field added later has to use the sender's key spelling, whatever the member
			// is called.
			Succ501C3ExemptNo = fieldEntries.ContainsKey("succ_501_c_3_exempt_no") ? fieldEntries["succ_501_c_3_exempt_no"] : string.Empty;
			// The FUTA yes/no pair is not tied to the first-liability date below. A date can be
			// stored even when the no key is present or the yes key is absent.
			SuccFutaYes = fieldEntries.ContainsKey("succ_futa_yes") ? fieldEntries["succ_futa_yes"] : string.Empty;
			SuccFutaNo = fieldEntries.ContainsKey("succ_futa_no") ? fieldEntries["succ_futa_no"] : string.Empty;
			// The first-liability date is raw text like the other dates in this method, with no
			// format or range check.
			SuccFutaDateFirstLiability = fieldEntries.ContainsKey("succ_futa_date_first_liability") ? fieldEntries["succ_futa_date_first_liability"] : string.Empty;

			// 3rd Party Representative SRD Succ Dept
			SuccPspNa = fieldEntries.ContainsKey("succ_psp_na") ? fieldEntries["succ_psp_na"] : string.Empty;
			// SuccPspNa is read like any other checkbox and does not blank the representative
			// fields that follow. If a sender marks psp_na and also sends psp_name, both values
			// are stored.
			SuccPspName = fieldEntries.ContainsKey("succ_psp_name") ? fieldEntries["succ_psp_name"] : string.Empty;
			SuccPspContactName = fieldEntries.ContainsKey("succ_psp_contact_name") ? fieldEntries["succ_psp_contact_name"] : string.Empty;
			SuccPspPhone = fieldEntries.ContainsKey("succ_psp_phone") ? fieldEntries["succ_psp_phone"] : string.Empty;
			// The representative's address is a single line key plus city, state and zip. Unlike
			// the successor corporate address, there is no second address line for this party.
			SuccPspAddress = fieldEntries.ContainsKey("succ_psp_address") ? fieldEntries["succ_psp_address"] : string.Empty;
			SuccPspCity = fieldEntries.ContainsKey("succ_psp_city") ? fieldEntries["succ_psp_city"] : string.Empty;
			SuccPspState = fieldEntries.ContainsKey("succ_psp_state") ? fieldEntries["succ_psp_state"] : string.Empty;
			SuccPspZip = fieldEntries.ContainsKey("succ_psp_zip") ? fieldEntries["succ_psp_zip"] : string.Empty;

			// Successor Bank Info
			SuccBankName = fieldEntries.ContainsKey("succ_bank_name") ? fieldEntries["succ_bank_name"] : string.Empty;
			// Bank name and address fields are copied with no lookup or check against any other
			// data. A bank city sent in capitals stays in capitals.
			SuccBankAddress = fieldEntries.ContainsKey("succ_bank_address") ? fieldEntries["succ_bank_address"] : string.Empty;
			SuccBankCity = fieldEntries.ContainsKey("succ_bank_city") ? fieldEntries["succ_bank_city"] : string.Empty;
			SuccBankState = fieldEntries.ContainsKey("succ_bank_state") ? fieldEntries["succ_bank_state"] : string.Empty;
			SuccBankZip = fieldEntries.ContainsKey("succ_bank_zip") ? fieldEntries["succ_bank_zip"] : string.Empty;
			SuccBankPhone = fieldEntries.ContainsKey("succ_bank_phone") ? fieldEntries["succ_bank_phone"] : string.Empty;
			// The bank account number is kept as the exact text sent, with leading zeros and
			// separators intact. For example, "000123456" stays nine characters long.
			SuccBankAcctNumber = fieldEntries.ContainsKey("succ_bank_acct_number") ? fieldEntries["succ_bank_acct_number"] : string.Empty;

			// Successor State Coverage
			SuccEmplOtherStatesYes = fieldEntries.ContainsKey("succ_empl_other_states_yes") ? fieldEntries["succ_empl_other_states_yes"] : string.Empty;
			// The other-states question uses three keys, yes, no and multiple, each stored on its
			// own. All three can be filled at once if the sender sends all three.
			SuccEmplOtherStatesNo = fieldEntries.ContainsKey("succ_empl_other_states_no") ? fieldEntries["succ_empl_other_states_no"] : string.Empty;
			SuccEmplOtherStatesMultiple = fieldEntries.ContainsKey("succ_empl_other_states_multiple") ? fieldEntries["succ_empl_other_states_multiple"] : string.Empty;

			// Successor Employment
			SuccBreakInEmploymentYes = fieldEntries.ContainsKey("succ_break_in_employment_yes") ? fieldEntries["succ_break_in_employment_yes"] : string.Empty;
			// The break-in-employment pair follows the yes/no pattern, with no exclusivity
			// enforced between the two members.
			SuccBreakInEmploymentNo = fieldEntries.ContainsKey("succ_break_in_employment_no") ? fieldEntries["succ_break_in_employment_no"] : string.Empty;
			// Quarterly and yearly payroll totals are kept as strings, so "12,500.00" keeps its
			// comma. No arithmetic is done and nothing checks that the quarter total is no larger
			// than the year total.
			SuccTotalPayrollQuarter = fieldEntries.ContainsKey("succ_total_payroll_quarter") ? fieldEntries["succ_total_payroll_quarter"] : string.Empty;
			SuccTotalPayrollYear = fieldEntries.ContainsKey("succ_total_payroll_year") ? fieldEntries["succ_total_payroll_year"] : string.Empty;
			// The twentieth-week date is stored as raw text under the key succ_20th_wk_date_emp;
			// its member name starts with Succ20Th.
			Succ20ThWkDateEmp = fieldEntries.ContainsKey("succ_20th_wk_date_emp") ? fieldEntries["succ_20th_wk_date_emp"] : string.Empty;
			
			// Successor Parent Company Information
			SuccParentCompanyName = fieldEntries.ContainsKey("succ_parent_company_name") ? fieldEntries["succ_parent_company_name"] : string.Empty;
			// The parent company FEIN is read apart from the successor's own FEIN. The two can
			// hold the same text, and nothing here compares them.
			SuccParentCompanyFein = fieldEntries.ContainsKey("succ_parent_company_fein") ? fieldEntries["succ_parent_company_fein"] : string.Empty;

			// Successor Bus. Owner/Partner/Corp. Officer
			SuccOfficer1Name = fieldEntries.ContainsKey("succ_officer1_name") ? fieldEntries["succ_officer1_name"] : string.Empty;
			// Officer slots are numbered 1 to 3, and each slot reads the same nine keys, from name
			// through date_of_appt. Slots are independent, so filling slot 3 while slot 2 is blank
			// is stored as sent; values are not shifted into the empty slot.
			SuccOfficer1Title = fieldEntries.ContainsKey("succ_officer1_title") ? fieldEntries["succ_officer1_title"] : string.Empty;
			// The ssn_ein value is copied without reformatting. A nine-digit value lands in the
			// member exactly as sent, with or without dashes.
			SuccOfficer1SsnEin = fieldEntries.ContainsKey("succ_officer1_ssn_ein") ? fieldEntries["succ_officer1_ssn_ein"] : string.Empty;
			SuccOfficer1Address = fieldEntries.ContainsKey("succ_officer1_address") ? fieldEntries["succ_officer1_address"] : string.Empty;
			SuccOfficer1City = fieldEntries.ContainsKey("succ_officer1_city") ? fieldEntries["succ_officer1_city"] : string.Empty;
			SuccOfficer1State = fieldEntries.ContainsKey("succ_officer1_state") ? fieldEntries["succ_officer1_state"] : string.Empty;
			SuccOfficer1Zip = fieldEntries.ContainsKey("succ_officer1_zip") ? fieldEntries["succ_officer1_zip"] : string.Empty;
			// Date of birth and date of appointment are raw strings, with no parsing and no check
			// that appointment comes after birth.
			SuccOfficer1Dob = fieldEntries.ContainsKey("succ_officer1_dob") ? fieldEntries["succ_officer1_dob"] : string.Empty;
			SuccOfficer1DateOfAppt = fieldEntries.ContainsKey("succ_officer1_date_of_appt") ? fieldEntries["succ_officer1_date_of_appt"] : string.Empty;
			// Slot 2 uses the officer2 key prefix and is filled regardless of whether slot 1 was
			// sent.
			SuccOfficer2Name = fieldEntries.ContainsKey("succ_officer2_name") ? fieldEntries["succ_officer2_name"] : string.Empty;
			SuccOfficer2Title = fieldEntries.ContainsKey("succ_officer2_title") ? fieldEntries["succ_officer2_title"] : string.Empty;
			SuccOfficer2SsnEin = fieldEntries.ContainsKey("succ_officer2_ssn_ein") ? fieldEntries["succ_officer2_ssn_ein"] : string.Empty;
			SuccOfficer2Address = fieldEntries.ContainsKey("succ_officer2_address") ? fieldEntries["succ_officer2_address"] : string.Empty;
			SuccOfficer2City = fieldEntries.ContainsKey("succ_officer2_city") ? fieldEntries["succ_officer2_city"] : string.Empty;
			SuccOfficer2State = fieldEntries.ContainsKey("succ_officer2_state") ? fieldEntries["succ_officer2_state"] : string.Empty;
			SuccOfficer2Zip = fieldEntries.ContainsKey("succ_officer2_zip") ? fieldEntries["succ_officer2_zip"] : string.Empty;
			SuccOfficer2Dob = fieldEntries.ContainsKey("succ_officer2_dob") ? fieldEntries["succ_officer2_dob"] : string.Empty;
			SuccOfficer2DateOfAppt = fieldEntries.ContainsKey("succ_officer2_date_of_appt") ? fieldEntries["succ_officer2_date_of_appt"] : string.Empty;
			// Slot 3 is the last officer slot read. A key such as succ_officer4_name is ignored
			// because no line here asks for it.
			SuccOfficer3Name = fieldEntries.ContainsKey("succ_officer3_name") ? fieldEntries["succ_officer3_name"] : string.Empty;
			SuccOfficer3Title = fieldEntries.ContainsKey("succ_officer3_title") ? fieldEntries["succ_officer3_title"] : string.Empty;
			SuccOfficer3SsnEin = fieldEntries.ContainsKey("succ_officer3_ssn_ein") ? fieldEntries["succ_officer3_ssn_ein"] : string.Empty;
			SuccOfficer3Address = fieldEntries.ContainsKey("succ_officer3_address") ? fieldEntries["succ_officer3_address"] : string.Empty;
			SuccOfficer3City = fieldEntries.ContainsKey("succ_officer3_city") ? fieldEntries["succ_officer3_city"] : string.Empty;
			SuccOfficer3State = fieldEntries.ContainsKey("succ_officer3_state") ? fieldEntries["succ_officer3_state"] : string.Empty;
			SuccOfficer3Zip = fieldEntries.ContainsKey("succ_officer3_zip") ? fieldEntries["succ_officer3_zip"] : string.Empty;
			SuccOfficer3Dob = fieldEntries.ContainsKey("succ_officer3_dob") ? fieldEntries["succ_officer3_dob"] : string.Empty;
			SuccOfficer3DateOfAppt = fieldEntries.ContainsKey("succ_officer3_date_of_appt") ? fieldEntries["succ_officer3_date_of_appt"] : string.Empty;


			// Predecessor Information
			PredName = fieldEntries.ContainsKey("pred_name") ? fieldEntries["pred_name"] : string.Empty;
			// Predecessor fields mirror the successor ones but use their own pred_ keys. Successor
			// and predecessor values therefore never overwrite each other, even where the names
			// line up, such as SuccFein and PredFein.
			PredDba = fieldEntries.ContainsKey("pred_dba") ? fieldEntries["pred_dba"] : string.Empty;
			PredFein = fieldEntries.ContainsKey("pred_fein") ? fieldEntries["pred_fein"] : string.Empty;
			PredPhone = fieldEntries.ContainsKey("pred_phone") ? fieldEntries["pred_phone"] : string.Empty;
			// The predecessor corporate address has two line keys plus city, state and zip, read
			// the same way as the successor's corporate address.
			PredCorpAddress = fieldEntries.ContainsKey("pred_corp_address") ? fieldEntries["pred_corp_address"] : string.Empty;
			PredCorpAddress2 = fieldEntries.ContainsKey("pred_corp_address2") ? fieldEntries["pred_corp_address2"] : string.Empty;
			PredCorpCity = fieldEntries.ContainsKey("pred_corp_city") ? fieldEntries["pred_corp_city"] : string.Empty;
			PredCorpState = fieldEntries.ContainsKey("pred_corp_state") ? fieldEntries["pred_corp_state"] : string.Empty;
			PredCorpZip = fieldEntries.ContainsKey("pred_corp_zip") ? fieldEntries["pred_corp_zip"] : string.Empty;
			PredContactName = fieldEntries.ContainsKey("pred_contact_name") ? fieldEntries["pred_contact_name"] : string.Empty;
			PredContactPhone = fieldEntries.ContainsKey("pred_contact_phone") ? fieldEntries["pred_contact_phone"] : string.Empty;
			// The predecessor mailing address sits under the contact keys, pred_contact_mailing_*.
			// A key named pred_mailing_address would be ignored, because only the contact-prefixed
			// names are read.
			PredContactMailingAddress = fieldEntries.ContainsKey("pred_contact_mailing_address") ? fieldEntries["pred_contact_mailing_address"] : string.Empty;
			PredContactMailingAddress2 = fieldEntries.ContainsKey("pred_contact_mailing_address2") ? fieldEntries["pred_contact_mailing_address2"] : string.Empty;
			PredContactMailingCity = fieldEntries.ContainsKey("pred_contact_mailing_city") ? fieldEntries["pred_contact_mailing_city"] : string.Empty;
			PredContactMailingState = fieldEntries.ContainsKey("pred_contact_mailing_state") ? fieldEntries["pred_contact_mailing_state"] : string.Empty;
			PredContactMailingZip = fieldEntries.ContainsKey("pred_contact_mailing_zip") ? fieldEntries["pred_contact_mailing_zip"] : string.Empty;
			
			// Transaction Information
			PredTransactionDate = fieldEntries.ContainsKey("pred_transaction_date") ? fieldEntries["pred_transaction_date"] : string.Empty;
			// The operating-at-purchase answer is a yes/no pair of separate keys, stored with no
			// exclusivity between them.
			PredOperatingAtTimeOfPurchaseYes = fieldEntries.ContainsKey("pred_operating_at_time_of_purchase_yes") ? fieldEntries["pred_operating_at_time_of_purchase_yes"] : string.Empty;
			PredOperatingAtTimeOfPurchaseNo = fieldEntries.ContainsKey("pred_operating_at_time_of_purchase_no") ? fieldEntries["pred_operating_at_time_of_purchase_no"] : string.Empty;
			// Transaction types are independent checkboxes, so a transaction marked both asset
			// purchase and stock purchase keeps both marks.
			PredTransactionTypeAssetPurchase = fieldEntries.ContainsKey("pred_transaction_type_asset_purchase") ? fieldEntries["pred_transaction_type_asset_purchase"] : string.Empty;
			PredTransactionTypeStockPurchase = fieldEntries.ContainsKey("pred_transaction_type_stock_purchase") ? fieldEntries["pred_transaction_type_stock_purchase"] : string.Empty;
			PredTransactionTypeCompanyReorg = fieldEntries.ContainsKey("pred_transaction_type_company_reorg") ? fieldEntries["pred_transaction_type_company_reorg"] : string.Empty;
			// The key "pred_transaction_type_salutory_merger" must match the sender's spelling
			// exactly. Any other spelling leaves PredTransactionTypeSalutoryMerger empty.
			PredTransactionTypeSalutoryMerger = fieldEntries.ContainsKey("pred_transaction_type_salutory_merger") ? fieldEntries["pred_transaction_type_salutory_merger"] : string.Empty;
			PredTransactionTypeOtherCheckbox = fieldEntries.ContainsKey("pred_transaction_type_other_checkbox") ? fieldEntries["pred_transaction_type_other_checkbox"] : string.Empty;
			// The "other" transaction text is read between the other checkbox and the remaining
			// types. The order of these lines has no effect, since each line reads one key and
			// writes one member.
			PredTransactionTypeOtherList = fieldEntries.ContainsKey("pred_transaction_type_other_list") ? fieldEntries["pred_transaction_type_other_list"] : string.Empty;
			PredTransactionTypeEmployeeReassignment = fieldEntries.ContainsKey("pred_transaction_type_employee_reassignment") ? fieldEntries["pred_transaction_type_employee_reassignment"] : string.Empty;
			PredTransactionTypeBankruptcyAcq = fieldEntries.ContainsKey("pred_transaction_type_bankruptcy_acq") ? fieldEntries["pred_transaction_type_bankruptcy_acq"] : string.Empty;
			PredTransactionTypeEntityConversion = fieldEntries.ContainsKey("pred_transaction_type_entity_conversion") ? fieldEntries["pred_transaction_type_entity_conversion"] : string.Empty;
			// The all-employment and partial-employment marks are separate keys. Both, either or
			// neither can be set.
			PredAcqAllEmployment = fieldEntries.ContainsKey("pred_acq_all_employment") ? fieldEntries["pred_acq_all_employment"] : string.Empty;
			PredAcqPartialEmployment = fieldEntries.ContainsKey("pred_acq_partial_employment") ? fieldEntries["pred_acq_partial_employment"] : string.Empty;
			// The employment agency yes/no pair is stored as two independent members, like the
			// other pairs.
			PredEmpAgencyYes = fieldEntries.ContainsKey("pred_emp_agency_yes") ? fieldEntries["pred_emp_agency_yes"] : string.Empty;
			PredEmpAgencyNo = fieldEntries.ContainsKey("pred_emp_agency_no") ? fieldEntries["pred_emp_agency_no"] : string.Empty;
			PredBusinessDescription = fieldEntries.ContainsKey("pred_business_description") ? fieldEntries["pred_business_description"] : string.Empty;
			// The commonly-owned yes/no marks are read apart from the percent and relationship
			// fields on the following lines.
			PredSuccCommonlyOwnedYes = fieldEntries.ContainsKey("pred_succ_commonly_owned_yes") ? fieldEntries["pred_succ_commonly_owned_yes"] : string.Empty;
			PredSuccCommonlyOwnedNo = fieldEntries.ContainsKey("pred_succ_commonly_owned_no") ? fieldEntries["pred_succ_commonly_owned_no"] : string.Empty;
			// The ownership percent is stored as text, so "50%" and "50" stay different strings. A
			// percent can also be recorded when the no box is ticked.
			PredSuccCommonlyOwnedPercent = fieldEntries.ContainsKey("pred_succ_commonly_owned_percent") ? fieldEntries["pred_succ_commonly_owned_percent"] : string.Empty;
			// The relationship description is free text, copied whole with no length limit applied
			// here.
			PredSuccRelationshipDescribed = fieldEntries.ContainsKey("pred_succ_relationship_described") ? fieldEntries["pred_succ_relationship_described"] : string.Empty;
			
			// Acquired the Followings
			PredAcquiredAssetsAcctRec = fieldEntries.ContainsKey("pred_acquired_assets_acct_rec") ? fieldEntries["pred_acquired_assets_acct_rec"] : string.Empty;
			// Each acquired-asset type is its own checkbox key, ten in all. A sender ticking
			// goodwill and employees leaves those two members filled and the other eight empty.
			PredAcquiredAssetsMachineryEquip = fieldEntries.ContainsKey("pred_acquired_assets_machinery_equip") ? fieldEntries["pred_acquired_assets_machinery_equip"] : string.Empty;
			PredAcquiredAssetsFurnitureFixtures = fieldEntries.ContainsKey("pred_acquired_assets_furniture_fixtures") ? fieldEntries["pred_acquired_assets_furniture_fixtures"] : string.Empty;
			PredAcquiredAssetsGoodwill = fieldEntries.ContainsKey("pred_acquired_assets_goodwill") ? fieldEntries["pred_acquired_assets_goodwill"] : string.Empty;
			PredAcquiredAssetsBuildings = fieldEntries.ContainsKey("pred_acquired_assets_buildings") ? fieldEntries["pred_acquired_assets_buildings"] : string.Empty;
			PredAcquiredAssetsStock = fieldEntries.ContainsKey("pred_acquired_assets_stock") ? fieldEntries["pred_acquired_assets_stock"] : string.Empty;
			PredAcquiredAssetsOtherRealPropLeases = fieldEntries.ContainsKey("pred_acquired_assets_other_real_prop_leases") ? fieldEntries["pred_acquired_assets_other_real_prop_leases"] : string.Empty;
			PredAcquiredAssetsCustomerLists = fieldEntries.ContainsKey("pred_acquired_assets_customer_lists") ? fieldEntries["pred_acquired_assets_customer_lists"] : string.Empty;
			PredAcquiredAssetsEmployees = fieldEntries.ContainsKey("pred_acquired_assets_employees") ? fieldEntries["pred_acquired_assets_employees"] : string.Empty;
			PredAcquiredAssetsInventories = fieldEntries.ContainsKey("pred_acquired_assets_inventories") ? fieldEntries["pred_acquired_assets_inventories"] : string.Empty;
			// The will-report-wages pair follows the same independent yes/no pattern as the
			// earlier pairs.
			PredWillReportWagesYes = fieldEntries.ContainsKey("pred_will_report_wages_yes") ? fieldEntries["pred_will_report_wages_yes"] : string.Empty;
			PredWillReportWagesNo = fieldEntries.ContainsKey("pred_will_report_wages_no") ? fieldEntries["pred_will_report_wages_no"] : string.Empty;
			// The last date of employment and the last payroll date are two raw strings. Nothing
			// checks how they relate to the transaction date read above.
			PredLastDateOfEmp = fieldEntries.ContainsKey("pred_last_date_of_emp") ? fieldEntries["pred_last_date_of_emp"] : string.Empty;
			PredDateOfLastPayroll = fieldEntries.ContainsKey("pred_date_of_last_payroll") ? fieldEntries["pred_date_of_last_payroll"] : string.Empty;

			// Predecessor Parent Company Information
			PredParentCompanyName = fieldEntries.ContainsKey("pred_parent_company_name") ? fieldEntries["pred_parent_company_name"] : string.Empty;
			// The predecessor parent FEIN is kept apart from PredFein and from the successor
			// parent FEIN.
			PredParentCompanyFein = fieldEntries.ContainsKey("pred_parent_company_fein") ? fieldEntries["pred_parent_company_fein"] : string.Empty;

			// Predecessor Bus. Owner/Partner/Corp. Officer
			PredOfficer1Name = fieldEntries.ContainsKey("pred_officer1_name") ? fieldEntries["pred_officer1_name"] : string.Empty;
			// Predecessor officer slots use the same nine suffixes as the successor slots but with
			// pred_officer keys, so the two sets of officers never mix.
			PredOfficer1Title = fieldEntries.ContainsKey("pred_officer1_title") ? fieldEntries["pred_officer1_title"] : string.Empty;
			PredOfficer1SsnEin = fieldEntries.ContainsKey("pred_officer1_ssn_ein") ? fieldEntries["pred_officer1_ssn_ein"] : string.Empty;
			PredOfficer1Address = fieldEntries.ContainsKey("pred_officer1_address") ? fieldEntries["pred_officer1_address"] : string.Empty;
			PredOfficer1City = fieldEntries.ContainsKey("pred_officer1_city") ? fieldEntries["pred_officer1_city"] : string.Empty;
			PredOfficer1State = fieldEntries.ContainsKey("pred_officer1_state") ? fieldEntries["pred_officer1_state"] : string.Empty;
			PredOfficer1Zip = fieldEntries.ContainsKey("pred_officer1_zip") ? fieldEntries["pred_officer1_zip"] : string.Empty;
			PredOfficer1Dob = fieldEntries.ContainsKey("pred_officer1_dob") ? fieldEntries["pred_officer1_dob"] : string.Empty;
			PredOfficer1DateOfAppt = fieldEntries.ContainsKey("pred_officer1_date_of_appt") ? fieldEntries["pred_officer1_date_of_appt"] : string.Empty;
			// Slot 2 for the predecessor is read whether or not slot 1 was supplied.
			PredOfficer2Name = fieldEntries.ContainsKey("pred_officer2_name") ? fieldEntries["pred_officer2_name"] : string.Empty;
			PredOfficer2Title = fieldEntries.ContainsKey("pred_officer2_title") ? fieldEntries["pred_officer2_title"] : string.Empty;
			PredOfficer2SsnEin = fieldEntries.ContainsKey("pred_officer2_ssn_ein") ? fieldEntries["pred_officer2_ssn_ein"] : string.Empty;
			PredOfficer2Address = fieldEntries.ContainsKey("pred_officer2_address") ? fieldEntries["pred_officer2_address"] : string.Empty;
			PredOfficer2City = fieldEntries.ContainsKey("pred_officer2_city") ? fieldEntries["pred_officer2_city"] : string.Empty;
			PredOfficer2State = fieldEntries.ContainsKey("pred_officer2_state") ? fieldEntries["pred_officer2_state"] : string.Empty;
			PredOfficer2Zip = fieldEntries.ContainsKey("pred_officer2_zip") ? fieldEntries["pred_officer2_zip"] : string.Empty;
			PredOfficer2Dob = fieldEntries.ContainsKey("pred_officer2_dob") ? fieldEntries["pred_officer2_dob"] : string.Empty;
			PredOfficer2DateOfAppt = fieldEntries.ContainsKey("pred_officer2_date_of_appt") ? fieldEntries["pred_officer2_date_of_appt"] : string.Empty;
			// Slot 3 is the last predecessor officer slot read; any further slots in the map are
			// ignored.
			PredOfficer3Name = fieldEntries.ContainsKey("pred_officer3_name") ? fieldEntries["pred_officer3_name"] : string.Empty;
			PredOfficer3Title = fieldEntries.ContainsKey("pred_officer3_title") ? fieldEntries["pred_officer3_title"] : string.Empty;
			PredOfficer3SsnEin = fieldEntries.ContainsKey("pred_officer3_ssn_ein") ? fieldEntries["pred_officer3_ssn_ein"] : string.Empty;
			PredOfficer3Address = fieldEntries.ContainsKey("pred_officer3_address") ? fieldEntries["pred_officer3_address"] : string.Empty;
			PredOfficer3City = fieldEntries.ContainsKey("pred_officer3_city") ? fieldEntries["pred_officer3_city"] : string.Empty;
			PredOfficer3State = fieldEntries.ContainsKey("pred_officer3_state") ? fieldEntries["pred_officer3_state"] : string.Empty;
			PredOfficer3Zip = fieldEntries.ContainsKey("pred_officer3_zip") ? fieldEntries["pred_officer3_zip"] : string.Empty;
			PredOfficer3Dob = fieldEntries.ContainsKey("pred_officer3_dob") ? fieldEntries["pred_officer3_dob"] : string.Empty;
			PredOfficer3DateOfAppt = fieldEntries.ContainsKey("pred_officer3_date_of_appt") ? fieldEntries["pred_officer3_date_of_appt"] : string.Empty;

			// Predecessor Employees + Others
			AKPredUnempAcctNumber = fieldEntries.ContainsKey("AK_pred_unemp_acct_number") ? fieldEntries["AK_pred_unemp_acct_number"] : string.Empty;
			// From here on, each block of ten keys carries a two-letter upper-case prefix and the
			// same suffixes: predecessor and successor unemployment account numbers, the
			// predecessor withholding account number, one address line, city, zip, counts of
			// employees transferred and retained, and estimated monthly wages and state
			// withholding tax. In this first block the first two members are named
			// AKPredUnempAcctNumber and AKSuccUnempAcctNumber. The rest of the block, and every
			// later block, uses the key text itself as the member name.
			AKSuccUnempAcctNumber = fieldEntries.ContainsKey("AK_succ_unemp_acct_number") ? fieldEntries["AK_succ_unemp_acct_number"] : string.Empty;
			// Account numbers in these blocks are stored as text, so a number such as "0012345"
			// keeps its leading zeros.
			AK_pred_wh_acct_number = fieldEntries.ContainsKey("AK_pred_wh_acct_number") ? fieldEntries["AK_pred_wh_acct_number"] : string.Empty;
			AK_address1 = fieldEntries.ContainsKey("AK_address1") ? fieldEntries["AK_address1"] : string.Empty;
			AK_city = fieldEntries.ContainsKey("AK_city") ? fieldEntries["AK_city"] : string.Empty;
			AK_zip = fieldEntries.ContainsKey("AK_zip") ? fieldEntries["AK_zip"] : string.Empty;
			// The transferred and retained counts are not added or compared. "5" and "3" are
			// stored as "5" and "3", and a non-numeric entry such as "five" is stored just the
			// same.
			AK_number_emp_transferred = fieldEntries.ContainsKey("AK_number_emp_transferred") ? fieldEntries["AK_number_emp_transferred"] : string.Empty;
			AK_number_emp_retained = fieldEntries.ContainsKey("AK_number_emp_retained") ? fieldEntries["AK_number_emp_retained"] : string.Empty;
			// Estimated monthly wages and estimated withholding are raw strings. "4,250.00" keeps
			// its comma, and nothing checks the withholding estimate against the wage estimate.
			AK_est_mo_wages = fieldEntries.ContainsKey("AK_est_mo_wages") ? fieldEntries["AK_est_mo_wages"] : string.Empty;
			AK_est_state_wh_tax = fieldEntries.ContainsKey("AK_est_state_wh_tax") ? fieldEntries["AK_est_state_wh_tax"] : string.Empty;
			
			// Each block reads only keys with its own prefix. A map that fills only AL keys leaves
			// every other prefixed member empty after the call.
			AL_pred_unemp_acct_number = fieldEntries.ContainsKey("AL_pred_unemp_acct_number") ? fieldEntries["AL_pred_unemp_acct_number"] : string.Empty;
			AL_succ_unemp_acct_number = fieldEntries.ContainsKey("AL_succ_unemp_acct_number") ? fieldEntries["AL_succ_unemp_acct_number"] : string.Empty;
			AL_pred_wh_acct_number = fieldEntries.ContainsKey("AL_pred_wh_acct_number") ? fieldEntries["AL_pred_wh_acct_number"] : string.Empty;
			AL_address1 = fieldEntries.ContainsKey("AL_address1") ? fieldEntries["AL_address1"] : string.Empty;
			AL_city = fieldEntries.ContainsKey("AL_city") ? fieldEntries["AL_city"] : string.Empty;
			AL_zip = fieldEntries.ContainsKey("AL_zip") ? fieldEntries["AL_zip"] : string.Empty;
			AL_number_emp_transferred = fieldEntries.ContainsKey("AL_number_emp_transferred") ? fieldEntries["AL_number_emp_transferred"] : string.Empty;
			AL_number_emp_retained = fieldEntries.ContainsKey("AL_number_emp_retained") ? fieldEntries["AL_number_emp_retained"] : string.Empty;
			AL_est_mo_wages = fieldEntries.ContainsKey("AL_est_mo_wages") ? fieldEntries["AL_est_mo_wages"] : string.Empty;
			AL_est_state_wh_tax = fieldEntries.ContainsKey("AL_est_state_wh_tax") ? fieldEntries["AL_est_state_wh_tax"] : string.Empty;
			
			// If a sender repeats the same values under two prefixes, each block stores its own
			// copy. Nothing is shared or merged between blocks.
			AR_pred_unemp_acct_number = fieldEntries.ContainsKey("AR_pred_unemp_acct_number") ? fieldEntries["AR_pred_unemp_acct_number"] : string.Empty;
			AR_succ_unemp_acct_number = fieldEntries.ContainsKey("AR_succ_unemp_acct_number") ? fieldEntries["AR_succ_unemp_acct_number"] : string.Empty;
			AR_pred_wh_acct_number = fieldEntries.ContainsKey("AR_pred_wh_acct_number") ? fieldEntries["AR_pred_wh_acct_number"] : string.Empty;
			AR_address1 = fieldEntries.ContainsKey("AR_address1") ? fieldEntries["AR_address1"] : string.Empty;
			AR_city = fieldEntries.ContainsKey("AR_city") ? fieldEntries["AR_city"] : string.Empty;
			AR_zip = fieldEntries.ContainsKey("AR_zip") ? fieldEntries["AR_zip"] : string.Empty;
			AR_number_emp_transferred = fieldEntries.ContainsKey("AR_number_emp_transferred") ? fieldEntries["AR_number_emp_transferred"] : string.Empty;
			AR_number_emp_retained = fieldEntries.ContainsKey("AR_number_emp_retained") ? fieldEntries["AR_number_emp_retained"] : string.Empty;
			AR_est_mo_wages = fieldEntries.ContainsKey("AR_est_mo_wages") ? fieldEntries["AR_est_mo_wages"] : string.Empty;
			AR_est_state_wh_tax = fieldEntries.ContainsKey("AR_est_state_wh_tax") ? fieldEntries["AR_est_state_wh_tax"] : string.Empty;
			

			// After the call, a key that was present with an empty value and a key that was absent
			// look the same in the member: both give string.Empty.
			AZ_pred_unemp_acct_number = fieldEntries.ContainsKey("AZ_pred_unemp_acct_number") ? fieldEntries["AZ_pred_unemp_acct_number"] : string.Empty;
			AZ_succ_unemp_acct_number = fieldEntries.ContainsKey("AZ_succ_unemp_acct_number") ? fieldEntries["AZ_succ_unemp_acct_number"] : string.Empty;
			AZ_pred_wh_acct_number = fieldEntries.ContainsKey("AZ_pred_wh_acct_number") ? fieldEntries["AZ_pred_wh_acct_number"] : string.Empty;
			AZ_address1 = fieldEntries.ContainsKey("AZ_address1") ? fieldEntries["AZ_address1"] : string.Empty;
			AZ_city = fieldEntries.ContainsKey("AZ_city") ? fieldEntries["AZ_city"] : string.Empty;
			AZ_zip = fieldEntries.ContainsKey("AZ_zip") ? fieldEntries["AZ_zip"] : string.Empty;
			AZ_number_emp_transferred = fieldEntries.ContainsKey("AZ_number_emp_transferred") ? fieldEntries["AZ_number_emp_transferred"] : string.Empty;
			AZ_number_emp_retained = fieldEntries.ContainsKey("AZ_number_emp_retained") ? fieldEntries["AZ_number_emp_retained"] : string.Empty;
			AZ_est_mo_wages = fieldEntries.ContainsKey("AZ_est_mo_wages") ? fieldEntries["AZ_est_mo_wages"] : string.Empty;
			AZ_est_state_wh_tax = fieldEntries.ContainsKey("AZ_est_state_wh_tax") ? fieldEntries["AZ_est_state_wh_tax"] : string.Empty;
			
			// A zip such as "12345-6789" is kept whole at ten characters. Each block reads a
			// single address line, address1.
			CA_pred_unemp_acct_number = fieldEntries.ContainsKey("CA_pred_unemp_acct_number") ? fieldEntries["CA_pred_unemp_acct_number"] : string.Empty;
			CA_succ_unemp_acct_number = fieldEntries.ContainsKey("CA_succ_unemp_acct_number") ? fieldEntries["CA_succ_unemp_acct_number"] : string.Empty;
			CA_pred_wh_acct_number = fieldEntries.ContainsKey("CA_pred_wh_acct_number") ? fieldEntries["CA_pred_wh_acct_number"] : string.Empty;
			CA_address1 = fieldEntries.ContainsKey("CA_address1") ? fieldEntries["CA_address1"] : string.Empty;
			CA_city = fieldEntries.ContainsKey("CA_city") ? fieldEntries["CA_city"] : string.Empty;
			CA_zip = fieldEntries.ContainsKey("CA_zip") ? fieldEntries["CA_zip"] : string.Empty;
			CA_number_emp_transferred = fieldEntries.ContainsKey("CA_number_emp_transferred") ? fieldEntries["CA_number_emp_transferred"] : string.Empty;
			CA_number_emp_retained = fieldEntries.ContainsKey("CA_number_emp_retained") ? fieldEntries["CA_number_emp_retained"] : string.Empty;
			CA_est_mo_wages = fieldEntries.ContainsKey("CA_est_mo_wages") ? fieldEntries["CA_est_mo_wages"] : string.Empty;
			CA_est_state_wh_tax = fieldEntries.ContainsKey("CA_est_state_wh_tax") ? fieldEntries["CA_est_state_wh_tax"] : string.Empty;
			
			// A null value stored under a key such as CO_city is copied as null. Members in these
			// blocks can therefore be null as well as empty.
			CO_pred_unemp_acct_number = fieldEntries.ContainsKey("CO_pred_unemp_acct_number") ? fieldEntries["CO_pred_unemp_acct_number"] : string.Empty;
			CO_succ_unemp_acct_number = fieldEntries.ContainsKey("CO_succ_unemp_acct_number") ? fieldEntries["CO_succ_unemp_acct_number"] : string.Empty;
			CO_pred_wh_acct_number = fieldEntries.ContainsKey("CO_pred_wh_acct_number") ? fieldEntries["CO_pred_wh_acct_number"] : string.Empty;
			CO_address1 = fieldEntries.ContainsKey("CO_address1") ? fieldEntries["CO_address1"] : string.Empty;
			CO_city = fieldEntries.ContainsKey("CO_city") ? fieldEntries["CO_city"] : string.Empty;
			CO_zip = fieldEntries.ContainsKey("CO_zip") ? fieldEntries["CO_zip"] : string.Empty;
			CO_number_emp_transferred = fieldEntries.ContainsKey("CO_number_emp_transferred") ? fieldEntries["CO_number_emp_transferred"] : string.Empty;
			CO_number_emp_retained = fieldEntries.ContainsKey("CO_number_emp_retained") ? fieldEntries["CO_number_emp_retained"] : string.Empty;
			CO_est_mo_wages = fieldEntries.ContainsKey("CO_est_mo_wages") ? fieldEntries["CO_est_mo_wages"] : string.Empty;
			CO_est_state_wh_tax = fieldEntries.ContainsKey("CO_est_state_wh_tax") ? fieldEntries["CO_est_state_wh_tax"] : string.Empty;
			
			// Whitespace is not trimmed. A count sent as " 12 " keeps its spaces in
			// CT_number_emp_transferred.
			CT_pred_unemp_acct_number = fieldEntries.ContainsKey("CT_pred_unemp_acct_number") ? fieldEntries["CT_pred_unemp_acct_number"] : string.Empty;
			CT_succ_unemp_acct_number = fieldEntries.ContainsKey("CT_succ_unemp_acct_number") ? fieldEntries["CT_succ_unemp_acct_number"] : string.Empty;
			CT_pred_wh_acct_number = fieldEntries.ContainsKey("CT_pred_wh_acct_number") ? fieldEntries["CT_pred_wh_acct_number"] : string.Empty;
			CT_address1 = fieldEntries.ContainsKey("CT_address1") ? fieldEntries["CT_address1"] : string.Empty;
			CT_city = fieldEntries.ContainsKey("CT_city") ? fieldEntries["CT_city"] : string.Empty;
			CT_zip = fieldEntries.ContainsKey("CT_zip") ? fieldEntries["CT_zip"] : string.Empty;
			CT_number_emp_transferred = fieldEntries.ContainsKey("CT_number_emp_transferred") ? fieldEntries["CT_number_emp_transferred"] : string.Empty;
			CT_number_emp_retained = fieldEntries.ContainsKey("CT_number_emp_retained") ? fieldEntries["CT_number_emp_retained"] : string.Empty;
			CT_est_mo_wages = fieldEntries.ContainsKey("CT_est_mo_wages") ? fieldEntries["CT_est_mo_wages"] : string.Empty;
			CT_est_state_wh_tax = fieldEntries.ContainsKey("CT_est_state_wh_tax") ? fieldEntries["CT_est_state_wh_tax"] : string.Empty;
			
			// Suffixes must match exactly. A key such as DC_est_monthly_wages is ignored, and
			// DC_est_mo_wages becomes empty.
			DC_pred_unemp_acct_number = fieldEntries.ContainsKey("DC_pred_unemp_acct_number") ? fieldEntries["DC_pred_unemp_acct_number"] : string.Empty;
			DC_succ_unemp_acct_number = fieldEntries.ContainsKey("DC_succ_unemp_acct_number") ? fieldEntries["DC_succ_unemp_acct_number"] : string.Empty;
			DC_pred_wh_acct_number = fieldEntries.ContainsKey("DC_pred_wh_acct_number") ? fieldEntries["DC_pred_wh_acct_number"] : string.Empty;
			DC_address1 = fieldEntries.ContainsKey("DC_address1") ? fieldEntries["DC_address1"] : string.Empty;
			DC_city = fieldEntries.ContainsKey("DC_city") ? fieldEntries["DC_city"] : string.Empty;
			DC_zip = fieldEntries.ContainsKey("DC_zip") ? fieldEntries["DC_zip"] : string.Empty;
			DC_number_emp_transferred = fieldEntries.ContainsKey("DC_number_emp_transferred") ? fieldEntries["DC_number_emp_transferred"] : string.Empty;
			DC_number_emp_retained = fieldEntries.ContainsKey("DC_number_emp_retained") ? fieldEntries["DC_number_emp_retained"] : string.Empty;
			DC_est_mo_wages = fieldEntries.ContainsKey("DC_est_mo_wages") ? fieldEntries["DC_est_mo_wages"] : string.Empty;
			DC_est_state_wh_tax = fieldEntries.ContainsKey("DC_est_state_wh_tax") ? fieldEntries["DC_est_state_wh_tax"] : string.Empty;
			
			// Reusing the same profile for a second call resets these members too. DE values from
			// the first map do not survive a second map that lacks DE keys.
			DE_pred_unemp_acct_number = fieldEntries.ContainsKey("DE_pred_unemp_acct_number") ? fieldEntries["DE_pred_unemp_acct_number"] : string.Empty;
			DE_succ_unemp_acct_number = fieldEntries.ContainsKey("DE_succ_unemp_acct_number") ? fieldEntries["DE_succ_unemp_acct_number"] : string.Empty;
			DE_pred_wh_acct_number = fieldEntries.ContainsKey("DE_pred_wh_acct_number") ? fieldEntries["DE_pred_wh_acct_number"] : string.Empty;
			DE_address1 = fieldEntries.ContainsKey("DE_address1") ? fieldEntries["DE_address1"] : string.Empty;
			DE_city = fieldEntries.ContainsKey("DE_city") ? fieldEntries["DE_city"] : string.Empty;
			DE_zip = fieldEntries.ContainsKey("DE_zip") ? fieldEntries["DE_zip"] : string.Empty;
			DE_number_emp_transferred = fieldEntries.ContainsKey("DE_number_emp_transferred") ? fieldEntries["DE_number_emp_transferred"] : string.Empty;
			DE_number_emp_retained = fieldEntries.ContainsKey("DE_number_emp_retained") ? fieldEntries["DE_number_emp_retained"] : string.Empty;
			DE_est_mo_wages = fieldEntries.ContainsKey("DE_est_mo_wages") ? fieldEntries["DE_est_mo_wages"] : string.Empty;
			DE_est_state_wh_tax = fieldEntries.ContainsKey("DE_est_state_wh_tax") ? fieldEntries["DE_est_state_wh_tax"] : string.Empty;
			
			// A count of "0" is kept as "0", so it stays distinct from an empty member that means
			// the key was absent or blank.
			FL_pred_unemp_acct_number = fieldEntries.ContainsKey("FL_pred_unemp_acct_number") ? fieldEntries["FL_pred_unemp_acct_number"] : string.Empty;
			FL_succ_unemp_acct_number = fieldEntries.ContainsKey("FL_succ_unemp_acct_number") ? fieldEntries["FL_succ_unemp_acct_number"] : string.Empty;
			FL_pred_wh_acct_number = fieldEntries.ContainsKey("FL_pred_wh_acct_number") ? fieldEntries["FL_pred_wh_acct_number"] : string.Empty;
			FL_address1 = fieldEntries.ContainsKey("FL_address1") ? fieldEntries["FL_address1"] : string.Empty;
			FL_city = fieldEntries.ContainsKey("FL_city") ? fieldEntries["FL_city"] : string.Empty;
			FL_zip = fieldEntries.ContainsKey("FL_zip") ? fieldEntries["FL_zip"] : string.Empty;
			FL_number_emp_transferred = fieldEntries.ContainsKey("FL_number_emp_transferred") ? fieldEntries["FL_number_emp_transferred"] : string.Empty;
			FL_number_emp_retained = fieldEntries.ContainsKey("FL_number_emp_retained") ? fieldEntries["FL_number_emp_retained"] : string.Empty;
			FL_est_mo_wages = fieldEntries.ContainsKey("FL_est_mo_wages") ? fieldEntries["FL_est_mo_wages"] : string.Empty;
			FL_est_state_wh_tax = fieldEntries.ContainsKey("FL_est_state_wh_tax") ? fieldEntries["FL_est_state_wh_tax"] : string.Empty;
			
			// The indexer after ContainsKey cannot throw KeyNotFoundException, because both calls
			// use the same key on the same dictionary within one expression.
			GA_pred_unemp_acct_number = fieldEntries.ContainsKey("GA_pred_unemp_acct_number") ? fieldEntries["GA_pred_unemp_acct_number"] : string.Empty;
			GA_succ_unemp_acct_number = fieldEntries.ContainsKey("GA_succ_unemp_acct_number") ? fieldEntries["GA_succ_unemp_acct_number"] : string.Empty;
			GA_pred_wh_acct_number = fieldEntries.ContainsKey("GA_pred_wh_acct_number") ? fieldEntries["GA_pred_wh_acct_number"] : string.Empty;
			GA_address1 = fieldEntries.ContainsKey("GA_address1") ? fieldEntries["GA_address1"] : string.Empty;
			GA_city = fieldEntries.ContainsKey("GA_city") ? fieldEntries["GA_city"] : string.Empty;
			GA_zip = fieldEntries.ContainsKey("GA_zip") ? fieldEntries["GA_zip"] : string.Empty;
			GA_number_emp_transferred = fieldEntries.ContainsKey("GA_number_emp_transferred") ? fieldEntries["GA_number_emp_transferred"] : string.Empty;
			GA_number_emp_retained = fieldEntries.ContainsKey("GA_number_emp_retained") ? fieldEntries["GA_number_emp_retained"] : string.Empty;
			GA_est_mo_wages = fieldEntries.ContainsKey("GA_est_mo_wages") ? fieldEntries["GA_est_mo_wages"] : string.Empty;
			GA_est_state_wh_tax = fieldEntries.ContainsKey("GA_est_state_wh_tax") ? fieldEntries["GA_est_state_wh_tax"] : string.Empty;
			
			// Reordering lines within a block changes nothing, since no assignment depends on
			// another member's value.
			HI_pred_unemp_acct_number = fieldEntries.ContainsKey("HI_pred_unemp_acct_number") ? fieldEntries["HI_pred_unemp_acct_number"] : string.Empty;
			HI_succ_unemp_acct_number = fieldEntries.ContainsKey("HI_succ_unemp_acct_number") ? fieldEntries["HI_succ_unemp_acct_number"] : string.Empty;
			HI_pred_wh_acct_number = fieldEntries.ContainsKey("HI_pred_wh_acct_number") ? fieldEntries["HI_pred_wh_acct_number"] : string.Empty;
			HI_address1 = fieldEntries.ContainsKey("HI_address1") ? fieldEntries["HI_address1"] : string.Empty;
			HI_city = fieldEntries.ContainsKey("HI_city") ? fieldEntries["HI_city"] : string.Empty;
			HI_zip = fieldEntries.ContainsKey("HI_zip") ? fieldEntries["HI_zip"] : string.Empty;
			HI_number_emp_transferred = fieldEntries.ContainsKey("HI_number_emp_transferred") ? fieldEntries["HI_number_emp_transferred"] : string.Empty;
			HI_number_emp_retained = fieldEntries.ContainsKey("HI_number_emp_retained") ? fieldEntries["HI_number_emp_retained"] : string.Empty;
			HI_est_mo_wages = fieldEntries.ContainsKey("HI_est_mo_wages") ? fieldEntries["HI_est_mo_wages"] : string.Empty;
			HI_est_state_wh_tax = fieldEntries.ContainsKey("HI_est_state_wh_tax") ? fieldEntries["HI_est_state_wh_tax"] : string.Empty;
			
			// Trace: a map holding {"IA_city": "Centerville", "IA_zip": "50000"} gives IA_city
			// "Centerville" and IA_zip "50000". The other eight IA members become empty.
			IA_pred_unemp_acct_number = fieldEntries.ContainsKey("IA_pred_unemp_acct_number") ? fieldEntries["IA_pred_unemp_acct_number"] : string.Empty;
			IA_succ_unemp_acct_number = fieldEntries.ContainsKey("IA_succ_unemp_acct_number") ? fieldEntries["IA_succ_unemp_acct_number"] : string.Empty;
			IA_pred_wh_acct_number = fieldEntries.ContainsKey("IA_pred_wh_acct_number") ? fieldEntries["IA_pred_wh_acct_number"] : string.Empty;
			IA_address1 = fieldEntries.ContainsKey("IA_address1") ? fieldEntries["IA_address1"] : string.Empty;
			IA_city = fieldEntries.ContainsKey("IA_city") ? fieldEntries["IA_city"] : string.Empty;
			IA_zip = fieldEntries.ContainsKey("IA_zip") ? fieldEntries["IA_zip"] : string.Empty;
			IA_number_emp_transferred = fieldEntries.ContainsKey("IA_number_emp_transferred") ? fieldEntries["IA_number_emp_transferred"] : string.Empty;
			IA_number_emp_retained = fieldEntries.ContainsKey("IA_number_emp_retained") ? fieldEntries["IA_number_emp_retained"] : string.Empty;
			IA_est_mo_wages = fieldEntries.ContainsKey("IA_est_mo_wages") ? fieldEntries["IA_est_mo_wages"] : string.Empty;
			IA_est_state_wh_tax = fieldEntries.ContainsKey("IA_est_state_wh_tax") ? fieldEntries["IA_est_state_wh_tax"] : string.Empty;
			
			// Each name on the left must be a declared member of the class. A misspelled member
			// name fails to compile, while a misspelled key string compiles and silently reads
			// nothing.
			ID_pred_unemp_acct_number = fieldEntries.ContainsKey("ID_pred_unemp_acct_number") ? fieldEntries["ID_pred_unemp_acct_number"] : string.Empty;
			ID_succ_unemp_acct_number = fieldEntries.ContainsKey("ID_succ_unemp_acct_number") ? fieldEntries["ID_succ_unemp_acct_number"] : string.Empty;
			ID_pred_wh_acct_number = fieldEntries.ContainsKey("ID_pred_wh_acct_number") ? fieldEntries["ID_pred_wh_acct_number"] : string.Empty;
			ID_address1 = fieldEntries.ContainsKey("ID_address1") ? fieldEntries["ID_address1"] : string.Empty;
			ID_city = fieldEntries.ContainsKey("ID_city") ? fieldEntries["ID_city"] : string.Empty;
			ID_zip = fieldEntries.ContainsKey("ID_zip") ? fieldEntries["ID_zip"] : string.Empty;
			ID_number_emp_transferred = fieldEntries.ContainsKey("ID_number_emp_transferred") ? fieldEntries["ID_number_emp_transferred"] : string.Empty;
			ID_number_emp_retained = fieldEntries.ContainsKey("ID_number_emp_retained") ? fieldEntries["ID_number_emp_retained"] : string.Empty;
			ID_est_mo_wages = fieldEntries.ContainsKey("ID_est_mo_wages") ? fieldEntries["ID_est_mo_wages"] : string.Empty;
			ID_est_state_wh_tax = fieldEntries.ContainsKey("ID_est_state_wh_tax") ? fieldEntries["ID_est_state_wh_tax"] : string.Empty;
			
			// Adding a new prefix needs ten lines in this pattern plus ten matching member
			// declarations elsewhere in the class.
			IL_pred_unemp_acct_number = fieldEntries.ContainsKey("IL_pred_unemp_acct_number") ? fieldEntries["IL_pred_unemp_acct_number"] : string.Empty;
			IL_succ_unemp_acct_number = fieldEntries.ContainsKey("IL_succ_unemp_acct_number") ? fieldEntries["IL_succ_unemp_acct_number"] : string.Empty;
			IL_pred_wh_acct_number = fieldEntries.ContainsKey("IL_pred_wh_acct_number") ? fieldEntries["IL_pred_wh_acct_number"] : string.Empty;
			IL_address1 = fieldEntries.ContainsKey("IL_address1") ? fieldEntries["IL_address1"] : string.Empty;
			IL_city = fieldEntries.ContainsKey("IL_city") ? fieldEntries["IL_city"] : string.Empty;
			IL_zip = fieldEntries.ContainsKey("IL_zip") ? fieldEntries["IL_zip"] : string.Empty;
			IL_number_emp_transferred = fieldEntries.ContainsKey("IL_number_emp_transferred") ? fieldEntries["IL_number_emp_transferred"] : string.Empty;
			IL_number_emp_retained = fieldEntries.ContainsKey("IL_number_emp_retained") ? fieldEntries["IL_number_emp_retained"] : string.Empty;
			IL_est_mo_wages = fieldEntries.ContainsKey("IL_est_mo_wages") ? fieldEntries["IL_est_mo_wages"] : string.Empty;
			IL_est_state_wh_tax = fieldEntries.ContainsKey("IL_est_state_wh_tax") ? fieldEntries["IL_est_state_wh_tax"] : string.Empty;
					
			// Large counts such as "1000000" cannot overflow here, because no conversion to a
			// number takes place.
			IN_pred_unemp_acct_number = fieldEntries.ContainsKey("IN_pred_unemp_acct_number") ? fieldEntries["IN_pred_unemp_acct_number"] : string.Empty;
			IN_succ_unemp_acct_number = fieldEntries.ContainsKey("IN_succ_unemp_acct_number") ? fieldEntries["IN_succ_unemp_acct_number"] : string.Empty;
			IN_pred_wh_acct_number = fieldEntries.ContainsKey("IN_pred_wh_acct_number") ? fieldEntries["IN_pred_wh_acct_number"] : string.Empty;
			IN_address1 = fieldEntries.ContainsKey("IN_address1") ? fieldEntries["IN_address1"] : string.Empty;
			IN_city = fieldEntries.ContainsKey("IN_city") ? fieldEntries["IN_city"] : string.Empty;
			IN_zip = fieldEntries.ContainsKey("IN_zip") ? fieldEntries["IN_zip"] : string.Empty;
			IN_number_emp_transferred = fieldEntries.ContainsKey("IN_number_emp_transferred") ? fieldEntries["IN_number_emp_transferred"] : string.Empty;
			IN_number_emp_retained = fieldEntries.ContainsKey("IN_number_emp_retained") ? fieldEntries["IN_number_emp_retained"] : string.Empty;
			IN_est_mo_wages = fieldEntries.ContainsKey("IN_est_mo_wages") ? fieldEntries["IN_est_mo_wages"] : string.Empty;
			IN_est_state_wh_tax = fieldEntries.ContainsKey("IN_est_state_wh_tax") ? fieldEntries["IN_est_state_wh_tax"] : string.Empty;
			
			// A negative count such as "-3" passes through unchanged, since no range is enforced.
			KS_pred_unemp_acct_number = fieldEntries.ContainsKey("KS_pred_unemp_acct_number") ? fieldEntries["KS_pred_unemp_acct_number"] : string.Empty;
			KS_succ_unemp_acct_number = fieldEntries.ContainsKey("KS_succ_unemp_acct_number") ? fieldEntries["KS_succ_unemp_acct_number"] : string.Empty;
			KS_pred_wh_acct_number = fieldEntries.ContainsKey("KS_pred_wh_acct_number") ? fieldEntries["KS_pred_wh_acct_number"] : string.Empty;
			KS_address1 = fieldEntries.ContainsKey("KS_address1") ? fieldEntries["KS_address1"] : string.Empty;
			KS_city = fieldEntries.ContainsKey("KS_city") ? fieldEntries["KS_city"] : string.Empty;
			KS_zip = fieldEntries.ContainsKey("KS_zip") ? fieldEntries["KS_zip"] : string.Empty;
			KS_number_emp_transferred = fieldEntries.ContainsKey("KS_number_emp_transferred") ? fieldEntries["KS_number_emp_transferred"] : string.Empty;
			KS_number_emp_retained = fieldEntries.ContainsKey("KS_number_emp_retained") ? fieldEntries["KS_number_emp_retained"] : string.Empty;
			KS_est_mo_wages = fieldEntries.ContainsKey("KS_est_mo_wages") ? fieldEntries["KS_est_mo_wages"] : string.Empty;
			KS_est_state_wh_tax = fieldEntries.ContainsKey("KS_est_state_wh_tax") ? fieldEntries["KS_est_state_wh_tax"] : string.Empty;
			
			// Non-ASCII characters in a city or address are stored as given; strings are not
			// re-encoded here.
			KY_pred_unemp_acct_number = fieldEntries.ContainsKey("KY_pred_unemp_acct_number") ? fieldEntries["KY_pred_unemp_acct_number"] : string.Empty;
			KY_succ_unemp_acct_number = fieldEntries.ContainsKey("KY_succ_unemp_acct_number") ? fieldEntries["KY_succ_unemp_acct_number"] : string.Empty;
			KY_pred_wh_acct_number = fieldEntries.ContainsKey("KY_pred_wh_acct_number") ? fieldEntries["KY_pred_wh_acct_number"] : string.Empty;
			KY_address1 = fieldEntries.ContainsKey("KY_address1") ? fieldEntries["KY_address1"] : string.Empty;
			KY_city = fieldEntries.ContainsKey("KY_city") ? fieldEntries["KY_city"] : string.Empty;
			KY_zip = fieldEntries.ContainsKey("KY_zip") ? fieldEntries["KY_zip"] : string.Empty;
			KY_number_emp_transferred = fieldEntries.ContainsKey("KY_number_emp_transferred") ? fieldEntries["KY_number_emp_transferred"] : string.Empty;
			KY_number_emp_retained = fieldEntries.ContainsKey("KY_number_emp_retained") ? fieldEntries["KY_number_emp_retained"] : string.Empty;
			KY_est_mo_wages = fieldEntries.ContainsKey("KY_est_mo_wages") ? fieldEntries["KY_est_mo_wages"] : string.Empty;
			KY_est_state_wh_tax = fieldEntries.ContainsKey("KY_est_state_wh_tax") ? fieldEntries["KY_est_state_wh_tax"] : string.Empty;
			
			// A withholding estimate written with a currency sign, such as "$310", keeps the sign.
			LA_pred_unemp_acct_number = fieldEntries.ContainsKey("LA_pred_unemp_acct_number") ? fieldEntries["LA_pred_unemp_acct_number"] : string.Empty;
			LA_succ_unemp_acct_number = fieldEntries.ContainsKey("LA_succ_unemp_acct_number") ? fieldEntries["LA_succ_unemp_acct_number"] : string.Empty;
			LA_pred_wh_acct_number = fieldEntries.ContainsKey("LA_pred_wh_acct_number") ? fieldEntries["LA_pred_wh_acct_number"] : string.Empty;
			LA_address1 = fieldEntries.ContainsKey("LA_address1") ? fieldEntries["LA_address1"] : string.Empty;
			LA_city = fieldEntries.ContainsKey("LA_city") ? fieldEntries["LA_city"] : string.Empty;
			LA_zip = fieldEntries.ContainsKey("LA_zip") ? fieldEntries["LA_zip"] : string.Empty;
			LA_number_emp_transferred = fieldEntries.ContainsKey("LA_number_emp_transferred") ? fieldEntries["LA_number_emp_transferred"] : string.Empty;
			LA_number_emp_retained = fieldEntries.ContainsKey("LA_number_emp_retained") ? fieldEntries["LA_number_emp_retained"] : string.Empty;
			LA_est_mo_wages = fieldEntries.ContainsKey("LA_est_mo_wages") ? fieldEntries["LA_est_mo_wages"] : string.Empty;
			LA_est_state_wh_tax = fieldEntries.ContainsKey("LA_est_state_wh_tax") ? fieldEntries["LA_est_state_wh_tax"] : string.Empty;
			
			// The predecessor and successor unemployment numbers may hold identical text. Nothing
			// here checks that they differ.
			MA_pred_unemp_acct_number = fieldEntries.ContainsKey("MA_pred_unemp_acct_number") ? fieldEntries["MA_pred_unemp_acct_number"] : string.Empty;
			MA_succ_unemp_acct_number = fieldEntries.ContainsKey("MA_succ_unemp_acct_number") ? fieldEntries["MA_succ_unemp_acct_number"] : string.Empty;
			MA_pred_wh_acct_number = fieldEntries.ContainsKey("MA_pred_wh_acct_number") ? fieldEntries["MA_pred_wh_acct_number"] : string.Empty;
			MA_address1 = fieldEntries.ContainsKey("MA_address1") ? fieldEntries["MA_address1"] : string.Empty;
			MA_city = fieldEntries.ContainsKey("MA_city") ? fieldEntries["MA_city"] : string.Empty;
			MA_zip = fieldEntries.ContainsKey("MA_zip") ? fieldEntries["MA_zip"] : string.Empty;
			MA_number_emp_transferred = fieldEntries.ContainsKey("MA_number_emp_transferred") ? fieldEntries["MA_number_emp_transferred"] : string.Empty;
			MA_number_emp_retained = fieldEntries.ContainsKey("MA_number_emp_retained") ? fieldEntries["MA_number_emp_retained"] : string.Empty;
			MA_est_mo_wages = fieldEntries.ContainsKey("MA_est_mo_wages") ? fieldEntries["MA_est_mo_wages"] : string.Empty;
			MA_est_state_wh_tax = fieldEntries.ContainsKey("MA_est_state_wh_tax") ? fieldEntries["MA_est_state_wh_tax"] : string.Empty;
			
			// The block's address, city and zip are separate from the top-level successor and
			// predecessor addresses. Neither set fills the other.
			MD_pred_unemp_acct_number = fieldEntries.ContainsKey("MD_pred_unemp_acct_number") ? fieldEntries["MD_pred_unemp_acct_number"] : string.Empty;
			MD_succ_unemp_acct_number = fieldEntries.ContainsKey("MD_succ_unemp_acct_number") ? fieldEntries["MD_succ_unemp_acct_number"] : string.Empty;
			MD_pred_wh_acct_number = fieldEntries.ContainsKey("MD_pred_wh_acct_number") ? fieldEntries["MD_pred_wh_acct_number"] : string.Empty;
			MD_address1 = fieldEntries.ContainsKey("MD_address1") ? fieldEntries["MD_address1"] : string.Empty;
			MD_city = fieldEntries.ContainsKey("MD_city") ? fieldEntries["MD_city"] : string.Empty;
			MD_zip = fieldEntries.ContainsKey("MD_zip") ? fieldEntries["MD_zip"] : string.Empty;
			MD_number_emp_transferred = fieldEntries.ContainsKey("MD_number_emp_transferred") ? fieldEntries["MD_number_emp_transferred"] : string.Empty;
			MD_number_emp_retained = fieldEntries.ContainsKey("MD_number_emp_retained") ? fieldEntries["MD_number_emp_retained"] : string.Empty;
			MD_est_mo_wages = fieldEntries.ContainsKey("MD_est_mo_wages") ? fieldEntries["MD_est_mo_wages"] : string.Empty;
			MD_est_state_wh_tax = fieldEntries.ContainsKey("MD_est_state_wh_tax") ? fieldEntries["MD_est_state_wh_tax"] : string.Empty;
			
			// A Dictionary holds at most one value per key, so each member here gets exactly one
			// value or string.Empty.
			ME_pred_unemp_acct_number = fieldEntries.ContainsKey("ME_pred_unemp_acct_number") ? fieldEntries["ME_pred_unemp_acct_number"] : string.Empty;
			ME_succ_unemp_acct_number = fieldEntries.ContainsKey("ME_succ_unemp_acct_number") ? fieldEntries["ME_succ_unemp_acct_number"] : string.Empty;
			ME_pred_wh_acct_number = fieldEntries.ContainsKey("ME_pred_wh_acct_number") ? fieldEntries["ME_pred_wh_acct_number"] : string.Empty;
			ME_address1 = fieldEntries.ContainsKey("ME_address1") ? fieldEntries["ME_address1"] : string.Empty;
			ME_city = fieldEntries.ContainsKey("ME_city") ? fieldEntries["ME_city"] : string.Empty;
			ME_zip = fieldEntries.ContainsKey("ME_zip") ? fieldEntries["ME_zip"] : string.Empty;
			ME_number_emp_transferred = fieldEntries.ContainsKey("ME_number_emp_transferred") ? fieldEntries["ME_number_emp_transferred"] : string.Empty;
			ME_number_emp_retained = fieldEntries.ContainsKey("ME_number_emp_retained") ? fieldEntries["ME_number_emp_retained"] : string.Empty;
			ME_est_mo_wages = fieldEntries.ContainsKey("ME_est_mo_wages") ? fieldEntries["ME_est_mo_wages"] : string.Empty;
			ME_est_state_wh_tax = fieldEntries.ContainsKey("ME_est_state_wh_tax") ? fieldEntries["ME_est_state_wh_tax"] : string.Empty;
			
			// Transferred and retained counts are not summed. "8" and "2" stay separate, and no
			// total of 10 is stored anywhere by this method.
			MI_pred_unemp_acct_number = fieldEntries.ContainsKey("MI_pred_unemp_acct_number") ? fieldEntries["MI_pred_unemp_acct_number"] : string.Empty;
			MI_succ_unemp_acct_number = fieldEntries.ContainsKey("MI_succ_unemp_acct_number") ? fieldEntries["MI_succ_unemp_acct_number"] : string.Empty;
			MI_pred_wh_acct_number = fieldEntries.ContainsKey("MI_pred_wh_acct_number") ? fieldEntries["MI_pred_wh_acct_number"] : string.Empty;
			MI_address1 = fieldEntries.ContainsKey("MI_address1") ? fieldEntries["MI_address1"] : string.Empty;
			MI_city = fieldEntries.ContainsKey("MI_city") ? fieldEntries["MI_city"] : string.Empty;
			MI_zip = fieldEntries.ContainsKey("MI_zip") ? fieldEntries["MI_zip"] : string.Empty;
			MI_number_emp_transferred = fieldEntries.ContainsKey("MI_number_emp_transferred") ? fieldEntries["MI_number_emp_transferred"] : string.Empty;
			MI_number_emp_retained = fieldEntries.ContainsKey("MI_number_emp_retained") ? fieldEntries["MI_number_emp_retained"] : string.Empty;
			MI_est_mo_wages = fieldEntries.ContainsKey("MI_est_mo_wages") ? fieldEntries["MI_est_mo_wages"] : string.Empty;
			MI_est_state_wh_tax = fieldEntries.ContainsKey("MI_est_state_wh_tax") ? fieldEntries["MI_est_state_wh_tax"] : string.Empty;
			
			// An address1 value containing line breaks is stored with them intact.
			MN_pred_unemp_acct_number = fieldEntries.ContainsKey("MN_pred_unemp_acct_number") ? fieldEntries["MN_pred_unemp_acct_number"] : string.Empty;
			MN_succ_unemp_acct_number = fieldEntries.ContainsKey("MN_succ_unemp_acct_number") ? fieldEntries["MN_succ_unemp_acct_number"] : string.Empty;
			MN_pred_wh_acct_number = fieldEntries.ContainsKey("MN_pred_wh_acct_number") ? fieldEntries["MN_pred_wh_acct_number"] : string.Empty;
			MN_address1 = fieldEntries.ContainsKey("MN_address1") ? fieldEntries["MN_address1"] : string.Empty;
			MN_city = fieldEntries.ContainsKey("MN_city") ? fieldEntries["MN_city"] : string.Empty;
			MN_zip = fieldEntries.ContainsKey("MN_zip") ? fieldEntries["MN_zip"] : string.Empty;
			MN_number_emp_transferred = fieldEntries.ContainsKey("MN_number_emp_transferred") ? fieldEntries["MN_number_emp_transferred"] : string.Empty;
			MN_number_emp_retained = fieldEntries.ContainsKey("MN_number_emp_retained") ? fieldEntries["MN_number_emp_retained"] : string.Empty;
			MN_est_mo_wages = fieldEntries.ContainsKey("MN_est_mo_wages") ? fieldEntries["MN_est_mo_wages"] : string.Empty;
			MN_est_state_wh_tax = fieldEntries.ContainsKey("MN_est_state_wh_tax") ? fieldEntries["MN_est_state_wh_tax"] : string.Empty;
			
			// The key MO_est_mo_wages is matched as one whole string, so the prefix and the "mo"
			// in the suffix cannot be confused.
			MO_pred_unemp_acct_number = fieldEntries.ContainsKey("MO_pred_unemp_acct_number") ? fieldEntries["MO_pred_unemp_acct_number"] : string.Empty;
			MO_succ_unemp_acct_number = fieldEntries.ContainsKey("MO_succ_unemp_acct_number") ? fieldEntries["MO_succ_unemp_acct_number"] : string.Empty;
			MO_pred_wh_acct_number = fieldEntries.ContainsKey("MO_pred_wh_acct_number") ? fieldEntries["MO_pred_wh_acct_number"] : string.Empty;
			MO_address1 = fieldEntries.ContainsKey("MO_address1") ? fieldEntries["MO_address1"] : string.Empty;
			MO_city = fieldEntries.ContainsKey("MO_city") ? fieldEntries["MO_city"] : string.Empty;
			MO_zip = fieldEntries.ContainsKey("MO_zip") ? fieldEntries["MO_zip"] : string.Empty;
			MO_number_emp_transferred = fieldEntries.ContainsKey("MO_number_emp_transferred") ? fieldEntries["MO_number_emp_transferred"] : string.Empty;
			MO_number_emp_retained = fieldEntries.ContainsKey("MO_number_emp_retained") ? fieldEntries["MO_number_emp_retained"] : string.Empty;
			MO_est_mo_wages = fieldEntries.ContainsKey("MO_est_mo_wages") ? fieldEntries["MO_est_mo_wages"] : string.Empty;
			MO_est_state_wh_tax = fieldEntries.ContainsKey("MO_est_state_wh_tax") ? fieldEntries["MO_est_state_wh_tax"] : string.Empty;
			
			// If the caller builds the map with a case-insensitive comparer, "ms_city" also fills
			// MS_city. The comparer, not this code, decides case handling.
			MS_pred_unemp_acct_number = fieldEntries.ContainsKey("MS_pred_unemp_acct_number") ? fieldEntries["MS_pred_unemp_acct_number"] : string.Empty;
			MS_succ_unemp_acct_number = fieldEntries.ContainsKey("MS_succ_unemp_acct_number") ? fieldEntries["MS_succ_unemp_acct_number"] : string.Empty;
			MS_pred_wh_acct_number = fieldEntries.ContainsKey("MS_pred_wh_acct_number") ? fieldEntries["MS_pred_wh_acct_number"] : string.Empty;
			MS_address1 = fieldEntries.ContainsKey("MS_address1") ? fieldEntries["MS_address1"] : string.Empty;
			MS_city = fieldEntries.ContainsKey("MS_city") ? fieldEntries["MS_city"] : string.Empty;
			MS_zip = fieldEntries.ContainsKey("MS_zip") ? fieldEntries["MS_zip"] : string.Empty;
			MS_number_emp_transferred = fieldEntries.ContainsKey("MS_number_emp_transferred") ? fieldEntries["MS_number_emp_transferred"] : string.Empty;
			MS_number_emp_retained = fieldEntries.ContainsKey("MS_number_emp_retained") ? fieldEntries["MS_number_emp_retained"] : string.Empty;
			MS_est_mo_wages = fieldEntries.ContainsKey("MS_est_mo_wages") ? fieldEntries["MS_est_mo_wages"] : string.Empty;
			MS_est_state_wh_tax = fieldEntries.ContainsKey("MS_est_state_wh_tax") ? fieldEntries["MS_est_state_wh_tax"] : string.Empty;
			
			// If a block's lines are removed, its members are no longer reset on each call and
			// keep whatever value they held before.
			MT_pred_unemp_acct_number = fieldEntries.ContainsKey("MT_pred_unemp_acct_number") ? fieldEntries["MT_pred_unemp_acct_number"] : string.Empty;
			MT_succ_unemp_acct_number = fieldEntries.ContainsKey("MT_succ_unemp_acct_number") ? fieldEntries["MT_succ_unemp_acct_number"] : string.Empty;
			MT_pred_wh_acct_number = fieldEntries.ContainsKey("MT_pred_wh_acct_number") ? fieldEntries["MT_pred_wh_acct_number"] : string.Empty;
			MT_address1 = fieldEntries.ContainsKey("MT_address1") ? fieldEntries["MT_address1"] : string.Empty;
			MT_city = fieldEntries.ContainsKey("MT_city") ? fieldEntries["MT_city"] : string.Empty;
			MT_zip = fieldEntries.ContainsKey("MT_zip") ? fieldEntries["MT_zip"] : string.Empty;
			MT_number_emp_transferred = fieldEntries.ContainsKey("MT_number_emp_transferred") ? fieldEntries["MT_number_emp_transferred"] : string.Empty;
			MT_number_emp_retained = fieldEntries.ContainsKey("MT_number_emp_retained") ? fieldEntries["MT_number_emp_retained"] : string.Empty;
			MT_est_mo_wages = fieldEntries.ContainsKey("MT_est_mo_wages") ? fieldEntries["MT_est_mo_wages"] : string.Empty;
			MT_est_state_wh_tax = fieldEntries.ContainsKey("MT_est_state_wh_tax") ? fieldEntries["MT_est_state_wh_tax"] : string.Empty;
			
			// A count such as "2.5" is accepted as text, since nothing requires whole numbers.
			NC_pred_unemp_acct_number = fieldEntries.ContainsKey("NC_pred_unemp_acct_number") ? fieldEntries["NC_pred_unemp_acct_number"] : string.Empty;
			NC_succ_unemp_acct_number = fieldEntries.ContainsKey("NC_succ_unemp_acct_number") ? fieldEntries["NC_succ_unemp_acct_number"] : string.Empty;
			NC_pred_wh_acct_number = fieldEntries.ContainsKey("NC_pred_wh_acct_number") ? fieldEntries["NC_pred_wh_acct_number"] : string.Empty;
			NC_address1 = fieldEntries.ContainsKey("NC_address1") ? fieldEntries["NC_address1"] : string.Empty;
			NC_city = fieldEntries.ContainsKey("NC_city") ? fieldEntries["NC_city"] : string.Empty;
			NC_zip = fieldEntries.ContainsKey("NC_zip") ? fieldEntries["NC_zip"] : string.Empty;
			NC_number_emp_transferred = fieldEntries.ContainsKey("NC_number_emp_transferred") ? fieldEntries["NC_number_emp_transferred"] : string.Empty;
			NC_number_emp_retained = fieldEntries.ContainsKey("NC_number_emp_retained") ? fieldEntries["NC_number_emp_retained"] : string.Empty;
			NC_est_mo_wages = fieldEntries.ContainsKey("NC_est_mo_wages") ? fieldEntries["NC_est_mo_wages"] : string.Empty;
			NC_est_state_wh_tax = fieldEntries.ContainsKey("NC_est_state_wh_tax") ? fieldEntries["NC_est_state_wh_tax"] : string.Empty;
			
			// Keys such as ND_address2 are ignored, because only the ten listed suffixes are read
			// for each prefix.
			ND_pred_unemp_acct_number = fieldEntries.ContainsKey("ND_pred_unemp_acct_number") ? fieldEntries["ND_pred_unemp_acct_number"] : string.Empty;
			ND_succ_unemp_acct_number = fieldEntries.ContainsKey("ND_succ_unemp_acct_number") ? fieldEntries["ND_succ_unemp_acct_number"] : string.Empty;
			ND_pred_wh_acct_number = fieldEntries.ContainsKey("ND_pred_wh_acct_number") ? fieldEntries["ND_pred_wh_acct_number"] : string.Empty;
			ND_address1 = fieldEntries.ContainsKey("ND_address1") ? fieldEntries["ND_address1"] : string.Empty;
			ND_city = fieldEntries.ContainsKey("ND_city") ? fieldEntries["ND_city"] : string.Empty;
			ND_zip = fieldEntries.ContainsKey("ND_zip") ? fieldEntries["ND_zip"] : string.Empty;
			ND_number_emp_transferred = fieldEntries.ContainsKey("ND_number_emp_transferred") ? fieldEntries["ND_number_emp_transferred"] : string.Empty;
			ND_number_emp_retained = fieldEntries.ContainsKey("ND_number_emp_retained") ? fieldEntries["ND_number_emp_retained"] : string.Empty;
			ND_est_mo_wages = fieldEntries.ContainsKey("ND_est_mo_wages") ? fieldEntries["ND_est_mo_wages"] : string.Empty;
			ND_est_state_wh_tax = fieldEntries.ContainsKey("ND_est_state_wh_tax") ? fieldEntries["ND_est_state_wh_tax"] : string.Empty;
			
			// Strings are immutable, so replacing a value in the map after this call does not
			// change NE_city or any other member.
			NE_pred_unemp_acct_number = fieldEntries.ContainsKey("NE_pred_unemp_acct_number") ? fieldEntries["NE_pred_unemp_acct_number"] : string.Empty;
			NE_succ_unemp_acct_number = fieldEntries.ContainsKey("NE_succ_unemp_acct_number") ? fieldEntries["NE_succ_unemp_acct_number"] : string.Empty;
			NE_pred_wh_acct_number = fieldEntries.ContainsKey("NE_pred_wh_acct_number") ? fieldEntries["NE_pred_wh_acct_number"] : string.Empty;
			NE_address1 = fieldEntries.ContainsKey("NE_address1") ? fieldEntries["NE_address1"] : string.Empty;
			NE_city = fieldEntries.ContainsKey("NE_city") ? fieldEntries["NE_city"] : string.Empty;
			NE_zip = fieldEntries.ContainsKey("NE_zip") ? fieldEntries["NE_zip"] : string.Empty;
			NE_number_emp_transferred = fieldEntries.ContainsKey("NE_number_emp_transferred") ? fieldEntries["NE_number_emp_transferred"] : string.Empty;
			NE_number_emp_retained = fieldEntries.ContainsKey("NE_number_emp_retained") ? fieldEntries["NE_number_emp_retained"] : string.Empty;
			NE_est_mo_wages = fieldEntries.ContainsKey("NE_est_mo_wages") ? fieldEntries["NE_est_mo_wages"] : string.Empty;
			NE_est_state_wh_tax = fieldEntries.ContainsKey("NE_est_state_wh_tax") ? fieldEntries["NE_est_state_wh_tax"] : string.Empty;
			
			// A withholding estimate of "0.00" is stored as that text and is not treated as empty.
			NH_pred_unemp_acct_number = fieldEntries.ContainsKey("NH_pred_unemp_acct_number") ? fieldEntries["NH_pred_unemp_acct_number"] : string.Empty;
			NH_succ_unemp_acct_number = fieldEntries.ContainsKey("NH_succ_unemp_acct_number") ? fieldEntries["NH_succ_unemp_acct_number"] : string.Empty;
			NH_pred_wh_acct_number = fieldEntries.ContainsKey("NH_pred_wh_acct_number") ? fieldEntries["NH_pred_wh_acct_number"] : string.Empty;
			NH_address1 = fieldEntries.ContainsKey("NH_address1") ? fieldEntries["NH_address1"] : string.Empty;
			NH_city = fieldEntries.ContainsKey("NH_city") ? fieldEntries["NH_city"] : string.Empty;
			NH_zip = fieldEntries.ContainsKey("NH_zip") ? fieldEntries["NH_zip"] : string.Empty;
			NH_number_emp_transferred = fieldEntries.ContainsKey("NH_number_emp_transferred") ? fieldEntries["NH_number_emp_transferred"] : string.Empty;
			NH_number_emp_retained = fieldEntries.ContainsKey("NH_number_emp_retained") ? fieldEntries["NH_number_emp_retained"] : string.Empty;
			NH_est_mo_wages = fieldEntries.ContainsKey("NH_est_mo_wages") ? fieldEntries["NH_est_mo_wages"] : string.Empty;
			NH_est_state_wh_tax = fieldEntries.ContainsKey("NH_est_state_wh_tax") ? fieldEntries["NH_est_state_wh_tax"] : string.Empty;
			
			// Account numbers with letters or dashes are kept exactly, because no digit-only
			// format is imposed.
			NJ_pred_unemp_acct_number = fieldEntries.ContainsKey("NJ_pred_unemp_acct_number") ? fieldEntries["NJ_pred_unemp_acct_number"] : string.Empty;
			NJ_succ_unemp_acct_number = fieldEntries.ContainsKey("NJ_succ_unemp_acct_number") ? fieldEntries["NJ_succ_unemp_acct_number"] : string.Empty;
			NJ_pred_wh_acct_number = fieldEntries.ContainsKey("NJ_pred_wh_acct_number") ? fieldEntries["NJ_pred_wh_acct_number"] : string.Empty;
			NJ_address1 = fieldEntries.ContainsKey("NJ_address1") ? fieldEntries["NJ_address1"] : string.Empty;
			NJ_city = fieldEntries.ContainsKey("NJ_city") ? fieldEntries["NJ_city"] : string.Empty;
			NJ_zip = fieldEntries.ContainsKey("NJ_zip") ? fieldEntries["NJ_zip"] : string.Empty;
			NJ_number_emp_transferred = fieldEntries.ContainsKey("NJ_number_emp_transferred") ? fieldEntries["NJ_number_emp_transferred"] : string.Empty;
			NJ_number_emp_retained = fieldEntries.ContainsKey("NJ_number_emp_retained") ? fieldEntries["NJ_number_emp_retained"] : string.Empty;
			NJ_est_mo_wages = fieldEntries.ContainsKey("NJ_est_mo_wages") ? fieldEntries["NJ_est_mo_wages"] : string.Empty;
			NJ_est_state_wh_tax = fieldEntries.ContainsKey("NJ_est_state_wh_tax") ? fieldEntries["NJ_est_state_wh_tax"] : string.Empty;
			
			// A zip such as "01234" keeps its leading zero.
			NM_pred_unemp_acct_number = fieldEntries.ContainsKey("NM_pred_unemp_acct_number") ? fieldEntries["NM_pred_unemp_acct_number"] : string.Empty;
			NM_succ_unemp_acct_number = fieldEntries.ContainsKey("NM_succ_unemp_acct_number") ? fieldEntries["NM_succ_unemp_acct_number"] : string.Empty;
			NM_pred_wh_acct_number = fieldEntries.ContainsKey("NM_pred_wh_acct_number") ? fieldEntries["NM_pred_wh_acct_number"] : string.Empty;
			NM_address1 = fieldEntries.ContainsKey("NM_address1") ? fieldEntries["NM_address1"] : string.Empty;
			NM_city = fieldEntries.ContainsKey("NM_city") ? fieldEntries["NM_city"] : string.Empty;
			NM_zip = fieldEntries.ContainsKey("NM_zip") ? fieldEntries["NM_zip"] : string.Empty;
			NM_number_emp_transferred = fieldEntries.ContainsKey("NM_number_emp_transferred") ? fieldEntries["NM_number_emp_transferred"] : string.Empty;
			NM_number_emp_retained = fieldEntries.ContainsKey("NM_number_emp_retained") ? fieldEntries["NM_number_emp_retained"] : string.Empty;
			NM_est_mo_wages = fieldEntries.ContainsKey("NM_est_mo_wages") ? fieldEntries["NM_est_mo_wages"] : string.Empty;
			NM_est_state_wh_tax = fieldEntries.ContainsKey("NM_est_state_wh_tax") ? fieldEntries["NM_est_state_wh_tax"] : string.Empty;

			
			// City casing is left alone, so "RENO" and "Reno" are stored as two different strings.
			NV_pred_unemp_acct_number = fieldEntries.ContainsKey("NV_pred_unemp_acct_number") ? fieldEntries["NV_pred_unemp_acct_number"] : string.Empty;
			NV_succ_unemp_acct_number = fieldEntries.ContainsKey("NV_succ_unemp_acct_number") ? fieldEntries["NV_succ_unemp_acct_number"] : string.Empty;
			NV_pred_wh_acct_number = fieldEntries.ContainsKey("NV_pred_wh_acct_number") ? fieldEntries["NV_pred_wh_acct_number"] : string.Empty;
			NV_address1 = fieldEntries.ContainsKey("NV_address1") ? fieldEntries["NV_address1"] : string.Empty;
			NV_city = fieldEntries.ContainsKey("NV_city") ? fieldEntries["NV_city"] : string.Empty;
			NV_zip = fieldEntries.ContainsKey("NV_zip") ? fieldEntries["NV_zip"] : string.Empty;
			NV_number_emp_transferred = fieldEntries.ContainsKey("NV_number_emp_transferred") ? fieldEntries["NV_number_emp_transferred"] : string.Empty;
			NV_number_emp_retained = fieldEntries.ContainsKey("NV_number_emp_retained") ? fieldEntries["NV_number_emp_retained"] : string.Empty;
			NV_est_mo_wages = fieldEntries.ContainsKey("NV_est_mo_wages") ? fieldEntries["NV_est_mo_wages"] : string.Empty;
			NV_est_state_wh_tax = fieldEntries.ContainsKey("NV_est_state_wh_tax") ? fieldEntries["NV_est_state_wh_tax"] : string.Empty;
			
			// Long text is not truncated; the member holds the full string from the map.
			NY_pred_unemp_acct_number = fieldEntries.ContainsKey("NY_pred_unemp_acct_number") ? fieldEntries["NY_pred_unemp_acct_number"] : string.Empty;
			NY_succ_unemp_acct_number = fieldEntries.ContainsKey("NY_succ_unemp_acct_number") ? fieldEntries["NY_succ_unemp_acct_number"] : string.Empty;
			NY_pred_wh_acct_number = fieldEntries.ContainsKey("NY_pred_wh_acct_number") ? fieldEntries["NY_pred_wh_acct_number"] : string.Empty;
			NY_address1 = fieldEntries.ContainsKey("NY_address1") ? fieldEntries["NY_address1"] : string.Empty;
			NY_city = fieldEntries.ContainsKey("NY_city") ? fieldEntries["NY_city"] : string.Empty;
			NY_zip = fieldEntries.ContainsKey("NY_zip") ? fieldEntries["NY_zip"] : string.Empty;
			NY_number_emp_transferred = fieldEntries.ContainsKey("NY_number_emp_transferred") ? fieldEntries["NY_number_emp_transferred"] : string.Empty;
			NY_number_emp_retained = fieldEntries.ContainsKey("NY_number_emp_retained") ? fieldEntries["NY_number_emp_retained"] : string.Empty;
			NY_est_mo_wages = fieldEntries.ContainsKey("NY_est_mo_wages") ? fieldEntries["NY_est_mo_wages"] : string.Empty;
			NY_est_state_wh_tax = fieldEntries.ContainsKey("NY_est_state_wh_tax") ? fieldEntries["NY_est_state_wh_tax"] : string.Empty;
			
			// The prefix blocks run after all successor and predecessor fields but do not depend
			// on them, so moving the blocks would not change any result.
			OH_pred_unemp_acct_number = fieldEntries.ContainsKey("OH_pred_unemp_acct_number") ? fieldEntries["OH_pred_unemp_acct_number"] : string.Empty;
			OH_succ_unemp_acct_number = fieldEntries.ContainsKey("OH_succ_unemp_acct_number") ? fieldEntries["OH_succ_unemp_acct_number"] : string.Empty;
			OH_pred_wh_acct_number = fieldEntries.ContainsKey("OH_pred_wh_acct_number") ? fieldEntries["OH_pred_wh_acct_number"] : string.Empty;
			OH_address1 = fieldEntries.ContainsKey("OH_address1") ? fieldEntries["OH_address1"] : string.Empty;
			OH_city = fieldEntries.ContainsKey("OH_city") ? fieldEntries["OH_city"] : string.Empty;
			OH_zip = fieldEntries.ContainsKey("OH_zip") ? fieldEntries["OH_zip"] : string.Empty;
			OH_number_emp_transferred = fieldEntries.ContainsKey("OH_number_emp_transferred") ? fieldEntries["OH_number_emp_transferred"] : string.Empty;
			OH_number_emp_retained = fieldEntries.ContainsKey("OH_number_emp_retained") ? fieldEntries["OH_number_emp_retained"] : string.Empty;
			OH_est_mo_wages = fieldEntries.ContainsKey("OH_est_mo_wages") ? fieldEntries["OH_est_mo_wages"] : string.Empty;
			OH_est_state_wh_tax = fieldEntries.ContainsKey("OH_est_state_wh_tax") ? fieldEntries["OH_est_state_wh_tax"] : string.Empty;
			
			// The prefix is only part of the key text. OK_zip is looked up literally like any
			// other key.
			OK_pred_unemp_acct_number = fieldEntries.ContainsKey("OK_pred_unemp_acct_number") ? fieldEntries["OK_pred_unemp_acct_number"] : string.Empty;
			OK_succ_unemp_acct_number = fieldEntries.ContainsKey("OK_succ_unemp_acct_number") ? fieldEntries["OK_succ_unemp_acct_number"] : string.Empty;
			OK_pred_wh_acct_number = fieldEntries.ContainsKey("OK_pred_wh_acct_number") ? fieldEntries["OK_pred_wh_acct_number"] : string.Empty;
			OK_address1 = fieldEntries.ContainsKey("OK_address1") ? fieldEntries["OK_address1"] : string.Empty;
			OK_city = fieldEntries.ContainsKey("OK_city") ? fieldEntries["OK_city"] : string.Empty;
			OK_zip = fieldEntries.ContainsKey("OK_zip") ? fieldEntries["OK_zip"] : string.Empty;
			OK_number_emp_transferred = fieldEntries.ContainsKey("OK_number_emp_transferred") ? fieldEntries["OK_number_emp_transferred"] : string.Empty;
			OK_number_emp_retained = fieldEntries.ContainsKey("OK_number_emp_retained") ? fieldEntries["OK_number_emp_retained"] : string.Empty;
			OK_est_mo_wages = fieldEntries.ContainsKey("OK_est_mo_wages") ? fieldEntries["OK_est_mo_wages"] : string.Empty;
			OK_est_state_wh_tax = fieldEntries.ContainsKey("OK_est_state_wh_tax") ? fieldEntries["OK_est_state_wh_tax"] : string.Empty;
			
			// An address such as "Suite 4, Building B" stays one string, with the comma kept and
			// no splitting.
			OR_pred_unemp_acct_number = fieldEntries.ContainsKey("OR_pred_unemp_acct_number") ? fieldEntries["OR_pred_unemp_acct_number"] : string.Empty;
			OR_succ_unemp_acct_number = fieldEntries.ContainsKey("OR_succ_unemp_acct_number") ? fieldEntries["OR_succ_unemp_acct_number"] : string.Empty;
			OR_pred_wh_acct_number = fieldEntries.ContainsKey("OR_pred_wh_acct_number") ? fieldEntries["OR_pred_wh_acct_number"] : string.Empty;
			OR_address1 = fieldEntries.ContainsKey("OR_address1") ? fieldEntries["OR_address1"] : string.Empty;
			OR_city = fieldEntries.ContainsKey("OR_city") ? fieldEntries["OR_city"] : string.Empty;
			OR_zip = fieldEntries.ContainsKey("OR_zip") ? fieldEntries["OR_zip"] : string.Empty;
			OR_number_emp_transferred = fieldEntries.ContainsKey("OR_number_emp_transferred") ? fieldEntries["OR_number_emp_transferred"] : string.Empty;
			OR_number_emp_retained = fieldEntries.ContainsKey("OR_number_emp_retained") ? fieldEntries["OR_number_emp_retained"] : string.Empty;
			OR_est_mo_wages = fieldEntries.ContainsKey("OR_est_mo_wages") ? fieldEntries["OR_est_mo_wages"] : string.Empty;
			OR_est_state_wh_tax = fieldEntries.ContainsKey("OR_est_state_wh_tax") ? fieldEntries["OR_est_state_wh_tax"] : string.Empty;
			
			// A wage estimate written as "approx 3000" is stored as that text, because no number
			// is extracted.
			PA_pred_unemp_acct_number = fieldEntries.ContainsKey("PA_pred_unemp_acct_number") ? fieldEntries["PA_pred_unemp_acct_number"] : string.Empty;
			PA_succ_unemp_acct_number = fieldEntries.ContainsKey("PA_succ_unemp_acct_number") ? fieldEntries["PA_succ_unemp_acct_number"] : string.Empty;
			PA_pred_wh_acct_number = fieldEntries.ContainsKey("PA_pred_wh_acct_number") ? fieldEntries["PA_pred_wh_acct_number"] : string.Empty;
			PA_address1 = fieldEntries.ContainsKey("PA_address1") ? fieldEntries["PA_address1"] : string.Empty;
			PA_city = fieldEntries.ContainsKey("PA_city") ? fieldEntries["PA_city"] : string.Empty;
			PA_zip = fieldEntries.ContainsKey("PA_zip") ? fieldEntries["PA_zip"] : string.Empty;
			PA_number_emp_transferred = fieldEntries.ContainsKey("PA_number_emp_transferred") ? fieldEntries["PA_number_emp_transferred"] : string.Empty;
			PA_number_emp_retained = fieldEntries.ContainsKey("PA_number_emp_retained") ? fieldEntries["PA_number_emp_retained"] : string.Empty;
			PA_est_mo_wages = fieldEntries.ContainsKey("PA_est_mo_wages") ? fieldEntries["PA_est_mo_wages"] : string.Empty;
			PA_est_state_wh_tax = fieldEntries.ContainsKey("PA_est_state_wh_tax") ? fieldEntries["PA_est_state_wh_tax"] : string.Empty;
			
			// An account number entered with spaces, such as "12 345 6", is kept with its spaces.
			PR_pred_unemp_acct_number = fieldEntries.ContainsKey("PR_pred_unemp_acct_number") ? fieldEntries["PR_pred_unemp_acct_number"] : string.Empty;
			PR_succ_unemp_acct_number = fieldEntries.ContainsKey("PR_succ_unemp_acct_number") ? fieldEntries["PR_succ_unemp_acct_number"] : string.Empty;
			PR_pred_wh_acct_number = fieldEntries.ContainsKey("PR_pred_wh_acct_number") ? fieldEntries["PR_pred_wh_acct_number"] : string.Empty;
			PR_address1 = fieldEntries.ContainsKey("PR_address1") ? fieldEntries["PR_address1"] : string.Empty;
			PR_city = fieldEntries.ContainsKey("PR_city") ? fieldEntries["PR_city"] : string.Empty;
			PR_zip = fieldEntries.ContainsKey("PR_zip") ? fieldEntries["PR_zip"] : string.Empty;
			PR_number_emp_transferred = fieldEntries.ContainsKey("PR_number_emp_transferred") ? fieldEntries["PR_number_emp_transferred"] : string.Empty;
			PR_number_emp_retained = fieldEntries.ContainsKey("PR_number_emp_retained") ? fieldEntries["PR_number_emp_retained"] : string.Empty;
			PR_est_mo_wages = fieldEntries.ContainsKey("PR_est_mo_wages") ? fieldEntries["PR_est_mo_wages"] : string.Empty;
			PR_est_state_wh_tax = fieldEntries.ContainsKey("PR_est_state_wh_tax") ? fieldEntries["PR_est_state_wh_tax"] : string.Empty;
			
			// Every key passed to ContainsKey is a non-null literal, so on a non-null map these
			// lines throw nothing and every assignment completes.
			RI_pred_unemp_acct_number = fieldEntries.ContainsKey("RI_pred_unemp_acct_number") ? fieldEntries["RI_pred_unemp_acct_number"] : string.Empty;
			RI_succ_unemp_acct_number = fieldEntries.ContainsKey("RI_succ_unemp_acct_number") ? fieldEntries["RI_succ_unemp_acct_number"] : string.Empty;
			RI_pred_wh_acct_number = fieldEntries.ContainsKey("RI_pred_wh_acct_number") ? fieldEntries["RI_pred_wh_acct_number"] : string.Empty;
			RI_address1 = fieldEntries.ContainsKey("RI_address1") ? fieldEntries["RI_address1"] : string.Empty;
			RI_city = fieldEntries.ContainsKey("RI_city") ? fieldEntries["RI_city"] : string.Empty;
			RI_zip = fieldEntries.ContainsKey("RI_zip") ? fieldEntries["RI_zip"] : string.Empty;
			RI_number_emp_transferred = fieldEntries.ContainsKey("RI_number_emp_transferred") ? fieldEntries["RI_number_emp_transferred"] : string.Empty;
			RI_number_emp_retained = fieldEntries.ContainsKey("RI_number_emp_retained") ? fieldEntries["RI_number_emp_retained"] : string.Empty;
			RI_est_mo_wages = fieldEntries.ContainsKey("RI_est_mo_wages") ? fieldEntries["RI_est_mo_wages"] : string.Empty;
			RI_est_state_wh_tax = fieldEntries.ContainsKey("RI_est_state_wh_tax") ? fieldEntries["RI_est_state_wh_tax"] : string.Empty;
			
			// The method only reads the map and never adds or removes entries, so one map can fill
			// several profiles in turn.
			SC_pred_unemp_acct_number = fieldEntries.ContainsKey("SC_pred_unemp_acct_number") ? fieldEntries["SC_pred_unemp_acct_number"] : string.Empty;
			SC_succ_unemp_acct_number = fieldEntries.ContainsKey("SC_succ_unemp_acct_number") ? fieldEntries["SC_succ_unemp_acct_number"] : string.Empty;
			SC_pred_wh_acct_number = fieldEntries.ContainsKey("SC_pred_wh_acct_number") ? fieldEntries["SC_pred_wh_acct_number"] : string.Empty;
			SC_address1 = fieldEntries.ContainsKey("SC_address1") ? fieldEntries["SC_address1"] : string.Empty;
			SC_city = fieldEntries.ContainsKey("SC_city") ? fieldEntries["SC_city"] : string.Empty;
			SC_zip = fieldEntries.ContainsKey("SC_zip") ? fieldEntries["SC_zip"] : string.Empty;
			SC_number_emp_transferred = fieldEntries.ContainsKey("SC_number_emp_transferred") ? fieldEntries["SC_number_emp_transferred"] : string.Empty;
			SC_number_emp_retained = fieldEntries.ContainsKey("SC_number_emp_retained") ? fieldEntries["SC_number_emp_retained"] : string.Empty;
			SC_est_mo_wages = fieldEntries.ContainsKey("SC_est_mo_wages") ? fieldEntries["SC_est_mo_wages"] : string.Empty;
			SC_est_state_wh_tax = fieldEntries.ContainsKey("SC_est_state_wh_tax") ? fieldEntries["SC_est_state_wh_tax"] : string.Empty;
			
			// An abbreviated wage such as "4.2k" passes through unchanged.
			SD_pred_unemp_acct_number = fieldEntries.ContainsKey("SD_pred_unemp_acct_number") ? fieldEntries["SD_pred_unemp_acct_number"] : string.Empty;
			SD_succ_unemp_acct_number = fieldEntries.ContainsKey("SD_succ_unemp_acct_number") ? fieldEntries["SD_succ_unemp_acct_number"] : string.Empty;
			SD_pred_wh_acct_number = fieldEntries.ContainsKey("SD_pred_wh_acct_number") ? fieldEntries["SD_pred_wh_acct_number"] : string.Empty;
			SD_address1 = fieldEntries.ContainsKey("SD_address1") ? fieldEntries["SD_address1"] : string.Empty;
			SD_city = fieldEntries.ContainsKey("SD_city") ? fieldEntries["SD_city"] : string.Empty;
			SD_zip = fieldEntries.ContainsKey("SD_zip") ? fieldEntries["SD_zip"] : string.Empty;
			SD_number_emp_transferred = fieldEntries.ContainsKey("SD_number_emp_transferred") ? fieldEntries["SD_number_emp_transferred"] : string.Empty;
			SD_number_emp_retained = fieldEntries.ContainsKey("SD_number_emp_retained") ? fieldEntries["SD_number_emp_retained"] : string.Empty;
			SD_est_mo_wages = fieldEntries.ContainsKey("SD_est_mo_wages") ? fieldEntries["SD_est_mo_wages"] : string.Empty;
			SD_est_state_wh_tax = fieldEntries.ContainsKey("SD_est_state_wh_tax") ? fieldEntries["SD_est_state_wh_tax"] : string.Empty;
			
			// The suffixes are written as number_emp_transferred and number_emp_retained. A sender
			// has to use these exact forms for the values to be picked up.
			TN_pred_unemp_acct_number = fieldEntries.ContainsKey("TN_pred_unemp_acct_number") ? fieldEntries["TN_pred_unemp_acct_number"] : string.Empty;
			TN_succ_unemp_acct_number = fieldEntries.ContainsKey("TN_succ_unemp_acct_number") ? fieldEntries["TN_succ_unemp_acct_number"] : string.Empty;
			TN_pred_wh_acct_number = fieldEntries.ContainsKey("TN_pred_wh_acct_number") ? fieldEntries["TN_pred_wh_acct_number"] : string.Empty;
			TN_address1 = fieldEntries.ContainsKey("TN_address1") ? fieldEntries["TN_address1"] : string.Empty;
			TN_city = fieldEntries.ContainsKey("TN_city") ? fieldEntries["TN_city"] : string.Empty;
			TN_zip = fieldEntries.ContainsKey("TN_zip") ? fieldEntries["TN_zip"] : string.Empty;
			TN_number_emp_transferred = fieldEntries.ContainsKey("TN_number_emp_transferred") ? fieldEntries["TN_number_emp_transferred"] : string.Empty;
			TN_number_emp_retained = fieldEntries.ContainsKey("TN_number_emp_retained") ? fieldEntries["TN_number_emp_retained"] : string.Empty;
			TN_est_mo_wages = fieldEntries.ContainsKey("TN_est_mo_wages") ? fieldEntries["TN_est_mo_wages"] : string.Empty;
			TN_est_state_wh_tax = fieldEntries.ContainsKey("TN_est_state_wh_tax") ? fieldEntries["TN_est_state_wh_tax"] : string.Empty;
			
			// Trace: {"TX_number_emp_transferred": "40"} with no retained key gives
			// TX_number_emp_transferred "40" and TX_number_emp_retained "".
			TX_pred_unemp_acct_number = fieldEntries.ContainsKey("TX_pred_unemp_acct_number") ? fieldEntries["TX_pred_unemp_acct_number"] : string.Empty;
			TX_succ_unemp_acct_number = fieldEntries.ContainsKey("TX_succ_unemp_acct_number") ? fieldEntries["TX_succ_unemp_acct_number"] : string.Empty;
			TX_pred_wh_acct_number = fieldEntries.ContainsKey("TX_pred_wh_acct_number") ? fieldEntries["TX_pred_wh_acct_number"] : string.Empty;
			TX_address1 = fieldEntries.ContainsKey("TX_address1") ? fieldEntries["TX_address1"] : string.Empty;
			TX_city = fieldEntries.ContainsKey("TX_city") ? fieldEntries["TX_city"] : string.Empty;
			TX_zip = fieldEntries.ContainsKey("TX_zip") ? fieldEntries["TX_zip"] : string.Empty;
			TX_number_emp_transferred = fieldEntries.ContainsKey("TX_number_emp_transferred") ? fieldEntries["TX_number_emp_transferred"] : string.Empty;
			TX_number_emp_retained = fieldEntries.ContainsKey("TX_number_emp_retained") ? fieldEntries["TX_number_emp_retained"] : string.Empty;
			TX_est_mo_wages = fieldEntries.ContainsKey("TX_est_mo_wages") ? fieldEntries["TX_est_mo_wages"] : string.Empty;
			TX_est_state_wh_tax = fieldEntries.ContainsKey("TX_est_state_wh_tax") ? fieldEntries["TX_est_state_wh_tax"] : string.Empty;
			
			// A zip sent with an inner space keeps the space.
			UT_pred_unemp_acct_number = fieldEntries.ContainsKey("UT_pred_unemp_acct_number") ? fieldEntries["UT_pred_unemp_acct_number"] : string.Empty;
			UT_succ_unemp_acct_number = fieldEntries.ContainsKey("UT_succ_unemp_acct_number") ? fieldEntries["UT_succ_unemp_acct_number"] : string.Empty;
			UT_pred_wh_acct_number = fieldEntries.ContainsKey("UT_pred_wh_acct_number") ? fieldEntries["UT_pred_wh_acct_number"] : string.Empty;
			UT_address1 = fieldEntries.ContainsKey("UT_address1") ? fieldEntries["UT_address1"] : string.Empty;
			UT_city = fieldEntries.ContainsKey("UT_city") ? fieldEntries["UT_city"] : string.Empty;
			UT_zip = fieldEntries.ContainsKey("UT_zip") ? fieldEntries["UT_zip"] : string.Empty;
			UT_number_emp_transferred = fieldEntries.ContainsKey("UT_number_emp_transferred") ? fieldEntries["UT_number_emp_transferred"] : string.Empty;
			UT_number_emp_retained = fieldEntries.ContainsKey("UT_number_emp_retained") ? fieldEntries["UT_number_emp_retained"] : string.Empty;
			UT_est_mo_wages = fieldEntries.ContainsKey("UT_est_mo_wages") ? fieldEntries["UT_est_mo_wages"] : string.Empty;
			UT_est_state_wh_tax = fieldEntries.ContainsKey("UT_est_state_wh_tax") ? fieldEntries["UT_est_state_wh_tax"] : string.Empty;
			
			// A withholding estimate of "125.5" keeps its single decimal place; nothing rounds or
			// pads it.
			VA_pred_unemp_acct_number = fieldEntries.ContainsKey("VA_pred_unemp_acct_number") ? fieldEntries["VA_pred_unemp_acct_number"] : string.Empty;
			VA_succ_unemp_acct_number = fieldEntries.ContainsKey("VA_succ_unemp_acct_number") ? fieldEntries["VA_succ_unemp_acct_number"] : string.Empty;
			VA_pred_wh_acct_number = fieldEntries.ContainsKey("VA_pred_wh_acct_number") ? fieldEntries["VA_pred_wh_acct_number"] : string.Empty;
			VA_address1 = fieldEntries.ContainsKey("VA_address1") ? fieldEntries["VA_address1"] : string.Empty;
			VA_city = fieldEntries.ContainsKey("VA_city") ? fieldEntries["VA_city"] : string.Empty;
			VA_zip = fieldEntries.ContainsKey("VA_zip") ? fieldEntries["VA_zip"] : string.Empty;
			VA_number_emp_transferred = fieldEntries.ContainsKey("VA_number_emp_transferred") ? fieldEntries["VA_number_emp_transferred"] : string.Empty;
			VA_number_emp_retained = fieldEntries.ContainsKey("VA_number_emp_retained") ? fieldEntries["VA_number_emp_retained"] : string.Empty;
			VA_est_mo_wages = fieldEntries.ContainsKey("VA_est_mo_wages") ? fieldEntries["VA_est_mo_wages"] : string.Empty;
			VA_est_state_wh_tax = fieldEntries.ContainsKey("VA_est_state_wh_tax") ? fieldEntries["VA_est_state_wh_tax"] : string.Empty;
			
			// A count written with a plus sign, such as "+4", is stored with the sign.
			VI_pred_unemp_acct_number = fieldEntries.ContainsKey("VI_pred_unemp_acct_number") ? fieldEntries["VI_pred_unemp_acct_number"] : string.Empty;
			VI_succ_unemp_acct_number = fieldEntries.ContainsKey("VI_succ_unemp_acct_number") ? fieldEntries["VI_succ_unemp_acct_number"] : string.Empty;
			VI_pred_wh_acct_number = fieldEntries.ContainsKey("VI_pred_wh_acct_number") ? fieldEntries["VI_pred_wh_acct_number"] : string.Empty;
			VI_address1 = fieldEntries.ContainsKey("VI_address1") ? fieldEntries["VI_address1"] : string.Empty;
			VI_city = fieldEntries.ContainsKey("VI_city") ? fieldEntries["VI_city"] : string.Empty;
			VI_zip = fieldEntries.ContainsKey("VI_zip") ? fieldEntries["VI_zip"] : string.Empty;
			VI_number_emp_transferred = fieldEntries.ContainsKey("VI_number_emp_transferred") ? fieldEntries["VI_number_emp_transferred"] : string.Empty;
			VI_number_emp_retained = fieldEntries.ContainsKey("VI_number_emp_retained") ? fieldEntries["VI_number_emp_retained"] : string.Empty;
			VI_est_mo_wages = fieldEntries.ContainsKey("VI_est_mo_wages") ? fieldEntries["VI_est_mo_wages"] : string.Empty;
			VI_est_state_wh_tax = fieldEntries.ContainsKey("VI_est_state_wh_tax") ? fieldEntries["VI_est_state_wh_tax"] : string.Empty;
			
			// Code that needs to tell an absent key from an empty one has to check the map itself,
			// because these members cannot show the difference.
			VT_pred_unemp_acct_number = fieldEntries.ContainsKey("VT_pred_unemp_acct_number") ? fieldEntries["VT_pred_unemp_acct_number"] : string.Empty;
			VT_succ_unemp_acct_number = fieldEntries.ContainsKey("VT_succ_unemp_acct_number") ? fieldEntries["VT_succ_unemp_acct_number"] : string.Empty;
			VT_pred_wh_acct_number = fieldEntries.ContainsKey("VT_pred_wh_acct_number") ? fieldEntries["VT_pred_wh_acct_number"] : string.Empty;
			VT_address1 = fieldEntries.ContainsKey("VT_address1") ? fieldEntries["VT_address1"] : string.Empty;
			VT_city = fieldEntries.ContainsKey("VT_city") ? fieldEntries["VT_city"] : string.Empty;
			VT_zip = fieldEntries.ContainsKey("VT_zip") ? fieldEntries["VT_zip"] : string.Empty;
			VT_number_emp_transferred = fieldEntries.ContainsKey("VT_number_emp_transferred") ? fieldEntries["VT_number_emp_transferred"] : string.Empty;
			VT_number_emp_retained = fieldEntries.ContainsKey("VT_number_emp_retained") ? fieldEntries["VT_number_emp_retained"] : string.Empty;
			VT_est_mo_wages = fieldEntries.ContainsKey("VT_est_mo_wages") ? fieldEntries["VT_est_mo_wages"] : string.Empty;
			VT_est_state_wh_tax = fieldEntries.ContainsKey("VT_est_state_wh_tax") ? fieldEntries["VT_est_state_wh_tax"] : string.Empty;
			
			// Under the default comparer, a map key with a trailing space, such as "WA_city ",
			// does not match. WA_city is then left empty.
			WA_pred_unemp_acct_number = fieldEntries.ContainsKey("WA_pred_unemp_acct_number") ? fieldEntries["WA_pred_unemp_acct_number"] : string.Empty;
			WA_succ_unemp_acct_number = fieldEntries.ContainsKey("WA_succ_unemp_acct_number") ? fieldEntries["WA_succ_unemp_acct_number"] : string.Empty;
			WA_pred_wh_acct_number = fieldEntries.ContainsKey("WA_pred_wh_acct_number") ? fieldEntries["WA_pred_wh_acct_number"] : string.Empty;
			WA_address1 = fieldEntries.ContainsKey("WA_address1") ? fieldEntries["WA_address1"] : string.Empty;
			WA_city = fieldEntries.ContainsKey("WA_city") ? fieldEntries["WA_city"] : string.Empty;
			WA_zip = fieldEntries.ContainsKey("WA_zip") ? fieldEntries["WA_zip"] : string.Empty;
			WA_number_emp_transferred = fieldEntries.ContainsKey("WA_number_emp_transferred") ? fieldEntries["WA_number_emp_transferred"] : string.Empty;
			WA_number_emp_retained = fieldEntries.ContainsKey("WA_number_emp_retained") ? fieldEntries["WA_number_emp_retained"] : string.Empty;
			WA_est_mo_wages = fieldEntries.ContainsKey("WA_est_mo_wages") ? fieldEntries["WA_est_mo_wages"] : string.Empty;
			WA_est_state_wh_tax = fieldEntries.ContainsKey("WA_est_state_wh_tax") ? fieldEntries["WA_est_state_wh_tax"] : string.Empty;
			
			// When both the wage and tax keys are absent, both members become "" and are not
			// defaulted to "0".
			WI_pred_unemp_acct_number = fieldEntries.ContainsKey("WI_pred_unemp_acct_number") ? fieldEntries["WI_pred_unemp_acct_number"] : string.Empty;
			WI_succ_unemp_acct_number = fieldEntries.ContainsKey("WI_succ_unemp_acct_number") ? fieldEntries["WI_succ_unemp_acct_number"] : string.Empty;
			WI_pred_wh_acct_number = fieldEntries.ContainsKey("WI_pred_wh_acct_number") ? fieldEntries["WI_pred_wh_acct_number"] : string.Empty;
			WI_address1 = fieldEntries.ContainsKey("WI_address1") ? fieldEntries["WI_address1"] : string.Empty;
			WI_city = fieldEntries.ContainsKey("WI_city") ? fieldEntries["WI_city"] : string.Empty;
			WI_zip = fieldEntries.ContainsKey("WI_zip") ? fieldEntries["WI_zip"] : string.Empty;
			WI_number_emp_transferred = fieldEntries.ContainsKey("WI_number_emp_transferred") ? fieldEntries["WI_number_emp_transferred"] : string.Empty;
			WI_number_emp_retained = fieldEntries.ContainsKey("WI_number_emp_retained") ? fieldEntries["WI_number_emp_retained"] : string.Empty;
			WI_est_mo_wages = fieldEntries.ContainsKey("WI_est_mo_wages") ? fieldEntries["WI_est_mo_wages"] : string.Empty;
			WI_est_state_wh_tax = fieldEntries.ContainsKey("WI_est_state_wh_tax") ? fieldEntries["WI_est_state_wh_tax"] : string.Empty;
			
			// A count written with a thousands separator, such as "1,200", keeps the comma.
			WV_pred_unemp_acct_number = fieldEntries.ContainsKey("WV_pred_unemp_acct_number") ? fieldEntries["WV_pred_unemp_acct_number"] : string.Empty;
			WV_succ_unemp_acct_number = fieldEntries.ContainsKey("WV_succ_unemp_acct_number") ? fieldEntries["WV_succ_unemp_acct_number"] : string.Empty;
			WV_pred_wh_acct_number = fieldEntries.ContainsKey("WV_pred_wh_acct_number") ? fieldEntries["WV_pred_wh_acct_number"] : string.Empty;
			WV_address1 = fieldEntries.ContainsKey("WV_address1") ? fieldEntries["WV_address1"] : string.Empty;
			WV_city = fieldEntries.ContainsKey("WV_city") ? fieldEntries["WV_city"] : string.Empty;
			WV_zip = fieldEntries.ContainsKey("WV_zip") ? fieldEntries["WV_zip"] : string.Empty;
			WV_number_emp_transferred = fieldEntries.ContainsKey("WV_number_emp_transferred") ? fieldEntries["WV_number_emp_transferred"] : string.Empty;
			WV_number_emp_retained = fieldEntries.ContainsKey("WV_number_emp_retained") ? fieldEntries["WV_number_emp_retained"] : string.Empty;
			WV_est_mo_wages = fieldEntries.ContainsKey("WV_est_mo_wages") ? fieldEntries["WV_est_mo_wages"] : string.Empty;
			WV_est_state_wh_tax = fieldEntries.ContainsKey("WV_est_state_wh_tax") ? fieldEntries["WV_est_state_wh_tax"] : string.Empty;
			
			// This is the last block. Members of the class that no line in this method assigns
			// keep whatever values they held before the call.
			WY_pred_unemp_acct_number = fieldEntries.ContainsKey("WY_pred_unemp_acct_number") ? fieldEntries["WY_pred_unemp_acct_number"] : string.Empty;
			WY_succ_unemp_acct_number = fieldEntries.ContainsKey("WY_succ_unemp_acct_number") ? fieldEntries["WY_succ_unemp_acct_number"] : string.Empty;
			WY_pred_wh_acct_number = fieldEntries.ContainsKey("WY_pred_wh_acct_number") ? fieldEntries["WY_pred_wh_acct_number"] : string.Empty;
			WY_address1 = fieldEntries.ContainsKey("WY_address1") ? fieldEntries["WY_address1"] : string.Empty;
			WY_city = fieldEntries.ContainsKey("WY_city") ? fieldEntries["WY_city"] : string.Empty;
			WY_zip = fieldEntries.ContainsKey("WY_zip") ? fieldEntries["WY_zip"] : string.Empty;
			WY_number_emp_transferred = fieldEntries.ContainsKey("WY_number_emp_transferred") ? fieldEntries["WY_number_emp_transferred"] : string.Empty;
			WY_number_emp_retained = fieldEntries.ContainsKey("WY_number_emp_retained") ? fieldEntries["WY_number_emp_retained"] : string.Empty;
			WY_est_mo_wages = fieldEntries.ContainsKey("WY_est_mo_wages") ? fieldEntries["WY_est_mo_wages"] : string.Empty;
			WY_est_state_wh_tax = fieldEntries.ContainsKey("WY_est_state_wh_tax") ? fieldEntries["WY_est_state_wh_tax"] : string.Empty;
		}
	}
}
