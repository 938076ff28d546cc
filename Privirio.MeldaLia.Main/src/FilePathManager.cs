/*
 * Folders of the program's own files, relative to its folder.
 */
namespace Privirio.MeldaLia.Main
{
    public static class FilePathManager
    {
        /// <summary>
        /// 图片目录
        /// </summary>
        public const string BaseImgPath = "Images";
    }
}
