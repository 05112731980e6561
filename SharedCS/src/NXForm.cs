using System.Drawing;
using DevExpress.XtraEditors;

namespace SharedCS
{
    /// <summary>
    /// Base of the program's dialogs: keeps the resource accessor that supplies their strings and
    /// images, and takes the application icon from it.
    /// </summary>
    public class NXForm : XtraForm
    {
        protected IResourceAccessor _resourceAccessor;

        public NXForm()
        {
        }

        public NXForm(IResourceAccessor resourceAccessor)
        {
            _resourceAccessor = resourceAccessor;
            if (resourceAccessor != null && resourceAccessor.ApplicationIcon != null)
            {
                Icon = resourceAccessor.ApplicationIcon;
            }
        }

        /// <summary>
        /// Draws a combo box item as its text, so profile entries show their names.
        /// </summary>
        protected void ComboBoxEdit_OnDrawItem(object sender, ListBoxDrawItemEventArgs e)
        {
            e.Cache.FillRectangle(new SolidBrush(e.Appearance.BackColor), e.Bounds);
            e.Cache.DrawString(e.Item == null ? string.Empty : e.Item.ToString(), e.Appearance.Font, new SolidBrush(e.Appearance.ForeColor), e.Bounds);
            e.Handled = true;
        }
    }
}
