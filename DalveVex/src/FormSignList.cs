using System;
using System.Data;
using System.Windows.Forms;

namespace DalveVex
{
    /// <summary>
    /// Lists the dictionary's signs, or those of one gloss, and lets the user pick one.
    /// SelectedSignID stays 0 when nothing is picked.
    /// </summary>
    public partial class FormSignList : Form
    {
        public int SelectedSignID { get; private set; }

        public FormSignList(string gloss)
        {
            InitializeComponent();

            foreach (DataRow row in Db.GetSignDataTable().Rows)
            {
                if (string.IsNullOrEmpty(gloss) || row["Gloss"].ToString() == gloss)
                {
                    listViewSigns.Items.Add(new ListViewItem(new string[] {
                        row["SignID"].ToString(), row["Gloss"].ToString(), row["Tag"].ToString() }));
                }
            }
        }

        private void ButtonOK_Click(object sender, EventArgs e)
        {
            if (listViewSigns.SelectedItems.Count > 0)
            {
                SelectedSignID = int.Parse(listViewSigns.SelectedItems[0].Text);
            }
            Close();
        }
    }
}
