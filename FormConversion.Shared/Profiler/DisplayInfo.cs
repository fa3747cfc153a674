/*
 * Holds the display settings of one form field: string-valued layout options such as
 * justification, comma insertion, negative-number style, link and vertical alignment, flags for
 * multi-line, visibility and editing, and a font and bounding box. The class is marked
 * serializable, so these settings are serialized together with their owner. FieldEntry owns one
 * instance and disposes it with itself.
 */
using System;

namespace FormConversion.Shared.Profiler
{
    [Serializable]
    public class DisplayInfo : IDisposable
    {
        #region vars

        private string _justification;
	    private string _insertcommas;
	    private string _negativesInParenthesis;
	    private string _link;
	    private string _verticalalignment;
	    private bool _multiLine;
	    private bool _visible;
	    private bool _editable;

	    #endregion

	    #region properties

	    /// <summary>
	    /// Created with the object, so FontInfo is not null unless a caller assigns null.
	    /// </summary>
	    private FontInfo _fontInfo = new FontInfo();
	
	    public string Justification
	    {
		    get { return _justification; }
		    set	{	_justification = value;	    }
	    }	
	    public string InsertCommas  {   get { return _insertcommas; } set	{	_insertcommas = value;	}   }	
	    public string NegativesInParenthesis    {	get { return _negativesInParenthesis; } set	{	_negativesInParenthesis = value; }    }	
	    public string Link {	get { return _link; }	set	{	_link = value;	  }	 }	
	    public string VerticalAlignment    {	get { return _verticalalignment; }	set	{	_verticalalignment = value;   }	}	
	    public bool MultiLine    {  get { return _multiLine; }    set	{	    _multiLine = value;	}}	
	    public bool Visible    {	get { return _visible; }    set	{	    _visible = value; }}
	    public bool Editable    {	get { return _editable; }	set	{	    _editable = value; }    }	

	    private BoundingBox _boundingBox = new BoundingBox();

	    public FontInfo FontInfo
	    {  get    {  return _fontInfo;    } set {    _fontInfo = value;    }
	    }

	    public BoundingBox BoundingBox
	    {    get    {    return _boundingBox;   } set { _boundingBox = value; }}

	    #endregion

	    public void Dispose()
	    {
		    Dispose(true);
		    GC.SuppressFinalize(this);
	    }

	    /// <summary>
	    /// Has no body, so disposing releases nothing held here.
	    /// </summary>
	    private void Dispose(bool disposing)
	    {
	    }
    }
}
