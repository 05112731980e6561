/*
 * Read-only and read-write views of the same file-type filter values. Each mutable member hides
 * its inherited getter with a new get-set property, so holders of the immutable type cannot
 * assign.
 */
using System.Collections.Generic;

namespace SharedCS.FileTypes
{
    public interface IFileTypesValuesImmutable
    {
        List<ExtensionType> SelectedFileExtensions { get; }
        bool IncludeReadOnlyFiles { get; }
        bool IncludeFilesInZip { get; }

        int ImgOptOlderThan { get; }
        int ImgOptNewerThan { get; }
    }

    public interface IFileTypesValuesMutable : IFileTypesValuesImmutable
    {
        new List<ExtensionType> SelectedFileExtensions { get; set; }
        new bool IncludeReadOnlyFiles { get; set; }
        new bool IncludeFilesInZip { get; set; }

        new int ImgOptOlderThan { get; set; }
        new int ImgOptNewerThan { get; set; }
    }
}
