/*
 * An empty form titled Tester, 800 by 450 client pixels. Dispose releases its component container
 * along with the form.
 */
using System.ComponentModel;

namespace DalraTra.Views
{
    public class Tester : Form
    {
        private IContainer? components = null;

        public Tester()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(800, 450);
            Text = "Tester";
        }
    }
}
