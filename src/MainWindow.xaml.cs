/*
 * Loads the color and German dictionaries before InitializeComponent so the window's resource
 * lookups can resolve, then attaches the view model. The selection handler turns the chosen list
 * index into a language.
 */
using ValdeMex;
using Microsoft.Win32;
using System.Windows;

namespace ValdeMex
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            App.Instance.SetCustomColors();
            App.Language = App.AppLanguages.DEUTSCH;
            App.Instance.ChangeLanguage(App.AppLanguages.DEUTSCH);  // init, DEUTSCH

            InitializeComponent();
            DataContext = new ViewModel.MainViewModel();
        }

        /// <summary>
        /// The IsInitialized guard skips selection events raised while the XAML is still loading.
        /// </summary>
        private void SpracheGewaehlt(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Die Reihenfolge der Auswahl folgt App.AppLanguages.
            if (!IsInitialized)
                return;
            // Index 2 gives TSCHECHISCH; index -1 (no selection) yields a value that
            // ChangeLanguage ignores.
            App.Language = (App.AppLanguages)Sprachauswahl.SelectedIndex;
            App.Instance.ChangeLanguage(App.Language);
        }
    }
}
