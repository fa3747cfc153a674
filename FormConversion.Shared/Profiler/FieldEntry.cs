/*
 * Describes one form field as a serializable record: its type, name, data, validation pattern and
 * mask, required and calculated flags, a checkbox group id and an instruction page number, plus
 * owned DisplayInfo and PrecisionInfo objects. Two entries count as equal when their names match
 * after trimming whitespace. Both explicit disposal and the finalizer go through one private
 * Dispose(bool), which disposes the two owned objects only on the explicit path.
 */
using System;

namespace FormConversion.Shared.Profiler
{
    [Serializable]
    public class FieldEntry : IDisposable,IEquatable<FieldEntry>
    {

        #region vars 

        private FieldEntryType _fieldType;
	    private bool _activeCheckbox;
        private DisplayInfo _displayInfo = new DisplayInfo();
        private PrecisionInfo _precisionInfo = new PrecisionInfo();
        private string _name = String.Empty;
	    private bool _calculatedField;
	    private string _data;
	    private bool _required;
	    /// <summary>
	    /// Starts at -1 rather than 0 until a caller sets it.
	    /// </summary>
	    private int _groupCheckboxId = -1;
	    private string _regex = String.Empty;
	    private string _regexMask = String.Empty;
	    private string _description = String.Empty;
        private int _instructionPageNumber;

	    #endregion

	    #region properties

	    public bool ActiveCheckbox { get { return _activeCheckbox; } set { _activeCheckbox = value; } }
	    public string Regex {	get { return _regex; } set { _regex = value; } }
	    public bool CalculatedField { get { return _calculatedField; } set { _calculatedField = value; } }
	    public string Name {  get { return _name; } set { _name = value; }}
	    public FieldEntryType FieldType	{ get { return _fieldType; } set { _fieldType = value; } }	
	    public int GroupCheckboxId { get { return _groupCheckboxId; } set { _groupCheckboxId = value; }}
	    public PrecisionInfo PrecisionInformation { get { return _precisionInfo; } set { _precisionInfo = value; } }
	    public string Description { get { return _description; } set { _description = value; }}
	    public DisplayInfo DisplayInfo { get { return _displayInfo; } set	{ _displayInfo = value; }}	
        public string Data { get { return _data; } set { _data = value; } }
	    public string RegexMask { get { return _regexMask;  } set { _regexMask = value; } }
	    public bool Required { get { return _required; } set { _required = value; } }
        public int InstructionPageNumber {get { return _instructionPageNumber; }set { _instructionPageNumber = value; }}

	    #endregion

        #region Constructor and Destructor

        /// <summary>
        /// Passes false, so the finalizer path skips disposing the owned DisplayInfo and
        /// PrecisionInfo.
        /// </summary>
        ~FieldEntry()
	    {
			Dispose(false);
	    }
        #endregion

        #region interface implimentation

        /// <summary>
        /// method for force disposing of object.
        /// </summary>
        public void Dispose()
	    {
		    Dispose(true);
		    // Suppressing finalization after explicit disposal stops ~FieldEntry from running
		    // Dispose again later.
		    GC.SuppressFinalize(this);
	    }

	    public bool Equals(FieldEntry other)
	    {
		    bool e = false;
		    // Only Name is compared, ignoring leading and trailing whitespace: "Amount " equals
		    // "Amount" even if every other property differs; Name must be non-null on both
		    // entries, since Trim is called on each.
		    if (other != null &&  Name.Trim() == other.Name.Trim())
		    {
			    e = true;
		    }
		    return e;
	    }

	    /// <summary>
	    /// disposing doing method
	    /// </summary>
	    /// <param name="disposing"></param>
	    private void Dispose(bool disposing)
	    {
            if (disposing)
            {
                _displayInfo.Dispose();
                _precisionInfo.Dispose();
             }
        }
	    #endregion

    }
}
