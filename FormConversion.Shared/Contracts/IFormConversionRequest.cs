/*
 * Exposes only the integer id number of a conversion request.
 */
namespace FormConversion.Shared.Contracts {
    public interface IFormConversionRequest {
        int Id_Number { get; set; }
    }
}
