// Stands in for the ActiveX controls of the skin framework namespaces (XtremeSkinFramework,
// AxXtremeSkinFramework). It is a plain Windows Forms stand-in: no skins are loaded, and the
// windows keep the system look.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace XtremeSkinFramework
{
    [Flags]
    public enum SkinFrameworkApplyOptions { xtpSkinApplyMetrics = 1, xtpSkinApplyFrame = 2, xtpSkinApplyColors = 4 }

    public enum XTPColorManagerColor { XTP_COLOR_3DFACE = 15 }
}

namespace AxXtremeSkinFramework
{
    using XtremeSkinFramework;

    public class AxSkinFramework : Control, ISupportInitialize
    {
        public SkinFrameworkApplyOptions ApplyOptions { get; set; }
        public bool AutoApplyNewWindows { get; set; }
        public bool AutoApplyNewThreads { get; set; }

        public AxSkinFramework()
        {
            Size = Size.Empty;
            Visible = false;
        }

        public void BeginInit() { }
        public void EndInit() { }

        // Skins are not supported, so no skin is ever loaded.
        public bool LoadSkin(string path, string iniFile)
        {
            return false;
        }

        public void ApplyWindow(int hWnd) { }

        public Color GetColor(XTPColorManagerColor index)
        {
            return index == XTPColorManagerColor.XTP_COLOR_3DFACE ? SystemColors.Control : Color.Empty;
        }
    }
}
