/*
 * Main window that routes log text into the log box, loads the catalogue, shows the full list,
 * then binds the shared view model and forwards search, category and run actions to it.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;

namespace tcfpkgui
{
    /// <summary>
    /// Interaction logic for Window1.xaml
    /// </summary>
    public partial class Window1 : Window
    {
        private readonly ViewModel vm = ViewModel.GetInstance();

        public Window1()
        {
            InitializeComponent();
            // Assigned before loading so entry errors reported through ViewModel.log reach the log
            // box.
            ViewModel.log = s => logbox.AppendText(s + Environment.NewLine);
            // The catalogue loads before the binding: catlist is a plain List and announces no change.
            PackageIni.Load("packages.ini");
            vm.ResetFilter();
            DataContext = vm;
        }

        private void Window_Activated(object sender, EventArgs e)
        {

        }

        private void Search_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Clearing the search returns to the full list instead of filtering by an empty
            // string.
            if (searchbox.Text.Length == 0)
                vm.ResetFilter();
            else
                vm.SetFilter(searchbox.Text);
        }

        private void Category_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (catbox.SelectedItem is Category cat)
                vm.SelectCategory(cat.id);
        }

        private void Run_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // No selection, a missing exe key or a failed start is logged instead of crashing
                // the window.
                Process.Start(((Package)pkgbox.SelectedItem).abs_exe_path);
            }
            catch (Exception ex)
            {
                ViewModel.log(ex.Message);
            }
        }
    }
}
