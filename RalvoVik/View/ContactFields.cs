using System.Drawing;
using System.Windows.Forms;

namespace RalvoVik.View
{
    /// <summary>
    /// Contact fields that decide what counts as a duplicate contact in the one-page merge.
    /// </summary>
    public class ContactFields : UserControl
    {
        public CheckBox FN_checkbox, LN_checkbox, Fileas_checkbox, Comapny_checkbox, Emailid_checkbox, Emailid2_Ckeckbox, Emailid3_checkbox, IMAddress_checkbox, checkBox_GrpName, checkBox_GrpMember;

        public ContactFields()
        {
            GroupBox grp = new GroupBox();
            grp.Text = "Compare contacts by";
            grp.Dock = DockStyle.Fill;
            FN_checkbox = Check(grp, "First Name", 0, true);
            LN_checkbox = Check(grp, "Last Name", 1, true);
            Fileas_checkbox = Check(grp, "File As", 2, false);
            Comapny_checkbox = Check(grp, "Company", 3, false);
            Emailid_checkbox = Check(grp, "Email Address", 4, true);
            Emailid2_Ckeckbox = Check(grp, "Email Address 2", 5, false);
            Emailid3_checkbox = Check(grp, "Email Address 3", 6, false);
            IMAddress_checkbox = Check(grp, "IM Address", 7, false);
            checkBox_GrpName = Check(grp, "Group Name", 8, true);
            checkBox_GrpMember = Check(grp, "Group Members", 9, false);
            Size = new Size(344, 200);
            Controls.Add(grp);
        }

        /// <summary>
        /// Adds a check box to p_Group, two to a row. MD5_Properties lays out its mail fields
        /// with it too, as both take turns in the same panel.
        /// </summary>
        internal static CheckBox Check(GroupBox p_Group, string p_Text, int p_Index, bool p_Checked)
        {
            CheckBox chk = new CheckBox();
            chk.Text = p_Text;
            chk.Checked = p_Checked;
            chk.SetBounds(12 + (p_Index % 2) * 165, 22 + (p_Index / 2) * 24, 160, 20);
            p_Group.Controls.Add(chk);
            return chk;
        }
    }
}
