/*
 * Modal WPF yes/no dialog that asks a question, can show details in an expander, and reports the
 * answer as a MessageBoxResult. The static Show builds the window through the content-filling
 * constructor, applies an owner and style only when they are given, and then blocks on ShowDialog.
 * The Yes and No button handlers set DialogResult, which ends the dialog and decides the result.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ConsoleHoster.Common.View.Popups
{
    /// <summary>
    /// Interaction logic for ConfirmationPopup.xaml
    /// </summary>
    public partial class ConfirmationPopup : Window
    {
        public static MessageBoxResult Show(Window argOwner, string argTitle, string argQuestion, string argDetails, string argDetailsHeader, Func<ImageSource> argIconProvider = null, Style argWindowStyle = null)
        {
            var confirmationPopup = new ConfirmationPopup(argTitle, argQuestion, argDetails, argDetailsHeader, argIconProvider);

            // Owner and Style keep their defaults when these arguments are null.
            if (argOwner != null)
            {
                confirmationPopup.Owner = argOwner;
            }

            if (argWindowStyle != null)
            {
                confirmationPopup.Style = argWindowStyle;
            }

            confirmationPopup.ShowDialog();
            // Only an explicit true maps to Yes; both false and an unset result give No.
            return (confirmationPopup.DialogResult.HasValue && confirmationPopup.DialogResult.Value) ? MessageBoxResult.Yes : MessageBoxResult.No;
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so that InitializeComponent has created
        /// txbQuestion, txbDetails and expDetails before they are assigned here.
        /// </summary>
        internal ConfirmationPopup(string argTitle, string argQuestion, string argDetails, string argDetailsHeader, Func<ImageSource> argIconProvider = null) : this()
        {
            Title = argTitle;
            txbQuestion.Text = argQuestion;
            txbDetails.Text = argDetails;
            if (argIconProvider != null)
            {
                // The delegate is called only here, so the icon is built once for each popup that
                // is constructed.
                Icon = argIconProvider();
            }

            expDetails.Header = argDetailsHeader;
            // Whitespace-only details also hide the expander: "  " collapses it, while "x" shows
            // it.
            expDetails.Visibility = string.IsNullOrWhiteSpace(argDetails) ? Visibility.Collapsed : Visibility.Visible;
        }

        internal ConfirmationPopup()
        {
            InitializeComponent();
        }

        private void btnYes_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult on a window opened with ShowDialog closes it and lets Show read
            // the answer.
            DialogResult = true;
        }

        private void btnNo_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
