using System.Windows.Forms;

namespace Cyrarel.Unite.Resource
{
    /// <summary>
    /// Derives from AxHost only to reach its protected static picture conversion helpers.
    /// </summary>
    public class ImageHelper : System.Windows.Forms.AxHost
    {
        
        /// <summary>
        /// The base constructor takes a CLSID string; only the static helpers use this class.
        /// </summary>
        public ImageHelper() : base("59EE46BA-677D-4d20-BF10-8D8067CB8B33")
        { 
       
        } 

        public static stdole.IPictureDisp ImageToIpicture(System.Drawing.Image image) 
        {
            // Use helper method to convert between the PictureBox
            // and IPicture image representations.
            return (stdole.IPictureDisp) System.Windows.Forms.AxHost.GetIPictureDispFromPicture(image);
        }

        public static System.Drawing.Image IPictureToImage(stdole.StdPicture picture) 
        {
            // Use helper method to convert between the StdPicture 
            // and Image image representations.
            return System.Windows.Forms.AxHost.GetPictureFromIPicture( picture);
        }
    }
}
