using System;
using System.Text;
using System.Windows;

namespace TeltaTro.RasterEngine.OM
{
    public class ExceptionManager
    {
        /// <summary>
        /// Get translated error message string to show in messageBox as caption
        /// </summary>
        private readonly string _caption = TeltaTro.RasterEngine.UI.Resources.Strings.ResourceManager.GetString("TeltaTro_Raster_Title");

        /// <summary>
        /// DisplayMessage function will display message box with message
        /// </summary>
        /// <param name="message"></param>
        public void DisplayMessage(string message)
        {
            MessageBox.Show(message, _caption, MessageBoxButton.OK, MessageBoxImage.None);
        }

        public void DisplayWarningMessage(string message)
        {
            MessageBox.Show(message, _caption, MessageBoxButton.OK, MessageBoxImage.Warning);
        }

        /// <summary>
        /// DisplayMessage function will display message box with exception message
        /// </summary>
        /// <param name="exception"></param>
        public void DisplayMessage(Exception exception)
        {
            MessageBox.Show(exception.Message, _caption, MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }
}
