/*
 * Directory abstraction listing child folders and files, name and attributes, plus inaccessibility
 * and its error code.
 */
using System.Collections.Generic;
using System.IO;

namespace SharedCS.NETSystemWrappers
{
    public interface INXDirectoryInfo
    {
        List<INXDirectoryInfo>  GetDirectories();
        List<INXFileInfo>       GetFiles();

        string                  FullName { get; }
        FileAttributes          Attributes { get; }

        bool IsFolderInaccessible { get; }
        int  InaccessibleErrorCode { get; }
    }
}
