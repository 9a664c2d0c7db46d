using System;
using System.Windows;
using System.Windows.Controls;

namespace tcfpkgui
{
    /// <summary>
    /// Interaction logic for Window1.xaml
    /// </summary>
    public partial class Window1 : Window
    {
        public Window1()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Wired to Activated in Window1.xaml. The handler takes no action.
        /// </summary>
        private void Window_Activated(object sender, EventArgs e)
        {

        }
    }
}
