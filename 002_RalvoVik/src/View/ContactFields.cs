namespace RalvoVik.View {
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Contact fields that decide what counts as a duplicate contact in the one-page merge.
    /// </summary>
    public class ContactFields : UserControl {

        public CheckBox FN_checkbox, LN_checkbox, Fileas_checkbox, Comapny_checkbox, Emailid_checkbox, Emailid2_Ckeckbox, Emailid3_checkbox, IMAddress_checkbox, checkBox_GrpName, checkBox_GrpMember;

        public ContactFields() {
            GroupBox grp = new GroupBox { Text = "Compare contacts by", Dock = DockStyle.Fill };
            this.FN_checkbox = Check(grp, "First Name", 0, true);
            this.LN_checkbox = Check(grp, "Last Name", 1, true);
            this.Fileas_checkbox = Check(grp, "File As", 2, false);
            this.Comapny_checkbox = Check(grp, "Company", 3, false);
            this.Emailid_checkbox = Check(grp, "Email Address", 4, true);
            this.Emailid2_Ckeckbox = Check(grp, "Email Address 2", 5, false);
            this.Emailid3_checkbox = Check(grp, "Email Address 3", 6, false);
            this.IMAddress_checkbox = Check(grp, "IM Address", 7, false);
            this.checkBox_GrpName = Check(grp, "Group Name", 8, true);
            this.checkBox_GrpMember = Check(grp, "Group Members", 9, false);
            this.Size = new Size(344, 200);
            this.Controls.Add(grp);
        }

        private static CheckBox Check(GroupBox p_Group, string p_Text, int p_Index, bool p_Checked) {
            CheckBox chk = new CheckBox { Text = p_Text, Checked = p_Checked, Bounds = new Rectangle(12 + (p_Index % 2) * 165, 22 + (p_Index / 2) * 24, 160, 20) };
            p_Group.Controls.Add(chk);
            return chk;
        }
    }
}
