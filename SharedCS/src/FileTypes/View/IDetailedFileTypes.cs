/*
 * View contract for the detailed file-types dialog. The presenter builds a tree with
 * CreateCategory and AddExtension, then responds to checkbox, OK, cancel, profile-name, date-limit
 * and day-count events. Read-write properties carry the zip, read-only and modified-date choices
 * and the two day counts. Write-only members let the presenter enable controls and set spin
 * ranges.
 */
using DevExpress.XtraTreeList.Nodes;

namespace SharedCS.FileTypes.View
{
    public interface IDetailedFileTypes
    {
        void ShowFileTypesDlg(string profileName);

        /// <summary>
        /// Returns the created tree node, which is the parent that AddExtension expects for that
        /// category's extensions.
        /// </summary>
        TreeListNode CreateCategory(string categoryName, object data);
        void AddExtension(TreeListNode parent, string name, object data);

        void DisplayWarning(string warning);

        event FileTypesViewEventTypes.FileTypesEventNotification CheckboxClicked;
        event FileTypesViewEventTypes.ButtonHandler OKButtonHandler;

        event FileTypesViewEventTypes.FileTypesDialogCancelledHandler FileTypesDialogCancelled;
        event FileTypesViewEventTypes.FileTypesDlgProfileNameChangedHandler FileTypesDlgProfileNameChanged;

        string ProfileName { get; set; }
        bool OkEnabled { set; }

        bool ExcludeFilesInZip { get; set; }
        bool ExcludeReadOnlyFiles { get; set; }

        bool ExcludeFilesModified { get; set; }
        bool IncludeFilesModified { get; set; }
        bool LimitFilesByDate { get; set; }

        event FileTypesViewEventTypes.FileTypesImageOlderThanChangedHandler ImgOptOlderThanChanged;
        int ImgOptOlderThan { get; set; }
        bool ImgOptOlderThanEnabled { set; }

        event FileTypesViewEventTypes.FileTypesImageOlderThanChangedHandler ImgOptNewerThanChanged;
        int ImgOptNewerThan { get; set; }
        bool ImgOptNewerThanEnabled { set; }

        /// <summary>
        /// Separate minimum and maximum setters bound the include and exclude day spin controls
        /// independently.
        /// </summary>
        int SpinImageIncludeDaysMin { set; }
        int SpinImageIncludeDaysMax { set; }
        int SpinImageExcludeDaysMin { set; }
        int SpinImageExcludeDaysMax { set; }

        event FileTypesViewEventTypes.FileTypesLimitFilesByDateChangedHandler LimitFilesByDateChanged;

        bool RadioIncludeFilesEnabled { set; }
        bool RadioExcludeFilesEnabled { set; }
        bool SpinImageExcludeDaysEnabled { set; }
        bool LabelIncludeDaysEnabled { set; }
        bool LabelExcludeDaysEnabled { set; }

    }
}
