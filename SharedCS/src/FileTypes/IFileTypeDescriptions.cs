/*
 * Internal lookup contract mapping extensions to ExtensionType entries and categories; two members
 * hand back lists through out parameters instead of return values.
 */
using System.Collections.Generic;
using SharedCS.FileTypes.Model;

namespace SharedCS.FileTypes
{
    interface IFileTypeDescriptions
    {
        ExtensionType FindExtensionType(string extension);
        FileTypeInclusion GetGeneralFileTypeInclusion(List<ExtensionType> extensions);
        List<ExtensionType> GetAllFileTypesForCategory(SharedCS.FileTypes.Model.FileTypeCategory category);
        void CreateExtensionsTypesFromList(List<string> exts, out List<ExtensionType> extTypes);
        void SetAllExtensions(out List<ExtensionType> extensions);
    }
}
