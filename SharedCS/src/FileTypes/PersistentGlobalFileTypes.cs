/*
 * Copies file-type selection options between an editable model and a persisted values object in
 * both directions. OnUpdatePersistedFileTypes pushes the model's five values into the store, and
 * OnLoadPersistedFileTypes pulls the same five back into the model. The class holds only the two
 * references it was given, so both must be non-null before either method runs.
 */
using Newtonsoft.Json;
using System.Data.SQLite;

namespace SharedCS.FileTypes
{
    public class PersistentGlobalFileTypes
    {
        private Model.IFileTypes _filetypesModel = null;
        private IFileTypesValuesMutable _persistedFileTypes = null;

        public PersistentGlobalFileTypes(Model.IFileTypes fileTypesModel, IFileTypesValuesMutable persistedFileTypes)
        {
            _filetypesModel = fileTypesModel;
            _persistedFileTypes = persistedFileTypes;
        }

        public void OnUpdatePersistedFileTypes()
        {
            // The update path assigns the model's extension value as is, while the load path
            // passes it through FileTypesModel.CloneFileExts, so the two directions differ for
            // this one field.
            _persistedFileTypes.SelectedFileExtensions = _filetypesModel.SelectedFileExtensions;
            _persistedFileTypes.IncludeReadOnlyFiles = _filetypesModel.IncludeReadOnlyFiles;
            _persistedFileTypes.IncludeFilesInZip = _filetypesModel.IncludeFilesInZip;
            _persistedFileTypes.ImgOptOlderThan = _filetypesModel.ImgOptOlderThan;
            _persistedFileTypes.ImgOptNewerThan = _filetypesModel.ImgOptNewerThan;
        }

        public void OnLoadPersistedFileTypes()
        {
            // The other four fields are plain assignments, like the update path.
            _filetypesModel.SelectedFileExtensions = FileTypesModel.CloneFileExts(_persistedFileTypes.SelectedFileExtensions);
            _filetypesModel.IncludeReadOnlyFiles = _persistedFileTypes.IncludeReadOnlyFiles;
            _filetypesModel.IncludeFilesInZip = _persistedFileTypes.IncludeFilesInZip;
            _filetypesModel.ImgOptOlderThan = _persistedFileTypes.ImgOptOlderThan;
            _filetypesModel.ImgOptNewerThan = _persistedFileTypes.ImgOptNewerThan;
        }
    }
}
