/*
 * Commands for changing a custom task dialog after it is shown: texts, button states, icon,
 * cursor, sizing and position, a command-button handler, and closing.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SharedCS
{
    public interface ICustomTaskDialogController
    {
        void UpdateButtonText(CustomTaskDialog.ButtonEnum button, string text);
        void UpdateButtonEnableState(CustomTaskDialog.ButtonEnum button, bool enabled);
        void UpdateTitleText(string text);
        void UpdateHeadingText(string text);
        void UpdateContentText(string text);
        void UpdateSizing();

        void SetIcon(Bitmap icon);

        void SetCursor(Cursor cursor);

        /// <summary>
        /// Detach with RemoveCommandButtonHandler, passing the same delegate instance that was set.
        /// </summary>
        void SetCommandButtonHandler(CustomTaskDialog.CommandButtonPressed handler);
        void RemoveCommandButtonHandler(CustomTaskDialog.CommandButtonPressed handler);

        void CloseDialog();
        void MakeCentral();
    }

}
