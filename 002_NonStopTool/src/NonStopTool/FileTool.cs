/*
 * Builds lists of files, each stored as its directory path plus its file name, by scanning
 * directories for given extensions, and checks whether a named file exists. Both StartAddFileList
 * overloads append to one shared list, so results pile up across calls until Clear is called.
 * GetList hands out that same list, so a caller holding it sees any later additions or clearing.
 * Each path is built by plain string concatenation of a local prefix and a relative path, with no
 * separator inserted between them.
 */
using System.Collections.Generic;
using System.IO;

namespace NonStopTool
{
    public class FileTool
    {
        /// <summary>
        /// Entries are kept even when the same directory is scanned twice; only Clear empties the
        /// list.
        /// </summary>
        private List<stFileItem> m_listFile = new List<stFileItem>();

        public void StartAddFileList(List<string> listPathName, List<string> listExtension, string strLocalPath)
        {
            foreach (var vPath in listPathName)
            {
                // No separator is added: "Assets" + "/Level" gives "Assets/Level", while "Assets"
                // + "Level" gives "AssetsLevel".
                string strPath = strLocalPath + vPath;
                DirectoryInfo directoryInfo = new DirectoryInfo(strPath);

                // A missing directory is skipped and the remaining paths are still scanned.
                if (directoryInfo == null || !directoryInfo.Exists)
                {
                    continue;
                }

                foreach (string vExt in listExtension)
                {
                    // The pattern is "*" plus the extension, so ".xml" becomes "*.xml"; only the
                    // directory's own files are searched, not its subfolders.
                    FileInfo[] fileInfo = directoryInfo.GetFiles("*" + vExt);
                    if (fileInfo == null)
                    {
                        continue;
                    }

                    foreach (FileInfo vFileInfo in fileInfo)
                    {
                        var addFile = new stFileItem();
                        // Each entry stores the directory as it was built here, not the file's
                        // full path.
                        addFile.strFilePath = strPath;
                        addFile.strFileName = vFileInfo.Name;
                        m_listFile.Add(addFile);
                    }
                }
            }
        }

        public void StartAddFileList(string strPathName, string strExtension, string strLocalPath, bool bSubfolders = false)
        {
            string strPath = strLocalPath + strPathName;
            DirectoryInfo directoryInfo = new DirectoryInfo(strPath);

            if (directoryInfo == null || !directoryInfo.Exists)
            {
                return;
            }
            if (bSubfolders)
            {
                DirectoryInfo[] dirinfo = directoryInfo.GetDirectories();

                foreach (var dInfo in dirinfo)
                {
                    // Subfolders are scanned with their absolute FullName and an empty prefix.
                    // Their entries therefore carry absolute paths and are added before the parent
                    // folder's own files.
                    StartAddFileList(dInfo.FullName, strExtension, string.Empty, bSubfolders);
                }
            }

            List<string> listTokenExt = new List<string>();
            // The extension string is split on commas. Each token is used exactly as returned: a
            // token "ogg" gives the pattern "*ogg", which matches without a dot.
            TelrariaFuntion.ParsingStringSpit(listTokenExt, strExtension, ',');

            foreach (string strExt in listTokenExt)
            {
                FileInfo[] fileInfo = directoryInfo.GetFiles("*" + strExt);
                if (fileInfo == null)
                {
                    // A null result ends the whole method, so any later extensions are not
                    // scanned.
                    return;
                }

                foreach (FileInfo vFileInfo in fileInfo)
                {
                    var addFile = new stFileItem();
                    addFile.strFilePath = strPath;
                    addFile.strFileName = vFileInfo.Name;
                    m_listFile.Add(addFile);
                }
            }
        }

        public void Clear()
        {
            m_listFile.Clear();
        }

        public List<stFileItem> GetList()
        {
            return m_listFile;
        }

        /// <summary>
        /// The file name is used as a GetFiles search pattern, so wildcards in it also match. Only
        /// the directory itself is searched, and one or more matches gives true.
        /// </summary>
        static public bool IsExistFile(string strPathName, string strFileName, string strLocalPath)
        {
            string strPath = strLocalPath + strPathName;
            DirectoryInfo directoryInfo = new DirectoryInfo(strPath);

            if (directoryInfo == null || !directoryInfo.Exists)
            {
                return false;
            }

            FileInfo[] fileInfo = directoryInfo.GetFiles(strFileName);
            if (fileInfo == null || fileInfo.Length == 0)
            {
                return false;
            }

            return true;
        }
    }
}
