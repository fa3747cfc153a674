/*
 * Holds a named entry that pairs a class type with a JavaScript code string and a Ruby code
 * string. All of them are plain read/write properties with no checks.
 */
using System;

namespace FormConversion.Shared.DataGenerator
{
    [Serializable]
    public class TestClassDataset
    {
        private ProfileClassType _classtype;
        private string _name;
        private string _javascriptCode;
        private string _rubyCode;

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string JavaScriptCode
        {
            get { return _javascriptCode; }
            set { _javascriptCode = value; }
        }

        public string RubyCode
        {
            get { return _rubyCode; }
            set { _rubyCode = value; }
        }

        public ProfileClassType Classtype
        {
            get { return _classtype; }
            set { _classtype = value; }
        }

        /// <summary>
        /// Leaves Name and both code strings null and Classtype at the enum's default until they
        /// are set.
        /// </summary>
        public TestClassDataset()
        { }
    }
}
