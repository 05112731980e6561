using System.Collections.Generic;
using SharedCS.FileTypes.Model;
using SharedCS.FileTypes.Presenter;
using SharedCS.FileTypes.View;

namespace SharedCS.FileTypes
{
    /// <summary>
    /// A delegate class that handles general MVP communication between Model-View-Presenter 
    /// classes for selecting print file types.
    /// </summary>
    public class FileTypesMVPDelegate
    {
        private FileTypesModel _model;

        /// <summary>
        /// Each instance keeps its own view and the presenter built over it.
        /// </summary>
        private IDetailedFileTypes _detailedFileTypesView;
        private DetailedFileTypes _fileTypesDlgPresenter;

        private List<FileTypeCategoryItem> _fileTypes;

        /// <summary>
        /// A delegate for handling the general mechanism of showing the detailed file types dialog.
        /// </summary>
        /// <param name="view"></param>
        /// <param name="model"></param>
        public FileTypesMVPDelegate(IDetailedFileTypes view, FileTypesModel model,
            List<FileTypeCategoryItem> fileTypes)
        {
            _detailedFileTypesView = view;
            _model = model;
            _fileTypes = fileTypes;
        }

        /// <summary>
        /// Respond to a user action that is attempting to show the detailed file types dialog.
        /// </summary>
        public void OnShowDialog(string profileName)
        {
            // Handlers are attached only when the presenter was just created, so repeated calls
            // do not attach them twice. Without a view there is nothing to show.
            bool bAttachHandlers = false;

            if (_detailedFileTypesView == null)
            {
                return;
            }

            // Created once per instance and reused, so SetUpTrees runs only on its first show.
            if (_fileTypesDlgPresenter == null)
            {
                _fileTypesDlgPresenter = new DetailedFileTypes(_detailedFileTypesView, _model);
                _fileTypesDlgPresenter.SetUpTrees(_fileTypes);
                bAttachHandlers = true;
            }

            if (bAttachHandlers)
            {
                // The outside world handles FileTypesDialogCancelled explicitly in the delegate:
                _detailedFileTypesView.FileTypesDialogCancelled += OnFileTypesDialogCancelled;

                // Everything else is handled in the presenter:
                _detailedFileTypesView.CheckboxClicked += _fileTypesDlgPresenter.OnTreeCheckboxStateChange;
                _detailedFileTypesView.OKButtonHandler += _fileTypesDlgPresenter.OKButtonHandler;
                _detailedFileTypesView.FileTypesDlgProfileNameChanged += _fileTypesDlgPresenter.OnFileTypesViewProfileNameChanged;
                _detailedFileTypesView.LimitFilesByDateChanged += _fileTypesDlgPresenter.OnLimitFilesByDate;
                _detailedFileTypesView.ImgOptOlderThanChanged += _fileTypesDlgPresenter.OnImgOptOlderThanCheckChanged;
                _detailedFileTypesView.ImgOptNewerThanChanged += _fileTypesDlgPresenter.OnImgOptNewerThanCheckChanged;
            }

            // Runs on every call, after handlers are attached, so the dialog opens for the given
            // profile.
            _fileTypesDlgPresenter.OnShowDialog(profileName);
        }

        #region FileTypesViewEventTypes delegates

        public void OnFileTypesDialogCancelled()
        {
            if (FileTypesDialogCancelled != null)
            {
                FileTypesDialogCancelled();
            }
        }

        #endregion

        #region Event Handlers

        public event FileTypesDialogCancelledHandler FileTypesDialogCancelled;
        public delegate void FileTypesDialogCancelledHandler();

        #endregion
    }
}
