/*
 * Shows task dialogs either modally or modelessly and reports which command button closed a modal
 * one. The sync path configures a form, subscribes to its events, registers it in the shared
 * `_openDialogs` table with NoButton, then blocks in ShowDialog. While it is open, OnButtonPressed
 * overwrites that entry with the pressed button, and afterwards the entry is read and removed.
 * Async dialogs are returned as controllers, are never entered in the table, and forward only
 * help-link presses.
 */
using DevExpress.XtraEditors;
using System;
using System.Collections;
using System.Windows.Forms;

namespace SharedCS
{
    public class CustomTaskDialog
    {
        public enum ButtonEnum
        {
            Button1,
            Button2,
            Button3,
            NoButton,
        };

        public delegate void CommandButtonPressed(ButtonEnum button);
        public delegate void HelpLinkPressed();
        public static event HelpLinkPressed HelpLinkPressedEvent;

        public static bool TaskDialogOpen
        {
            get { return (_openDialogs.Count > 0); }
        }

        public static void EnsureClosed()
        {
            // Only modal dialogs are tracked, so this closes those alone. The table is cleared
            // afterwards, so their pending button results are lost.
            if (TaskDialogOpen)
            {
                foreach (object o in _openDialogs.Keys)
                {
                    try
                    {
                        CustomTaskDialogForm dialog = o as CustomTaskDialogForm;
                        if (dialog != null)
                            dialog.CloseDialog();
                    }
                    catch (Exception)
                    {
                    }
                }
                _openDialogs.Clear();
            }
        }

        public static ButtonEnum ShowCustomTaskDialogSync(CustomTaskDialogConfig config)
        {
            CustomTaskDialogForm dialog = new CustomTaskDialogForm();
            dialog.Configure(config);

            dialog.ButtonPressedEvent += OnButtonPressed;
            dialog.HelpLinkPressedEvent += OnHelpLinkPressed;

            // The entry stays NoButton if the dialog closes without a button press.
            _openDialogs[dialog] = ButtonEnum.NoButton; // track this dialog

            dialog.MakeCentral();
            dialog.ShowDialog(config.parent);

            // Return which button was pressed and remove from list
            ButtonEnum buttonPressed = ButtonEnum.NoButton;
            // A zero count here means EnsureClosed has already cleared the table, so NoButton is
            // returned.
            if (_openDialogs.Count > 0)
                buttonPressed = (ButtonEnum)_openDialogs[dialog];
            _openDialogs.Remove(dialog);
            dialog?.Dispose();
            return buttonPressed;
        }

        public static ICustomTaskDialogController ShowCustomTaskDialogAsync(CustomTaskDialogConfig config)
        {
            CustomTaskDialogForm dialog = new CustomTaskDialogForm();
            dialog.Configure(config);

            dialog.HelpLinkPressedEvent += OnHelpLinkPressed;

            dialog.MakeCentral();
            dialog.Show(config.parent);
            return dialog;
        }

        private static void OnButtonPressed(CustomTaskDialogForm dialog, ButtonEnum button)
        {
            lock (_lockObj)
            {
                // Writes the value that ShowCustomTaskDialogSync reads once ShowDialog returns.
                _openDialogs[dialog] = button;
            }
        }

        private static void OnHelpLinkPressed()
        {
            HelpLinkPressedEvent?.Invoke();
        }

        static Hashtable _openDialogs = new Hashtable();
        static object _lockObj = new object();
    }
}
