using System.Collections.Generic;
using FormConversion.Shared.DataGenerator;
using FormConversion.Shared.Validation;

namespace FormConversion.Shared.Contracts
{
    public interface IValidator
    {
        string WorkingPath { get; set; }
        /// <summary>
        /// Runs the form's converted JavaScript and its original Ruby on each dataset and compares
        /// what they print; true when every dataset passes.
        /// </summary>
        bool RunCustom(IReadWritePackage outPackage, IFormFileEntry formEntry, ValidationMetrics vmetrics, IProfileData profileData, List<CustomTestDataSet> customDataSets, bool saveComparisonResults = false);
        void Dispose();
    }
}
