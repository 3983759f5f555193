// Stand-in of the maker's shared library `Ac` (Ac.Gui.Controls.HttpLinkLauncher): opens a link
// with the system's opener.
using System.Diagnostics;

namespace Ac.Gui.Controls
{
    public static class HttpLinkLauncher
    {
        public static void OpenLink(string link)
        {
            Process.Start(new ProcessStartInfo(System.Environment.OSVersion.Platform == System.PlatformID.Unix ? "xdg-open" : link, System.Environment.OSVersion.Platform == System.PlatformID.Unix ? link : "") { UseShellExecute = true });
        }
    }
}
