// Stand-ins for the pendant UI library's label, fonts (DRAVEVIO.Robotics.Tps.Windows.Forms) and picture button
// (DRAVEVIO.Robotics.Tps.Controls), on System.Windows.Forms. Not the product's code.
using System.Drawing;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.Tps.Windows.Forms
{
    public class TpsLabel : Label
    {
    }//TpsLabel

    /// <summary>The pendant's fonts by size; b is bold.</summary>
    public static class TpsFont
    {
        public static readonly Font Font11b = new Font(FontFamily.GenericSansSerif, 11f, FontStyle.Bold, GraphicsUnit.Pixel);
        public static readonly Font Font12 = new Font(FontFamily.GenericSansSerif, 12f, FontStyle.Regular, GraphicsUnit.Pixel);
        public static readonly Font Font12b = new Font(FontFamily.GenericSansSerif, 12f, FontStyle.Bold, GraphicsUnit.Pixel);
        public static readonly Font Font14 = new Font(FontFamily.GenericSansSerif, 14f, FontStyle.Regular, GraphicsUnit.Pixel);
    }//TpsFont
}

namespace DRAVEVIO.Robotics.Tps.Controls
{
    /// <summary>A picture button: UpImage, DownImage while pressed.</summary>
    public class TpsCtrlPicButtonEx : PictureBox
    {
        public enum TpsCtrlPicButtonExConnectionLinePos { None }

        private Image _upImage;

        public TpsCtrlPicButtonEx()
        {
            Size = new Size(50, 40);
            SizeMode = PictureBoxSizeMode.CenterImage;
        }//TpsCtrlPicButtonEx

        public Image UpImage { get { return _upImage; } set { _upImage = value; Image = value; } }
        public Image DownImage { get; set; }
        public TpsCtrlPicButtonExConnectionLinePos ConnectionLinePos { get; set; }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            Image = DownImage;
            base.OnMouseDown(e);
        }//OnMouseDown

        protected override void OnMouseUp(MouseEventArgs e)
        {
            Image = _upImage;
            base.OnMouseUp(e);
        }//OnMouseUp
    }//TpsCtrlPicButtonEx
}
