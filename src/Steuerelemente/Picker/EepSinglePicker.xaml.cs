/*
 * A WPF templated control for choosing one byte, edited as two hex digits in a template text box
 * and stepped with two template buttons. Typed characters are merged into the current text, parsed
 * as hex and written to SelectedEEp. The Up and Down keys and the buttons step the value, wrapping
 * between eepMinValue and eepMaxValue. The coerce callback of SelectedEEp keeps it at or above the
 * minimum, and its change callback rewrites DisplaySelectedEEp as two uppercase hex digits, so the
 * shown text follows every change, including changes made by a binding.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace ValdeMex.Steuerelemente.Picker
{
    /// <summary>
    /// Interaction logic for EEpPicker.xaml
    /// </summary>
    [TemplatePart(Name = "PART_eep", Type = typeof(TextBox))]
    [TemplatePart(Name = "PART_Increase", Type = typeof(ButtonBase))]
    [TemplatePart(Name = "PART_Decrement", Type = typeof(ButtonBase))]
    public class EepSinglePicker : Control
    {
        #region Members
        TextBox eep1;

        /// <summary>
        /// Inclusive limits for stepping and clamping; 0x00..0xFF is the whole byte range, so with
        /// these values the clamps in ValidateAndSetEEP1 never change anything.
        /// </summary>
        private int eepMaxValue = 0xFF;
        private int eepMinValue = 0x00;
        #endregion



        public EepSinglePicker()
            : base()
        {
            // Goes through the CLR setter because assigning the default 0 raises no change
            // callback, and DisplaySelectedEEp would otherwise start empty instead of "00".
            SelectedEEp = 0;
        }

        static EepSinglePicker()
        {
            IseepSelectedProperty = DependencyProperty.Register("IseepSelected", typeof(bool), typeof(EepSinglePicker));
            SelectedEEpProperty = DependencyProperty.Register("SelectedEEp", typeof(byte), typeof(EepSinglePicker), new UIPropertyMetadata((byte)0, new PropertyChangedCallback(SelectedEEpPropertyChanged), new CoerceValueCallback(ForceValidSelectedEEp)));
            DisplaySelectedEEpProperty = DependencyProperty.Register("DisplaySelectedEEp", typeof(string), typeof(EepSinglePicker));

            SelectedEEpChangedEvent = EventManager.RegisterRoutedEvent("SelectedEEpChanged", RoutingStrategy.Bubble, typeof(EEpSingleSelectedChangedEventHandler), typeof(EepSinglePicker));

            // Makes WPF apply the default style keyed by this type, whose template has to supply
            // the three named parts that OnApplyTemplate dereferences.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(EepSinglePicker), new FrameworkPropertyMetadata(typeof(EepSinglePicker)));
        }

        #region IseepSelected

        private TextBox _currentlySelectedTextBox;

        /// <summary>
        /// Any assignment, null included, also sets IseepSelected to true; nothing in this class
        /// sets it back to false.
        /// </summary>
        private TextBox currentlySelectedTextBox
        {
            get { return _currentlySelectedTextBox; }
            set
            {
                _currentlySelectedTextBox = value;
                IseepSelected = true;

            }
        }

        public bool IseepSelected
        {
            get { return (bool)GetValue(IseepSelectedProperty); }
            set
            {
                SetValue(IseepSelectedProperty, value);
            }
        }

        public static readonly DependencyProperty IseepSelectedProperty;
        #endregion

        #region SelectedEEp

        public byte SelectedEEp
        {
            get { return (byte)GetValue(SelectedEEpProperty); }

            // SelectedEEp is read back after SetValue, so the display string reflects the coerced
            // value, not the raw argument.
            set
            {
                SetValue(SelectedEEpProperty, value);
                SetValue(DisplaySelectedEEpProperty, SelectedEEp.ToString("X2"));
            }
        }
        public static readonly DependencyProperty SelectedEEpProperty;
        public static readonly DependencyProperty DisplaySelectedEEpProperty;
        /// <summary>
        /// The getter always derives the text from SelectedEEp, e.g. 10 gives "0A". The setter acts
        /// only on text that parses as a hex byte, so "zz" or "100" (256, too large for a byte)
        /// leaves both properties unchanged.
        /// </summary>
        public string DisplaySelectedEEp
        {
            get { return SelectedEEp.ToString("X2"); }
            set
            {
                string txt = value;
                try
                {
                    byte b = 0;
                    if (Byte.TryParse(txt, System.Globalization.NumberStyles.HexNumber, null, out b))
                    {
                        if (b != SelectedEEp)
                            SelectedEEp = b;
                        // Stores the text as given, so "a" is kept in the dependency property
                        // while the CLR getter still returns "0A".
                        SetValue(DisplaySelectedEEpProperty, value);
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Coerce callback, run on every write to SelectedEEp including binding writes; a value
        /// below eepMinValue is raised to eepMinValue.
        /// </summary>
        private static object ForceValidSelectedEEp(DependencyObject sender, object value)
        {

            EepSinglePicker eep = (EepSinglePicker)sender;
            byte selectedEEp = (byte)value;
            if (selectedEEp < eep.eepMinValue)
                selectedEEp = (byte)eep.eepMinValue;
            if (selectedEEp > eep.eepMaxValue)
                selectedEEp = (byte)eep.eepMinValue;
            return selectedEEp;
        }

        private static void SelectedEEpPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            EepSinglePicker eep = (EepSinglePicker)sender;
            byte newEEp = (byte)e.NewValue;
            byte oldEEp = (byte)e.OldValue;

            // A binding sets the value without the CLR setter, so the display is refreshed here;
            // SetValue on SelectedEEp itself would replace a one-way binding.
            eep.SetValue(DisplaySelectedEEpProperty, newEEp.ToString("X2"));
        }

        #endregion
        #region SelectedEEpChanged
        public event EEpSingleSelectedChangedEventHandler SelectedEEpChanged
        {
            add { AddHandler(SelectedEEpChangedEvent, value); }
            remove { RemoveHandler(SelectedEEpChangedEvent, value); }
        }
        public static readonly RoutedEvent SelectedEEpChangedEvent;

        #endregion


        /// <summary>
        /// Attaches the keyboard and click handlers to the named parts; until this runs, eep1 is
        /// null and no input reaches the control.
        /// </summary>
        public override void OnApplyTemplate()
        {
            eep1 = GetTemplateChild("PART_eep") as TextBox;
            eep1.PreviewTextInput += EEpTextChanged;
            eep1.KeyUp += eep1KeyUp;

            ButtonBase up = GetTemplateChild("PART_Increase") as ButtonBase;
            up.Click += IncreaseEEP;

            ButtonBase down = GetTemplateChild("PART_Decrement") as ButtonBase;
            down.Click += DecrementEEP;
        }

        #region Events
        /// <summary>
        /// Handling the event keeps the text box from inserting the raw character itself; only the
        /// merged and parsed value is stored.
        /// </summary>
        private void EEpTextChanged(object sender, TextCompositionEventArgs e)
        {
            string adjustedText = AdjustText(eep1, e.Text);
            ValidateAndSetEEP1(adjustedText);
            e.Handled = true;
        }

        private bool IncrementDecrementEEP(Key selectedKey)
        {
            if (selectedKey == Key.Up)
                IncrementDecrementEEP(true);
            else if (selectedKey == Key.Down)
                IncrementDecrementEEP(false);
            else
                return false;
            return true;
        }

        /// <summary>
        /// For every key except Up and Down, the whole text is re-parsed, so edits made outside
        /// PreviewTextInput also reach SelectedEEp. For example, deleting both digits leaves empty
        /// text, which parses to 0.
        /// </summary>
        private void eep1KeyUp(object sender, KeyEventArgs e)
        {
            if (!IncrementDecrementEEP(e.Key))
                ValidateAndSetEEP1(eep1.Text);
        }

        private void DecrementEEP(object sender, RoutedEventArgs e)
        {
            IncrementDecrementEEP(false);
        }

        private void IncreaseEEP(object sender, RoutedEventArgs e)
        {
            IncrementDecrementEEP(true);
        }

        /// <summary>
        /// Steps by one with wraparound: 0xFF increased gives 0x00, and 0x00 decreased gives 0xFF.
        /// The ++ and -- go through the CLR setter, so the display string follows.
        /// </summary>
        private void IncrementDecrementEEP(bool increment)
        {
            if (increment)
            {
                if (SelectedEEp == eepMaxValue)
                    SelectedEEp = Convert.ToByte(eepMinValue);
                else
                    SelectedEEp++;
            }
            else
                if (SelectedEEp == eepMinValue)
                    SelectedEEp = Convert.ToByte(eepMaxValue);
                else
                    SelectedEEp--;

        }
        #endregion

        #region Helpers
        /// <summary>
        /// A failed parse leaves hex at 0, so empty text, non-hex characters or text such as "1FF",
        /// which overflows a byte, all set the value to 0.
        /// </summary>
        private int ValidateAndSetEEP1(string text)
        {

            byte hex;
            byte.TryParse(text, System.Globalization.NumberStyles.HexNumber, null, out hex);
            if (hex > eepMaxValue)
                hex = (byte)eepMaxValue;
            if (hex < eepMinValue)
                hex = (byte)eepMinValue;
            SelectedEEp = hex;
            return hex;
        }

        /// <summary>
        /// With two digits, the typed text replaces the first digit at caret 0 and the second digit
        /// otherwise. For example, "3A" at caret 0 with "F" gives "FA", and at caret 1 or 2 it
        /// gives "3F". With fewer digits the text is prepended at caret 0 and appended at any other
        /// caret, so "7" with "C" at caret 1 gives "7C".
        /// </summary>
        private static string AdjustText(TextBox textBox, string newText)
        {
            if (textBox.Text.Length == 2)
            {
                if (textBox.CaretIndex == 0)
                    return newText + textBox.Text[1];
                return textBox.Text[0] + newText;
            }
            else
                return textBox.CaretIndex == 0 ? newText + textBox.Text : textBox.Text + newText;
        }

        private static void AdjustCarretIndexOrMoveToNeighbour(TextBox current, TextBox neighbour)
        {
            if (current.CaretIndex == 1 && neighbour != null)
                neighbour.Focus();
            else if (current.CaretIndex == 0)
                current.CaretIndex++;
        }

        private void OnEEpSelectedChanged(byte newEEp, byte oldEEp)
        {
            EEpSingleSelectedChangedRoutedEventArgs args = new EEpSingleSelectedChangedRoutedEventArgs(SelectedEEpChangedEvent);
            args.NewEEp = newEEp;
            args.OldEEp = oldEEp;
            RaiseEvent(args);
        }
        #endregion
    }

    /// <summary>
    /// Event data for SelectedEEpChanged, holding the byte before and after the change.
    /// </summary>
    public class EEpSingleSelectedChangedRoutedEventArgs : RoutedEventArgs
    {
        public byte NewEEp { get; set; }
        public byte OldEEp { get; set; }

        public EEpSingleSelectedChangedRoutedEventArgs(RoutedEvent routedEvent)
            : base(routedEvent)
        {
        }
    }
}
