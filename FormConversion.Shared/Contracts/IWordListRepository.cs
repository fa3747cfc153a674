/*
 * Declares contracts for extracting a word list from a PDF at a path, and for checking, creating,
 * updating, reading and removing one word-list string per identity number.
 */
namespace FormConversion.Shared.Contracts
{
    public interface IPdfInformationTool
    {
        System.Collections.Generic.List<string> GetWordList( string inputPath );
    }

    public interface IWordListRepository
    {
        bool WordListExists( int identityNumber );
        bool WordListUpdate( int identityNumber, string wordlist );
        bool WordListCreate( int identityNumber, string wordlist );
        string WordListGet( int identityNumber );
        bool WordListRemove( int identityNumber );
    }
}
