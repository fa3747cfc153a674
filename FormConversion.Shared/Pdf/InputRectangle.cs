/*
 * A named input area on a numbered page, either a textbox or a checkbox, built on the rectangle
 * bounds. It also records whether its last bottom alignment moved it, and Found starts false and
 * is only changed from outside.
 */
namespace FormConversion.Shared.Pdf
{
    public class InputRectangle : HorizontalRectangle
    {
        private bool _positionModified;

        public InputRectangle(string name, int pageNumber, double bottom, double right, double top, double left, InputTypeEnum inputType)
            : base(bottom, right, top, left)
        {
            InputType = inputType;
            PageNumber = pageNumber;
            Name = name;
            Found = false;
        }

        public string Name { get; set; }

        public InputTypeEnum InputType { get; set; }

        public int PageNumber { get; set; }

        public bool Found { get; set; }

        public bool PositionModified
        {
            get { return _positionModified; }
        }

        public enum InputTypeEnum
        {
            Textbox = 0, Checkbox = 1
        }

        // This function aligns a declared input rect to the supplied line based on conditions.
        // See AlignBottom in HorizontalRectangle.
        public void AlignBottom(HorizontalLine line, double lineWidth, double tolerance)
        {
            // Each call overwrites the flag, so a later call that does not align resets
            // PositionModified to false even after an earlier call moved the rectangle.
            _positionModified = base.AlignBottom(line, lineWidth, tolerance);
        }
    }
}
