using System;
using System.Runtime.InteropServices;
using System.Text;

namespace ZENMEREX.Tools.SQLRepair.Business.Helpers
{
    /// <summary>
    /// Platform facts and Windows calls the helpers need.
    /// </summary>
    public static class NativeHelper
    {
        /// <summary>
        /// True on 64-bit Windows, where the Wow6432Node registry view and the x86 program folder exist.
        /// </summary>
        public static bool IsNative64
        {
            get { return Environment.Is64BitOperatingSystem; }
        }

        /// <summary>
        /// Windows Installer: reads a property of an installed product; returns 0 on success.
        /// </summary>
        [DllImport("msi.dll", CharSet = CharSet.Unicode)]
        public static extern int MsiGetProductInfo(string product, string property, StringBuilder valueBuf, ref int len);
    }
}
