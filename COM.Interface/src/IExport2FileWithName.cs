/*
 * Adds a default file name to the Excel export contract.
 */
namespace COM.Interface
{
    public interface IExport2FileWithName : IExport2File
    {
        string FileDefaulName();
    }
}
