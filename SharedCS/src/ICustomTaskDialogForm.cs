/*
 * Exposes the parts of a custom task dialog form so a controller can size and place it and fill
 * its slots. Each slot pairs a layout item with its control: icon, header, content, help link and
 * three buttons. Two further spacer layout items are named for buttons 2 and 3, and size and
 * location are read-write.
 */
using System.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;

namespace SharedCS
{
    public interface ICustomTaskDialogForm 
    {
        Size        ClientSize { get; set; }
        Point       Location { get; set; }

        LayoutControlGroup      DialogLayoutControlGroup { get; }

        LayoutControlItem       IconLayoutControl { get; }
        PictureEdit             IconControl { get; }
     
        LayoutControlItem       HeaderLayoutControl { get; }
        LabelControl            HeaderTextControl { get; }

        LayoutControlItem       ContentLayoutControl { get; }
        LabelControl            ContentTextControl { get; }

        LayoutControlItem       HelpLinkLayoutControl { get; }
        LabelControl            HelpLinkTextControl { get; }

        LayoutControlItem       Button1LayoutControl { get; }
        SimpleButton            Button1Control { get; }

        LayoutControlItem       Button2LayoutControl { get; }
        SimpleButton            Button2Control { get; }

        LayoutControlItem       Button3LayoutControl { get; }
        SimpleButton            Button3Control { get; }

        LayoutControlItem       Button2Spacer { get; }
        LayoutControlItem       Button3Spacer { get; }


    }
}
