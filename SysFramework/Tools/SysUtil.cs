using System;
using System.Windows.Forms;

namespace SysFramework.Tools
{
    public enum Choice { OK, YesNo }

    public enum IconType { Warning, Stop, Exclemation, Question, Information, Error, CriticalError }

    /// <summary>
    /// Message boxes of the program.
    /// </summary>
    public static class SysUtil
    {
        public static DialogResult ShowAlert(string p_strTitle, string p_strMsg)
        {
            return ShowAlert(p_strTitle, p_strMsg, Choice.OK, IconType.Information);
        }

        public static DialogResult ShowAlert(string p_strTitle, string p_strHeading, string p_strMsg, Choice p_choice, IconType p_icon)
        {
            return ShowAlert(p_strTitle, p_strHeading + Environment.NewLine + Environment.NewLine + p_strMsg, p_choice, p_icon);
        }

        public static DialogResult ShowAlert(string p_strTitle, string p_strMsg, Choice p_choice, IconType p_icon)
        {
            MessageBoxIcon l_icon = MessageBoxIcon.Information;
            switch (p_icon)
            {
                case IconType.Warning: l_icon = MessageBoxIcon.Warning; break;
                case IconType.Stop: l_icon = MessageBoxIcon.Stop; break;
                case IconType.Exclemation: l_icon = MessageBoxIcon.Exclamation; break;
                case IconType.Question: l_icon = MessageBoxIcon.Question; break;
                case IconType.Error:
                case IconType.CriticalError: l_icon = MessageBoxIcon.Error; break;
            }
            return MessageBox.Show(p_strMsg, p_strTitle, p_choice == Choice.YesNo ? MessageBoxButtons.YesNo : MessageBoxButtons.OK, l_icon);
        }
    }
}
