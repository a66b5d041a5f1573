/*
 * Helpers for the WPF windows. PopMessage wraps MessageBox.Show and first plays the system sound
 * that matches the chosen icon. ShrinkToWorkArea resizes a normal-state window that does not fit
 * the screen's work area.
 */
using System.Media;
using System.Windows;

namespace org.daldevel.games.JAguns
{
    /// <summary>
    /// XAML utilities
    /// </summary>
    public static class XAMLUtils
    {
        public static MessageBoxResult PopMessage(string text, string title, MessageBoxButton buttons, MessageBoxImage icon)
        {
            PlayIconSound(icon);
            return MessageBox.Show(text, title, buttons, icon);
        }

        /// <summary>
        /// Works like the other overload, but also passes the default result on to MessageBox.Show.
        /// </summary>
        public static MessageBoxResult PopMessage(string text, string title, MessageBoxButton buttons, MessageBoxImage icon, MessageBoxResult defaultResult)
        {
            PlayIconSound(icon);
            return MessageBox.Show(text, title, buttons, icon, defaultResult);
        }

        /// <summary>
        /// Icons without a case here, such as MessageBoxImage.None, play no sound. Enum aliases
        /// like Hand and Stop share Error's value, so they play Exclamation.
        /// </summary>
        private static void PlayIconSound(MessageBoxImage icon)
        {
            switch (icon)
            {
                case MessageBoxImage.Error:
                case MessageBoxImage.Warning:
                    SystemSounds.Exclamation.Play();
                    break;
                case MessageBoxImage.Question:
                    SystemSounds.Question.Play();
                    break;
                case MessageBoxImage.Information:
                    SystemSounds.Asterisk.Play();
                    break;
            }
        }

        public static void ShrinkToWorkArea(Window window)
        {
            // extra stays null for maximized and minimized windows, which are left untouched.
            double? extra = null;

            switch (window.WindowState)
            {
                case WindowState.Maximized:
                    break;
                case WindowState.Normal:
                    // test against realistic limits
                    extra = 4;  // caption bar, navigation bar
                    break;
                case WindowState.Minimized:
                    break;
            }

            // Width and height are checked separately. For example, a work area 1920 wide and a
            // window 2000 wide give a width of 1912 and a left of 4, leaving a 4-unit margin on
            // each side.
            if (extra.HasValue)
            {
                // Windows shouldn't be bigger than the Work Area, so let's shrink it if needed.
                if (window.Width > SystemParameters.WorkArea.Width)
                {
                    window.Width = SystemParameters.WorkArea.Width - 2 * extra.Value;
                    window.Left = extra.Value;
                }
                if (window.Height > SystemParameters.WorkArea.Height)
                {
                    window.Height = SystemParameters.WorkArea.Height - 2 * extra.Value;
                    window.Top = extra.Value;
                }
            }
        }
    }
}
