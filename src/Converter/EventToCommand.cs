/*
 * Lets a XAML event trigger run a bound ICommand: when the trigger fires, Invoke checks CanExecute
 * and then runs Execute with CommandParameter.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace ValdeMex.Converter
{
    class EventToCommand : TriggerAction<FrameworkElement>
    {
        #region Commands
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeof(EventToCommand), new UIPropertyMetadata((PropertyChangedCallback)null));

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register("CommandParameter", typeof(object), typeof(EventToCommand), new UIPropertyMetadata((PropertyChangedCallback)null));

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }
        #endregion


        /// <summary>
        /// The event argument passed in is ignored. A RoutedCommand gets the attached element as
        /// its target, so command bindings on that element's route decide CanExecute and Execute.
        /// Any other command gets only CommandParameter.
        /// </summary>
        protected override void Invoke(Object parameter)
        {
            // If no command is bound, firing the trigger does nothing.
            if (Command == null) return;

            if (Command is RoutedCommand)
            {
                RoutedCommand command = Command as RoutedCommand;
                if (command.CanExecute(CommandParameter, AssociatedObject))
                {
                    command.Execute(CommandParameter, AssociatedObject);
                }
            }
            else
            {
                if (Command.CanExecute(CommandParameter))
                    Command.Execute(CommandParameter);
            }
        }
    }
}
