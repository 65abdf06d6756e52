/*
 * A WPF templated control for entering a text of at most 21 characters in a template text box.
 * Each typed character is merged into the current text by AdjustText and written to SelectedText.
 * The coerce callback of SelectedText turns null into an empty string and cuts longer text to 21
 * characters, and its change callback copies the result to DisplaySelectedText. OnApplyTemplate
 * has to run before any input, because it fetches the text box that the input handler uses.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ValdeMex.Steuerelemente.Picker
{
    /// <summary>
    /// Interaction logic for StringPicker.xaml
    /// </summary>
    [TemplatePart(Name = "PART_Value", Type = typeof(TextBox))]
    public class StringPicker : Control
    {
        private TextBox Text;

        public StringPicker()
            : base()
        {
            // Goes through the CLR setter so that DisplaySelectedText is initialised too;
            // assigning the default "" raises no change callback.
            SelectedText = "";
        }

        static StringPicker()
        {
            SelectedTextProperty = DependencyProperty.Register("SelectedText", typeof(string), typeof(StringPicker), new UIPropertyMetadata("", new PropertyChangedCallback(SelectedTextPropertyChanged), new CoerceValueCallback(ForceValidSelectedText)));
            DisplaySelectedTextProperty = DependencyProperty.Register("DisplaySelectedText", typeof(string), typeof(StringPicker));

            SelectedTextChangedEvent = EventManager.RegisterRoutedEvent("SelectedTextChanged", RoutingStrategy.Bubble, typeof(SelectedTextChangedEventHandler), typeof(StringPicker));

            DefaultStyleKeyProperty.OverrideMetadata(typeof(StringPicker), new FrameworkPropertyMetadata(typeof(StringPicker)));
        }

        public override void OnApplyTemplate()
        {
            Text = GetTemplateChild("PART_Value") as TextBox;
            Text.PreviewTextInput += ElementTextChanged;
        }

        private void ElementTextChanged(object sender, TextCompositionEventArgs e)
        {
            string adjustedText = AdjustText(Text, e.Text);
            ValidateAndSetText(adjustedText);
            // The binding puts the caret back to 0 when it sets the text; leave it after the text so
            // the next character is appended.
            Text.CaretIndex = Text.Text.Length;
            // Handling the event keeps the text box from inserting the character itself; only the
            // merged, coerced text is stored.
            e.Handled = true;
        }

        /// <summary>
        /// Stores the text through SelectedText, where coercion applies the null and length rules;
        /// it always returns 1.
        /// </summary>
        private int ValidateAndSetText(string text)
        {
            SelectedText = text;
            return 1;
        }

        #region SelectedText

        public string SelectedText
        {
            get { return (string)GetValue(SelectedTextProperty); }
            set 
            {
                // SelectedText is read back after SetValue, so the display holds the coerced text;
                // a 25-character value shows only its first 21 characters.
                SetValue(SelectedTextProperty, value);
                SetValue(DisplaySelectedTextProperty, SelectedText.ToString());
            }
        }
        public static readonly DependencyProperty SelectedTextProperty;
        public static readonly DependencyProperty DisplaySelectedTextProperty;
        public string DisplaySelectedText
        {
            get { return SelectedText.ToString(); }
            set
            {
                string txt = value;
                // A null value throws on Length and the empty catch swallows the exception, so
                // null changes nothing.
                try
                {
                    // Input longer than 21 characters is ignored as a whole and leaves both
                    // properties unchanged.
                    if (txt.Length > 21)
                        return;
                    if (txt != SelectedText)
                        SelectedText = txt;
                    SetValue(DisplaySelectedTextProperty, value);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Coerce callback, run on every write including binding writes: null becomes "", and
        /// longer text is cut to its first 21 characters.
        /// </summary>
        private static object ForceValidSelectedText(DependencyObject sender, object value)
        {

            StringPicker picker = (StringPicker)sender;

            string selectedText = (string)value;
            if (selectedText == null)
                selectedText = "";
            if (selectedText.Length > 21)
                selectedText = selectedText.Remove(21);
            return selectedText;
        }


        private static void SelectedTextPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            StringPicker picker = (StringPicker)sender;
            string newText = (string)e.NewValue;
            string oldText = (string)e.OldValue;
            // A binding sets the text without the CLR setter, so the display is refreshed here.
            picker.SetValue(DisplaySelectedTextProperty, newText);
        }

        #endregion

        #region SelectedTextChanged
        public event SelectedTextChangedEventHandler SelectedTextChanged
        {
            add { AddHandler(SelectedTextChangedEvent, value); }
            remove { RemoveHandler(SelectedTextChangedEvent, value); }
        }
        public static readonly RoutedEvent SelectedTextChangedEvent;

        #endregion



        /// <summary>
        /// At exactly 21 characters, a single typed character replaces the first character at caret
        /// 0 and the last one otherwise, so the length stays 21. Below that length the text is
        /// prepended at caret 0 and appended at any other caret, e.g. "ab" at caret 1 with "c"
        /// gives "abc".
        /// </summary>
        private static string AdjustText(TextBox textBox, string newText)
        {
            if (textBox.Text.Length == 21)
            {
                if (textBox.CaretIndex == 0)
                    return newText + textBox.Text.Substring(1);
                return textBox.Text.Substring(0, 20) + newText;
            }
            else
                return textBox.CaretIndex == 0 ? newText + textBox.Text : textBox.Text + newText;
        }

        /// <summary>
        /// Focuses the neighbour when the caret is at 1 and a neighbour exists; at caret 0 it moves
        /// the caret to 1.
        /// </summary>
        private static void AdjustCarretIndexOrMoveToNeighbour(TextBox current, TextBox neighbour)
        {
            if (current.CaretIndex == 1 && neighbour != null)
                neighbour.Focus();
            else if (current.CaretIndex == 0)
                current.CaretIndex++;
        }


        /// <summary>
        /// Raises the bubbling SelectedTextChanged event carrying the old and new text.
        /// </summary>
        private void OnSelectedTextChanged(string newText, string oldText)
        {
            SelectedTextChangedRoutedEventArgs args = new SelectedTextChangedRoutedEventArgs(SelectedTextChangedEvent);
            args.NewText = newText;
            args.OldText = oldText;
            RaiseEvent(args);
        }

    }

    public class SelectedTextChangedRoutedEventArgs : RoutedEventArgs
    {
        public string NewText { get; set; }
        public string OldText { get; set; }

        public SelectedTextChangedRoutedEventArgs(RoutedEvent routedEvent)
            : base(routedEvent)
        {
        }
    }


}
