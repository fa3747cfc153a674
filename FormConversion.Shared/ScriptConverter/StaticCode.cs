namespace FormConversion.Shared.ScriptConverter
{
    /// <summary>
    /// Fixed code the converter writes into the generated scripts. The replacement code for the
    /// known Ruby defs is in StaticCode.DefReplacements.cs.
    /// </summary>
    public static partial class StaticCode
    {
        /// <summary>
        /// Opens the calculation module. Written as a namespace, not a module, so the compiler
        /// emits a plain script: var SFForms; (function (SFForms) { var CalculationModule; ...
        /// </summary>
        public const string CalculationModuleNamespaceHeader = "namespace SFForms.CalculationModule {\n";

        /// <summary>
        /// Closes what CalculationModuleNamespaceHeader opens.
        /// </summary>
        public const string Footer = "}\n";

        /// <summary>
        /// The profile classes a form's scripts can create, as SFForms.Profiles.ProfileFactory
        /// names them.
        /// </summary>
        public static readonly string[] ProfileClassNames = { "Individual", "Entity", "Fcc", "Preparer", "Fiduciary", "Ixvenor" };
    }
}
