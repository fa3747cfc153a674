/*
 * Updates stored form features and profile class flags for a form file entry.
 */
using FormConversion.Shared.Profiler;

namespace FormConversion.Shared.Contracts {
    public interface IFormFeatureRepository {
        bool FormFeaturesUpdate(FormFeatures features, IFormFileEntry entry);
        bool FormProfileClassFlagsUpdate(FormProfileClasses profileClasses, IFormFileEntry entry);
    }
}
