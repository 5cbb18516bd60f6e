/*
 * Declares zip handling. vCompress receives only the target path and vExtract only the folder, so
 * their inputs come from earlier vAddFile or vLoad calls.
 */
namespace ClrLib 
{
    public interface IZipSystem
    {
        void vAddFile(string pathToFile);

        void vCompress(string pathToZipFile);

        void vCompress(IWeldavikProgress progress, string pathToZipFile);

        void CompressDirectory(string pathOfDirectoryToCompress , string pathToZipFile , bool includeBaseDirectory );

        void vLoad(string pathToZipFile);

        void vExtract(string pathToExtractDir);

        void vClear();
    }
}
