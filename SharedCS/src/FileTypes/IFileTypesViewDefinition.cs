/*
 * Flags that show or hide two groups of file-type filter controls.
 */
namespace SharedCS.FileTypes
{
    public interface IFileTypesViewDefinition
    {
        bool ExcludeOnLastModifiedControlsVisible { get; set; }
        bool IncludeReadOnlyControlsVisible { get; set; }
    }
}
