/*
 * A value type that bundles what a custom task dialog needs: owner form, texts, up to three button
 * captions, an icon, and which buttons accept and cancel. It is copied on assignment.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SharedCS
{
    public struct CustomTaskDialogConfig
    {
        public Form                                 parent;            
        public string						        titleString;      
        public string						        headerString;    
        public string						        contentString;       
        public string						        helpTextString;      
        public string						        button1String;    
        public string						        button2String;       
        public string				                button3String;   
        public Bitmap        	                    icon;              
        public CustomTaskDialog.ButtonEnum	        acceptButton;       
        public CustomTaskDialog.ButtonEnum	        cancelButton;       
    }
}
