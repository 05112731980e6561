/*
 * Holds a display name, category and sub-node flag for one category item in the file type trees.
 */
namespace SharedCS.FileTypes.Model
{
    public struct FileTypeCategoryItem
    {
        public string displayName;
        public FileTypeCategory category;
        public bool hasSubNodes;

        public FileTypeCategoryItem(string name, FileTypeCategory cat, bool subNode)
        {
            displayName = name;
            category = cat;
            hasSubNodes = subNode;
        }
    }
}
