/*
 * A named threshold number with a comparison operator, set from operator text such as "<=". It
 * also provides the value scaled up or down by ten percent.
 */
using System;

namespace FormConversion.Shared.Profiler
{
    [Serializable]
    public class ThresholdValue
    {
        public ThresholdValue()
        {
            Id = string.Empty;
            Value = 0d;
            Operator = LogicOperator.None;
        }

        public string Id { get; set; }
        public double Value { get; set; }
        public LogicOperator Operator { get; set; }

        public void Set(string id, double val, string op)
        {
            Id = id;
            Value = val;
            // The operator text is trimmed before matching; unrecognised text such as "!=" leaves
            // Operator unchanged, which is None on a fresh instance, while Id and Value are still
            // updated.
            switch (op.Trim())
            {
                case "<":
                    Operator = LogicOperator.LessThan;
                    break;
                case ">":
                    Operator = LogicOperator.GreaterThan;
                    break;
                case "==":
                    Operator = LogicOperator.Equal;
                    break;
                case ">=":
                    Operator = LogicOperator.GreaterThanEqualTo;
                    break;
                case "<=":
                    Operator = LogicOperator.LessThanEqualTo;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// A value of 50 gives 55. Negative values move the other way, so -50 gives -55.
        /// </summary>
        public double AboveValue()
        {
            return Value * 1.1;
        }
        /// <summary>
        /// A value of 50 gives 45, and -50 gives -45.
        /// </summary>
        public double BelowValue()
        {
            return Value * 0.9;
        }
    }
}
