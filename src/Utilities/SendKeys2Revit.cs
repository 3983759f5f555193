using System.Text;
using System.Windows.Forms;

namespace PelreLia.Revit.BID.LorroZo.Utilities
{
    /// <summary>
    /// Types a keyboard shortcut into the host's active window, as the user would.
    /// </summary>
    public static class SendKeys2Revit
    {
        public static void Keys(string keys)
        {
            // Characters that SendKeys reads as commands are sent as themselves.
            StringBuilder text = new StringBuilder();
            foreach (char c in keys)
            {
                text.Append("+^%~(){}[]".IndexOf(c) >= 0 ? "{" + c + "}" : c.ToString());
            }
            // Lets the host's window take the focus back from a dialog that has just closed.
            for (int i = 0; i < 30; i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            SendKeys.SendWait(text.ToString());
        }
    }
}
