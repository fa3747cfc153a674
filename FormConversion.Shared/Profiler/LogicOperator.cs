/*
 * Comparison operators for testing a value, with None meaning no comparison.
 */
namespace FormConversion.Shared.Profiler
{
    public enum LogicOperator
    {
        None,
        LessThan,
        GreaterThan,
        Equal,
        GreaterThanEqualTo,
        LessThanEqualTo
    }
}
