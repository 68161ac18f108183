using System;
using System.Windows.Forms;

namespace DalveVex
{
    public partial class Form1 : Form
    {
        public Form1()
        {
        }

        public void ShowDocument()
        {
        }
    }
}
