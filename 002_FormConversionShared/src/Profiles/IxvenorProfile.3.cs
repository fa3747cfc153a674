using System.Text;

namespace FormConversion.Shared.Profiles
{
    public partial class IxvenorProfile
    {
        /// <summary>
        /// Writes every profile field as one line of a TypeScript-style class listing and returns
        /// the whole text. Nothing is validated, trimmed or skipped: each property is written in
        /// the order of the calls below, so moving a call moves that line in the output. Each value
        /// is placed between single quotes exactly as it stands. A null property comes out as an
        /// empty literal (''), because composite formatting writes nothing for a null argument. The
        /// result is a well-formed literal only while a value holds no single quote and no line
        /// break. Any such character is copied into the output unchanged.
        /// </summary>
        public string GenerateTypeScript()
        {
            // One builder collects the whole listing, so the text is produced in a single pass and
            // returned once at the end.
            var stringBuilder = new StringBuilder();

            // AppendLine ends its lines with Environment.NewLine, which is "\r\n" on Windows under
            // .NET Framework. The field lines below end with a bare "\n". The output therefore
            // mixes both line endings, and any line-based reader of it has to accept both.
            stringBuilder.AppendLine("//-------------------------");
            // The opening brace here is closed by the single "}" after the last state block. Every
            // field line must stay between these two lines.
            stringBuilder.AppendLine("Class Ixvenor {");
            // Every field line follows the same layout: four spaces of indent, a snake_case key,
            // ": string = '", the value, "';", then "\n". Every key is declared as string whatever
            // the property type is, so numbers, counts and dates are all emitted as quoted text.
            stringBuilder.AppendFormat("    account_name: string = '{0}';\n", this.AccountName);
            // Yes/no answers are stored as two separate properties and emitted as two separate
            // lines. No check here makes sure only one of each pair is set, so both or neither may
            // appear filled in.
            stringBuilder.AppendFormat("    unemp_tax_yes: string = '{0}';\n", this.UnempTaxYes);
            stringBuilder.AppendFormat("    unemp_tax_no: string = '{0}';\n", this.UnempTaxNo);
            stringBuilder.AppendFormat("    local_wh_tax_yes: string = '{0}';\n", this.LocalWhTaxYes);
            stringBuilder.AppendFormat("    local_wh_tax_no: string = '{0}';\n", this.LocalWhTaxNo);
            stringBuilder.AppendFormat("    wh_tax_yes: string = '{0}';\n", this.WhTaxYes);
            stringBuilder.AppendFormat("    wh_tax_no: string = '{0}';\n", this.WhTaxNo);
            stringBuilder.AppendFormat("    emp_tax_consult_yes: string = '{0}';\n", this.EmpTaxConsultYes);
            stringBuilder.AppendFormat("    emp_tax_consult_no: string = '{0}';\n", this.EmpTaxConsultNo);
            // The reason-for-change options (open new business through other) are each written as
            // an independent line. Several may be set at once and all of them are emitted.
            stringBuilder.AppendFormat("    open_new_business: string = '{0}';\n", this.OpenNewBusiness);
            stringBuilder.AppendFormat("    exist_entity_new_in_state: string = '{0}';\n", this.ExistEntityNewInState);
            stringBuilder.AppendFormat("    acquire_exist_business: string = '{0}';\n", this.AcquireExistBusiness);
            stringBuilder.AppendFormat("    reopen_inactiv_business: string = '{0}';\n", this.ReopenInactivBusiness);
            stringBuilder.AppendFormat("    change_owner_type_entity: string = '{0}';\n", this.ChangeOwnerTypeEntity);
            stringBuilder.AppendFormat("    name_change: string = '{0}';\n", this.NameChange);
            stringBuilder.AppendFormat("    acct_closures: string = '{0}';\n", this.AcctClosures);
            // The "other" checkbox and its free-text list are emitted as separate lines. The text
            // is written even when the checkbox is empty.
            stringBuilder.AppendFormat("    other_checkbox: string = '{0}';\n", this.OtherCheckbox);
            stringBuilder.AppendFormat("    other_list: string = '{0}';\n", this.OtherList);
            // Successor business block. Every key in it carries the succ_ prefix. The corp and
            // mailing addresses each have address, address2, city, state and zip lines.
            stringBuilder.AppendFormat("    succ_business_name: string = '{0}';\n", this.SuccBusinessName);
            stringBuilder.AppendFormat("    succ_trade_dba: string = '{0}';\n", this.SuccTradeDba);
            stringBuilder.AppendFormat("    succ_fein: string = '{0}';\n", this.SuccFein);
            stringBuilder.AppendFormat("    succ_phone: string = '{0}';\n", this.SuccPhone);
            stringBuilder.AppendFormat("    succ_corp_address: string = '{0}';\n", this.SuccCorpAddress);
            stringBuilder.AppendFormat("    succ_corp_address2: string = '{0}';\n", this.SuccCorpAddress2);
            stringBuilder.AppendFormat("    succ_corp_city: string = '{0}';\n", this.SuccCorpCity);
            stringBuilder.AppendFormat("    succ_corp_state: string = '{0}';\n", this.SuccCorpState);
            stringBuilder.AppendFormat("    succ_corp_zip: string = '{0}';\n", this.SuccCorpZip);
            stringBuilder.AppendFormat("    succ_mailing_address: string = '{0}';\n", this.SuccMailingAddress);
            stringBuilder.AppendFormat("    succ_mailing_address2: string = '{0}';\n", this.SuccMailingAddress2);
            stringBuilder.AppendFormat("    succ_mailing_city: string = '{0}';\n", this.SuccMailingCity);
            stringBuilder.AppendFormat("    succ_mailing_state: string = '{0}';\n", this.SuccMailingState);
            stringBuilder.AppendFormat("    succ_mailing_zip: string = '{0}';\n", this.SuccMailingZip);
            stringBuilder.AppendFormat("    succ_contact_name: string = '{0}';\n", this.SuccContactName);
            stringBuilder.AppendFormat("    succ_contact_title: string = '{0}';\n", this.SuccContactTitle);
            stringBuilder.AppendFormat("    succ_contact_phone: string = '{0}';\n", this.SuccContactPhone);
            stringBuilder.AppendFormat("    succ_contact_fax: string = '{0}';\n", this.SuccContactFax);
            stringBuilder.AppendFormat("    succ_contact_email: string = '{0}';\n", this.SuccContactEmail);
            // Entity-type options are emitted one line per choice. Nothing here enforces a single
            // selection.
            stringBuilder.AppendFormat("    succ_entity_type_corp_public: string = '{0}';\n", this.SuccEntityTypeCorpPublic);
            stringBuilder.AppendFormat("    succ_entity_type_corp_private: string = '{0}';\n", this.SuccEntityTypeCorpPrivate);
            stringBuilder.AppendFormat("    succ_entity_type_partnership: string = '{0}';\n", this.SuccEntityTypePartnership);
            stringBuilder.AppendFormat("    succ_entity_type_ltd_partnership: string = '{0}';\n", this.SuccEntityTypeLtdPartnership);
            stringBuilder.AppendFormat("    succ_entity_type_scorp: string = '{0}';\n", this.SuccEntityTypeScorp);
            stringBuilder.AppendFormat("    succ_entity_type_other_checkbox: string = '{0}';\n", this.SuccEntityTypeOtherCheckbox);
            stringBuilder.AppendFormat("    succ_entity_type_other_list: string = '{0}';\n", this.SuccEntityTypeOtherList);
            stringBuilder.AppendFormat("    succ_entity_type_llc: string = '{0}';\n", this.SuccEntityTypeLlc);
            stringBuilder.AppendFormat("    succ_entity_type_taxed_as_corp: string = '{0}';\n", this.SuccEntityTypeTaxedAsCorp);
            stringBuilder.AppendFormat("    succ_entity_type_taxed_as_partnership: string = '{0}';\n", this.SuccEntityTypeTaxedAsPartnership);
            stringBuilder.AppendFormat("    succ_entity_type_disregarded_entity: string = '{0}';\n", this.SuccEntityTypeDisregardedEntity);
            stringBuilder.AppendFormat("    succ_entity_type_disregarded_entity_member_name: string = '{0}';\n", this.SuccEntityTypeDisregardedEntityMemberName);
            stringBuilder.AppendFormat("    succ_entity_type_disregarded_entity_member_fein: string = '{0}';\n", this.SuccEntityTypeDisregardedEntityMemberFein);
            stringBuilder.AppendFormat("    succ_entity_type_sole_proprietor: string = '{0}';\n", this.SuccEntityTypeSoleProprietor);
            stringBuilder.AppendFormat("    succ_state_of_incorporation: string = '{0}';\n", this.SuccStateOfIncorporation);
            stringBuilder.AppendFormat("    succ_date_started: string = '{0}';\n", this.SuccDateStarted);
            stringBuilder.AppendFormat("    succ_fiscal_yr_end_date: string = '{0}';\n", this.SuccFiscalYrEndDate);
            stringBuilder.AppendFormat("    succ_acctng_method_cash: string = '{0}';\n", this.SuccAcctngMethodCash);
            stringBuilder.AppendFormat("    succ_acctng_method_accrual: string = '{0}';\n", this.SuccAcctngMethodAccrual);
            stringBuilder.AppendFormat("    succ_first_day_of_employment: string = '{0}';\n", this.SuccFirstDayOfEmployment);
            stringBuilder.AppendFormat("    succ_first_payroll_date: string = '{0}';\n", this.SuccFirstPayrollDate);
            stringBuilder.AppendFormat("    succ_nature_of_business_retail: string = '{0}';\n", this.SuccNatureOfBusinessRetail);
            stringBuilder.AppendFormat("    succ_nature_of_business_wholesale: string = '{0}';\n", this.SuccNatureOfBusinessWholesale);
            stringBuilder.AppendFormat("    succ_nature_of_business_manufacturing: string = '{0}';\n", this.SuccNatureOfBusinessManufacturing);
            stringBuilder.AppendFormat("    succ_nature_of_business_service: string = '{0}';\n", this.SuccNatureOfBusinessService);
            stringBuilder.AppendFormat("    succ_nature_of_business_staffing_temp: string = '{0}';\n", this.SuccNatureOfBusinessStaffingTemp);
            stringBuilder.AppendFormat("    succ_nature_of_business_prof_emp_org: string = '{0}';\n", this.SuccNatureOfBusinessProfEmpOrg);
            stringBuilder.AppendFormat("    succ_nature_of_business_other_checkbox: string = '{0}';\n", this.SuccNatureOfBusinessOtherCheckbox);
            stringBuilder.AppendFormat("    succ_nature_of_business_other_list: string = '{0}';\n", this.SuccNatureOfBusinessOtherList);
            stringBuilder.AppendFormat("    succ_business_activity_description: string = '{0}';\n", this.SuccBusinessActivityDescription);
            stringBuilder.AppendFormat("    succ_naics_code: string = '{0}';\n", this.SuccNaicsCode);
            // The key is spelled succ_501_c_3_ while the property is Succ501C3ExemptYes. The
            // emitted key has to be edited by hand if the property is renamed, since the two are
            // not linked.
            stringBuilder.AppendFormat("    succ_501_c_3_exempt_yes: string = '{0}';\n", this.Succ501C3ExemptYes);
            stringBuilder.AppendFormat("    succ_501_c_3_exempt_no: string = '{0}';\n", this.Succ501C3ExemptNo);
            stringBuilder.AppendFormat("    succ_futa_yes: string = '{0}';\n", this.SuccFutaYes);
            stringBuilder.AppendFormat("    succ_futa_no: string = '{0}';\n", this.SuccFutaNo);
            stringBuilder.AppendFormat("    succ_futa_date_first_liability: string = '{0}';\n", this.SuccFutaDateFirstLiability);
            stringBuilder.AppendFormat("    succ_psp_na: string = '{0}';\n", this.SuccPspNa);
            stringBuilder.AppendFormat("    succ_psp_name: string = '{0}';\n", this.SuccPspName);
            stringBuilder.AppendFormat("    succ_psp_contact_name: string = '{0}';\n", this.SuccPspContactName);
            stringBuilder.AppendFormat("    succ_psp_phone: string = '{0}';\n", this.SuccPspPhone);
            stringBuilder.AppendFormat("    succ_psp_address: string = '{0}';\n", this.SuccPspAddress);
            stringBuilder.AppendFormat("    succ_psp_city: string = '{0}';\n", this.SuccPspCity);
            stringBuilder.AppendFormat("    succ_psp_state: string = '{0}';\n", this.SuccPspState);
            stringBuilder.AppendFormat("    succ_psp_zip: string = '{0}';\n", this.SuccPspZip);
            stringBuilder.AppendFormat("    succ_bank_name: string = '{0}';\n", this.SuccBankName);
            stringBuilder.AppendFormat("    succ_bank_address: string = '{0}';\n", this.SuccBankAddress);
            stringBuilder.AppendFormat("    succ_bank_city: string = '{0}';\n", this.SuccBankCity);
            stringBuilder.AppendFormat("    succ_bank_state: string = '{0}';\n", this.SuccBankState);
            stringBuilder.AppendFormat("    succ_bank_zip: string = '{0}';\n", this.SuccBankZip);
            stringBuilder.AppendFormat("    succ_bank_phone: string = '{0}';\n", this.SuccBankPhone);
            stringBuilder.AppendFormat("    succ_bank_acct_number: string = '{0}';\n", this.SuccBankAcctNumber);
            stringBuilder.AppendFormat("    succ_empl_other_states_yes: string = '{0}';\n", this.SuccEmplOtherStatesYes);
            stringBuilder.AppendFormat("    succ_empl_other_states_no: string = '{0}';\n", this.SuccEmplOtherStatesNo);
            stringBuilder.AppendFormat("    succ_empl_other_states_multiple: string = '{0}';\n", this.SuccEmplOtherStatesMultiple);
            stringBuilder.AppendFormat("    succ_break_in_employment_yes: string = '{0}';\n", this.SuccBreakInEmploymentYes);
            stringBuilder.AppendFormat("    succ_break_in_employment_no: string = '{0}';\n", this.SuccBreakInEmploymentNo);
            stringBuilder.AppendFormat("    succ_total_payroll_quarter: string = '{0}';\n", this.SuccTotalPayrollQuarter);
            stringBuilder.AppendFormat("    succ_total_payroll_year: string = '{0}';\n", this.SuccTotalPayrollYear);
            // The key succ_20th_wk_date_emp does not follow from the property name
            // Succ20ThWkDateEmp by a mechanical case change. Keep the literal key unchanged if the
            // property changes.
            stringBuilder.AppendFormat("    succ_20th_wk_date_emp: string = '{0}';\n", this.Succ20ThWkDateEmp);
            stringBuilder.AppendFormat("    succ_parent_company_name: string = '{0}';\n", this.SuccParentCompanyName);
            stringBuilder.AppendFormat("    succ_parent_company_fein: string = '{0}';\n", this.SuccParentCompanyFein);
            // Three fixed officer slots per business, each with nine lines (name through
            // date_of_appt). All three slots are always emitted, even when a slot is empty, so the
            // number of lines never depends on how many officers are filled.
            stringBuilder.AppendFormat("    succ_officer1_name: string = '{0}';\n", this.SuccOfficer1Name);
            stringBuilder.AppendFormat("    succ_officer1_title: string = '{0}';\n", this.SuccOfficer1Title);
            stringBuilder.AppendFormat("    succ_officer1_ssn_ein: string = '{0}';\n", this.SuccOfficer1SsnEin);
            stringBuilder.AppendFormat("    succ_officer1_address: string = '{0}';\n", this.SuccOfficer1Address);
            stringBuilder.AppendFormat("    succ_officer1_city: string = '{0}';\n", this.SuccOfficer1City);
            stringBuilder.AppendFormat("    succ_officer1_state: string = '{0}';\n", this.SuccOfficer1State);
            stringBuilder.AppendFormat("    succ_officer1_zip: string = '{0}';\n", this.SuccOfficer1Zip);
            stringBuilder.AppendFormat("    succ_officer1_dob: string = '{0}';\n", this.SuccOfficer1Dob);
            stringBuilder.AppendFormat("    succ_officer1_date_of_appt: string = '{0}';\n", this.SuccOfficer1DateOfAppt);
            stringBuilder.AppendFormat("    succ_officer2_name: string = '{0}';\n", this.SuccOfficer2Name);
            stringBuilder.AppendFormat("    succ_officer2_title: string = '{0}';\n", this.SuccOfficer2Title);
            stringBuilder.AppendFormat("    succ_officer2_ssn_ein: string = '{0}';\n", this.SuccOfficer2SsnEin);
            stringBuilder.AppendFormat("    succ_officer2_address: string = '{0}';\n", this.SuccOfficer2Address);
            stringBuilder.AppendFormat("    succ_officer2_city: string = '{0}';\n", this.SuccOfficer2City);
            stringBuilder.AppendFormat("    succ_officer2_state: string = '{0}';\n", this.SuccOfficer2State);
            stringBuilder.AppendFormat("    succ_officer2_zip: string = '{0}';\n", this.SuccOfficer2Zip);
            stringBuilder.AppendFormat("    succ_officer2_dob: string = '{0}';\n", this.SuccOfficer2Dob);
            stringBuilder.AppendFormat("    succ_officer2_date_of_appt: string = '{0}';\n", this.SuccOfficer2DateOfAppt);
            stringBuilder.AppendFormat("    succ_officer3_name: string = '{0}';\n", this.SuccOfficer3Name);
            stringBuilder.AppendFormat("    succ_officer3_title: string = '{0}';\n", this.SuccOfficer3Title);
            stringBuilder.AppendFormat("    succ_officer3_ssn_ein: string = '{0}';\n", this.SuccOfficer3SsnEin);
            stringBuilder.AppendFormat("    succ_officer3_address: string = '{0}';\n", this.SuccOfficer3Address);
            stringBuilder.AppendFormat("    succ_officer3_city: string = '{0}';\n", this.SuccOfficer3City);
            stringBuilder.AppendFormat("    succ_officer3_state: string = '{0}';\n", this.SuccOfficer3State);
            stringBuilder.AppendFormat("    succ_officer3_zip: string = '{0}';\n", this.SuccOfficer3Zip);
            stringBuilder.AppendFormat("    succ_officer3_dob: string = '{0}';\n", this.SuccOfficer3Dob);
            stringBuilder.AppendFormat("    succ_officer3_date_of_appt: string = '{0}';\n", this.SuccOfficer3DateOfAppt);
            // Predecessor block. Its keys use the pred_ prefix and mirror the successor layout
            // where the fields match. Predecessor names are pred_name and pred_dba, not
            // business_name and trade_dba.
            stringBuilder.AppendFormat("    pred_name: string = '{0}';\n", this.PredName);
            stringBuilder.AppendFormat("    pred_dba: string = '{0}';\n", this.PredDba);
            stringBuilder.AppendFormat("    pred_fein: string = '{0}';\n", this.PredFein);
            stringBuilder.AppendFormat("    pred_phone: string = '{0}';\n", this.PredPhone);
            stringBuilder.AppendFormat("    pred_corp_address: string = '{0}';\n", this.PredCorpAddress);
            stringBuilder.AppendFormat("    pred_corp_address2: string = '{0}';\n", this.PredCorpAddress2);
            stringBuilder.AppendFormat("    pred_corp_city: string = '{0}';\n", this.PredCorpCity);
            stringBuilder.AppendFormat("    pred_corp_state: string = '{0}';\n", this.PredCorpState);
            stringBuilder.AppendFormat("    pred_corp_zip: string = '{0}';\n", this.PredCorpZip);
            stringBuilder.AppendFormat("    pred_contact_name: string = '{0}';\n", this.PredContactName);
            stringBuilder.AppendFormat("    pred_contact_phone: string = '{0}';\n", this.PredContactPhone);
            stringBuilder.AppendFormat("    pred_contact_mailing_address: string = '{0}';\n", this.PredContactMailingAddress);
            stringBuilder.AppendFormat("    pred_contact_mailing_address2: string = '{0}';\n", this.PredContactMailingAddress2);
            stringBuilder.AppendFormat("    pred_contact_mailing_city: string = '{0}';\n", this.PredContactMailingCity);
            stringBuilder.AppendFormat("    pred_contact_mailing_state: string = '{0}';\n", this.PredContactMailingState);
            stringBuilder.AppendFormat("    pred_contact_mailing_zip: string = '{0}';\n", this.PredContactMailingZip);
            stringBuilder.AppendFormat("    pred_transaction_date: string = '{0}';\n", this.PredTransactionDate);
            stringBuilder.AppendFormat("    pred_operating_at_time_of_purchase_yes: string = '{0}';\n", this.PredOperatingAtTimeOfPurchaseYes);
            stringBuilder.AppendFormat("    pred_operating_at_time_of_purchase_no: string = '{0}';\n", this.PredOperatingAtTimeOfPurchaseNo);
            stringBuilder.AppendFormat("    pred_transaction_type_asset_purchase: string = '{0}';\n", this.PredTransactionTypeAssetPurchase);
            stringBuilder.AppendFormat("    pred_transaction_type_stock_purchase: string = '{0}';\n", this.PredTransactionTypeStockPurchase);
            stringBuilder.AppendFormat("    pred_transaction_type_company_reorg: string = '{0}';\n", this.PredTransactionTypeCompanyReorg);
            // The key pred_transaction_type_salutory_merger is written exactly as spelled here.
            // Anything that reads the output by key must use this same spelling.
            stringBuilder.AppendFormat("    pred_transaction_type_salutory_merger: string = '{0}';\n", this.PredTransactionTypeSalutoryMerger);
            stringBuilder.AppendFormat("    pred_transaction_type_other_checkbox: string = '{0}';\n", this.PredTransactionTypeOtherCheckbox);
            stringBuilder.AppendFormat("    pred_transaction_type_other_list: string = '{0}';\n", this.PredTransactionTypeOtherList);
            stringBuilder.AppendFormat("    pred_transaction_type_employee_reassignment: string = '{0}';\n", this.PredTransactionTypeEmployeeReassignment);
            stringBuilder.AppendFormat("    pred_transaction_type_bankruptcy_acq: string = '{0}';\n", this.PredTransactionTypeBankruptcyAcq);
            stringBuilder.AppendFormat("    pred_transaction_type_entity_conversion: string = '{0}';\n", this.PredTransactionTypeEntityConversion);
            // All-employment and partial-employment acquisition are two lines, not one choice
            // value.
            stringBuilder.AppendFormat("    pred_acq_all_employment: string = '{0}';\n", this.PredAcqAllEmployment);
            stringBuilder.AppendFormat("    pred_acq_partial_employment: string = '{0}';\n", this.PredAcqPartialEmployment);
            stringBuilder.AppendFormat("    pred_emp_agency_yes: string = '{0}';\n", this.PredEmpAgencyYes);
            stringBuilder.AppendFormat("    pred_emp_agency_no: string = '{0}';\n", this.PredEmpAgencyNo);
            stringBuilder.AppendFormat("    pred_business_description: string = '{0}';\n", this.PredBusinessDescription);
            stringBuilder.AppendFormat("    pred_succ_commonly_owned_yes: string = '{0}';\n", this.PredSuccCommonlyOwnedYes);
            stringBuilder.AppendFormat("    pred_succ_commonly_owned_no: string = '{0}';\n", this.PredSuccCommonlyOwnedNo);
            stringBuilder.AppendFormat("    pred_succ_commonly_owned_percent: string = '{0}';\n", this.PredSuccCommonlyOwnedPercent);
            stringBuilder.AppendFormat("    pred_succ_relationship_described: string = '{0}';\n", this.PredSuccRelationshipDescribed);
            // Acquired-asset categories are independent lines. Any combination can be set.
            stringBuilder.AppendFormat("    pred_acquired_assets_acct_rec: string = '{0}';\n", this.PredAcquiredAssetsAcctRec);
            stringBuilder.AppendFormat("    pred_acquired_assets_machinery_equip: string = '{0}';\n", this.PredAcquiredAssetsMachineryEquip);
            stringBuilder.AppendFormat("    pred_acquired_assets_furniture_fixtures: string = '{0}';\n", this.PredAcquiredAssetsFurnitureFixtures);
            stringBuilder.AppendFormat("    pred_acquired_assets_goodwill: string = '{0}';\n", this.PredAcquiredAssetsGoodwill);
            stringBuilder.AppendFormat("    pred_acquired_assets_buildings: string = '{0}';\n", this.PredAcquiredAssetsBuildings);
            stringBuilder.AppendFormat("    pred_acquired_assets_stock: string = '{0}';\n", this.PredAcquiredAssetsStock);
            stringBuilder.AppendFormat("    pred_acquired_assets_other_real_prop_leases: string = '{0}';\n", this.PredAcquiredAssetsOtherRealPropLeases);
            stringBuilder.AppendFormat("    pred_acquired_assets_customer_lists: string = '{0}';\n", this.PredAcquiredAssetsCustomerLists);
            stringBuilder.AppendFormat("    pred_acquired_assets_employees: string = '{0}';\n", this.PredAcquiredAssetsEmployees);
            stringBuilder.AppendFormat("    pred_acquired_assets_inventories: string = '{0}';\n", this.PredAcquiredAssetsInventories);
            stringBuilder.AppendFormat("    pred_will_report_wages_yes: string = '{0}';\n", this.PredWillReportWagesYes);
            stringBuilder.AppendFormat("    pred_will_report_wages_no: string = '{0}';\n", this.PredWillReportWagesNo);
            stringBuilder.AppendFormat("    pred_last_date_of_emp: string = '{0}';\n", this.PredLastDateOfEmp);
            stringBuilder.AppendFormat("    pred_date_of_last_payroll: string = '{0}';\n", this.PredDateOfLastPayroll);
            stringBuilder.AppendFormat("    pred_parent_company_name: string = '{0}';\n", this.PredParentCompanyName);
            stringBuilder.AppendFormat("    pred_parent_company_fein: string = '{0}';\n", this.PredParentCompanyFein);
            // Predecessor officers use the same three fixed slots and nine lines per slot as the
            // successor officers.
            stringBuilder.AppendFormat("    pred_officer1_name: string = '{0}';\n", this.PredOfficer1Name);
            stringBuilder.AppendFormat("    pred_officer1_title: string = '{0}';\n", this.PredOfficer1Title);
            stringBuilder.AppendFormat("    pred_officer1_ssn_ein: string = '{0}';\n", this.PredOfficer1SsnEin);
            stringBuilder.AppendFormat("    pred_officer1_address: string = '{0}';\n", this.PredOfficer1Address);
            stringBuilder.AppendFormat("    pred_officer1_city: string = '{0}';\n", this.PredOfficer1City);
            stringBuilder.AppendFormat("    pred_officer1_state: string = '{0}';\n", this.PredOfficer1State);
            stringBuilder.AppendFormat("    pred_officer1_zip: string = '{0}';\n", this.PredOfficer1Zip);
            stringBuilder.AppendFormat("    pred_officer1_dob: string = '{0}';\n", this.PredOfficer1Dob);
            stringBuilder.AppendFormat("    pred_officer1_date_of_appt: string = '{0}';\n", this.PredOfficer1DateOfAppt);
            stringBuilder.AppendFormat("    pred_officer2_name: string = '{0}';\n", this.PredOfficer2Name);
            stringBuilder.AppendFormat("    pred_officer2_title: string = '{0}';\n", this.PredOfficer2Title);
            stringBuilder.AppendFormat("    pred_officer2_ssn_ein: string = '{0}';\n", this.PredOfficer2SsnEin);
            stringBuilder.AppendFormat("    pred_officer2_address: string = '{0}';\n", this.PredOfficer2Address);
            stringBuilder.AppendFormat("    pred_officer2_city: string = '{0}';\n", this.PredOfficer2City);
            stringBuilder.AppendFormat("    pred_officer2_state: string = '{0}';\n", this.PredOfficer2State);
            stringBuilder.AppendFormat("    pred_officer2_zip: string = '{0}';\n", this.PredOfficer2Zip);
            stringBuilder.AppendFormat("    pred_officer2_dob: string = '{0}';\n", this.PredOfficer2Dob);
            stringBuilder.AppendFormat("    pred_officer2_date_of_appt: string = '{0}';\n", this.PredOfficer2DateOfAppt);
            stringBuilder.AppendFormat("    pred_officer3_name: string = '{0}';\n", this.PredOfficer3Name);
            stringBuilder.AppendFormat("    pred_officer3_title: string = '{0}';\n", this.PredOfficer3Title);
            stringBuilder.AppendFormat("    pred_officer3_ssn_ein: string = '{0}';\n", this.PredOfficer3SsnEin);
            stringBuilder.AppendFormat("    pred_officer3_address: string = '{0}';\n", this.PredOfficer3Address);
            stringBuilder.AppendFormat("    pred_officer3_city: string = '{0}';\n", this.PredOfficer3City);
            stringBuilder.AppendFormat("    pred_officer3_state: string = '{0}';\n", this.PredOfficer3State);
            stringBuilder.AppendFormat("    pred_officer3_zip: string = '{0}';\n", this.PredOfficer3Zip);
            stringBuilder.AppendFormat("    pred_officer3_dob: string = '{0}';\n", this.PredOfficer3Dob);
            stringBuilder.AppendFormat("    pred_officer3_date_of_appt: string = '{0}';\n", this.PredOfficer3DateOfAppt);

            // Per-state blocks follow, one block per state or territory code, in the order
            // written. Each block always has the same ten keys: pred and succ unemployment account
            // numbers, pred withholding account number, address1, city, zip, employees
            // transferred, employees retained, estimated monthly wages and estimated state
            // withholding tax. Every block is emitted whether or not it holds data, so the line
            // count is constant. To add a state, copy all ten lines and change the code prefix in
            // both the key and the property.
            stringBuilder.AppendFormat("    AK_pred_unemp_acct_number: string = '{0}';\n", this.AKPredUnempAcctNumber);
            // The AK properties for the two unemployment account numbers use PascalCase
            // (AKPredUnempAcctNumber) while every other state property uses CODE_snake_case. The
            // emitted keys still follow the common AK_pred_... pattern.
            stringBuilder.AppendFormat("    AK_succ_unemp_acct_number: string = '{0}';\n", this.AKSuccUnempAcctNumber);
            stringBuilder.AppendFormat("    AK_pred_wh_acct_number: string = '{0}';\n", this.AK_pred_wh_acct_number);
            // Only address1, city and zip are emitted for each state. There is no address2 or
            // state line, because the code prefix already names the state.
            stringBuilder.AppendFormat("    AK_address1: string = '{0}';\n", this.AK_address1);
            stringBuilder.AppendFormat("    AK_city: string = '{0}';\n", this.AK_city);
            stringBuilder.AppendFormat("    AK_zip: string = '{0}';\n", this.AK_zip);
            // The transferred and retained counts are emitted as quoted text like every other
            // value. For example, a count of 12 is written as '12', not 12.
            stringBuilder.AppendFormat("    AK_number_emp_transferred: string = '{0}';\n", this.AK_number_emp_transferred);
            stringBuilder.AppendFormat("    AK_number_emp_retained: string = '{0}';\n", this.AK_number_emp_retained);
            // The estimated wages and withholding tax values are also written as quoted text. No
            // number formatting is applied here; the value's own string form is used.
            stringBuilder.AppendFormat("    AK_est_mo_wages: string = '{0}';\n", this.AK_est_mo_wages);
            stringBuilder.AppendFormat("    AK_est_state_wh_tax: string = '{0}';\n", this.AK_est_state_wh_tax);
            stringBuilder.AppendFormat("    AL_pred_unemp_acct_number: string = '{0}';\n", this.AL_pred_unemp_acct_number);
            stringBuilder.AppendFormat("    AL_succ_unemp_acct_number: string = '{0}';\n", this.AL_succ_unemp_acct_number);
            stringBuilder.AppendFormat("    AL_pred_wh_acct_number: string = '{0}';\n", this.AL_pred_wh_acct_number);
            stringBuilder.AppendFormat("    AL_address1: string = '{0}';\n", this.AL_address1);
            stringBuilder.AppendFormat("    AL_city: string = '{0}';\n", this.AL_city);
            stringBuilder.AppendFormat("    AL_zip: string = '{0}';\n", this.AL_zip);
            stringBuilder.AppendFormat("    AL_number_emp_transferred: string = '{0}';\n", this.AL_number_emp_transferred);
            stringBuilder.AppendFormat("    AL_number_emp_retained: string = '{0}';\n", this.AL_number_emp_retained);
            stringBuilder.AppendFormat("    AL_est_mo_wages: string = '{0}';\n", this.AL_est_mo_wages);
            stringBuilder.AppendFormat("    AL_est_state_wh_tax: string = '{0}';\n", this.AL_est_state_wh_tax);
            stringBuilder.AppendFormat("    AR_pred_unemp_acct_number: string = '{0}';\n", this.AR_pred_unemp_acct_number);
            stringBuilder.AppendFormat("    AR_succ_unemp_acct_number: string = '{0}';\n", this.AR_succ_unemp_acct_number);
            stringBuilder.AppendFormat("    AR_pred_wh_acct_number: string = '{0}';\n", this.AR_pred_wh_acct_number);
            stringBuilder.AppendFormat("    AR_address1: string = '{0}';\n", this.AR_address1);
            stringBuilder.AppendFormat("    AR_city: string = '{0}';\n", this.AR_city);
            stringBuilder.AppendFormat("    AR_zip: string = '{0}';\n", this.AR_zip);
            stringBuilder.AppendFormat("    AR_number_emp_transferred: string = '{0}';\n", this.AR_number_emp_transferred);
            stringBuilder.AppendFormat("    AR_number_emp_retained: string = '{0}';\n", this.AR_number_emp_retained);
            stringBuilder.AppendFormat("    AR_est_mo_wages: string = '{0}';\n", this.AR_est_mo_wages);
            stringBuilder.AppendFormat("    AR_est_state_wh_tax: string = '{0}';\n", this.AR_est_state_wh_tax);
            stringBuilder.AppendFormat("    AZ_pred_unemp_acct_number: string = '{0}';\n", this.AZ_pred_unemp_acct_number);
            stringBuilder.AppendFormat("    AZ_succ_unemp_acct_number: string = '{0}';\n", this.AZ_succ_unemp_acct_number);
            stringBuilder.AppendFormat("    AZ_pred_wh_acct_number: string = '{0}';\n", this.AZ_pred_wh_acct_number);
            stringBuilder.AppendFormat("    AZ_address1: string = '{0}';\n", this.AZ_address1);
            stringBuilder.AppendFormat("    AZ_city: string = '{0}';\n", this.AZ_city);
            stringBuilder.AppendFormat("    AZ_zip: string = '{0}';\n", this.AZ_zip);
            stringBuilder.AppendFormat("    AZ_number_emp_transferred: string = '{0}';\n", this.AZ_number_emp_transferred);
            stringBuilder.AppendFormat("    AZ_number_emp_retained: string = '{0}';\n", this.AZ_number_emp_retained);
            stringBuilder.AppendFormat("    AZ_est_mo_wages: string = '{0}';\n", this.AZ_est_mo_wages);
            stringBuilder.AppendFormat("    AZ_est_state_wh_tax: string = '{0}';\n", this.AZ_est_state_wh_tax);
            stringBuilder.AppendFormat("    CA_pred_unemp_acct_number: string = '{0}';\n", this.CA_pred_unemp_acct_number);
            stringBuilder.AppendFormat("    CA_succ_unemp_acct_number: string = '{0}';\n", this.CA_succ_unemp_acct_number);
            stringBuilder.AppendFormat("    CA_pred_wh_acct_number: string = '{0}';\n", this.CA_pred_wh_acct_number);
            stringBuilder.AppendFormat("    CA_address1: string = '{0}';\n", this.CA_address1);
            stringBuilder.AppendFormat("    CA_city: string = '{0}';\n", this.CA_city);
            stringBuilder.AppendFormat("    CA_zip: string = '{0}';\n", this.CA_zip);
            stringBuilder.AppendFormat("    CA_number_emp_transferred: string = '{0}';\n", this.CA_number_emp_transferred);
            stringBuilder.AppendFormat("    CA_number_emp_retained: string = '{0}';\n", this.CA_number_emp_retained);
            stringBuilder.AppendFormat("    CA_est_mo_wages: string = '{0}';\n", this.CA_est_mo_wages);
            stringBuilder.AppendFormat("    CA_est_state_wh_tax: string = '{0}';\n", this.CA_est_state_wh_tax);
            stringBuilder.AppendFormat("    CO_pred_unemp_acct_number: string = '{0}';\n", this.CO_pred_unemp_acct_number);
            stringBuilder.AppendFormat("    CO_succ_unemp_acct_number: string = '{0}';\n", this.CO_succ_unemp_acct_number);
            stringBuilder.AppendFormat("    CO_pred_wh_acct_number: string = '{0}';\n", this.CO_pred_wh_acct_number);
            stringBuilder.AppendFormat("    CO_address1: string = '{0}';\n", this.CO_address1);
            stringBuilder.AppendFormat("    CO_city: string = '{0}';\n", this.CO_city);
            stringBuilder.AppendFormat("    CO_zip: string = '{0}';\n", this.CO_zip);
            stringBuilder.AppendFormat("    CO_number_emp_transferred: string = '{0}';\n", this.CO_number_emp_transferred);
            stringBuilder.AppendFormat("    CO_number_emp_retained: string = '{0}';\n", this.CO_number_emp_retained);
            stringBuilder.AppendFormat("    CO_est_mo_wages: string = '{0}';\n", this.CO_est_mo_wages);
            stringBuilder.AppendFormat("    CO_est_state_wh_tax: string = '{0}';\n", this.CO_est_state_wh_tax);
            stringBuilder.AppendFormat("    CT_pred_unemp_acct_number: string = '{0}';\n", this.CT_pred_unemp_acct_number);
            stringBuilder.AppendFormat("    CT_succ_unemp_acct_number: string = '{0}';\n", this.CT_succ_unemp_acct_number);
            stringBuilder.AppendFormat("    CT_pred_wh_acct_number: string = '{0}';\n", this.CT_pred_wh_acct_number);
            stringBuilder.AppendFormat("    CT_address1: string = '{0}';\n", this.CT_address1);
            stringBuilder.AppendFormat("    CT_city: string = '{0}';\n", this.CT_city);
            stringBuilder.AppendFormat("    CT_zip: string = '{0}';\n", this.CT_zip);
            stringBuilder.AppendFormat("    CT_number_emp_transferred: string = '{0}';\n", this.CT_number_emp_transferred);
            stringBuilder.AppendFormat("    CT_number_emp_retained: string = '{0}';\n", this.CT_number_emp_retained);
            stringBuilder.AppendFormat("    CT_est_mo_wages: string = '{0}';\n", this.CT_est_mo_wages);
            stringBuilder.AppendFormat("    CT_est_state_wh_tax: string = '{0}';\n", this.CT_est_state_wh_tax);
            stringBuilder.AppendFormat("    DC_pred_unemp_acct_number: string = '{0}';\n", this.DC_pred_unemp_acct_number);
            stringBuilder.AppendFormat("    DC_succ_unemp_acct_number: string = '{0}';\n", this.DC_succ_unemp_acct_number);
            stringBuilder.AppendFormat("    DC_pred_wh_acct_number: string = '{0}';\n", this.DC_pred_wh_acct_number);
            stringBuilder.AppendFormat("    DC_address1: string = '{0}';\n", this.DC_address1);
            stringBuilder.AppendFormat("    DC_city: string = '{0}';\n", this.DC_city);
            stringBuilder.AppendFormat("    DC_zip: string = '{0}';\n", this.DC_zip);
            stringBuilder.AppendFormat("    DC_number_emp_transferred: string = '{0}';\n", this.DC_number_emp_transferred);
            stringBuilder.AppendFormat("    DC_number_emp_retained: string = '{0}';\n", this.DC_number_emp_retained);
            stringBuilder.AppendFormat("    DC_est_mo_wages: string = '{0}';\n", this.DC_est_mo_wages);
            stringBuilder.AppendFormat("    DC_est_state_wh_tax: string = '{0}';\n", this.DC_est_state_wh_tax);
            stringBuilder.AppendFormat("    DE_pred_unemp_acct_number: string = '{0}';\n", this.DE_pred_unemp_acct_number);
            stringBuilder.AppendFormat("    DE_succ_unemp_acct_number: string = '{0}';\n", this.DE_succ_unemp_acct_number);
            stringBuilder.AppendFormat("    DE_pred_wh_acct_number: string = '{0}';\n", this.DE_pred_wh_acct_number);
            stringBuilder.AppendFormat("    DE_address1: string = '{0}';\n", this.DE_address1);
            stringBuilder.AppendFormat("    DE_city: string = '{0}';\n", this.DE_city);
            stringBuilder.AppendFormat("    DE_zip: string = '{0}';\n", this.DE_zip);
            stringBuilder.AppendFormat("    DE_number_emp_transferred: string = '{0}';\n", this.DE_number_emp_transferred);
            stringBuilder.AppendFormat("    DE_number_emp_retained: string = '{0}';\n", this.DE_number_emp_retained);
            stringBuilder.AppendFormat("    DE_est_mo_wages: string = '{0}';\n", this.DE_est_mo_wages);
            stringBuilder.AppendFormat("    DE_est_state_wh_tax: string = '{0}';\n", this.DE_est_state_wh_tax);
            stringBuilder.AppendFormat("    FL_pred_unemp_acct_number: string = '{0}';\n", this.FL_pred_unemp_acct_number);
            stringBuilder.AppendFormat("    FL_succ_unemp_acct_number: string = '{0}';\n", this.FL_succ_unemp_acct_number);
            stringBuilder.AppendFormat("    FL_pred_wh_acct_number: string = '{0}';\n", this.FL_pred_wh_acct_number);
            stringBuilder.AppendFormat("    FL_address1: string = '{0}';\n", this.FL_address1);
            stringBuilder.AppendFormat("    FL_city: string = '{0}';\n", this.FL_city);
            stringBuilder.AppendFormat("    FL_zip: string = '{0}';\n", this.FL_zip);
            stringBuilder.AppendFormat("    FL_number_emp_transferred: string = '{0}';\n", this.FL_number_emp_transferred);
            stringBuilder.AppendFormat("    FL_number_emp_retained: string = '{0}';\n", this.FL_number_emp_retained);
            stringBuilder.AppendFormat("    FL_est_mo_wages: string = '{0}';\n", this.FL_est_mo_wages);
            stringBuilder.AppendFormat("    FL_est_state_wh_tax: string = '{0}';\n", this.FL_est_state_wh_tax);
            stringBuilder.AppendFormat("    GA_pred_unemp_acct_number: string = '{0}';\n", this.GA_pred_unemp_acct_number);
            stringBuilder.AppendFormat("    GA_succ_unemp_acct_number: string = '{0}';\n", this.GA_succ_unemp_acct_number);
            stringBuilder.AppendFormat("    GA_pred_wh_acct_number: string = '{0}';\n", this.GA_pred_wh_acct_number);
            stringBuilder.AppendFormat("    GA_address1: string = '{0}';\n", this.GA_address1);
            stringBuilder.AppendFormat("    GA_city: string = '{0}';\n", this.GA_city);
            stringBuilder.AppendFormat("    GA_zip: string = '{0}';\n", this.GA_zip);
            stringBuilder.AppendFormat("    GA_number_emp_transferred: string = '{0}';\n", this.GA_number_emp_transferred);
            stringBuilder.AppendFormat("    GA_number_emp_retained: string = '{0}';\n", this.GA_number_emp_retained);
            stringBuilder.AppendFormat("    GA_est_mo_wages: string = '{0}';\n", this.GA_est_mo_wages);
            stringBuilder.AppendFormat("    GA_est_state_wh_tax: string = '{0}';\n", this.GA_est_state_wh_tax);
            stringBuilder.AppendFormat("    HI_pred_unemp_acct_number: string = '{0}';\n", this.HI_pred_unemp_acct_number);
            stringBuilder.AppendFormat("    HI_succ_unemp_acct_number: string = '{0}';\n", this.HI_succ_unemp_acct_number);
            stringBuilder.AppendFormat("    HI_pred_wh_acct_number: string = '{0}';\n", this.HI_pred_wh_acct_number);
            stringBuilder.AppendFormat("    HI_address1: string = '{0}';\n", this.HI_address1);
            stringBuilder.AppendFormat("    HI_city: string = '{0}';\n", this.HI_city);
            stringBuilder.AppendFormat("    HI_zip: string = '{0}';\n", this.HI_zip);
            stringBuilder.AppendFormat("    HI_number_emp_transferred: string = '{0}';\n", this.HI_number_emp_transferred);
            stringBuilder.AppendFormat("    HI_number_emp_retained: string = '{0}';\n", this.HI_number_emp_retained);
            stringBuilder.AppendFormat("    HI_est_mo_wages: string = '{0}';\n", this.HI_est_mo_wages);
            stringBuilder.AppendFormat("    HI_est_state_wh_tax: string = '{0}';\n", this.HI_est_state_wh_tax);
            stringBuilder.AppendFormat("    IA_pred_unemp_acct_number: string = '{0}';\n", this.IA_pred_unemp_acct_number);
            stringBuilder.AppendFormat("    IA_succ_unemp_acct_number: string = '{0}';\n", this.IA_succ_unemp_acct_number);
            stringBuilder.AppendFormat("    IA_pred_wh_acct_number: string = '{0}';\n", this.IA_pred_wh_acct_number);
            stringBuilder.AppendFormat("    IA_address1: string = '{0}';\n", this.IA_address1);
            stringBuilder.AppendFormat("    IA_city: string = '{0}';\n", this.IA_city);
            stringBuilder.AppendFormat("    IA_zip: string = '{0}';\n", this.IA_zip);
            stringBuilder.AppendFormat("    IA_number_emp_transferred: string = '{0}';\n", this.IA_number_emp_transferred);
            stringBuilder.AppendFormat("    IA_number_emp_retained: string = '{0}';\n", this.IA_number_emp_retained);
            stringBuilder.AppendFormat("    IA_est_mo_wages: string = '{0}';\n", this.IA_est_mo_wages);
            stringBuilder.AppendFormat("    IA_est_state_wh_tax: string = '{0}';\n", this.IA_est_state_wh_tax);
            stringBuilder.AppendFormat("    ID_pred_unemp_acct_number: string = '{0}';\n", this.ID_pred_unemp_acct_number);
            stringBuilder.AppendFormat("    ID_succ_unemp_acct_number: string = '{0}';\n", this.ID_succ_unemp_acct_number);
            stringBuilder.AppendFormat("    ID_pred_wh_acct_number: string = '{0}';\n", this.ID_pred_wh_acct_number);
            stringBuilder.AppendFormat("    ID_address1: string = '{0}';\n", this.ID_address1);
            stringBuilder.AppendFormat("    ID_city: string = '{0}';\n", this.ID_city);
            stringBuilder.AppendFormat("    ID_zip: string = '{0}';\n", this.ID_zip);
            stringBuilder.AppendFormat("    ID_number_emp_transferred: string = '{0}';\n", this.ID_number_emp_transferred);
            stringBuilder.AppendFormat("    ID_number_emp_retained: string = '{0}';\n", this.ID_number_emp_retained);
            stringBuilder.AppendFormat("    ID_est_mo_wages: string = '{0}';\n", this.ID_est_mo_wages);
            stringBuilder.AppendFormat("    ID_est_state_wh_tax: string = '{0}';\n", this.ID_est_state_wh_tax);
            stringBuilder.AppendFormat("    IL_pred_unemp_acct_number: string = '{0}';\n", this.IL_pred_unemp_acct_number);
            stringBuilder.AppendFormat("    IL_succ_unemp_acct_number: string = '{0}';\n", this.IL_succ_unemp_acct_number);
            stringBuilder.AppendFormat("    IL_pred_wh_acct_number: string = '{0}';\n", this.IL_pred_wh_acct_number);
            stringBuilder.AppendFormat("    IL_address1: string = '{0}';\n", this.IL_address1);
            stringBuilder.AppendFormat("    IL_city: string = '{0}';\n", this.IL_city);
            stringBuilder.AppendFormat("    IL_zip: string = '{0}';\n", this.IL_zip);
            stringBuilder.AppendFormat("    IL_number_emp_transferred: string = '{0}';\n", this.IL_number_emp_transferred);
            stringBuilder.AppendFormat("    IL_number_emp_retained: string = '{0}';\n", this.IL_number_emp_retained);
            stringBuilder.AppendFormat("    IL_est_mo_wages: string = '{0}';\n", this.IL_est_mo_wages);
            stringBuilder.AppendFormat("    IL_est_state_wh_tax: string = '{0}';\n", this.IL_est_state_wh_tax);
            stringBuilder.AppendFormat("    IN_pred_unemp_acct_number: string = '{0}';\n", this.IN_pred_unemp_acct_number);
            stringBuilder.AppendFormat("    IN_succ_unemp_acct_number: string = '{0}';\n", this.IN_succ_unemp_acct_number);
            stringBuilder.AppendFormat("    IN_pred_wh_acct_number: string = '{0}';\n", this.IN_pred_wh_acct_number);
            stringBuilder.AppendFormat("    IN_address1: string = '{0}';\n", this.IN_address1);
            stringBuilder.AppendFormat("    IN_city: string = '{0}';\n", this.IN_city);
            stringBuilder.AppendFormat("    IN_zip: string = '{0}';\n", this.IN_zip);
            stringBuilder.AppendFormat("    IN_number_emp_transferred: string = '{0}';\n", this.IN_number_emp_transferred);
            stringBuilder.AppendFormat("    IN_number_emp_retained: string = '{0}';\n", this.IN_number_emp_retained);
            stringBuilder.AppendFormat("    IN_est_mo_wages: string = '{0}';\n", this.IN_est_mo_wages);
            stringBuilder.AppendFormat("    IN_est_state_wh_tax: string = '{0}';\n", this.IN_est_state_wh_tax);
            stringBuilder.AppendFormat("    KS_pred_unemp_acct_number: string = '{0}';\n", this.KS_pred_unemp_acct_number);
            stringBuilder.AppendFormat("    KS_succ_unemp_acct_number: string = '{0}';\n", this.KS_succ_unemp_acct_number);
            stringBuilder.AppendFormat("    KS_pred_wh_acct_number: string = '{0}';\n", this.KS_pred_wh_acct_number);
            stringBuilder.AppendFormat("    KS_address1: string = '{0}';\n", this.KS_address1);
            stringBuilder.AppendFormat("    KS_city: string = '{0}';\n", this.KS_city);
            stringBuilder.AppendFormat("    KS_zip: string = '{0}';\n", this.KS_zip);
            stringBuilder.AppendFormat("    KS_number_emp_transferred: string = '{0}';\n", this.KS_number_emp_transferred);
            stringBuilder.AppendFormat("    KS_number_emp_retained: string = '{0}';\n", this.KS_number_emp_retained);
            stringBuilder.AppendFormat("    KS_est_mo_wages: string = '{0}';\n", this.KS_est_mo_wages);
            stringBuilder.AppendFormat("    KS_est_state_wh_tax: string = '{0}';\n", this.KS_est_state_wh_tax);
            stringBuilder.AppendFormat("    KY_pred_unemp_acct_number: string = '{0}';\n", this.KY_pred_unemp_acct_number);
            stringBuilder.AppendFormat("    KY_succ_unemp_acct_number: string = '{0}';\n", this.KY_succ_unemp_acct_number);
            stringBuilder.AppendFormat("    KY_pred_wh_acct_number: string = '{0}';\n", this.KY_pred_wh_acct_number);
            stringBuilder.AppendFormat("    KY_address1: string = '{0}';\n", this.KY_address1);
            stringBuilder.AppendFormat("    KY_city: string = '{0}';\n", this.KY_city);
            stringBuilder.AppendFormat("    KY_zip: string = '{0}';\n", this.KY_zip);
            stringBuilder.AppendFormat("    KY_number_emp_transferred: string = '{0}';\n", this.KY_number_emp_transferred);
            stringBuilder.AppendFormat("    KY_number_emp_retained: string = '{0}';\n", this.KY_number_emp_retained);
            stringBuilder.AppendFormat("    KY_est_mo_wages: string = '{0}';\n", this.KY_est_mo_wages);
            stringBuilder.AppendFormat("    KY_est_state_wh_tax: string = '{0}';\n", this.KY_est_state_wh_tax);
            stringBuilder.AppendFormat("    LA_pred_unemp_acct_number: string = '{0}';\n", this.LA_pred_unemp_acct_number);
            stringBuilder.AppendFormat("    LA_succ_unemp_acct_number: string = '{0}';\n", this.LA_succ_unemp_acct_number);
            stringBuilder.AppendFormat("    LA_pred_wh_acct_number: string = '{0}';\n", this.LA_pred_wh_acct_number);
            stringBuilder.AppendFormat("    LA_address1: string = '{0}';\n", this.LA_address1);
            stringBuilder.AppendFormat("    LA_city: string = '{0}';\n", this.LA_city);
            stringBuilder.AppendFormat("    LA_zip: string = '{0}';\n", this.LA_zip);
            stringBuilder.AppendFormat("    LA_number_emp_transferred: string = '{0}';\n", this.LA_number_emp_transferred);
            stringBuilder.AppendFormat("    LA_number_emp_retained: string = '{0}';\n", this.LA_number_emp_retained);
            stringBuilder.AppendFormat("    LA_est_mo_wages: string = '{0}';\n", this.LA_est_mo_wages);
            stringBuilder.AppendFormat("    LA_est_state_wh_tax: string = '{0}';\n", this.LA_est_state_wh_tax);
            stringBuilder.AppendFormat("    MA_pred_unemp_acct_number: string = '{0}';\n", this.MA_pred_unemp_acct_number);
            stringBuilder.AppendFormat("    MA_succ_unemp_acct_number: string = '{0}';\n", this.MA_succ_unemp_acct_number);
            stringBuilder.AppendFormat("    MA_pred_wh_acct_number: string = '{0}';\n", this.MA_pred_wh_acct_number);
            stringBuilder.AppendFormat("    MA_address1: string = '{0}';\n", this.MA_address1);
            stringBuilder.AppendFormat("    MA_city: string = '{0}';\n", this.MA_city);
            stringBuilder.AppendFormat("    MA_zip: string = '{0}';\n", this.MA_zip);
            stringBuilder.AppendFormat("    MA_number_emp_transferred: string = '{0}';\n", this.MA_number_emp_transferred);
            stringBuilder.AppendFormat("    MA_number_emp_retained: string = '{0}';\n", this.MA_number_emp_retained);
            stringBuilder.AppendFormat("    MA_est_mo_wages: string = '{0}';\n", this.MA_est_mo_wages);
            stringBuilder.AppendFormat("    MA_est_state_wh_tax: string = '{0}';\n", this.MA_est_state_wh_tax);
            stringBuilder.AppendFormat("    MD_pred_unemp_acct_number: string = '{0}';\n", this.MD_pred_unemp_acct_number);
            stringBuilder.AppendFormat("    MD_succ_unemp_acct_number: string = '{0}';\n", this.MD_succ_unemp_acct_number);
            stringBuilder.AppendFormat("    MD_pred_wh_acct_number: string = '{0}';\n", this.MD_pred_wh_acct_number);
            stringBuilder.AppendFormat("    MD_address1: string = '{0}';\n", this.MD_address1);
            stringBuilder.AppendFormat("    MD_city: string = '{0}';\n", this.MD_city);
            stringBuilder.AppendFormat("    MD_zip: string = '{0}';\n", this.MD_zip);
            stringBuilder.AppendFormat("    MD_number_emp_transferred: string = '{0}';\n", this.MD_number_emp_transferred);
            stringBuilder.AppendFormat("    MD_number_emp_retained: string = '{0}';\n", this.MD_number_emp_retained);
            stringBuilder.AppendFormat("    MD_est_mo_wages: string = '{0}';\n", this.MD_est_mo_wages);
            stringBuilder.AppendFormat("    MD_est_state_wh_tax: string = '{0}';\n", this.MD_est_state_wh_tax);
            stringBuilder.AppendFormat("    ME_pred_unemp_acct_number: string = '{0}';\n", this.ME_pred_unemp_acct_number);
            stringBuilder.AppendFormat("    ME_succ_unemp_acct_number: string = '{0}';\n", this.ME_succ_unemp_acct_number);
            stringBuilder.AppendFormat("    ME_pred_wh_acct_number: string = '{0}';\n", this.ME_pred_wh_acct_number);
            stringBuilder.AppendFormat("    ME_address1: string = '{0}';\n", this.ME_address1);
            stringBuilder.AppendFormat("    ME_city: string = '{0}';\n", this.ME_city);
            stringBuilder.AppendFormat("    ME_zip: string = '{0}';\n", this.ME_zip);
            stringBuilder.AppendFormat("    ME_number_emp_transferred: string = '{0}';\n", this.ME_number_emp_transferred);
            stringBuilder.AppendFormat("    ME_number_emp_retained: string = '{0}';\n", this.ME_number_emp_retained);
            stringBuilder.AppendFormat("    ME_est_mo_wages: string = '{0}';\n", this.ME_est_mo_wages);
            stringBuilder.AppendFormat("    ME_est_state_wh_tax: string = '{0}';\n", this.ME_est_state_wh_tax);
            stringBuilder.AppendFormat("    MI_pred_unemp_acct_number: string = '{0}';\n", this.MI_pred_unemp_acct_number);
            stringBuilder.AppendFormat("    MI_succ_unemp_acct_number: string = '{0}';\n", this.MI_succ_unemp_acct_number);
            stringBuilder.AppendFormat("    MI_pred_wh_acct_number: string = '{0}';\n", this.MI_pred_wh_acct_number);
            stringBuilder.AppendFormat("    MI_address1: string = '{0}';\n", this.MI_address1);
            stringBuilder.AppendFormat("    MI_city: string = '{0}';\n", this.MI_city);
            stringBuilder.AppendFormat("    MI_zip: string = '{0}';\n", this.MI_zip);
            stringBuilder.AppendFormat("    MI_number_emp_transferred: string = '{0}';\n", this.MI_number_emp_transferred);
            stringBuilder.AppendFormat("    MI_number_emp_retained: string = '{0}';\n", this.MI_number_emp_retained);
            stringBuilder.AppendFormat("    MI_est_mo_wages: string = '{0}';\n", this.MI_est_mo_wages);
            stringBuilder.AppendFormat("    MI_est_state_wh_tax: string = '{0}';\n", this.MI_est_state_wh_tax);
            stringBuilder.AppendFormat("    MN_pred_unemp_acct_number: string = '{0}';\n", this.MN_pred_unemp_acct_number);
            stringBuilder.AppendFormat("    MN_succ_unemp_acct_number: string = '{0}';\n", this.MN_succ_unemp_acct_number);
            stringBuilder.AppendFormat("    MN_pred_wh_acct_number: string = '{0}';\n", this.MN_pred_wh_acct_number);
            stringBuilder.AppendFormat("    MN_address1: string = '{0}';\n", this.MN_address1);
            stringBuilder.AppendFormat("    MN_city: string = '{0}';\n", this.MN_city);
            stringBuilder.AppendFormat("    MN_zip: string = '{0}';\n", this.MN_zip);
            stringBuilder.AppendFormat("    MN_number_emp_transferred: string = '{0}';\n", this.MN_number_emp_transferred);
            stringBuilder.AppendFormat("    MN_number_emp_retained: string = '{0}';\n", this.MN_number_emp_retained);
            stringBuilder.AppendFormat("    MN_est_mo_wages: string = '{0}';\n", this.MN_est_mo_wages);
            stringBuilder.AppendFormat("    MN_est_state_wh_tax: string = '{0}';\n", this.MN_est_state_wh_tax);
            stringBuilder.AppendFormat("    MO_pred_unemp_acct_number: string = '{0}';\n", this.MO_pred_unemp_acct_number);
            stringBuilder.AppendFormat("    MO_succ_unemp_acct_number: string = '{0}';\n", this.MO_succ_unemp_acct_number);
            stringBuilder.AppendFormat("    MO_pred_wh_acct_number: string = '{0}';\n", this.MO_pred_wh_acct_number);
            stringBuilder.AppendFormat("    MO_address1: string = '{0}';\n", this.MO_address1);
            stringBuilder.AppendFormat("    MO_city: string = '{0}';\n", this.MO_city);
            stringBuilder.AppendFormat("    MO_zip: string = '{0}';\n", this.MO_zip);
            stringBuilder.AppendFormat("    MO_number_emp_transferred: string = '{0}';\n", this.MO_number_emp_transferred);
            stringBuilder.AppendFormat("    MO_number_emp_retained: string = '{0}';\n", this.MO_number_emp_retained);
            stringBuilder.AppendFormat("    MO_est_mo_wages: string = '{0}';\n", this.MO_est_mo_wages);
            stringBuilder.AppendFormat("    MO_est_state_wh_tax: string = '{0}';\n", this.MO_est_state_wh_tax);
            stringBuilder.AppendFormat("    MS_pred_unemp_acct_number: string = '{0}';\n", this.MS_pred_unemp_acct_number);
            stringBuilder.AppendFormat("    MS_succ_unemp_acct_number: string = '{0}';\n", this.MS_succ_unemp_acct_number);
            stringBuilder.AppendFormat("    MS_pred_wh_acct_number: string = '{0}';\n", this.MS_pred_wh_acct_number);
            stringBuilder.AppendFormat("    MS_address1: string = '{0}';\n", this.MS_address1);
            stringBuilder.AppendFormat("    MS_city: string = '{0}';\n", this.MS_city);
            stringBuilder.AppendFormat("    MS_zip: string = '{0}';\n", this.MS_zip);
            stringBuilder.AppendFormat("    MS_number_emp_transferred: string = '{0}';\n", this.MS_number_emp_transferred);
            stringBuilder.AppendFormat("    MS_number_emp_retained: string = '{0}';\n", this.MS_number_emp_retained);
            stringBuilder.AppendFormat("    MS_est_mo_wages: string = '{0}';\n", this.MS_est_mo_wages);
            stringBuilder.AppendFormat("    MS_est_state_wh_tax: string = '{0}';\n", this.MS_est_state_wh_tax);
            stringBuilder.AppendFormat("    MT_pred_unemp_acct_number: string = '{0}';\n", this.MT_pred_unemp_acct_number);
            stringBuilder.AppendFormat("    MT_succ_unemp_acct_number: string = '{0}';\n", this.MT_succ_unemp_acct_number);
            stringBuilder.AppendFormat("    MT_pred_wh_acct_number: string = '{0}';\n", this.MT_pred_wh_acct_number);
            stringBuilder.AppendFormat("    MT_address1: string = '{0}';\n", this.MT_address1);
            stringBuilder.AppendFormat("    MT_city: string = '{0}';\n", this.MT_city);
            stringBuilder.AppendFormat("    MT_zip: string = '{0}';\n", this.MT_zip);
            stringBuilder.AppendFormat("    MT_number_emp_transferred: string = '{0}';\n", this.MT_number_emp_transferred);
            stringBuilder.AppendFormat("    MT_number_emp_retained: string = '{0}';\n", this.MT_number_emp_retained);
            stringBuilder.AppendFormat("    MT_est_mo_wages: string = '{0}';\n", this.MT_est_mo_wages);
            stringBuilder.AppendFormat("    MT_est_state_wh_tax: string = '{0}';\n", this.MT_est_state_wh_tax);
            stringBuilder.AppendFormat("    NC_pred_unemp_acct_number: string = '{0}';\n", this.NC_pred_unemp_acct_number);
            stringBuilder.AppendFormat("    NC_succ_unemp_acct_number: string = '{0}';\n", this.NC_succ_unemp_acct_number);
            stringBuilder.AppendFormat("    NC_pred_wh_acct_number: string = '{0}';\n", this.NC_pred_wh_acct_number);
            stringBuilder.AppendFormat("    NC_address1: string = '{0}';\n", this.NC_address1);
            stringBuilder.AppendFormat("    NC_city: string = '{0}';\n", this.NC_city);
            stringBuilder.AppendFormat("    NC_zip: string = '{0}';\n", this.NC_zip);
            stringBuilder.AppendFormat("    NC_number_emp_transferred: string = '{0}';\n", this.NC_number_emp_transferred);
            stringBuilder.AppendFormat("    NC_number_emp_retained: string = '{0}';\n", this.NC_number_emp_retained);
            stringBuilder.AppendFormat("    NC_est_mo_wages: string = '{0}';\n", this.NC_est_mo_wages);
            stringBuilder.AppendFormat("    NC_est_state_wh_tax: string = '{0}';\n", this.NC_est_state_wh_tax);
            stringBuilder.AppendFormat("    ND_pred_unemp_acct_number: string = '{0}';\n", this.ND_pred_unemp_acct_number);
            stringBuilder.AppendFormat("    ND_succ_unemp_acct_number: string = '{0}';\n", this.ND_succ_unemp_acct_number);
            stringBuilder.AppendFormat("    ND_pred_wh_acct_number: string = '{0}';\n", this.ND_pred_wh_acct_number);
            stringBuilder.AppendFormat("    ND_address1: string = '{0}';\n", this.ND_address1);
            stringBuilder.AppendFormat("    ND_city: string = '{0}';\n", this.ND_city);
            stringBuilder.AppendFormat("    ND_zip: string = '{0}';\n", this.ND_zip);
            stringBuilder.AppendFormat("    ND_number_emp_transferred: string = '{0}';\n", this.ND_number_emp_transferred);
            stringBuilder.AppendFormat("    ND_number_emp_retained: string = '{0}';\n", this.ND_number_emp_retained);
            stringBuilder.AppendFormat("    ND_est_mo_wages: string = '{0}';\n", this.ND_est_mo_wages);
            stringBuilder.AppendFormat("    ND_est_state_wh_tax: string = '{0}';\n", this.ND_est_state_wh_tax);
            stringBuilder.AppendFormat("    NE_pred_unemp_acct_number: string = '{0}';\n", this.NE_pred_unemp_acct_number);
            stringBuilder.AppendFormat("    NE_succ_unemp_acct_number: string = '{0}';\n", this.NE_succ_unemp_acct_number);
            stringBuilder.AppendFormat("    NE_pred_wh_acct_number: string = '{0}';\n", this.NE_pred_wh_acct_number);
            stringBuilder.AppendFormat("    NE_address1: string = '{0}';\n", this.NE_address1);
            stringBuilder.AppendFormat("    NE_city: string = '{0}';\n", this.NE_city);
            stringBuilder.AppendFormat("    NE_zip: string = '{0}';\n", this.NE_zip);
            stringBuilder.AppendFormat("    NE_number_emp_transferred: string = '{0}';\n", this.NE_number_emp_transferred);
            stringBuilder.AppendFormat("    NE_number_emp_retained: string = '{0}';\n", this.NE_number_emp_retained);
            stringBuilder.AppendFormat("    NE_est_mo_wages: string = '{0}';\n", this.NE_est_mo_wages);
            stringBuilder.AppendFormat("    NE_est_state_wh_tax: string = '{0}';\n", this.NE_est_state_wh_tax);
            stringBuilder.AppendFormat("    NH_pred_unemp_acct_number: string = '{0}';\n", this.NH_pred_unemp_acct_number);
            stringBuilder.AppendFormat("    NH_succ_unemp_acct_number: string = '{0}';\n", this.NH_succ_unemp_acct_number);
            stringBuilder.AppendFormat("    NH_pred_wh_acct_number: string = '{0}';\n", this.NH_pred_wh_acct_number);
            stringBuilder.AppendFormat("    NH_address1: string = '{0}';\n", this.NH_address1);
            stringBuilder.AppendFormat("    NH_city: string = '{0}';\n", this.NH_city);
            stringBuilder.AppendFormat("    NH_zip: string = '{0}';\n", this.NH_zip);
            stringBuilder.AppendFormat("    NH_number_emp_transferred: string = '{0}';\n", this.NH_number_emp_transferred);
            stringBuilder.AppendFormat("    NH_number_emp_retained: string = '{0}';\n", this.NH_number_emp_retained);
            stringBuilder.AppendFormat("    NH_est_mo_wages: string = '{0}';\n", this.NH_est_mo_wages);
            stringBuilder.AppendFormat("    NH_est_state_wh_tax: string = '{0}';\n", this.NH_est_state_wh_tax);
            stringBuilder.AppendFormat("    NJ_pred_unemp_acct_number: string = '{0}';\n", this.NJ_pred_unemp_acct_number);
            stringBuilder.AppendFormat("    NJ_succ_unemp_acct_number: string = '{0}';\n", this.NJ_succ_unemp_acct_number);
            stringBuilder.AppendFormat("    NJ_pred_wh_acct_number: string = '{0}';\n", this.NJ_pred_wh_acct_number);
            stringBuilder.AppendFormat("    NJ_address1: string = '{0}';\n", this.NJ_address1);
            stringBuilder.AppendFormat("    NJ_city: string = '{0}';\n", this.NJ_city);
            stringBuilder.AppendFormat("    NJ_zip: string = '{0}';\n", this.NJ_zip);
            stringBuilder.AppendFormat("    NJ_number_emp_transferred: string = '{0}';\n", this.NJ_number_emp_transferred);
            stringBuilder.AppendFormat("    NJ_number_emp_retained: string = '{0}';\n", this.NJ_number_emp_retained);
            stringBuilder.AppendFormat("    NJ_est_mo_wages: string = '{0}';\n", this.NJ_est_mo_wages);
            stringBuilder.AppendFormat("    NJ_est_state_wh_tax: string = '{0}';\n", this.NJ_est_state_wh_tax);
            stringBuilder.AppendFormat("    NM_pred_unemp_acct_number: string = '{0}';\n", this.NM_pred_unemp_acct_number);
            stringBuilder.AppendFormat("    NM_succ_unemp_acct_number: string = '{0}';\n", this.NM_succ_unemp_acct_number);
            stringBuilder.AppendFormat("    NM_pred_wh_acct_number: string = '{0}';\n", this.NM_pred_wh_acct_number);
            stringBuilder.AppendFormat("    NM_address1: string = '{0}';\n", this.NM_address1);
            stringBuilder.AppendFormat("    NM_city: string = '{0}';\n", this.NM_city);
            stringBuilder.AppendFormat("    NM_zip: string = '{0}';\n", this.NM_zip);
            stringBuilder.AppendFormat("    NM_number_emp_transferred: string = '{0}';\n", this.NM_number_emp_transferred);
            stringBuilder.AppendFormat("    NM_number_emp_retained: string = '{0}';\n", this.NM_number_emp_retained);
            stringBuilder.AppendFormat("    NM_est_mo_wages: string = '{0}';\n", this.NM_est_mo_wages);
            stringBuilder.AppendFormat("    NM_est_state_wh_tax: string = '{0}';\n", this.NM_est_state_wh_tax);
            stringBuilder.AppendFormat("    NV_pred_unemp_acct_number: string = '{0}';\n", this.NV_pred_unemp_acct_number);
            stringBuilder.AppendFormat("    NV_succ_unemp_acct_number: string = '{0}';\n", this.NV_succ_unemp_acct_number);
            stringBuilder.AppendFormat("    NV_pred_wh_acct_number: string = '{0}';\n", this.NV_pred_wh_acct_number);
            stringBuilder.AppendFormat("    NV_address1: string = '{0}';\n", this.NV_address1);
            stringBuilder.AppendFormat("    NV_city: string = '{0}';\n", this.NV_city);
            stringBuilder.AppendFormat("    NV_zip: string = '{0}';\n", this.NV_zip);
            stringBuilder.AppendFormat("    NV_number_emp_transferred: string = '{0}';\n", this.NV_number_emp_transferred);
            stringBuilder.AppendFormat("    NV_number_emp_retained: string = '{0}';\n", this.NV_number_emp_retained);
            stringBuilder.AppendFormat("    NV_est_mo_wages: string = '{0}';\n", this.NV_est_mo_wages);
            stringBuilder.AppendFormat("    NV_est_state_wh_tax: string = '{0}';\n", this.NV_est_state_wh_tax);
            stringBuilder.AppendFormat("    NY_pred_unemp_acct_number: string = '{0}';\n", this.NY_pred_unemp_acct_number);
            stringBuilder.AppendFormat("    NY_succ_unemp_acct_number: string = '{0}';\n", this.NY_succ_unemp_acct_number);
            stringBuilder.AppendFormat("    NY_pred_wh_acct_number: string = '{0}';\n", this.NY_pred_wh_acct_number);
            stringBuilder.AppendFormat("    NY_address1: string = '{0}';\n", this.NY_address1);
            stringBuilder.AppendFormat("    NY_city: string = '{0}';\n", this.NY_city);
            stringBuilder.AppendFormat("    NY_zip: string = '{0}';\n", this.NY_zip);
            stringBuilder.AppendFormat("    NY_number_emp_transferred: string = '{0}';\n", this.NY_number_emp_transferred);
            stringBuilder.AppendFormat("    NY_number_emp_retained: string = '{0}';\n", this.NY_number_emp_retained);
            stringBuilder.AppendFormat("    NY_est_mo_wages: string = '{0}';\n", this.NY_est_mo_wages);
            stringBuilder.AppendFormat("    NY_est_state_wh_tax: string = '{0}';\n", this.NY_est_state_wh_tax);
            stringBuilder.AppendFormat("    OH_pred_unemp_acct_number: string = '{0}';\n", this.OH_pred_unemp_acct_number);
            stringBuilder.AppendFormat("    OH_succ_unemp_acct_number: string = '{0}';\n", this.OH_succ_unemp_acct_number);
            stringBuilder.AppendFormat("    OH_pred_wh_acct_number: string = '{0}';\n", this.OH_pred_wh_acct_number);
            stringBuilder.AppendFormat("    OH_address1: string = '{0}';\n", this.OH_address1);
            stringBuilder.AppendFormat("    OH_city: string = '{0}';\n", this.OH_city);
            stringBuilder.AppendFormat("    OH_zip: string = '{0}';\n", this.OH_zip);
            stringBuilder.AppendFormat("    OH_number_emp_transferred: string = '{0}';\n", this.OH_number_emp_transferred);
            stringBuilder.AppendFormat("    OH_number_emp_retained: string = '{0}';\n", this.OH_number_emp_retained);
            stringBuilder.AppendFormat("    OH_est_mo_wages: string = '{0}';\n", this.OH_est_mo_wages);
            stringBuilder.AppendFormat("    OH_est_state_wh_tax: string = '{0}';\n", this.OH_est_state_wh_tax);
            stringBuilder.AppendFormat("    OK_pred_unemp_acct_number: string = '{0}';\n", this.OK_pred_unemp_acct_number);
            stringBuilder.AppendFormat("    OK_succ_unemp_acct_number: string = '{0}';\n", this.OK_succ_unemp_acct_number);
            stringBuilder.AppendFormat("    OK_pred_wh_acct_number: string = '{0}';\n", this.OK_pred_wh_acct_number);
            stringBuilder.AppendFormat("    OK_address1: string = '{0}';\n", this.OK_address1);
            stringBuilder.AppendFormat("    OK_city: string = '{0}';\n", this.OK_city);
            stringBuilder.AppendFormat("    OK_zip: string = '{0}';\n", this.OK_zip);
            stringBuilder.AppendFormat("    OK_number_emp_transferred: string = '{0}';\n", this.OK_number_emp_transferred);
            stringBuilder.AppendFormat("    OK_number_emp_retained: string = '{0}';\n", this.OK_number_emp_retained);
            stringBuilder.AppendFormat("    OK_est_mo_wages: string = '{0}';\n", this.OK_est_mo_wages);
            stringBuilder.AppendFormat("    OK_est_state_wh_tax: string = '{0}';\n", this.OK_est_state_wh_tax);
            stringBuilder.AppendFormat("    OR_pred_unemp_acct_number: string = '{0}';\n", this.OR_pred_unemp_acct_number);
            stringBuilder.AppendFormat("    OR_succ_unemp_acct_number: string = '{0}';\n", this.OR_succ_unemp_acct_number);
            stringBuilder.AppendFormat("    OR_pred_wh_acct_number: string = '{0}';\n", this.OR_pred_wh_acct_number);
            stringBuilder.AppendFormat("    OR_address1: string = '{0}';\n", this.OR_address1);
            stringBuilder.AppendFormat("    OR_city: string = '{0}';\n", this.OR_city);
            stringBuilder.AppendFormat("    OR_zip: string = '{0}';\n", this.OR_zip);
            stringBuilder.AppendFormat("    OR_number_emp_transferred: string = '{0}';\n", this.OR_number_emp_transferred);
            stringBuilder.AppendFormat("    OR_number_emp_retained: string = '{0}';\n", this.OR_number_emp_retained);
            stringBuilder.AppendFormat("    OR_est_mo_wages: string = '{0}';\n", this.OR_est_mo_wages);
            stringBuilder.AppendFormat("    OR_est_state_wh_tax: string = '{0}';\n", this.OR_est_state_wh_tax);
            stringBuilder.AppendFormat("    PA_pred_unemp_acct_number: string = '{0}';\n", this.PA_pred_unemp_acct_number);
            stringBuilder.AppendFormat("    PA_succ_unemp_acct_number: string = '{0}';\n", this.PA_succ_unemp_acct_number);
            stringBuilder.AppendFormat("    PA_pred_wh_acct_number: string = '{0}';\n", this.PA_pred_wh_acct_number);
            stringBuilder.AppendFormat("    PA_address1: string = '{0}';\n", this.PA_address1);
            stringBuilder.AppendFormat("    PA_city: string = '{0}';\n", this.PA_city);
            stringBuilder.AppendFormat("    PA_zip: string = '{0}';\n", this.PA_zip);
            stringBuilder.AppendFormat("    PA_number_emp_transferred: string = '{0}';\n", this.PA_number_emp_transferred);
            stringBuilder.AppendFormat("    PA_number_emp_retained: string = '{0}';\n", this.PA_number_emp_retained);
            stringBuilder.AppendFormat("    PA_est_mo_wages: string = '{0}';\n", this.PA_est_mo_wages);
            stringBuilder.AppendFormat("    PA_est_state_wh_tax: string = '{0}';\n", this.PA_est_state_wh_tax);
            // PR and VI sit in code order among the states and carry the same ten keys.
            stringBuilder.AppendFormat("    PR_pred_unemp_acct_number: string = '{0}';\n", this.PR_pred_unemp_acct_number);
            stringBuilder.AppendFormat("    PR_succ_unemp_acct_number: string = '{0}';\n", this.PR_succ_unemp_acct_number);
            stringBuilder.AppendFormat("    PR_pred_wh_acct_number: string = '{0}';\n", this.PR_pred_wh_acct_number);
            stringBuilder.AppendFormat("    PR_address1: string = '{0}';\n", this.PR_address1);
            stringBuilder.AppendFormat("    PR_city: string = '{0}';\n", this.PR_city);
            stringBuilder.AppendFormat("    PR_zip: string = '{0}';\n", this.PR_zip);
            stringBuilder.AppendFormat("    PR_number_emp_transferred: string = '{0}';\n", this.PR_number_emp_transferred);
            stringBuilder.AppendFormat("    PR_number_emp_retained: string = '{0}';\n", this.PR_number_emp_retained);
            stringBuilder.AppendFormat("    PR_est_mo_wages: string = '{0}';\n", this.PR_est_mo_wages);
            stringBuilder.AppendFormat("    PR_est_state_wh_tax: string = '{0}';\n", this.PR_est_state_wh_tax);
            stringBuilder.AppendFormat("    RI_pred_unemp_acct_number: string = '{0}';\n", this.RI_pred_unemp_acct_number);
            stringBuilder.AppendFormat("    RI_succ_unemp_acct_number: string = '{0}';\n", this.RI_succ_unemp_acct_number);
            stringBuilder.AppendFormat("    RI_pred_wh_acct_number: string = '{0}';\n", this.RI_pred_wh_acct_number);
            stringBuilder.AppendFormat("    RI_address1: string = '{0}';\n", this.RI_address1);
            stringBuilder.AppendFormat("    RI_city: string = '{0}';\n", this.RI_city);
            stringBuilder.AppendFormat("    RI_zip: string = '{0}';\n", this.RI_zip);
            stringBuilder.AppendFormat("    RI_number_emp_transferred: string = '{0}';\n", this.RI_number_emp_transferred);
            stringBuilder.AppendFormat("    RI_number_emp_retained: string = '{0}';\n", this.RI_number_emp_retained);
            stringBuilder.AppendFormat("    RI_est_mo_wages: string = '{0}';\n", this.RI_est_mo_wages);
            stringBuilder.AppendFormat("    RI_est_state_wh_tax: string = '{0}';\n", this.RI_est_state_wh_tax);
            stringBuilder.AppendFormat("    SC_pred_unemp_acct_number: string = '{0}';\n", this.SC_pred_unemp_acct_number);
            stringBuilder.AppendFormat("    SC_succ_unemp_acct_number: string = '{0}';\n", this.SC_succ_unemp_acct_number);
            stringBuilder.AppendFormat("    SC_pred_wh_acct_number: string = '{0}';\n", this.SC_pred_wh_acct_number);
            stringBuilder.AppendFormat("    SC_address1: string = '{0}';\n", this.SC_address1);
            stringBuilder.AppendFormat("    SC_city: string = '{0}';\n", this.SC_city);
            stringBuilder.AppendFormat("    SC_zip: string = '{0}';\n", this.SC_zip);
            stringBuilder.AppendFormat("    SC_number_emp_transferred: string = '{0}';\n", this.SC_number_emp_transferred);
            stringBuilder.AppendFormat("    SC_number_emp_retained: string = '{0}';\n", this.SC_number_emp_retained);
            stringBuilder.AppendFormat("    SC_est_mo_wages: string = '{0}';\n", this.SC_est_mo_wages);
            stringBuilder.AppendFormat("    SC_est_state_wh_tax: string = '{0}';\n", this.SC_est_state_wh_tax);
            stringBuilder.AppendFormat("    SD_pred_unemp_acct_number: string = '{0}';\n", this.SD_pred_unemp_acct_number);
            stringBuilder.AppendFormat("    SD_succ_unemp_acct_number: string = '{0}';\n", this.SD_succ_unemp_acct_number);
            stringBuilder.AppendFormat("    SD_pred_wh_acct_number: string = '{0}';\n", this.SD_pred_wh_acct_number);
            stringBuilder.AppendFormat("    SD_address1: string = '{0}';\n", this.SD_address1);
            stringBuilder.AppendFormat("    SD_city: string = '{0}';\n", this.SD_city);
            stringBuilder.AppendFormat("    SD_zip: string = '{0}';\n", this.SD_zip);
            stringBuilder.AppendFormat("    SD_number_emp_transferred: string = '{0}';\n", this.SD_number_emp_transferred);
            stringBuilder.AppendFormat("    SD_number_emp_retained: string = '{0}';\n", this.SD_number_emp_retained);
            stringBuilder.AppendFormat("    SD_est_mo_wages: string = '{0}';\n", this.SD_est_mo_wages);
            stringBuilder.AppendFormat("    SD_est_state_wh_tax: string = '{0}';\n", this.SD_est_state_wh_tax);
            stringBuilder.AppendFormat("    TN_pred_unemp_acct_number: string = '{0}';\n", this.TN_pred_unemp_acct_number);
            stringBuilder.AppendFormat("    TN_succ_unemp_acct_number: string = '{0}';\n", this.TN_succ_unemp_acct_number);
            stringBuilder.AppendFormat("    TN_pred_wh_acct_number: string = '{0}';\n", this.TN_pred_wh_acct_number);
            stringBuilder.AppendFormat("    TN_address1: string = '{0}';\n", this.TN_address1);
            stringBuilder.AppendFormat("    TN_city: string = '{0}';\n", this.TN_city);
            stringBuilder.AppendFormat("    TN_zip: string = '{0}';\n", this.TN_zip);
            stringBuilder.AppendFormat("    TN_number_emp_transferred: string = '{0}';\n", this.TN_number_emp_transferred);
            stringBuilder.AppendFormat("    TN_number_emp_retained: string = '{0}';\n", this.TN_number_emp_retained);
            stringBuilder.AppendFormat("    TN_est_mo_wages: string = '{0}';\n", this.TN_est_mo_wages);
            stringBuilder.AppendFormat("    TN_est_state_wh_tax: string = '{0}';\n", this.TN_est_state_wh_tax);
            stringBuilder.AppendFormat("    TX_pred_unemp_acct_number: string = '{0}';\n", this.TX_pred_unemp_acct_number);
            stringBuilder.AppendFormat("    TX_succ_unemp_acct_number: string = '{0}';\n", this.TX_succ_unemp_acct_number);
            stringBuilder.AppendFormat("    TX_pred_wh_acct_number: string = '{0}';\n", this.TX_pred_wh_acct_number);
            stringBuilder.AppendFormat("    TX_address1: string = '{0}';\n", this.TX_address1);
            stringBuilder.AppendFormat("    TX_city: string = '{0}';\n", this.TX_city);
            stringBuilder.AppendFormat("    TX_zip: string = '{0}';\n", this.TX_zip);
            stringBuilder.AppendFormat("    TX_number_emp_transferred: string = '{0}';\n", this.TX_number_emp_transferred);
            stringBuilder.AppendFormat("    TX_number_emp_retained: string = '{0}';\n", this.TX_number_emp_retained);
            stringBuilder.AppendFormat("    TX_est_mo_wages: string = '{0}';\n", this.TX_est_mo_wages);
            stringBuilder.AppendFormat("    TX_est_state_wh_tax: string = '{0}';\n", this.TX_est_state_wh_tax);
            stringBuilder.AppendFormat("    UT_pred_unemp_acct_number: string = '{0}';\n", this.UT_pred_unemp_acct_number);
            stringBuilder.AppendFormat("    UT_succ_unemp_acct_number: string = '{0}';\n", this.UT_succ_unemp_acct_number);
            stringBuilder.AppendFormat("    UT_pred_wh_acct_number: string = '{0}';\n", this.UT_pred_wh_acct_number);
            stringBuilder.AppendFormat("    UT_address1: string = '{0}';\n", this.UT_address1);
            stringBuilder.AppendFormat("    UT_city: string = '{0}';\n", this.UT_city);
            stringBuilder.AppendFormat("    UT_zip: string = '{0}';\n", this.UT_zip);
            stringBuilder.AppendFormat("    UT_number_emp_transferred: string = '{0}';\n", this.UT_number_emp_transferred);
            stringBuilder.AppendFormat("    UT_number_emp_retained: string = '{0}';\n", this.UT_number_emp_retained);
            stringBuilder.AppendFormat("    UT_est_mo_wages: string = '{0}';\n", this.UT_est_mo_wages);
            stringBuilder.AppendFormat("    UT_est_state_wh_tax: string = '{0}';\n", this.UT_est_state_wh_tax);
            stringBuilder.AppendFormat("    VA_pred_unemp_acct_number: string = '{0}';\n", this.VA_pred_unemp_acct_number);
            stringBuilder.AppendFormat("    VA_succ_unemp_acct_number: string = '{0}';\n", this.VA_succ_unemp_acct_number);
            stringBuilder.AppendFormat("    VA_pred_wh_acct_number: string = '{0}';\n", this.VA_pred_wh_acct_number);
            stringBuilder.AppendFormat("    VA_address1: string = '{0}';\n", this.VA_address1);
            stringBuilder.AppendFormat("    VA_city: string = '{0}';\n", this.VA_city);
            stringBuilder.AppendFormat("    VA_zip: string = '{0}';\n", this.VA_zip);
            stringBuilder.AppendFormat("    VA_number_emp_transferred: string = '{0}';\n", this.VA_number_emp_transferred);
            stringBuilder.AppendFormat("    VA_number_emp_retained: string = '{0}';\n", this.VA_number_emp_retained);
            stringBuilder.AppendFormat("    VA_est_mo_wages: string = '{0}';\n", this.VA_est_mo_wages);
            stringBuilder.AppendFormat("    VA_est_state_wh_tax: string = '{0}';\n", this.VA_est_state_wh_tax);
            stringBuilder.AppendFormat("    VI_pred_unemp_acct_number: string = '{0}';\n", this.VI_pred_unemp_acct_number);
            stringBuilder.AppendFormat("    VI_succ_unemp_acct_number: string = '{0}';\n", this.VI_succ_unemp_acct_number);
            stringBuilder.AppendFormat("    VI_pred_wh_acct_number: string = '{0}';\n", this.VI_pred_wh_acct_number);
            stringBuilder.AppendFormat("    VI_address1: string = '{0}';\n", this.VI_address1);
            stringBuilder.AppendFormat("    VI_city: string = '{0}';\n", this.VI_city);
            stringBuilder.AppendFormat("    VI_zip: string = '{0}';\n", this.VI_zip);
            stringBuilder.AppendFormat("    VI_number_emp_transferred: string = '{0}';\n", this.VI_number_emp_transferred);
            stringBuilder.AppendFormat("    VI_number_emp_retained: string = '{0}';\n", this.VI_number_emp_retained);
            stringBuilder.AppendFormat("    VI_est_mo_wages: string = '{0}';\n", this.VI_est_mo_wages);
            stringBuilder.AppendFormat("    VI_est_state_wh_tax: string = '{0}';\n", this.VI_est_state_wh_tax);
            stringBuilder.AppendFormat("    VT_pred_unemp_acct_number: string = '{0}';\n", this.VT_pred_unemp_acct_number);
            stringBuilder.AppendFormat("    VT_succ_unemp_acct_number: string = '{0}';\n", this.VT_succ_unemp_acct_number);
            stringBuilder.AppendFormat("    VT_pred_wh_acct_number: string = '{0}';\n", this.VT_pred_wh_acct_number);
            stringBuilder.AppendFormat("    VT_address1: string = '{0}';\n", this.VT_address1);
            stringBuilder.AppendFormat("    VT_city: string = '{0}';\n", this.VT_city);
            stringBuilder.AppendFormat("    VT_zip: string = '{0}';\n", this.VT_zip);
            stringBuilder.AppendFormat("    VT_number_emp_transferred: string = '{0}';\n", this.VT_number_emp_transferred);
            stringBuilder.AppendFormat("    VT_number_emp_retained: string = '{0}';\n", this.VT_number_emp_retained);
            stringBuilder.AppendFormat("    VT_est_mo_wages: string = '{0}';\n", this.VT_est_mo_wages);
            stringBuilder.AppendFormat("    VT_est_state_wh_tax: string = '{0}';\n", this.VT_est_state_wh_tax);
            stringBuilder.AppendFormat("    WA_pred_unemp_acct_number: string = '{0}';\n", this.WA_pred_unemp_acct_number);
            stringBuilder.AppendFormat("    WA_succ_unemp_acct_number: string = '{0}';\n", this.WA_succ_unemp_acct_number);
            stringBuilder.AppendFormat("    WA_pred_wh_acct_number: string = '{0}';\n", this.WA_pred_wh_acct_number);
            stringBuilder.AppendFormat("    WA_address1: string = '{0}';\n", this.WA_address1);
            stringBuilder.AppendFormat("    WA_city: string = '{0}';\n", this.WA_city);
            stringBuilder.AppendFormat("    WA_zip: string = '{0}';\n", this.WA_zip);
            stringBuilder.AppendFormat("    WA_number_emp_transferred: string = '{0}';\n", this.WA_number_emp_transferred);
            stringBuilder.AppendFormat("    WA_number_emp_retained: string = '{0}';\n", this.WA_number_emp_retained);
            stringBuilder.AppendFormat("    WA_est_mo_wages: string = '{0}';\n", this.WA_est_mo_wages);
            stringBuilder.AppendFormat("    WA_est_state_wh_tax: string = '{0}';\n", this.WA_est_state_wh_tax);
            stringBuilder.AppendFormat("    WI_pred_unemp_acct_number: string = '{0}';\n", this.WI_pred_unemp_acct_number);
            stringBuilder.AppendFormat("    WI_succ_unemp_acct_number: string = '{0}';\n", this.WI_succ_unemp_acct_number);
            stringBuilder.AppendFormat("    WI_pred_wh_acct_number: string = '{0}';\n", this.WI_pred_wh_acct_number);
            stringBuilder.AppendFormat("    WI_address1: string = '{0}';\n", this.WI_address1);
            stringBuilder.AppendFormat("    WI_city: string = '{0}';\n", this.WI_city);
            stringBuilder.AppendFormat("    WI_zip: string = '{0}';\n", this.WI_zip);
            stringBuilder.AppendFormat("    WI_number_emp_transferred: string = '{0}';\n", this.WI_number_emp_transferred);
            stringBuilder.AppendFormat("    WI_number_emp_retained: string = '{0}';\n", this.WI_number_emp_retained);
            stringBuilder.AppendFormat("    WI_est_mo_wages: string = '{0}';\n", this.WI_est_mo_wages);
            stringBuilder.AppendFormat("    WI_est_state_wh_tax: string = '{0}';\n", this.WI_est_state_wh_tax);
            stringBuilder.AppendFormat("    WV_pred_unemp_acct_number: string = '{0}';\n", this.WV_pred_unemp_acct_number);
            stringBuilder.AppendFormat("    WV_succ_unemp_acct_number: string = '{0}';\n", this.WV_succ_unemp_acct_number);
            stringBuilder.AppendFormat("    WV_pred_wh_acct_number: string = '{0}';\n", this.WV_pred_wh_acct_number);
            stringBuilder.AppendFormat("    WV_address1: string = '{0}';\n", this.WV_address1);
            stringBuilder.AppendFormat("    WV_city: string = '{0}';\n", this.WV_city);
            stringBuilder.AppendFormat("    WV_zip: string = '{0}';\n", this.WV_zip);
            stringBuilder.AppendFormat("    WV_number_emp_transferred: string = '{0}';\n", this.WV_number_emp_transferred);
            stringBuilder.AppendFormat("    WV_number_emp_retained: string = '{0}';\n", this.WV_number_emp_retained);
            stringBuilder.AppendFormat("    WV_est_mo_wages: string = '{0}';\n", this.WV_est_mo_wages);
            stringBuilder.AppendFormat("    WV_est_state_wh_tax: string = '{0}';\n", this.WV_est_state_wh_tax);
            stringBuilder.AppendFormat("    WY_pred_unemp_acct_number: string = '{0}';\n", this.WY_pred_unemp_acct_number);
            stringBuilder.AppendFormat("    WY_succ_unemp_acct_number: string = '{0}';\n", this.WY_succ_unemp_acct_number);
            stringBuilder.AppendFormat("    WY_pred_wh_acct_number: string = '{0}';\n", this.WY_pred_wh_acct_number);
            stringBuilder.AppendFormat("    WY_address1: string = '{0}';\n", this.WY_address1);
            stringBuilder.AppendFormat("    WY_city: string = '{0}';\n", this.WY_city);
            stringBuilder.AppendFormat("    WY_zip: string = '{0}';\n", this.WY_zip);
            stringBuilder.AppendFormat("    WY_number_emp_transferred: string = '{0}';\n", this.WY_number_emp_transferred);
            stringBuilder.AppendFormat("    WY_number_emp_retained: string = '{0}';\n", this.WY_number_emp_retained);
            stringBuilder.AppendFormat("    WY_est_mo_wages: string = '{0}';\n", this.WY_est_mo_wages);
            stringBuilder.AppendFormat("    WY_est_state_wh_tax: string = '{0}';\n", this.WY_est_state_wh_tax);
            // Closes the class opened by the "Class Ixvenor {" line. It must stay after the last
            // field line.
            stringBuilder.AppendLine("}");
            // Adds one more line ending after the closing brace, so the returned text ends with a
            // blank line.
            stringBuilder.AppendLine(string.Empty);

            return stringBuilder.ToString();
        }
    }
}
