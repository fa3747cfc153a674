/*
 * Keeps script variables in an insertion-ordered list with one entry per name, since Add is the
 * only way to insert. Contains and Find scan linearly and compare names case-sensitively. Add
 * calls Contains first, then either appends a new entry or overwrites the flags of the existing
 * one.
 */
using System.Collections;
using System.Collections.Generic;

namespace FormConversion.Converter.Scripts
{
    public class ScriptVariables : IEnumerable<ScriptVariable>
    {
        private readonly List<ScriptVariable> variables = new List<ScriptVariable>();

        ~ScriptVariables()
        {
            this.variables.Clear();
        }

        public int Count
        {
            get
            {
                return this.variables.Count;
            }
        }

        public IEnumerator<ScriptVariable> GetEnumerator()
        {
            return this.variables.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        public void Clear()
        {
            this.variables.Clear();
        }

        /// <summary>
        /// Unlike ScriptVariable.Equals, a null name here matches any entry whose Name is null.
        /// </summary>
        public bool Contains(string name)
        {
            bool result = false;
            foreach (ScriptVariable scriptVariable in this.variables)
            {
                if (scriptVariable.Name == name)
                {
                    result = true;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the first entry with that name, or null when none matches, so callers must check
        /// the result before use.
        /// </summary>
        public ScriptVariable Find(string name)
        {
            ScriptVariable result = null;
            foreach (ScriptVariable scriptVariable in this.variables)
            {
                if (scriptVariable.Name == name)
                {
                    result = scriptVariable;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Works as an upsert: adding "x" with declared true and then with declared false leaves
        /// one entry with Declared false, still at its original position.
        /// </summary>
        public void Add(string name, bool declared, bool local)
        {
            if (!this.Contains(name))
            {
                ScriptVariable newScriptVar = new ScriptVariable() { Name = name, Declared = declared, Local = local };
                this.variables.Add(newScriptVar);
            }
            else
            {
                foreach (ScriptVariable scriptVariable in this.variables)
                {
                    if (scriptVariable.Name == name)
                    {
                        scriptVariable.Declared = declared;
                        scriptVariable.Local = local;
                        break;
                    }
                }
            }
        }
    }
}
