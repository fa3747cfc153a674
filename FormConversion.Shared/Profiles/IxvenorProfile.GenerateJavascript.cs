/*
 * Builds, as a single string, JavaScript source for a constructor that copies this profile's
 * current property values onto each new instance as string properties. GenerateJavascript writes a
 * fixed header, then one quoted assignment per value, then a footer. The footer returns the
 * constructor from an immediately invoked wrapper and stores it on Profiles.Ixvenor. Nothing is
 * shared between calls: each call creates its own builder, reads the properties once in statement
 * order, and returns the finished text. The emitted script depends on a Profiles object already
 * being in scope wherever it is loaded.
 */
using System.Text;

namespace FormConversion.Shared.Profiles
{
    public partial class IxvenorProfile
    {
        /// <summary>
        /// The result is computed fresh from the property values at the moment of the call, so a
        /// caller that changes a property and calls again gets different text. Statement order here
        /// is also the order in which the generated constructor assigns its keys. None of these
        /// keys look like array indices, so Object.keys or a for-in loop over an instance reports
        /// them in exactly this order.
        /// </summary>
        public string GenerateJavascript()
        {
            // The only calls made on this local builder are AppendLine for the fixed lines,
            // AppendFormat for each assignment and ToString for the result. The false argument is
            // passed as is, and no other configuration is applied before text is added.
            var sb = new LiteralBuilder(false);

            // This line becomes a JavaScript line comment in the output, so it has no effect when
            // the script runs. It only marks where this profile's text begins when the generated
            // script is read.
            sb.AppendLine("//-------------------------");
            // Opens a function expression whose result is stored in a var named Ixvenor. The
            // closing `})();` written near the end of this method calls it at once. The outer
            // variable therefore holds whatever the wrapper returns, which is the inner
            // constructor of the same name, not the wrapper itself.
            sb.AppendLine("var Ixvenor = (function () {");
            // Starts the constructor body. Every AppendFormat below writes one statement into this
            // body, so the assignments run each time script code evaluates `new Ixvenor()`. Each
            // instance gets its own copy of the values captured when this text was generated, not
            // values read later from the server.
            sb.AppendLine("function Ixvenor() {");

            // Each format supplies one value for the {0} placeholder and ends with an explicit \n
            // instead of using AppendLine, so every assignment sits on its own line. With
            // AccountName set to Acme, this line emits four spaces, `this.account_name = 'Acme';`
            // and a newline. The value always lands between single quotes, so script receives
            // text: a value of 1 or true arrives as '1' or 'true', not as a number or a boolean.
            sb.AppendFormat("    this.account_name = '{0}';\n", AccountName);
            // The key on the left is typed into the format string and is not derived from the C#
            // property. Renaming UnempTaxYes changes nothing in the output, while editing the key
            // text changes the name that script code has to read. The yes and no answers are
            // emitted as two independent keys, and nothing here checks that they agree or that
            // only one is filled.
            sb.AppendFormat("    this.unemp_tax_yes = '{0}';\n", UnempTaxYes);
            sb.AppendFormat("    this.unemp_tax_no = '{0}';\n", UnempTaxNo);
            // local_wh_tax_yes/no and wh_tax_yes/no follow the same two-key pattern as the
            // unemp_tax pair above. Each half reaches script as its own string, so code reading
            // them must look at both keys to learn the answer.
            sb.AppendFormat("    this.local_wh_tax_yes = '{0}';\n", LocalWhTaxYes);
            sb.AppendFormat("    this.local_wh_tax_no = '{0}';\n", LocalWhTaxNo);
            sb.AppendFormat("    this.wh_tax_yes = '{0}';\n", WhTaxYes);
            sb.AppendFormat("    this.wh_tax_no = '{0}';\n", WhTaxNo);
            // emp_tax_consult_yes and emp_tax_consult_no close the run of yes/no pairs. Any
            // further paired question added here should get two keys in the same order, yes before
            // no, to match the pairs above.
            sb.AppendFormat("    this.emp_tax_consult_yes = '{0}';\n", EmpTaxConsultYes);
            sb.AppendFormat("    this.emp_tax_consult_no = '{0}';\n", EmpTaxConsultNo);
            // From open_new_business through other_list, each option is its own key rather than
            // one value naming the choice. other_list is written right after other_checkbox, so
            // the free-text companion of the option follows it in the emitted key order.
            sb.AppendFormat("    this.open_new_business = '{0}';\n", OpenNewBusiness);
            sb.AppendFormat("    this.exist_entity_new_in_state = '{0}';\n", ExistEntityNewInState);
            sb.AppendFormat("    this.acquire_exist_business = '{0}';\n", AcquireExistBusiness);
            sb.AppendFormat("    this.reopen_inactiv_business = '{0}';\n", ReopenInactivBusiness);
            sb.AppendFormat("    this.change_owner_type_entity = '{0}';\n", ChangeOwnerTypeEntity);
            sb.AppendFormat("    this.name_change = '{0}';\n", NameChange);
            sb.AppendFormat("    this.acct_closures = '{0}';\n", AcctClosures);
            sb.AppendFormat("    this.other_checkbox = '{0}';\n", OtherCheckbox);
            sb.AppendFormat("    this.other_list = '{0}';\n", OtherList);

            // From here the keys take a succ_ prefix. The prefix exists only inside the string
            // literals, so the C# names (SuccBusinessName and the rest) and the script keys have
            // to be kept in step by hand whenever either side changes.
            sb.AppendFormat("    this.succ_business_name = '{0}';\n", SuccBusinessName);
            sb.AppendFormat("    this.succ_trade_dba = '{0}';\n", SuccTradeDba);
            // succ_fein is emitted like every other value, as quoted text. A value held as text
            // with leading zeros, such as 01, reaches script as '01'. Only converting it with
            // Number() would turn it into 1.
            sb.AppendFormat("    this.succ_fein = '{0}';\n", SuccFein);
            sb.AppendFormat("    this.succ_phone = '{0}';\n", SuccPhone);

            // The succ_corp_ set uses five suffixes in a fixed order: address, address2, city,
            // state, zip. The succ_mailing_ set below repeats the same five in the same order, so
            // the two sets differ only in their middle segment.
            sb.AppendFormat("    this.succ_corp_address = '{0}';\n", SuccCorpAddress);
            sb.AppendFormat("    this.succ_corp_address2 = '{0}';\n", SuccCorpAddress2);
            sb.AppendFormat("    this.succ_corp_city = '{0}';\n", SuccCorpCity);
            sb.AppendFormat("    this.succ_corp_state = '{0}';\n", SuccCorpState);
            sb.AppendFormat("    this.succ_corp_zip = '{0}';\n", SuccCorpZip);

            // This is the mailing counterpart of the corp set above, with the same five suffixes.
            // A new address field added to one set is not copied to the other by anything in this
            // method, so both sets must be edited together to stay parallel.
            sb.AppendFormat("    this.succ_mailing_address = '{0}';\n", SuccMailingAddress);
            sb.AppendFormat("    this.succ_mailing_address2 = '{0}';\n", SuccMailingAddress2);
            sb.AppendFormat("    this.succ_mailing_city = '{0}';\n", SuccMailingCity);
            sb.AppendFormat("    this.succ_mailing_state = '{0}';\n", SuccMailingState);
            sb.AppendFormat("    this.succ_mailing_zip = '{0}';\n", SuccMailingZip);

            // The contact set emits five keys: name, title, phone, fax and email. Unlike the corp
            // and mailing sets, it has no address keys of its own.
            sb.AppendFormat("    this.succ_contact_name = '{0}';\n", SuccContactName);
            sb.AppendFormat("    this.succ_contact_title = '{0}';\n", SuccContactTitle);
            sb.AppendFormat("    this.succ_contact_phone = '{0}';\n", SuccContactPhone);
            sb.AppendFormat("    this.succ_contact_fax = '{0}';\n", SuccContactFax);
            sb.AppendFormat("    this.succ_contact_email = '{0}';\n", SuccContactEmail);

            // The entity-type options run from succ_entity_type_corp_public to
            // succ_entity_type_sole_proprietor, with one key per option. As with the earlier
            // options, any number of them may carry a value, and script sees each as a separate
            // string.
            sb.AppendFormat("    this.succ_entity_type_corp_public = '{0}';\n", SuccEntityTypeCorpPublic);
            sb.AppendFormat("    this.succ_entity_type_corp_private = '{0}';\n", SuccEntityTypeCorpPrivate);
            sb.AppendFormat("    this.succ_entity_type_partnership = '{0}';\n", SuccEntityTypePartnership);
            sb.AppendFormat("    this.succ_entity_type_ltd_partnership = '{0}';\n", SuccEntityTypeLtdPartnership);
            sb.AppendFormat("    this.succ_entity_type_scorp = '{0}';\n", SuccEntityTypeScorp);
            // other_checkbox and other_list are written as a pair here, in the same arrangement as
            // the top-level other_checkbox/other_list. The list value comes right after its
            // checkbox in the key order.
            sb.AppendFormat("    this.succ_entity_type_other_checkbox = '{0}';\n", SuccEntityTypeOtherCheckbox);
            sb.AppendFormat("    this.succ_entity_type_other_list = '{0}';\n", SuccEntityTypeOtherList);
            // llc is followed by three related keys: taxed_as_corp, taxed_as_partnership and
            // disregarded_entity. They sit next to llc in the output but remain independent
            // strings. No ordering or nesting is enforced in the generated object beyond where
            // they appear here.
            sb.AppendFormat("    this.succ_entity_type_llc = '{0}';\n", SuccEntityTypeLlc);
            sb.AppendFormat("    this.succ_entity_type_taxed_as_corp = '{0}';\n", SuccEntityTypeTaxedAsCorp);
            sb.AppendFormat("    this.succ_entity_type_taxed_as_partnership = '{0}';\n", SuccEntityTypeTaxedAsPartnership);
            sb.AppendFormat("    this.succ_entity_type_disregarded_entity = '{0}';\n", SuccEntityTypeDisregardedEntity);
            // The two disregarded_entity_member_ keys (name and fein) come right after
            // disregarded_entity. Script code that reads them gets empty or filled text regardless
            // of what disregarded_entity holds, because each is assigned unconditionally.
            sb.AppendFormat("    this.succ_entity_type_disregarded_entity_member_name = '{0}';\n", SuccEntityTypeDisregardedEntityMemberName);
            sb.AppendFormat("    this.succ_entity_type_disregarded_entity_member_fein = '{0}';\n", SuccEntityTypeDisregardedEntityMemberFein);
            sb.AppendFormat("    this.succ_entity_type_sole_proprietor = '{0}';\n", SuccEntityTypeSoleProprietor);
            // succ_state_of_incorporation shares the entity-type run with no blank line before it,
            // but its key has no entity_type segment. Code that selects keys by the
            // succ_entity_type_ prefix will not pick it up.
            sb.AppendFormat("    this.succ_state_of_incorporation = '{0}';\n", SuccStateOfIncorporation);

            // The date keys here (date_started, fiscal_yr_end_date) are passed through as quoted
            // text in whatever form the properties format to. No parsing or reformatting happens
            // in this method, so script code must handle the date layout itself.
            sb.AppendFormat("    this.succ_date_started = '{0}';\n", SuccDateStarted);
            sb.AppendFormat("    this.succ_fiscal_yr_end_date = '{0}';\n", SuccFiscalYrEndDate);
            // Accounting-method cash and accrual are two keys rather than one. The pattern matches
            // the yes/no pairs earlier, with one string per choice.
            sb.AppendFormat("    this.succ_acctng_method_cash = '{0}';\n", SuccAcctngMethodCash);
            sb.AppendFormat("    this.succ_acctng_method_accrual = '{0}';\n", SuccAcctngMethodAccrual);

            // first_day_of_employment and first_payroll_date are emitted as a pair of plain text
            // values. Like the other dates, comparing them in script as strings orders them by
            // characters, not by calendar.
            sb.AppendFormat("    this.succ_first_day_of_employment = '{0}';\n", SuccFirstDayOfEmployment);
            sb.AppendFormat("    this.succ_first_payroll_date = '{0}';\n", SuccFirstPayrollDate);

            // The nature-of-business options are again one key per option, ending with
            // other_checkbox and other_list in the same pairing used for the entity types.
            sb.AppendFormat("    this.succ_nature_of_business_retail = '{0}';\n", SuccNatureOfBusinessRetail);
            sb.AppendFormat("    this.succ_nature_of_business_wholesale = '{0}';\n", SuccNatureOfBusinessWholesale);
            sb.AppendFormat("    this.succ_nature_of_business_manufacturing = '{0}';\n", SuccNatureOfBusinessManufacturing);
            sb.AppendFormat("    this.succ_nature_of_business_service = '{0}';\n", SuccNatureOfBusinessService);
            sb.AppendFormat("    this.succ_nature_of_business_staffing_temp = '{0}';\n", SuccNatureOfBusinessStaffingTemp);
            sb.AppendFormat("    this.succ_nature_of_business_prof_emp_org = '{0}';\n", SuccNatureOfBusinessProfEmpOrg);
            sb.AppendFormat("    this.succ_nature_of_business_other_checkbox = '{0}';\n", SuccNatureOfBusinessOtherCheckbox);
            sb.AppendFormat("    this.succ_nature_of_business_other_list = '{0}';\n", SuccNatureOfBusinessOtherList);

            // The business activity description and succ_naics_code are written as quoted text. A
            // numeric-looking code therefore stays text in script, and any leading digits are kept
            // as given.
            sb.AppendFormat("    this.succ_business_activity_description = '{0}';\n", SuccBusinessActivityDescription);
            sb.AppendFormat("    this.succ_naics_code = '{0}';\n", SuccNaicsCode);

            // The C# names Succ501C3ExemptYes/No run the digits together, while the keys split
            // them as 501_c_3. Because the keys are literal text, this difference has no effect on
            // output. A search by C# name will not find the key spelling, however.
            sb.AppendFormat("    this.succ_501_c_3_exempt_yes = '{0}';\n", Succ501C3ExemptYes);
            sb.AppendFormat("    this.succ_501_c_3_exempt_no = '{0}';\n", Succ501C3ExemptNo);
            // The futa yes/no pair is followed by succ_futa_date_first_liability. All three are
            // assigned unconditionally, so the date key is present on every instance even when the
            // answers are empty.
            sb.AppendFormat("    this.succ_futa_yes = '{0}';\n", SuccFutaYes);
            sb.AppendFormat("    this.succ_futa_no = '{0}';\n", SuccFutaNo);
            sb.AppendFormat("    this.succ_futa_date_first_liability = '{0}';\n", SuccFutaDateFirstLiability);

            // The succ_psp_ set starts with succ_psp_na, followed by name, contact_name, phone,
            // and an address written as address, city, state and zip, with no address2. Each key
            // is emitted whatever succ_psp_na holds.
            sb.AppendFormat("    this.succ_psp_na = '{0}';\n", SuccPspNa);
            sb.AppendFormat("    this.succ_psp_name = '{0}';\n", SuccPspName);
            sb.AppendFormat("    this.succ_psp_contact_name = '{0}';\n", SuccPspContactName);
            sb.AppendFormat("    this.succ_psp_phone = '{0}';\n", SuccPspPhone);
            sb.AppendFormat("    this.succ_psp_address = '{0}';\n", SuccPspAddress);
            sb.AppendFormat("    this.succ_psp_city = '{0}';\n", SuccPspCity);
            sb.AppendFormat("    this.succ_psp_state = '{0}';\n", SuccPspState);
            sb.AppendFormat("    this.succ_psp_zip = '{0}';\n", SuccPspZip);

            // The bank set writes name, address, city, state, zip, phone and then
            // succ_bank_acct_number. The account number is emitted as quoted text like every other
            // value, so it appears literally in the returned script string.
            sb.AppendFormat("    this.succ_bank_name = '{0}';\n", SuccBankName);
            sb.AppendFormat("    this.succ_bank_address = '{0}';\n", SuccBankAddress);
            sb.AppendFormat("    this.succ_bank_city = '{0}';\n", SuccBankCity);
            sb.AppendFormat("    this.succ_bank_state = '{0}';\n", SuccBankState);
            sb.AppendFormat("    this.succ_bank_zip = '{0}';\n", SuccBankZip);
            sb.AppendFormat("    this.succ_bank_phone = '{0}';\n", SuccBankPhone);
            sb.AppendFormat("    this.succ_bank_acct_number = '{0}';\n", SuccBankAcctNumber);

            // This is a three-way answer (yes, no, multiple) rather than a pair. The third key
            // sits after no, and script has to check all three keys to know which was chosen.
            sb.AppendFormat("    this.succ_empl_other_states_yes = '{0}';\n", SuccEmplOtherStatesYes);
            sb.AppendFormat("    this.succ_empl_other_states_no = '{0}';\n", SuccEmplOtherStatesNo);
            sb.AppendFormat("    this.succ_empl_other_states_multiple = '{0}';\n", SuccEmplOtherStatesMultiple);

            // The break_in_employment yes/no pair is followed in the same run by the two payroll
            // totals.
            sb.AppendFormat("    this.succ_break_in_employment_yes = '{0}';\n", SuccBreakInEmploymentYes);
            sb.AppendFormat("    this.succ_break_in_employment_no = '{0}';\n", SuccBreakInEmploymentNo);
            // succ_total_payroll_quarter and succ_total_payroll_year reach script as strings.
            // Adding them there with + concatenates rather than sums, so '100' + '50' gives
            // '10050'. Convert with Number() first to get 150.
            sb.AppendFormat("    this.succ_total_payroll_quarter = '{0}';\n", SuccTotalPayrollQuarter);
            sb.AppendFormat("    this.succ_total_payroll_year = '{0}';\n", SuccTotalPayrollYear);
            // The C# name Succ20ThWkDateEmp capitalises the T after 20, while the key is written
            // succ_20th_wk_date_emp. Only the literal key text matters to script.
            sb.AppendFormat("    this.succ_20th_wk_date_emp = '{0}';\n", Succ20ThWkDateEmp);

            // The parent company name and fein keys are emitted as a pair. The pred_ section
            // repeats this shape under the pred_parent_company_ prefix.
            sb.AppendFormat("    this.succ_parent_company_name = '{0}';\n", SuccParentCompanyName);
            sb.AppendFormat("    this.succ_parent_company_fein = '{0}';\n", SuccParentCompanyFein);

            // Each officer set has the same nine suffixes in the same order: name, title, ssn_ein,
            // address, city, state, zip, dob, date_of_appt. There are exactly three succ_ officer
            // sets. A fourth would mean copying all nine lines and changing the digit in both the
            // key and the property name.
            sb.AppendFormat("    this.succ_officer1_name = '{0}';\n", SuccOfficer1Name);
            sb.AppendFormat("    this.succ_officer1_title = '{0}';\n", SuccOfficer1Title);
            // succ_officer1_ssn_ein is written into the script string as quoted text, the same as
            // the name and address values, with no masking in this method.
            sb.AppendFormat("    this.succ_officer1_ssn_ein = '{0}';\n", SuccOfficer1SsnEin);
            sb.AppendFormat("    this.succ_officer1_address = '{0}';\n", SuccOfficer1Address);
            sb.AppendFormat("    this.succ_officer1_city = '{0}';\n", SuccOfficer1City);
            sb.AppendFormat("    this.succ_officer1_state = '{0}';\n", SuccOfficer1State);
            sb.AppendFormat("    this.succ_officer1_zip = '{0}';\n", SuccOfficer1Zip);
            sb.AppendFormat("    this.succ_officer1_dob = '{0}';\n", SuccOfficer1Dob);
            sb.AppendFormat("    this.succ_officer1_date_of_appt = '{0}';\n", SuccOfficer1DateOfAppt);

            // The second officer set mirrors the first key for key. Only the digit differs, so a
            // typo in one set breaks the parallel and script code that builds keys by number.
            sb.AppendFormat("    this.succ_officer2_name = '{0}';\n", SuccOfficer2Name);
            sb.AppendFormat("    this.succ_officer2_title = '{0}';\n", SuccOfficer2Title);
            sb.AppendFormat("    this.succ_officer2_ssn_ein = '{0}';\n", SuccOfficer2SsnEin);
            sb.AppendFormat("    this.succ_officer2_address = '{0}';\n", SuccOfficer2Address);
            sb.AppendFormat("    this.succ_officer2_city = '{0}';\n", SuccOfficer2City);
            sb.AppendFormat("    this.succ_officer2_state = '{0}';\n", SuccOfficer2State);
            sb.AppendFormat("    this.succ_officer2_zip = '{0}';\n", SuccOfficer2Zip);
            sb.AppendFormat("    this.succ_officer2_dob = '{0}';\n", SuccOfficer2Dob);
            sb.AppendFormat("    this.succ_officer2_date_of_appt = '{0}';\n", SuccOfficer2DateOfAppt);

            // The third and last succ_ officer set. After it, the output switches to the pred_
            // prefix, and the next key emitted is pred_name.
            sb.AppendFormat("    this.succ_officer3_name = '{0}';\n", SuccOfficer3Name);
            sb.AppendFormat("    this.succ_officer3_title = '{0}';\n", SuccOfficer3Title);
            sb.AppendFormat("    this.succ_officer3_ssn_ein = '{0}';\n", SuccOfficer3SsnEin);
            sb.AppendFormat("    this.succ_officer3_address = '{0}';\n", SuccOfficer3Address);
            sb.AppendFormat("    this.succ_officer3_city = '{0}';\n", SuccOfficer3City);
            sb.AppendFormat("    this.succ_officer3_state = '{0}';\n", SuccOfficer3State);
            sb.AppendFormat("    this.succ_officer3_zip = '{0}';\n", SuccOfficer3Zip);
            sb.AppendFormat("    this.succ_officer3_dob = '{0}';\n", SuccOfficer3Dob);
            sb.AppendFormat("    this.succ_officer3_date_of_appt = '{0}';\n", SuccOfficer3DateOfAppt);

            // The pred_ section begins. Its first set uses name, dba, fein and phone, while the
            // matching succ_ keys are business_name, trade_dba, fein and phone. Code pairing the
            // two sections cannot rely on identical suffixes.
            sb.AppendFormat("    this.pred_name = '{0}';\n", PredName);
            sb.AppendFormat("    this.pred_dba = '{0}';\n", PredDba);
            sb.AppendFormat("    this.pred_fein = '{0}';\n", PredFein);
            sb.AppendFormat("    this.pred_phone = '{0}';\n", PredPhone);

            // pred_corp_ uses the same five address suffixes as succ_corp_, in the same order.
            sb.AppendFormat("    this.pred_corp_address = '{0}';\n", PredCorpAddress);
            sb.AppendFormat("    this.pred_corp_address2 = '{0}';\n", PredCorpAddress2);
            sb.AppendFormat("    this.pred_corp_city = '{0}';\n", PredCorpCity);
            sb.AppendFormat("    this.pred_corp_state = '{0}';\n", PredCorpState);
            sb.AppendFormat("    this.pred_corp_zip = '{0}';\n", PredCorpZip);

            // The pred contact set differs from the succ contact set. It carries name and phone
            // plus a full contact_mailing_ address, with no title, fax or email. The mailing keys
            // here include pred_contact_ in the middle, unlike succ_mailing_.
            sb.AppendFormat("    this.pred_contact_name = '{0}';\n", PredContactName);
            sb.AppendFormat("    this.pred_contact_phone = '{0}';\n", PredContactPhone);
            sb.AppendFormat("    this.pred_contact_mailing_address = '{0}';\n", PredContactMailingAddress);
            sb.AppendFormat("    this.pred_contact_mailing_address2 = '{0}';\n", PredContactMailingAddress2);
            sb.AppendFormat("    this.pred_contact_mailing_city = '{0}';\n", PredContactMailingCity);
            sb.AppendFormat("    this.pred_contact_mailing_state = '{0}';\n", PredContactMailingState);
            sb.AppendFormat("    this.pred_contact_mailing_zip = '{0}';\n", PredContactMailingZip);

            // The transaction date and the operating_at_time_of_purchase yes/no pair form one run.
            // All three are emitted even when the pair is empty.
            sb.AppendFormat("    this.pred_transaction_date = '{0}';\n", PredTransactionDate);
            sb.AppendFormat("    this.pred_operating_at_time_of_purchase_yes = '{0}';\n", PredOperatingAtTimeOfPurchaseYes);
            sb.AppendFormat("    this.pred_operating_at_time_of_purchase_no = '{0}';\n", PredOperatingAtTimeOfPurchaseNo);

            // The transaction-type options are one key per option. The other_checkbox/other_list
            // pair sits in the middle of the run, followed by employee_reassignment,
            // bankruptcy_acq and entity_conversion, and the key order follows exactly this
            // statement order.
            sb.AppendFormat("    this.pred_transaction_type_asset_purchase = '{0}';\n", PredTransactionTypeAssetPurchase);
            sb.AppendFormat("    this.pred_transaction_type_stock_purchase = '{0}';\n", PredTransactionTypeStockPurchase);
            sb.AppendFormat("    this.pred_transaction_type_company_reorg = '{0}';\n", PredTransactionTypeCompanyReorg);
            // The key text here is pred_transaction_type_salutory_merger, and the C# name matches
            // that spelling. Script code must use this exact key to read the value.
            sb.AppendFormat("    this.pred_transaction_type_salutory_merger = '{0}';\n", PredTransactionTypeSalutoryMerger);
            sb.AppendFormat("    this.pred_transaction_type_other_checkbox = '{0}';\n", PredTransactionTypeOtherCheckbox);
            sb.AppendFormat("    this.pred_transaction_type_other_list = '{0}';\n", PredTransactionTypeOtherList);
            sb.AppendFormat("    this.pred_transaction_type_employee_reassignment = '{0}';\n", PredTransactionTypeEmployeeReassignment);
            sb.AppendFormat("    this.pred_transaction_type_bankruptcy_acq = '{0}';\n", PredTransactionTypeBankruptcyAcq);
            sb.AppendFormat("    this.pred_transaction_type_entity_conversion = '{0}';\n", PredTransactionTypeEntityConversion);

            // acq_all_employment and acq_partial_employment are separate keys, as are the
            // emp_agency yes/no pair. pred_business_description closes the run.
            sb.AppendFormat("    this.pred_acq_all_employment = '{0}';\n", PredAcqAllEmployment);
            sb.AppendFormat("    this.pred_acq_partial_employment = '{0}';\n", PredAcqPartialEmployment);
            sb.AppendFormat("    this.pred_emp_agency_yes = '{0}';\n", PredEmpAgencyYes);
            sb.AppendFormat("    this.pred_emp_agency_no = '{0}';\n", PredEmpAgencyNo);
            sb.AppendFormat("    this.pred_business_description = '{0}';\n", PredBusinessDescription);

            // The commonly_owned set pairs yes/no with a percent and a relationship description.
            // The percent reaches script as text, so '5' > '40' is true as strings. It takes
            // Number() on both sides for a numeric compare, where 5 > 40 is false.
            sb.AppendFormat("    this.pred_succ_commonly_owned_yes = '{0}';\n", PredSuccCommonlyOwnedYes);
            sb.AppendFormat("    this.pred_succ_commonly_owned_no = '{0}';\n", PredSuccCommonlyOwnedNo);
            sb.AppendFormat("    this.pred_succ_commonly_owned_percent = '{0}';\n", PredSuccCommonlyOwnedPercent);
            sb.AppendFormat("    this.pred_succ_relationship_described = '{0}';\n", PredSuccRelationshipDescribed);

            // The acquired-assets keys run from acct_rec to inventories, one key per asset kind.
            // They are emitted in this exact order, which is not alphabetical.
            sb.AppendFormat("    this.pred_acquired_assets_acct_rec = '{0}';\n", PredAcquiredAssetsAcctRec);
            sb.AppendFormat("    this.pred_acquired_assets_machinery_equip = '{0}';\n", PredAcquiredAssetsMachineryEquip);
            sb.AppendFormat("    this.pred_acquired_assets_furniture_fixtures = '{0}';\n", PredAcquiredAssetsFurnitureFixtures);
            sb.AppendFormat("    this.pred_acquired_assets_goodwill = '{0}';\n", PredAcquiredAssetsGoodwill);
            sb.AppendFormat("    this.pred_acquired_assets_buildings = '{0}';\n", PredAcquiredAssetsBuildings);
            sb.AppendFormat("    this.pred_acquired_assets_stock = '{0}';\n", PredAcquiredAssetsStock);
            sb.AppendFormat("    this.pred_acquired_assets_other_real_prop_leases = '{0}';\n", PredAcquiredAssetsOtherRealPropLeases);
            sb.AppendFormat("    this.pred_acquired_assets_customer_lists = '{0}';\n", PredAcquiredAssetsCustomerLists);
            sb.AppendFormat("    this.pred_acquired_assets_employees = '{0}';\n", PredAcquiredAssetsEmployees);
            sb.AppendFormat("    this.pred_acquired_assets_inventories = '{0}';\n", PredAcquiredAssetsInventories);

            // The will_report_wages yes/no pair is emitted on its own. The two dates that follow
            // are separate from it.
            sb.AppendFormat("    this.pred_will_report_wages_yes = '{0}';\n", PredWillReportWagesYes);
            sb.AppendFormat("    this.pred_will_report_wages_no = '{0}';\n", PredWillReportWagesNo);

            // last_date_of_emp and date_of_last_payroll are plain text values. Their order here
            // (employment first, then payroll) is the order script code will see them when
            // enumerating keys.
            sb.AppendFormat("    this.pred_last_date_of_emp = '{0}';\n", PredLastDateOfEmp);
            sb.AppendFormat("    this.pred_date_of_last_payroll = '{0}';\n", PredDateOfLastPayroll);

            // This mirrors the succ parent-company pair under the pred_ prefix.
            sb.AppendFormat("    this.pred_parent_company_name = '{0}';\n", PredParentCompanyName);
            sb.AppendFormat("    this.pred_parent_company_fein = '{0}';\n", PredParentCompanyFein);

            // The pred officer sets repeat the nine-suffix layout of the succ officer sets, so
            // code that builds keys can swap only the succ/pred prefix and the digit.
            sb.AppendFormat("    this.pred_officer1_name = '{0}';\n", PredOfficer1Name);
            sb.AppendFormat("    this.pred_officer1_title = '{0}';\n", PredOfficer1Title);
            sb.AppendFormat("    this.pred_officer1_ssn_ein = '{0}';\n", PredOfficer1SsnEin);
            sb.AppendFormat("    this.pred_officer1_address = '{0}';\n", PredOfficer1Address);
            sb.AppendFormat("    this.pred_officer1_city = '{0}';\n", PredOfficer1City);
            sb.AppendFormat("    this.pred_officer1_state = '{0}';\n", PredOfficer1State);
            sb.AppendFormat("    this.pred_officer1_zip = '{0}';\n", PredOfficer1Zip);
            sb.AppendFormat("    this.pred_officer1_dob = '{0}';\n", PredOfficer1Dob);
            sb.AppendFormat("    this.pred_officer1_date_of_appt = '{0}';\n", PredOfficer1DateOfAppt);

            // The second pred officer set. Keep its nine lines in the same order as set 1 to
            // preserve the key order in the generated object.
            sb.AppendFormat("    this.pred_officer2_name = '{0}';\n", PredOfficer2Name);
            sb.AppendFormat("    this.pred_officer2_title = '{0}';\n", PredOfficer2Title);
            sb.AppendFormat("    this.pred_officer2_ssn_ein = '{0}';\n", PredOfficer2SsnEin);
            sb.AppendFormat("    this.pred_officer2_address = '{0}';\n", PredOfficer2Address);
            sb.AppendFormat("    this.pred_officer2_city = '{0}';\n", PredOfficer2City);
            sb.AppendFormat("    this.pred_officer2_state = '{0}';\n", PredOfficer2State);
            sb.AppendFormat("    this.pred_officer2_zip = '{0}';\n", PredOfficer2Zip);
            sb.AppendFormat("    this.pred_officer2_dob = '{0}';\n", PredOfficer2Dob);
            sb.AppendFormat("    this.pred_officer2_date_of_appt = '{0}';\n", PredOfficer2DateOfAppt);

            // The last pred officer set. The prefixed blocks follow it, each with ten keys.
            sb.AppendFormat("    this.pred_officer3_name = '{0}';\n", PredOfficer3Name);
            sb.AppendFormat("    this.pred_officer3_title = '{0}';\n", PredOfficer3Title);
            sb.AppendFormat("    this.pred_officer3_ssn_ein = '{0}';\n", PredOfficer3SsnEin);
            sb.AppendFormat("    this.pred_officer3_address = '{0}';\n", PredOfficer3Address);
            sb.AppendFormat("    this.pred_officer3_city = '{0}';\n", PredOfficer3City);
            sb.AppendFormat("    this.pred_officer3_state = '{0}';\n", PredOfficer3State);
            sb.AppendFormat("    this.pred_officer3_zip = '{0}';\n", PredOfficer3Zip);
            sb.AppendFormat("    this.pred_officer3_dob = '{0}';\n", PredOfficer3Dob);
            sb.AppendFormat("    this.pred_officer3_date_of_appt = '{0}';\n", PredOfficer3DateOfAppt);

            // Each prefixed block emits the same ten suffixes in the same order:
            // pred_unemp_acct_number, succ_unemp_acct_number, pred_wh_acct_number, address1, city,
            // zip, number_emp_transferred, number_emp_retained, est_mo_wages, est_state_wh_tax. In
            // this first block alone, the first two properties are PascalCase
            // (AKPredUnempAcctNumber, AKSuccUnempAcctNumber), while the key keeps the underscore
            // form.
            sb.AppendFormat("    this.AK_pred_unemp_acct_number = '{0}';\n", AKPredUnempAcctNumber);
            sb.AppendFormat("    this.AK_succ_unemp_acct_number = '{0}';\n", AKSuccUnempAcctNumber);
            sb.AppendFormat("    this.AK_pred_wh_acct_number = '{0}';\n", AK_pred_wh_acct_number);
            // A block writes address1, city and zip but no address2 and no state key. A prefixed
            // block therefore has three address keys, not the five used by the corp and mailing
            // sets.
            sb.AppendFormat("    this.AK_address1 = '{0}';\n", AK_address1);
            sb.AppendFormat("    this.AK_city = '{0}';\n", AK_city);
            sb.AppendFormat("    this.AK_zip = '{0}';\n", AK_zip);
            // The employee counts arrive in script as strings. Adding transferred and retained
            // with + joins them, so '3' + '4' gives '34', not 7. Convert each with Number() before
            // doing arithmetic.
            sb.AppendFormat("    this.AK_number_emp_transferred = '{0}';\n", AK_number_emp_transferred);
            sb.AppendFormat("    this.AK_number_emp_retained = '{0}';\n", AK_number_emp_retained);
            // est_mo_wages and est_state_wh_tax are also text. Compared as strings, '1500' < '900'
            // is true because the first characters are compared. A numeric comparison needs
            // Number() on both values, where 1500 < 900 is false.
            sb.AppendFormat("    this.AK_est_mo_wages = '{0}';\n", AK_est_mo_wages);
            sb.AppendFormat("    this.AK_est_state_wh_tax = '{0}';\n", AK_est_state_wh_tax);

            // From this block onward, each C# property name is spelled exactly like the key it
            // fills, with prefix, underscores and lower-case suffix.
            sb.AppendFormat("    this.AL_pred_unemp_acct_number = '{0}';\n", AL_pred_unemp_acct_number);
            sb.AppendFormat("    this.AL_succ_unemp_acct_number = '{0}';\n", AL_succ_unemp_acct_number);
            sb.AppendFormat("    this.AL_pred_wh_acct_number = '{0}';\n", AL_pred_wh_acct_number);
            sb.AppendFormat("    this.AL_address1 = '{0}';\n", AL_address1);
            sb.AppendFormat("    this.AL_city = '{0}';\n", AL_city);
            sb.AppendFormat("    this.AL_zip = '{0}';\n", AL_zip);
            sb.AppendFormat("    this.AL_number_emp_transferred = '{0}';\n", AL_number_emp_transferred);
            sb.AppendFormat("    this.AL_number_emp_retained = '{0}';\n", AL_number_emp_retained);
            sb.AppendFormat("    this.AL_est_mo_wages = '{0}';\n", AL_est_mo_wages);
            sb.AppendFormat("    this.AL_est_state_wh_tax = '{0}';\n", AL_est_state_wh_tax);

            // The three account-number keys are quoted text. A value held as the text 0012 reaches
            // script as '0012' and keeps its leading zeros. Treat these keys as strings when
            // comparing or looking them up.
            sb.AppendFormat("    this.AR_pred_unemp_acct_number = '{0}';\n", AR_pred_unemp_acct_number);
            sb.AppendFormat("    this.AR_succ_unemp_acct_number = '{0}';\n", AR_succ_unemp_acct_number);
            sb.AppendFormat("    this.AR_pred_wh_acct_number = '{0}';\n", AR_pred_wh_acct_number);
            sb.AppendFormat("    this.AR_address1 = '{0}';\n", AR_address1);
            sb.AppendFormat("    this.AR_city = '{0}';\n", AR_city);
            sb.AppendFormat("    this.AR_zip = '{0}';\n", AR_zip);
            sb.AppendFormat("    this.AR_number_emp_transferred = '{0}';\n", AR_number_emp_transferred);
            sb.AppendFormat("    this.AR_number_emp_retained = '{0}';\n", AR_number_emp_retained);
            sb.AppendFormat("    this.AR_est_mo_wages = '{0}';\n", AR_est_mo_wages);
            sb.AppendFormat("    this.AR_est_state_wh_tax = '{0}';\n", AR_est_state_wh_tax);

            sb.AppendFormat("    this.AZ_pred_unemp_acct_number = '{0}';\n", AZ_pred_unemp_acct_number);
            sb.AppendFormat("    this.AZ_succ_unemp_acct_number = '{0}';\n", AZ_succ_unemp_acct_number);
            sb.AppendFormat("    this.AZ_pred_wh_acct_number = '{0}';\n", AZ_pred_wh_acct_number);
            sb.AppendFormat("    this.AZ_address1 = '{0}';\n", AZ_address1);
            sb.AppendFormat("    this.AZ_city = '{0}';\n", AZ_city);
            sb.AppendFormat("    this.AZ_zip = '{0}';\n", AZ_zip);
            sb.AppendFormat("    this.AZ_number_emp_transferred = '{0}';\n", AZ_number_emp_transferred);
            sb.AppendFormat("    this.AZ_number_emp_retained = '{0}';\n", AZ_number_emp_retained);
            sb.AppendFormat("    this.AZ_est_mo_wages = '{0}';\n", AZ_est_mo_wages);
            sb.AppendFormat("    this.AZ_est_state_wh_tax = '{0}';\n", AZ_est_state_wh_tax);

            // The blocks follow alphabetical order of their prefix, and instances report keys in
            // that order. To add a prefix, copy a full set of ten lines, change the prefix in both
            // the key and the property on every line, and insert the block where the alphabet
            // places it.
            sb.AppendFormat("    this.CA_pred_unemp_acct_number = '{0}';\n", CA_pred_unemp_acct_number);
            sb.AppendFormat("    this.CA_succ_unemp_acct_number = '{0}';\n", CA_succ_unemp_acct_number);
            sb.AppendFormat("    this.CA_pred_wh_acct_number = '{0}';\n", CA_pred_wh_acct_number);
            sb.AppendFormat("    this.CA_address1 = '{0}';\n", CA_address1);
            sb.AppendFormat("    this.CA_city = '{0}';\n", CA_city);
            sb.AppendFormat("    this.CA_zip = '{0}';\n", CA_zip);
            sb.AppendFormat("    this.CA_number_emp_transferred = '{0}';\n", CA_number_emp_transferred);
            sb.AppendFormat("    this.CA_number_emp_retained = '{0}';\n", CA_number_emp_retained);
            sb.AppendFormat("    this.CA_est_mo_wages = '{0}';\n", CA_est_mo_wages);
            sb.AppendFormat("    this.CA_est_state_wh_tax = '{0}';\n", CA_est_state_wh_tax);

            sb.AppendFormat("    this.CO_pred_unemp_acct_number = '{0}';\n", CO_pred_unemp_acct_number);
            sb.AppendFormat("    this.CO_succ_unemp_acct_number = '{0}';\n", CO_succ_unemp_acct_number);
            sb.AppendFormat("    this.CO_pred_wh_acct_number = '{0}';\n", CO_pred_wh_acct_number);
            sb.AppendFormat("    this.CO_address1 = '{0}';\n", CO_address1);
            sb.AppendFormat("    this.CO_city = '{0}';\n", CO_city);
            sb.AppendFormat("    this.CO_zip = '{0}';\n", CO_zip);
            sb.AppendFormat("    this.CO_number_emp_transferred = '{0}';\n", CO_number_emp_transferred);
            sb.AppendFormat("    this.CO_number_emp_retained = '{0}';\n", CO_number_emp_retained);
            sb.AppendFormat("    this.CO_est_mo_wages = '{0}';\n", CO_est_mo_wages);
            sb.AppendFormat("    this.CO_est_state_wh_tax = '{0}';\n", CO_est_state_wh_tax);

            sb.AppendFormat("    this.CT_pred_unemp_acct_number = '{0}';\n", CT_pred_unemp_acct_number);
            sb.AppendFormat("    this.CT_succ_unemp_acct_number = '{0}';\n", CT_succ_unemp_acct_number);
            sb.AppendFormat("    this.CT_pred_wh_acct_number = '{0}';\n", CT_pred_wh_acct_number);
            sb.AppendFormat("    this.CT_address1 = '{0}';\n", CT_address1);
            sb.AppendFormat("    this.CT_city = '{0}';\n", CT_city);
            sb.AppendFormat("    this.CT_zip = '{0}';\n", CT_zip);
            sb.AppendFormat("    this.CT_number_emp_transferred = '{0}';\n", CT_number_emp_transferred);
            sb.AppendFormat("    this.CT_number_emp_retained = '{0}';\n", CT_number_emp_retained);
            sb.AppendFormat("    this.CT_est_mo_wages = '{0}';\n", CT_est_mo_wages);
            sb.AppendFormat("    this.CT_est_state_wh_tax = '{0}';\n", CT_est_state_wh_tax);

            // DC sits between CT and DE purely by alphabetical order. Each block is emitted
            // unconditionally with the same ten keys, so every instance carries them all, filled
            // or not.
            sb.AppendFormat("    this.DC_pred_unemp_acct_number = '{0}';\n", DC_pred_unemp_acct_number);
            sb.AppendFormat("    this.DC_succ_unemp_acct_number = '{0}';\n", DC_succ_unemp_acct_number);
            sb.AppendFormat("    this.DC_pred_wh_acct_number = '{0}';\n", DC_pred_wh_acct_number);
            sb.AppendFormat("    this.DC_address1 = '{0}';\n", DC_address1);
            sb.AppendFormat("    this.DC_city = '{0}';\n", DC_city);
            sb.AppendFormat("    this.DC_zip = '{0}';\n", DC_zip);
            sb.AppendFormat("    this.DC_number_emp_transferred = '{0}';\n", DC_number_emp_transferred);
            sb.AppendFormat("    this.DC_number_emp_retained = '{0}';\n", DC_number_emp_retained);
            sb.AppendFormat("    this.DC_est_mo_wages = '{0}';\n", DC_est_mo_wages);
            sb.AppendFormat("    this.DC_est_state_wh_tax = '{0}';\n", DC_est_state_wh_tax);

            sb.AppendFormat("    this.DE_pred_unemp_acct_number = '{0}';\n", DE_pred_unemp_acct_number);
            sb.AppendFormat("    this.DE_succ_unemp_acct_number = '{0}';\n", DE_succ_unemp_acct_number);
            sb.AppendFormat("    this.DE_pred_wh_acct_number = '{0}';\n", DE_pred_wh_acct_number);
            sb.AppendFormat("    this.DE_address1 = '{0}';\n", DE_address1);
            sb.AppendFormat("    this.DE_city = '{0}';\n", DE_city);
            sb.AppendFormat("    this.DE_zip = '{0}';\n", DE_zip);
            sb.AppendFormat("    this.DE_number_emp_transferred = '{0}';\n", DE_number_emp_transferred);
            sb.AppendFormat("    this.DE_number_emp_retained = '{0}';\n", DE_number_emp_retained);
            sb.AppendFormat("    this.DE_est_mo_wages = '{0}';\n", DE_est_mo_wages);
            sb.AppendFormat("    this.DE_est_state_wh_tax = '{0}';\n", DE_est_state_wh_tax);

            sb.AppendFormat("    this.FL_pred_unemp_acct_number = '{0}';\n", FL_pred_unemp_acct_number);
            sb.AppendFormat("    this.FL_succ_unemp_acct_number = '{0}';\n", FL_succ_unemp_acct_number);
            sb.AppendFormat("    this.FL_pred_wh_acct_number = '{0}';\n", FL_pred_wh_acct_number);
            sb.AppendFormat("    this.FL_address1 = '{0}';\n", FL_address1);
            sb.AppendFormat("    this.FL_city = '{0}';\n", FL_city);
            sb.AppendFormat("    this.FL_zip = '{0}';\n", FL_zip);
            sb.AppendFormat("    this.FL_number_emp_transferred = '{0}';\n", FL_number_emp_transferred);
            sb.AppendFormat("    this.FL_number_emp_retained = '{0}';\n", FL_number_emp_retained);
            sb.AppendFormat("    this.FL_est_mo_wages = '{0}';\n", FL_est_mo_wages);
            sb.AppendFormat("    this.FL_est_state_wh_tax = '{0}';\n", FL_est_state_wh_tax);

            sb.AppendFormat("    this.GA_pred_unemp_acct_number = '{0}';\n", GA_pred_unemp_acct_number);
            sb.AppendFormat("    this.GA_succ_unemp_acct_number = '{0}';\n", GA_succ_unemp_acct_number);
            sb.AppendFormat("    this.GA_pred_wh_acct_number = '{0}';\n", GA_pred_wh_acct_number);
            sb.AppendFormat("    this.GA_address1 = '{0}';\n", GA_address1);
            sb.AppendFormat("    this.GA_city = '{0}';\n", GA_city);
            sb.AppendFormat("    this.GA_zip = '{0}';\n", GA_zip);
            sb.AppendFormat("    this.GA_number_emp_transferred = '{0}';\n", GA_number_emp_transferred);
            sb.AppendFormat("    this.GA_number_emp_retained = '{0}';\n", GA_number_emp_retained);
            sb.AppendFormat("    this.GA_est_mo_wages = '{0}';\n", GA_est_mo_wages);
            sb.AppendFormat("    this.GA_est_state_wh_tax = '{0}';\n", GA_est_state_wh_tax);

            sb.AppendFormat("    this.HI_pred_unemp_acct_number = '{0}';\n", HI_pred_unemp_acct_number);
            sb.AppendFormat("    this.HI_succ_unemp_acct_number = '{0}';\n", HI_succ_unemp_acct_number);
            sb.AppendFormat("    this.HI_pred_wh_acct_number = '{0}';\n", HI_pred_wh_acct_number);
            sb.AppendFormat("    this.HI_address1 = '{0}';\n", HI_address1);
            sb.AppendFormat("    this.HI_city = '{0}';\n", HI_city);
            sb.AppendFormat("    this.HI_zip = '{0}';\n", HI_zip);
            sb.AppendFormat("    this.HI_number_emp_transferred = '{0}';\n", HI_number_emp_transferred);
            sb.AppendFormat("    this.HI_number_emp_retained = '{0}';\n", HI_number_emp_retained);
            sb.AppendFormat("    this.HI_est_mo_wages = '{0}';\n", HI_est_mo_wages);
            sb.AppendFormat("    this.HI_est_state_wh_tax = '{0}';\n", HI_est_state_wh_tax);

            sb.AppendFormat("    this.IA_pred_unemp_acct_number = '{0}';\n", IA_pred_unemp_acct_number);
            sb.AppendFormat("    this.IA_succ_unemp_acct_number = '{0}';\n", IA_succ_unemp_acct_number);
            sb.AppendFormat("    this.IA_pred_wh_acct_number = '{0}';\n", IA_pred_wh_acct_number);
            sb.AppendFormat("    this.IA_address1 = '{0}';\n", IA_address1);
            sb.AppendFormat("    this.IA_city = '{0}';\n", IA_city);
            sb.AppendFormat("    this.IA_zip = '{0}';\n", IA_zip);
            sb.AppendFormat("    this.IA_number_emp_transferred = '{0}';\n", IA_number_emp_transferred);
            sb.AppendFormat("    this.IA_number_emp_retained = '{0}';\n", IA_number_emp_retained);
            sb.AppendFormat("    this.IA_est_mo_wages = '{0}';\n", IA_est_mo_wages);
            sb.AppendFormat("    this.IA_est_state_wh_tax = '{0}';\n", IA_est_state_wh_tax);

            sb.AppendFormat("    this.ID_pred_unemp_acct_number = '{0}';\n", ID_pred_unemp_acct_number);
            sb.AppendFormat("    this.ID_succ_unemp_acct_number = '{0}';\n", ID_succ_unemp_acct_number);
            sb.AppendFormat("    this.ID_pred_wh_acct_number = '{0}';\n", ID_pred_wh_acct_number);
            sb.AppendFormat("    this.ID_address1 = '{0}';\n", ID_address1);
            sb.AppendFormat("    this.ID_city = '{0}';\n", ID_city);
            sb.AppendFormat("    this.ID_zip = '{0}';\n", ID_zip);
            sb.AppendFormat("    this.ID_number_emp_transferred = '{0}';\n", ID_number_emp_transferred);
            sb.AppendFormat("    this.ID_number_emp_retained = '{0}';\n", ID_number_emp_retained);
            sb.AppendFormat("    this.ID_est_mo_wages = '{0}';\n", ID_est_mo_wages);
            sb.AppendFormat("    this.ID_est_state_wh_tax = '{0}';\n", ID_est_state_wh_tax);

            sb.AppendFormat("    this.IL_pred_unemp_acct_number = '{0}';\n", IL_pred_unemp_acct_number);
            sb.AppendFormat("    this.IL_succ_unemp_acct_number = '{0}';\n", IL_succ_unemp_acct_number);
            sb.AppendFormat("    this.IL_pred_wh_acct_number = '{0}';\n", IL_pred_wh_acct_number);
            sb.AppendFormat("    this.IL_address1 = '{0}';\n", IL_address1);
            sb.AppendFormat("    this.IL_city = '{0}';\n", IL_city);
            sb.AppendFormat("    this.IL_zip = '{0}';\n", IL_zip);
            sb.AppendFormat("    this.IL_number_emp_transferred = '{0}';\n", IL_number_emp_transferred);
            sb.AppendFormat("    this.IL_number_emp_retained = '{0}';\n", IL_number_emp_retained);
            sb.AppendFormat("    this.IL_est_mo_wages = '{0}';\n", IL_est_mo_wages);
            sb.AppendFormat("    this.IL_est_state_wh_tax = '{0}';\n", IL_est_state_wh_tax);

            sb.AppendFormat("    this.IN_pred_unemp_acct_number = '{0}';\n", IN_pred_unemp_acct_number);
            sb.AppendFormat("    this.IN_succ_unemp_acct_number = '{0}';\n", IN_succ_unemp_acct_number);
            sb.AppendFormat("    this.IN_pred_wh_acct_number = '{0}';\n", IN_pred_wh_acct_number);
            sb.AppendFormat("    this.IN_address1 = '{0}';\n", IN_address1);
            sb.AppendFormat("    this.IN_city = '{0}';\n", IN_city);
            sb.AppendFormat("    this.IN_zip = '{0}';\n", IN_zip);
            sb.AppendFormat("    this.IN_number_emp_transferred = '{0}';\n", IN_number_emp_transferred);
            sb.AppendFormat("    this.IN_number_emp_retained = '{0}';\n", IN_number_emp_retained);
            sb.AppendFormat("    this.IN_est_mo_wages = '{0}';\n", IN_est_mo_wages);
            sb.AppendFormat("    this.IN_est_state_wh_tax = '{0}';\n", IN_est_state_wh_tax);

            sb.AppendFormat("    this.KS_pred_unemp_acct_number = '{0}';\n", KS_pred_unemp_acct_number);
            sb.AppendFormat("    this.KS_succ_unemp_acct_number = '{0}';\n", KS_succ_unemp_acct_number);
            sb.AppendFormat("    this.KS_pred_wh_acct_number = '{0}';\n", KS_pred_wh_acct_number);
            sb.AppendFormat("    this.KS_address1 = '{0}';\n", KS_address1);
            sb.AppendFormat("    this.KS_city = '{0}';\n", KS_city);
            sb.AppendFormat("    this.KS_zip = '{0}';\n", KS_zip);
            sb.AppendFormat("    this.KS_number_emp_transferred = '{0}';\n", KS_number_emp_transferred);
            sb.AppendFormat("    this.KS_number_emp_retained = '{0}';\n", KS_number_emp_retained);
            sb.AppendFormat("    this.KS_est_mo_wages = '{0}';\n", KS_est_mo_wages);
            sb.AppendFormat("    this.KS_est_state_wh_tax = '{0}';\n", KS_est_state_wh_tax);

            sb.AppendFormat("    this.KY_pred_unemp_acct_number = '{0}';\n", KY_pred_unemp_acct_number);
            sb.AppendFormat("    this.KY_succ_unemp_acct_number = '{0}';\n", KY_succ_unemp_acct_number);
            sb.AppendFormat("    this.KY_pred_wh_acct_number = '{0}';\n", KY_pred_wh_acct_number);
            sb.AppendFormat("    this.KY_address1 = '{0}';\n", KY_address1);
            sb.AppendFormat("    this.KY_city = '{0}';\n", KY_city);
            sb.AppendFormat("    this.KY_zip = '{0}';\n", KY_zip);
            sb.AppendFormat("    this.KY_number_emp_transferred = '{0}';\n", KY_number_emp_transferred);
            sb.AppendFormat("    this.KY_number_emp_retained = '{0}';\n", KY_number_emp_retained);
            sb.AppendFormat("    this.KY_est_mo_wages = '{0}';\n", KY_est_mo_wages);
            sb.AppendFormat("    this.KY_est_state_wh_tax = '{0}';\n", KY_est_state_wh_tax);

            sb.AppendFormat("    this.LA_pred_unemp_acct_number = '{0}';\n", LA_pred_unemp_acct_number);
            sb.AppendFormat("    this.LA_succ_unemp_acct_number = '{0}';\n", LA_succ_unemp_acct_number);
            sb.AppendFormat("    this.LA_pred_wh_acct_number = '{0}';\n", LA_pred_wh_acct_number);
            sb.AppendFormat("    this.LA_address1 = '{0}';\n", LA_address1);
            sb.AppendFormat("    this.LA_city = '{0}';\n", LA_city);
            sb.AppendFormat("    this.LA_zip = '{0}';\n", LA_zip);
            sb.AppendFormat("    this.LA_number_emp_transferred = '{0}';\n", LA_number_emp_transferred);
            sb.AppendFormat("    this.LA_number_emp_retained = '{0}';\n", LA_number_emp_retained);
            sb.AppendFormat("    this.LA_est_mo_wages = '{0}';\n", LA_est_mo_wages);
            sb.AppendFormat("    this.LA_est_state_wh_tax = '{0}';\n", LA_est_state_wh_tax);

            sb.AppendFormat("    this.MA_pred_unemp_acct_number = '{0}';\n", MA_pred_unemp_acct_number);
            sb.AppendFormat("    this.MA_succ_unemp_acct_number = '{0}';\n", MA_succ_unemp_acct_number);
            sb.AppendFormat("    this.MA_pred_wh_acct_number = '{0}';\n", MA_pred_wh_acct_number);
            sb.AppendFormat("    this.MA_address1 = '{0}';\n", MA_address1);
            sb.AppendFormat("    this.MA_city = '{0}';\n", MA_city);
            sb.AppendFormat("    this.MA_zip = '{0}';\n", MA_zip);
            sb.AppendFormat("    this.MA_number_emp_transferred = '{0}';\n", MA_number_emp_transferred);
            sb.AppendFormat("    this.MA_number_emp_retained = '{0}';\n", MA_number_emp_retained);
            sb.AppendFormat("    this.MA_est_mo_wages = '{0}';\n", MA_est_mo_wages);
            sb.AppendFormat("    this.MA_est_state_wh_tax = '{0}';\n", MA_est_state_wh_tax);

            sb.AppendFormat("    this.MD_pred_unemp_acct_number = '{0}';\n", MD_pred_unemp_acct_number);
            sb.AppendFormat("    this.MD_succ_unemp_acct_number = '{0}';\n", MD_succ_unemp_acct_number);
            sb.AppendFormat("    this.MD_pred_wh_acct_number = '{0}';\n", MD_pred_wh_acct_number);
            sb.AppendFormat("    this.MD_address1 = '{0}';\n", MD_address1);
            sb.AppendFormat("    this.MD_city = '{0}';\n", MD_city);
            sb.AppendFormat("    this.MD_zip = '{0}';\n", MD_zip);
            sb.AppendFormat("    this.MD_number_emp_transferred = '{0}';\n", MD_number_emp_transferred);
            sb.AppendFormat("    this.MD_number_emp_retained = '{0}';\n", MD_number_emp_retained);
            sb.AppendFormat("    this.MD_est_mo_wages = '{0}';\n", MD_est_mo_wages);
            sb.AppendFormat("    this.MD_est_state_wh_tax = '{0}';\n", MD_est_state_wh_tax);

            sb.AppendFormat("    this.ME_pred_unemp_acct_number = '{0}';\n", ME_pred_unemp_acct_number);
            sb.AppendFormat("    this.ME_succ_unemp_acct_number = '{0}';\n", ME_succ_unemp_acct_number);
            sb.AppendFormat("    this.ME_pred_wh_acct_number = '{0}';\n", ME_pred_wh_acct_number);
            sb.AppendFormat("    this.ME_address1 = '{0}';\n", ME_address1);
            sb.AppendFormat("    this.ME_city = '{0}';\n", ME_city);
            sb.AppendFormat("    this.ME_zip = '{0}';\n", ME_zip);
            sb.AppendFormat("    this.ME_number_emp_transferred = '{0}';\n", ME_number_emp_transferred);
            sb.AppendFormat("    this.ME_number_emp_retained = '{0}';\n", ME_number_emp_retained);
            sb.AppendFormat("    this.ME_est_mo_wages = '{0}';\n", ME_est_mo_wages);
            sb.AppendFormat("    this.ME_est_state_wh_tax = '{0}';\n", ME_est_state_wh_tax);

            sb.AppendFormat("    this.MI_pred_unemp_acct_number = '{0}';\n", MI_pred_unemp_acct_number);
            sb.AppendFormat("    this.MI_succ_unemp_acct_number = '{0}';\n", MI_succ_unemp_acct_number);
            sb.AppendFormat("    this.MI_pred_wh_acct_number = '{0}';\n", MI_pred_wh_acct_number);
            sb.AppendFormat("    this.MI_address1 = '{0}';\n", MI_address1);
            sb.AppendFormat("    this.MI_city = '{0}';\n", MI_city);
            sb.AppendFormat("    this.MI_zip = '{0}';\n", MI_zip);
            sb.AppendFormat("    this.MI_number_emp_transferred = '{0}';\n", MI_number_emp_transferred);
            sb.AppendFormat("    this.MI_number_emp_retained = '{0}';\n", MI_number_emp_retained);
            sb.AppendFormat("    this.MI_est_mo_wages = '{0}';\n", MI_est_mo_wages);
            sb.AppendFormat("    this.MI_est_state_wh_tax = '{0}';\n", MI_est_state_wh_tax);

            sb.AppendFormat("    this.MN_pred_unemp_acct_number = '{0}';\n", MN_pred_unemp_acct_number);
            sb.AppendFormat("    this.MN_succ_unemp_acct_number = '{0}';\n", MN_succ_unemp_acct_number);
            sb.AppendFormat("    this.MN_pred_wh_acct_number = '{0}';\n", MN_pred_wh_acct_number);
            sb.AppendFormat("    this.MN_address1 = '{0}';\n", MN_address1);
            sb.AppendFormat("    this.MN_city = '{0}';\n", MN_city);
            sb.AppendFormat("    this.MN_zip = '{0}';\n", MN_zip);
            sb.AppendFormat("    this.MN_number_emp_transferred = '{0}';\n", MN_number_emp_transferred);
            sb.AppendFormat("    this.MN_number_emp_retained = '{0}';\n", MN_number_emp_retained);
            sb.AppendFormat("    this.MN_est_mo_wages = '{0}';\n", MN_est_mo_wages);
            sb.AppendFormat("    this.MN_est_state_wh_tax = '{0}';\n", MN_est_state_wh_tax);

            sb.AppendFormat("    this.MO_pred_unemp_acct_number = '{0}';\n", MO_pred_unemp_acct_number);
            sb.AppendFormat("    this.MO_succ_unemp_acct_number = '{0}';\n", MO_succ_unemp_acct_number);
            sb.AppendFormat("    this.MO_pred_wh_acct_number = '{0}';\n", MO_pred_wh_acct_number);
            sb.AppendFormat("    this.MO_address1 = '{0}';\n", MO_address1);
            sb.AppendFormat("    this.MO_city = '{0}';\n", MO_city);
            sb.AppendFormat("    this.MO_zip = '{0}';\n", MO_zip);
            sb.AppendFormat("    this.MO_number_emp_transferred = '{0}';\n", MO_number_emp_transferred);
            sb.AppendFormat("    this.MO_number_emp_retained = '{0}';\n", MO_number_emp_retained);
            sb.AppendFormat("    this.MO_est_mo_wages = '{0}';\n", MO_est_mo_wages);
            sb.AppendFormat("    this.MO_est_state_wh_tax = '{0}';\n", MO_est_state_wh_tax);

            sb.AppendFormat("    this.MS_pred_unemp_acct_number = '{0}';\n", MS_pred_unemp_acct_number);
            sb.AppendFormat("    this.MS_succ_unemp_acct_number = '{0}';\n", MS_succ_unemp_acct_number);
            sb.AppendFormat("    this.MS_pred_wh_acct_number = '{0}';\n", MS_pred_wh_acct_number);
            sb.AppendFormat("    this.MS_address1 = '{0}';\n", MS_address1);
            sb.AppendFormat("    this.MS_city = '{0}';\n", MS_city);
            sb.AppendFormat("    this.MS_zip = '{0}';\n", MS_zip);
            sb.AppendFormat("    this.MS_number_emp_transferred = '{0}';\n", MS_number_emp_transferred);
            sb.AppendFormat("    this.MS_number_emp_retained = '{0}';\n", MS_number_emp_retained);
            sb.AppendFormat("    this.MS_est_mo_wages = '{0}';\n", MS_est_mo_wages);
            sb.AppendFormat("    this.MS_est_state_wh_tax = '{0}';\n", MS_est_state_wh_tax);

            sb.AppendFormat("    this.MT_pred_unemp_acct_number = '{0}';\n", MT_pred_unemp_acct_number);
            sb.AppendFormat("    this.MT_succ_unemp_acct_number = '{0}';\n", MT_succ_unemp_acct_number);
            sb.AppendFormat("    this.MT_pred_wh_acct_number = '{0}';\n", MT_pred_wh_acct_number);
            sb.AppendFormat("    this.MT_address1 = '{0}';\n", MT_address1);
            sb.AppendFormat("    this.MT_city = '{0}';\n", MT_city);
            sb.AppendFormat("    this.MT_zip = '{0}';\n", MT_zip);
            sb.AppendFormat("    this.MT_number_emp_transferred = '{0}';\n", MT_number_emp_transferred);
            sb.AppendFormat("    this.MT_number_emp_retained = '{0}';\n", MT_number_emp_retained);
            sb.AppendFormat("    this.MT_est_mo_wages = '{0}';\n", MT_est_mo_wages);
            sb.AppendFormat("    this.MT_est_state_wh_tax = '{0}';\n", MT_est_state_wh_tax);

            sb.AppendFormat("    this.NC_pred_unemp_acct_number = '{0}';\n", NC_pred_unemp_acct_number);
            sb.AppendFormat("    this.NC_succ_unemp_acct_number = '{0}';\n", NC_succ_unemp_acct_number);
            sb.AppendFormat("    this.NC_pred_wh_acct_number = '{0}';\n", NC_pred_wh_acct_number);
            sb.AppendFormat("    this.NC_address1 = '{0}';\n", NC_address1);
            sb.AppendFormat("    this.NC_city = '{0}';\n", NC_city);
            sb.AppendFormat("    this.NC_zip = '{0}';\n", NC_zip);
            sb.AppendFormat("    this.NC_number_emp_transferred = '{0}';\n", NC_number_emp_transferred);
            sb.AppendFormat("    this.NC_number_emp_retained = '{0}';\n", NC_number_emp_retained);
            sb.AppendFormat("    this.NC_est_mo_wages = '{0}';\n", NC_est_mo_wages);
            sb.AppendFormat("    this.NC_est_state_wh_tax = '{0}';\n", NC_est_state_wh_tax);

            sb.AppendFormat("    this.ND_pred_unemp_acct_number = '{0}';\n", ND_pred_unemp_acct_number);
            sb.AppendFormat("    this.ND_succ_unemp_acct_number = '{0}';\n", ND_succ_unemp_acct_number);
            sb.AppendFormat("    this.ND_pred_wh_acct_number = '{0}';\n", ND_pred_wh_acct_number);
            sb.AppendFormat("    this.ND_address1 = '{0}';\n", ND_address1);
            sb.AppendFormat("    this.ND_city = '{0}';\n", ND_city);
            sb.AppendFormat("    this.ND_zip = '{0}';\n", ND_zip);
            sb.AppendFormat("    this.ND_number_emp_transferred = '{0}';\n", ND_number_emp_transferred);
            sb.AppendFormat("    this.ND_number_emp_retained = '{0}';\n", ND_number_emp_retained);
            sb.AppendFormat("    this.ND_est_mo_wages = '{0}';\n", ND_est_mo_wages);
            sb.AppendFormat("    this.ND_est_state_wh_tax = '{0}';\n", ND_est_state_wh_tax);

            sb.AppendFormat("    this.NE_pred_unemp_acct_number = '{0}';\n", NE_pred_unemp_acct_number);
            sb.AppendFormat("    this.NE_succ_unemp_acct_number = '{0}';\n", NE_succ_unemp_acct_number);
            sb.AppendFormat("    this.NE_pred_wh_acct_number = '{0}';\n", NE_pred_wh_acct_number);
            sb.AppendFormat("    this.NE_address1 = '{0}';\n", NE_address1);
            sb.AppendFormat("    this.NE_city = '{0}';\n", NE_city);
            sb.AppendFormat("    this.NE_zip = '{0}';\n", NE_zip);
            sb.AppendFormat("    this.NE_number_emp_transferred = '{0}';\n", NE_number_emp_transferred);
            sb.AppendFormat("    this.NE_number_emp_retained = '{0}';\n", NE_number_emp_retained);
            sb.AppendFormat("    this.NE_est_mo_wages = '{0}';\n", NE_est_mo_wages);
            sb.AppendFormat("    this.NE_est_state_wh_tax = '{0}';\n", NE_est_state_wh_tax);

            sb.AppendFormat("    this.NH_pred_unemp_acct_number = '{0}';\n", NH_pred_unemp_acct_number);
            sb.AppendFormat("    this.NH_succ_unemp_acct_number = '{0}';\n", NH_succ_unemp_acct_number);
            sb.AppendFormat("    this.NH_pred_wh_acct_number = '{0}';\n", NH_pred_wh_acct_number);
            sb.AppendFormat("    this.NH_address1 = '{0}';\n", NH_address1);
            sb.AppendFormat("    this.NH_city = '{0}';\n", NH_city);
            sb.AppendFormat("    this.NH_zip = '{0}';\n", NH_zip);
            sb.AppendFormat("    this.NH_number_emp_transferred = '{0}';\n", NH_number_emp_transferred);
            sb.AppendFormat("    this.NH_number_emp_retained = '{0}';\n", NH_number_emp_retained);
            sb.AppendFormat("    this.NH_est_mo_wages = '{0}';\n", NH_est_mo_wages);
            sb.AppendFormat("    this.NH_est_state_wh_tax = '{0}';\n", NH_est_state_wh_tax);

            sb.AppendFormat("    this.NJ_pred_unemp_acct_number = '{0}';\n", NJ_pred_unemp_acct_number);
            sb.AppendFormat("    this.NJ_succ_unemp_acct_number = '{0}';\n", NJ_succ_unemp_acct_number);
            sb.AppendFormat("    this.NJ_pred_wh_acct_number = '{0}';\n", NJ_pred_wh_acct_number);
            sb.AppendFormat("    this.NJ_address1 = '{0}';\n", NJ_address1);
            sb.AppendFormat("    this.NJ_city = '{0}';\n", NJ_city);
            sb.AppendFormat("    this.NJ_zip = '{0}';\n", NJ_zip);
            sb.AppendFormat("    this.NJ_number_emp_transferred = '{0}';\n", NJ_number_emp_transferred);
            sb.AppendFormat("    this.NJ_number_emp_retained = '{0}';\n", NJ_number_emp_retained);
            sb.AppendFormat("    this.NJ_est_mo_wages = '{0}';\n", NJ_est_mo_wages);
            sb.AppendFormat("    this.NJ_est_state_wh_tax = '{0}';\n", NJ_est_state_wh_tax);

            sb.AppendFormat("    this.NM_pred_unemp_acct_number = '{0}';\n", NM_pred_unemp_acct_number);
            sb.AppendFormat("    this.NM_succ_unemp_acct_number = '{0}';\n", NM_succ_unemp_acct_number);
            sb.AppendFormat("    this.NM_pred_wh_acct_number = '{0}';\n", NM_pred_wh_acct_number);
            sb.AppendFormat("    this.NM_address1 = '{0}';\n", NM_address1);
            sb.AppendFormat("    this.NM_city = '{0}';\n", NM_city);
            sb.AppendFormat("    this.NM_zip = '{0}';\n", NM_zip);
            sb.AppendFormat("    this.NM_number_emp_transferred = '{0}';\n", NM_number_emp_transferred);
            sb.AppendFormat("    this.NM_number_emp_retained = '{0}';\n", NM_number_emp_retained);
            sb.AppendFormat("    this.NM_est_mo_wages = '{0}';\n", NM_est_mo_wages);
            sb.AppendFormat("    this.NM_est_state_wh_tax = '{0}';\n", NM_est_state_wh_tax);

            sb.AppendFormat("    this.NV_pred_unemp_acct_number = '{0}';\n", NV_pred_unemp_acct_number);
            sb.AppendFormat("    this.NV_succ_unemp_acct_number = '{0}';\n", NV_succ_unemp_acct_number);
            sb.AppendFormat("    this.NV_pred_wh_acct_number = '{0}';\n", NV_pred_wh_acct_number);
            sb.AppendFormat("    this.NV_address1 = '{0}';\n", NV_address1);
            sb.AppendFormat("    this.NV_city = '{0}';\n", NV_city);
            sb.AppendFormat("    this.NV_zip = '{0}';\n", NV_zip);
            sb.AppendFormat("    this.NV_number_emp_transferred = '{0}';\n", NV_number_emp_transferred);
            sb.AppendFormat("    this.NV_number_emp_retained = '{0}';\n", NV_number_emp_retained);
            sb.AppendFormat("    this.NV_est_mo_wages = '{0}';\n", NV_est_mo_wages);
            sb.AppendFormat("    this.NV_est_state_wh_tax = '{0}';\n", NV_est_state_wh_tax);

            sb.AppendFormat("    this.NY_pred_unemp_acct_number = '{0}';\n", NY_pred_unemp_acct_number);
            sb.AppendFormat("    this.NY_succ_unemp_acct_number = '{0}';\n", NY_succ_unemp_acct_number);
            sb.AppendFormat("    this.NY_pred_wh_acct_number = '{0}';\n", NY_pred_wh_acct_number);
            sb.AppendFormat("    this.NY_address1 = '{0}';\n", NY_address1);
            sb.AppendFormat("    this.NY_city = '{0}';\n", NY_city);
            sb.AppendFormat("    this.NY_zip = '{0}';\n", NY_zip);
            sb.AppendFormat("    this.NY_number_emp_transferred = '{0}';\n", NY_number_emp_transferred);
            sb.AppendFormat("    this.NY_number_emp_retained = '{0}';\n", NY_number_emp_retained);
            sb.AppendFormat("    this.NY_est_mo_wages = '{0}';\n", NY_est_mo_wages);
            sb.AppendFormat("    this.NY_est_state_wh_tax = '{0}';\n", NY_est_state_wh_tax);

            sb.AppendFormat("    this.OH_pred_unemp_acct_number = '{0}';\n", OH_pred_unemp_acct_number);
            sb.AppendFormat("    this.OH_succ_unemp_acct_number = '{0}';\n", OH_succ_unemp_acct_number);
            sb.AppendFormat("    this.OH_pred_wh_acct_number = '{0}';\n", OH_pred_wh_acct_number);
            sb.AppendFormat("    this.OH_address1 = '{0}';\n", OH_address1);
            sb.AppendFormat("    this.OH_city = '{0}';\n", OH_city);
            sb.AppendFormat("    this.OH_zip = '{0}';\n", OH_zip);
            sb.AppendFormat("    this.OH_number_emp_transferred = '{0}';\n", OH_number_emp_transferred);
            sb.AppendFormat("    this.OH_number_emp_retained = '{0}';\n", OH_number_emp_retained);
            sb.AppendFormat("    this.OH_est_mo_wages = '{0}';\n", OH_est_mo_wages);
            sb.AppendFormat("    this.OH_est_state_wh_tax = '{0}';\n", OH_est_state_wh_tax);

            sb.AppendFormat("    this.OK_pred_unemp_acct_number = '{0}';\n", OK_pred_unemp_acct_number);
            sb.AppendFormat("    this.OK_succ_unemp_acct_number = '{0}';\n", OK_succ_unemp_acct_number);
            sb.AppendFormat("    this.OK_pred_wh_acct_number = '{0}';\n", OK_pred_wh_acct_number);
            sb.AppendFormat("    this.OK_address1 = '{0}';\n", OK_address1);
            sb.AppendFormat("    this.OK_city = '{0}';\n", OK_city);
            sb.AppendFormat("    this.OK_zip = '{0}';\n", OK_zip);
            sb.AppendFormat("    this.OK_number_emp_transferred = '{0}';\n", OK_number_emp_transferred);
            sb.AppendFormat("    this.OK_number_emp_retained = '{0}';\n", OK_number_emp_retained);
            sb.AppendFormat("    this.OK_est_mo_wages = '{0}';\n", OK_est_mo_wages);
            sb.AppendFormat("    this.OK_est_state_wh_tax = '{0}';\n", OK_est_state_wh_tax);

            sb.AppendFormat("    this.OR_pred_unemp_acct_number = '{0}';\n", OR_pred_unemp_acct_number);
            sb.AppendFormat("    this.OR_succ_unemp_acct_number = '{0}';\n", OR_succ_unemp_acct_number);
            sb.AppendFormat("    this.OR_pred_wh_acct_number = '{0}';\n", OR_pred_wh_acct_number);
            sb.AppendFormat("    this.OR_address1 = '{0}';\n", OR_address1);
            sb.AppendFormat("    this.OR_city = '{0}';\n", OR_city);
            sb.AppendFormat("    this.OR_zip = '{0}';\n", OR_zip);
            sb.AppendFormat("    this.OR_number_emp_transferred = '{0}';\n", OR_number_emp_transferred);
            sb.AppendFormat("    this.OR_number_emp_retained = '{0}';\n", OR_number_emp_retained);
            sb.AppendFormat("    this.OR_est_mo_wages = '{0}';\n", OR_est_mo_wages);
            sb.AppendFormat("    this.OR_est_state_wh_tax = '{0}';\n", OR_est_state_wh_tax);

            sb.AppendFormat("    this.PA_pred_unemp_acct_number = '{0}';\n", PA_pred_unemp_acct_number);
            sb.AppendFormat("    this.PA_succ_unemp_acct_number = '{0}';\n", PA_succ_unemp_acct_number);
            sb.AppendFormat("    this.PA_pred_wh_acct_number = '{0}';\n", PA_pred_wh_acct_number);
            sb.AppendFormat("    this.PA_address1 = '{0}';\n", PA_address1);
            sb.AppendFormat("    this.PA_city = '{0}';\n", PA_city);
            sb.AppendFormat("    this.PA_zip = '{0}';\n", PA_zip);
            sb.AppendFormat("    this.PA_number_emp_transferred = '{0}';\n", PA_number_emp_transferred);
            sb.AppendFormat("    this.PA_number_emp_retained = '{0}';\n", PA_number_emp_retained);
            sb.AppendFormat("    this.PA_est_mo_wages = '{0}';\n", PA_est_mo_wages);
            sb.AppendFormat("    this.PA_est_state_wh_tax = '{0}';\n", PA_est_state_wh_tax);

            // PR sits between PA and RI by the same alphabetical rule. Its ten lines follow the
            // shared suffix order exactly.
            sb.AppendFormat("    this.PR_pred_unemp_acct_number = '{0}';\n", PR_pred_unemp_acct_number);
            sb.AppendFormat("    this.PR_succ_unemp_acct_number = '{0}';\n", PR_succ_unemp_acct_number);
            sb.AppendFormat("    this.PR_pred_wh_acct_number = '{0}';\n", PR_pred_wh_acct_number);
            sb.AppendFormat("    this.PR_address1 = '{0}';\n", PR_address1);
            sb.AppendFormat("    this.PR_city = '{0}';\n", PR_city);
            sb.AppendFormat("    this.PR_zip = '{0}';\n", PR_zip);
            sb.AppendFormat("    this.PR_number_emp_transferred = '{0}';\n", PR_number_emp_transferred);
            sb.AppendFormat("    this.PR_number_emp_retained = '{0}';\n", PR_number_emp_retained);
            sb.AppendFormat("    this.PR_est_mo_wages = '{0}';\n", PR_est_mo_wages);
            sb.AppendFormat("    this.PR_est_state_wh_tax = '{0}';\n", PR_est_state_wh_tax);

            sb.AppendFormat("    this.RI_pred_unemp_acct_number = '{0}';\n", RI_pred_unemp_acct_number);
            sb.AppendFormat("    this.RI_succ_unemp_acct_number = '{0}';\n", RI_succ_unemp_acct_number);
            sb.AppendFormat("    this.RI_pred_wh_acct_number = '{0}';\n", RI_pred_wh_acct_number);
            sb.AppendFormat("    this.RI_address1 = '{0}';\n", RI_address1);
            sb.AppendFormat("    this.RI_city = '{0}';\n", RI_city);
            sb.AppendFormat("    this.RI_zip = '{0}';\n", RI_zip);
            sb.AppendFormat("    this.RI_number_emp_transferred = '{0}';\n", RI_number_emp_transferred);
            sb.AppendFormat("    this.RI_number_emp_retained = '{0}';\n", RI_number_emp_retained);
            sb.AppendFormat("    this.RI_est_mo_wages = '{0}';\n", RI_est_mo_wages);
            sb.AppendFormat("    this.RI_est_state_wh_tax = '{0}';\n", RI_est_state_wh_tax);

            sb.AppendFormat("    this.SC_pred_unemp_acct_number = '{0}';\n", SC_pred_unemp_acct_number);
            sb.AppendFormat("    this.SC_succ_unemp_acct_number = '{0}';\n", SC_succ_unemp_acct_number);
            sb.AppendFormat("    this.SC_pred_wh_acct_number = '{0}';\n", SC_pred_wh_acct_number);
            sb.AppendFormat("    this.SC_address1 = '{0}';\n", SC_address1);
            sb.AppendFormat("    this.SC_city = '{0}';\n", SC_city);
            sb.AppendFormat("    this.SC_zip = '{0}';\n", SC_zip);
            sb.AppendFormat("    this.SC_number_emp_transferred = '{0}';\n", SC_number_emp_transferred);
            sb.AppendFormat("    this.SC_number_emp_retained = '{0}';\n", SC_number_emp_retained);
            sb.AppendFormat("    this.SC_est_mo_wages = '{0}';\n", SC_est_mo_wages);
            sb.AppendFormat("    this.SC_est_state_wh_tax = '{0}';\n", SC_est_state_wh_tax);

            sb.AppendFormat("    this.SD_pred_unemp_acct_number = '{0}';\n", SD_pred_unemp_acct_number);
            sb.AppendFormat("    this.SD_succ_unemp_acct_number = '{0}';\n", SD_succ_unemp_acct_number);
            sb.AppendFormat("    this.SD_pred_wh_acct_number = '{0}';\n", SD_pred_wh_acct_number);
            sb.AppendFormat("    this.SD_address1 = '{0}';\n", SD_address1);
            sb.AppendFormat("    this.SD_city = '{0}';\n", SD_city);
            sb.AppendFormat("    this.SD_zip = '{0}';\n", SD_zip);
            sb.AppendFormat("    this.SD_number_emp_transferred = '{0}';\n", SD_number_emp_transferred);
            sb.AppendFormat("    this.SD_number_emp_retained = '{0}';\n", SD_number_emp_retained);
            sb.AppendFormat("    this.SD_est_mo_wages = '{0}';\n", SD_est_mo_wages);
            sb.AppendFormat("    this.SD_est_state_wh_tax = '{0}';\n", SD_est_state_wh_tax);

            sb.AppendFormat("    this.TN_pred_unemp_acct_number = '{0}';\n", TN_pred_unemp_acct_number);
            sb.AppendFormat("    this.TN_succ_unemp_acct_number = '{0}';\n", TN_succ_unemp_acct_number);
            sb.AppendFormat("    this.TN_pred_wh_acct_number = '{0}';\n", TN_pred_wh_acct_number);
            sb.AppendFormat("    this.TN_address1 = '{0}';\n", TN_address1);
            sb.AppendFormat("    this.TN_city = '{0}';\n", TN_city);
            sb.AppendFormat("    this.TN_zip = '{0}';\n", TN_zip);
            sb.AppendFormat("    this.TN_number_emp_transferred = '{0}';\n", TN_number_emp_transferred);
            sb.AppendFormat("    this.TN_number_emp_retained = '{0}';\n", TN_number_emp_retained);
            sb.AppendFormat("    this.TN_est_mo_wages = '{0}';\n", TN_est_mo_wages);
            sb.AppendFormat("    this.TN_est_state_wh_tax = '{0}';\n", TN_est_state_wh_tax);

            sb.AppendFormat("    this.TX_pred_unemp_acct_number = '{0}';\n", TX_pred_unemp_acct_number);
            sb.AppendFormat("    this.TX_succ_unemp_acct_number = '{0}';\n", TX_succ_unemp_acct_number);
            sb.AppendFormat("    this.TX_pred_wh_acct_number = '{0}';\n", TX_pred_wh_acct_number);
            sb.AppendFormat("    this.TX_address1 = '{0}';\n", TX_address1);
            sb.AppendFormat("    this.TX_city = '{0}';\n", TX_city);
            sb.AppendFormat("    this.TX_zip = '{0}';\n", TX_zip);
            sb.AppendFormat("    this.TX_number_emp_transferred = '{0}';\n", TX_number_emp_transferred);
            sb.AppendFormat("    this.TX_number_emp_retained = '{0}';\n", TX_number_emp_retained);
            sb.AppendFormat("    this.TX_est_mo_wages = '{0}';\n", TX_est_mo_wages);
            sb.AppendFormat("    this.TX_est_state_wh_tax = '{0}';\n", TX_est_state_wh_tax);

            sb.AppendFormat("    this.UT_pred_unemp_acct_number = '{0}';\n", UT_pred_unemp_acct_number);
            sb.AppendFormat("    this.UT_succ_unemp_acct_number = '{0}';\n", UT_succ_unemp_acct_number);
            sb.AppendFormat("    this.UT_pred_wh_acct_number = '{0}';\n", UT_pred_wh_acct_number);
            sb.AppendFormat("    this.UT_address1 = '{0}';\n", UT_address1);
            sb.AppendFormat("    this.UT_city = '{0}';\n", UT_city);
            sb.AppendFormat("    this.UT_zip = '{0}';\n", UT_zip);
            sb.AppendFormat("    this.UT_number_emp_transferred = '{0}';\n", UT_number_emp_transferred);
            sb.AppendFormat("    this.UT_number_emp_retained = '{0}';\n", UT_number_emp_retained);
            sb.AppendFormat("    this.UT_est_mo_wages = '{0}';\n", UT_est_mo_wages);
            sb.AppendFormat("    this.UT_est_state_wh_tax = '{0}';\n", UT_est_state_wh_tax);

            sb.AppendFormat("    this.VA_pred_unemp_acct_number = '{0}';\n", VA_pred_unemp_acct_number);
            sb.AppendFormat("    this.VA_succ_unemp_acct_number = '{0}';\n", VA_succ_unemp_acct_number);
            sb.AppendFormat("    this.VA_pred_wh_acct_number = '{0}';\n", VA_pred_wh_acct_number);
            sb.AppendFormat("    this.VA_address1 = '{0}';\n", VA_address1);
            sb.AppendFormat("    this.VA_city = '{0}';\n", VA_city);
            sb.AppendFormat("    this.VA_zip = '{0}';\n", VA_zip);
            sb.AppendFormat("    this.VA_number_emp_transferred = '{0}';\n", VA_number_emp_transferred);
            sb.AppendFormat("    this.VA_number_emp_retained = '{0}';\n", VA_number_emp_retained);
            sb.AppendFormat("    this.VA_est_mo_wages = '{0}';\n", VA_est_mo_wages);
            sb.AppendFormat("    this.VA_est_state_wh_tax = '{0}';\n", VA_est_state_wh_tax);

            // VI comes between VA and VT in alphabetical order. If two statements ever wrote the
            // same key, the later assignment in the constructor would overwrite the earlier one,
            // so each block's prefix has to stay distinct.
            sb.AppendFormat("    this.VI_pred_unemp_acct_number = '{0}';\n", VI_pred_unemp_acct_number);
            sb.AppendFormat("    this.VI_succ_unemp_acct_number = '{0}';\n", VI_succ_unemp_acct_number);
            sb.AppendFormat("    this.VI_pred_wh_acct_number = '{0}';\n", VI_pred_wh_acct_number);
            sb.AppendFormat("    this.VI_address1 = '{0}';\n", VI_address1);
            sb.AppendFormat("    this.VI_city = '{0}';\n", VI_city);
            sb.AppendFormat("    this.VI_zip = '{0}';\n", VI_zip);
            sb.AppendFormat("    this.VI_number_emp_transferred = '{0}';\n", VI_number_emp_transferred);
            sb.AppendFormat("    this.VI_number_emp_retained = '{0}';\n", VI_number_emp_retained);
            sb.AppendFormat("    this.VI_est_mo_wages = '{0}';\n", VI_est_mo_wages);
            sb.AppendFormat("    this.VI_est_state_wh_tax = '{0}';\n", VI_est_state_wh_tax);

            sb.AppendFormat("    this.VT_pred_unemp_acct_number = '{0}';\n", VT_pred_unemp_acct_number);
            sb.AppendFormat("    this.VT_succ_unemp_acct_number = '{0}';\n", VT_succ_unemp_acct_number);
            sb.AppendFormat("    this.VT_pred_wh_acct_number = '{0}';\n", VT_pred_wh_acct_number);
            sb.AppendFormat("    this.VT_address1 = '{0}';\n", VT_address1);
            sb.AppendFormat("    this.VT_city = '{0}';\n", VT_city);
            sb.AppendFormat("    this.VT_zip = '{0}';\n", VT_zip);
            sb.AppendFormat("    this.VT_number_emp_transferred = '{0}';\n", VT_number_emp_transferred);
            sb.AppendFormat("    this.VT_number_emp_retained = '{0}';\n", VT_number_emp_retained);
            sb.AppendFormat("    this.VT_est_mo_wages = '{0}';\n", VT_est_mo_wages);
            sb.AppendFormat("    this.VT_est_state_wh_tax = '{0}';\n", VT_est_state_wh_tax);

            sb.AppendFormat("    this.WA_pred_unemp_acct_number = '{0}';\n", WA_pred_unemp_acct_number);
            sb.AppendFormat("    this.WA_succ_unemp_acct_number = '{0}';\n", WA_succ_unemp_acct_number);
            sb.AppendFormat("    this.WA_pred_wh_acct_number = '{0}';\n", WA_pred_wh_acct_number);
            sb.AppendFormat("    this.WA_address1 = '{0}';\n", WA_address1);
            sb.AppendFormat("    this.WA_city = '{0}';\n", WA_city);
            sb.AppendFormat("    this.WA_zip = '{0}';\n", WA_zip);
            sb.AppendFormat("    this.WA_number_emp_transferred = '{0}';\n", WA_number_emp_transferred);
            sb.AppendFormat("    this.WA_number_emp_retained = '{0}';\n", WA_number_emp_retained);
            sb.AppendFormat("    this.WA_est_mo_wages = '{0}';\n", WA_est_mo_wages);
            sb.AppendFormat("    this.WA_est_state_wh_tax = '{0}';\n", WA_est_state_wh_tax);

            sb.AppendFormat("    this.WI_pred_unemp_acct_number = '{0}';\n", WI_pred_unemp_acct_number);
            sb.AppendFormat("    this.WI_succ_unemp_acct_number = '{0}';\n", WI_succ_unemp_acct_number);
            sb.AppendFormat("    this.WI_pred_wh_acct_number = '{0}';\n", WI_pred_wh_acct_number);
            sb.AppendFormat("    this.WI_address1 = '{0}';\n", WI_address1);
            sb.AppendFormat("    this.WI_city = '{0}';\n", WI_city);
            sb.AppendFormat("    this.WI_zip = '{0}';\n", WI_zip);
            sb.AppendFormat("    this.WI_number_emp_transferred = '{0}';\n", WI_number_emp_transferred);
            sb.AppendFormat("    this.WI_number_emp_retained = '{0}';\n", WI_number_emp_retained);
            sb.AppendFormat("    this.WI_est_mo_wages = '{0}';\n", WI_est_mo_wages);
            sb.AppendFormat("    this.WI_est_state_wh_tax = '{0}';\n", WI_est_state_wh_tax);

            sb.AppendFormat("    this.WV_pred_unemp_acct_number = '{0}';\n", WV_pred_unemp_acct_number);
            sb.AppendFormat("    this.WV_succ_unemp_acct_number = '{0}';\n", WV_succ_unemp_acct_number);
            sb.AppendFormat("    this.WV_pred_wh_acct_number = '{0}';\n", WV_pred_wh_acct_number);
            sb.AppendFormat("    this.WV_address1 = '{0}';\n", WV_address1);
            sb.AppendFormat("    this.WV_city = '{0}';\n", WV_city);
            sb.AppendFormat("    this.WV_zip = '{0}';\n", WV_zip);
            sb.AppendFormat("    this.WV_number_emp_transferred = '{0}';\n", WV_number_emp_transferred);
            sb.AppendFormat("    this.WV_number_emp_retained = '{0}';\n", WV_number_emp_retained);
            sb.AppendFormat("    this.WV_est_mo_wages = '{0}';\n", WV_est_mo_wages);
            sb.AppendFormat("    this.WV_est_state_wh_tax = '{0}';\n", WV_est_state_wh_tax);

            // This is the last block before the constructor closes. Any new block belongs above
            // the closing brace that follows it, because text written after that brace lands
            // outside the constructor.
            sb.AppendFormat("    this.WY_pred_unemp_acct_number = '{0}';\n", WY_pred_unemp_acct_number);
            sb.AppendFormat("    this.WY_succ_unemp_acct_number = '{0}';\n", WY_succ_unemp_acct_number);
            sb.AppendFormat("    this.WY_pred_wh_acct_number = '{0}';\n", WY_pred_wh_acct_number);
            sb.AppendFormat("    this.WY_address1 = '{0}';\n", WY_address1);
            sb.AppendFormat("    this.WY_city = '{0}';\n", WY_city);
            sb.AppendFormat("    this.WY_zip = '{0}';\n", WY_zip);
            sb.AppendFormat("    this.WY_number_emp_transferred = '{0}';\n", WY_number_emp_transferred);
            sb.AppendFormat("    this.WY_number_emp_retained = '{0}';\n", WY_number_emp_retained);
            sb.AppendFormat("    this.WY_est_mo_wages = '{0}';\n", WY_est_mo_wages);
            sb.AppendFormat("    this.WY_est_state_wh_tax = '{0}';\n", WY_est_state_wh_tax);

            // Closes the constructor body that the header opened. This line has to come after the
            // final assignment, since anything appended later belongs to the wrapper function
            // rather than to the constructor.
            sb.AppendLine("}");
            
            // Returns the constructor from the wrapper, and the outer var Ixvenor receives it.
            // Without this return, the wrapper would return undefined, leaving Ixvenor and
            // Profiles.Ixvenor undefined.
            sb.AppendLine("return Ixvenor;");
            // Closes the wrapper function and the parentheses around it, then calls it at once
            // with (). The trailing semicolon ends the var statement that the header started.
            sb.AppendLine("})();");

            // Profiles is not declared anywhere in the generated text, so it must already exist
            // when the script runs. If the name is undeclared, this assignment throws a
            // ReferenceError. If it is declared but holds undefined or null, the assignment throws
            // a TypeError instead.
            sb.AppendLine("Profiles.Ixvenor = Ixvenor;");

            // With an empty argument, this call adds nothing beyond what AppendLine writes for any
            // line. The returned text therefore ends with an extra line after the Profiles
            // assignment.
            sb.AppendLine(string.Empty);

            // ToString yields the whole script at once. Because the builder is local, every call
            // returns independent text, and nothing from an earlier call carries over.
            return sb.ToString();
        }


    }
}
