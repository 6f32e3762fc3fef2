/*
 * Ties a settings control to a command string and an apply button, and enables that button when
 * the user changes the control. Key and mouse preview events set mUserInteraction, and the next
 * change event consumes it. As a result, values set from code do not enable the button, while
 * edits made by the user do. Check box clicks and slider mouse-ups enable the button directly. The
 * command, value and options are kept for callers to read back.
 */
using ServiceWpf;
using System.Windows.Controls;
using System.Windows.Input;

namespace Service
{
    public class Property
    {
        private readonly string mCommand;
        private readonly object mWidget;
        private readonly Button mButton;
        private string mValue;
        /// <summary>
        /// Set on a preview key or mouse down, and cleared by the next text, value or selection
        /// change whether or not that change enabled the button.
        /// </summary>
        private bool mUserInteraction;

        public struct Options
        {
            /// <summary>
            /// Stored and returned only; nothing in this class reads it.
            /// </summary>
            public bool FourceSubmit;

            public Options(bool fourceSubmit)
            {
                this.FourceSubmit = fourceSubmit;
            }
        }
        private Options mOptions;

        private void Property_ValueChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<double> e)
        {
            if (mUserInteraction)
            {
                mButton.IsEnabled = true;
            }
            mUserInteraction = false;
        }

        private void Property_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (mUserInteraction)
            {
                mButton.IsEnabled = true;
            }
            mUserInteraction = false;
        }

        private void Property_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            mUserInteraction = true;
        }

        private void Property_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            mUserInteraction = true;
        }

        private void Property_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Enables the button on every click without consulting mUserInteraction.
            mButton.IsEnabled = true;
        }

        private void Property_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (mUserInteraction)
            {
                mButton.IsEnabled = true;
            }
            mUserInteraction = false;

        }

        private void Property_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Covers a slider drag that ends with a mouse up, enabling the button whatever the
            // flag holds.
            mButton.IsEnabled = true;
        }

        public Property(Button button, string command, object widget)
        {
            mButton = button;
            mCommand = command;
            mWidget = widget;
            mValue = string.Empty;
            mOptions = new Options(false);

            // With no button, the control gets no handlers and the object only stores the command
            // and widget.
            if (button == null)
            {
                return;
            }

            // The types must match exactly, so a control derived from one of these types gets no
            // handlers; any other type also gets none.
            if (widget.GetType() == typeof(TextBox))
            {
                ((TextBox)widget).TextChanged += new TextChangedEventHandler(Property_TextChanged);
                ((TextBox)widget).PreviewMouseDown += new MouseButtonEventHandler(Property_PreviewMouseDown);
                ((TextBox)widget).PreviewKeyDown += new KeyEventHandler(Property_PreviewKeyDown);
            }
            else if (widget.GetType() == typeof(CheckBox))
            {
                ((CheckBox)widget).Click += new System.Windows.RoutedEventHandler(Property_Click);
            }
            else if (widget.GetType() == typeof(Slider))
            {
                ((Slider)widget).ValueChanged += new System.Windows.RoutedPropertyChangedEventHandler<double>(Property_ValueChanged);
                ((Slider)widget).PreviewMouseDown += new MouseButtonEventHandler(Property_PreviewMouseDown);
                ((Slider)widget).PreviewKeyDown += new KeyEventHandler(Property_PreviewKeyDown);
                ((Slider)widget).MouseUp += new MouseButtonEventHandler(Property_MouseUp);
            }
            else if (widget.GetType() == typeof(ComboBox))
            {
                ((ComboBox)widget).SelectionChanged += new SelectionChangedEventHandler(Property_SelectionChanged);
                ((ComboBox)widget).PreviewMouseDown += new MouseButtonEventHandler(Property_PreviewMouseDown);
                ((ComboBox)widget).PreviewKeyDown += new KeyEventHandler(Property_PreviewKeyDown);
            }
        }

        public string getCommand()
        {
            return mCommand;
        }

        public object getObject()
        {
            return mWidget;
        }

        public Button getButton()
        {
            return mButton;
        }

        /// <summary>
        /// Stores the value only; the control itself is not updated.
        /// </summary>
        public void setValue(string value)
        {
            mValue = value;
        }

        public string getValue()
        {
            return mValue;
        }

        public void setOptions(Options options)
        {
            mOptions = options;
        }

        public Options getOptions()
        {
            return mOptions;
        }
    }
}
