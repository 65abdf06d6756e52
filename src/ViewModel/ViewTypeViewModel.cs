/*
 * Declares a base view model that carries one Model.ParameterBase through its Parameter property,
 * plus a family of subclasses that derive from it. None of the subclasses adds a field, property
 * or method, so every instance holds the same single value and its runtime type is the only thing
 * that tells it apart from the others. Parameter is an auto-property with a public getter and
 * setter and no initializer, so it is null until a caller assigns it. The base itself derives from
 * ViewModelBase, whose members every subclass also inherits.
 */
using System.Windows;
using System.Windows.Controls;

namespace ValdeMex.ViewModel
{
    /// <summary>
    ///  Basisklasse für die ViewModels welche auf Anhieb nicht einem ViewTyp zugeordnet werden können.
    /// </summary>
    public class ViewTypeViewModelBase : ViewModelBase
    {
        /// <summary>
        ///  Parameter der eigentlichen Logik den diese ViewTypeViewModel abbildet
        /// </summary>
        public Model.ParameterBase Parameter { get; set; }
    }

    /// <summary>
    /// Like each sibling below, an empty subclass: a new instance has a null Parameter, and
    /// choosing this type over another changes only the object's type, not its data.
    /// </summary>
    public class HomeViewTypeViewModel : ViewTypeViewModelBase
    {
    }

    public class ConfigHomeViewTypeViewModel : ViewTypeViewModelBase
    {
    }

    public class ParameterGroupViewTypeViewModel : ViewTypeViewModelBase
    {
    }

    public class ParameterGroupParameterEditorViewTypeViewModel : ViewTypeViewModelBase
    {
    }

    /// <summary>
    /// These group variants have identical members, so any code that treats them differently can do
    /// so only by checking which of these types it holds.
    /// </summary>
    public class ParameterGroupWithEnterMsgIfDisabledViewTypeViewModel : ViewTypeViewModelBase
    {
    }
    public class ParameterGroupWithMsgAndActionViewTypeViewModel : ViewTypeViewModelBase
    {
    }

    public class ParameterGroupWithActionViewTypeViewModel : ViewTypeViewModelBase
    {
    }

    public class ParameterViewTypeViewModel : ViewTypeViewModelBase
    {
    }

    public class ParameterEditViewTypeViewModel : ViewTypeViewModelBase
    {
    }

    public class ParameterShowViewTypeViewModel : ViewTypeViewModelBase
    {
    }

    public class ParameterMultiStateEditViewTypeViewModel : ViewTypeViewModelBase
    {
    }

    public class ParameterVirtualMultiStateEditViewTypeViewModel : ViewTypeViewModelBase
    {
    }

    public class ParameterTorbeTorAutoSucheViewTypeViewModel : ViewTypeViewModelBase
    {
    }

    public class ParameterTorbeTorStartAddrEditViewTypeViewModel : ViewTypeViewModelBase
    {
    }

    public class ParameterEnOceanNameEditViewTypeViewModel : ViewTypeViewModelBase
    {
    }

    public class ParameterEnOceanDeviceEditViewTypeViewModel : ViewTypeViewModelBase
    {
    }

    /// <summary>
    /// The name marks a read-only status, yet the class inherits the same settable Parameter as the
    /// editing types, and nothing in it restricts writes.
    /// </summary>
    public class ReadOnlyParameterEnOceanDeviceStatusViewTypeViewModel : ViewTypeViewModelBase
    {
    }


    public class ParameterDatasetViewTypeViewModel : ViewTypeViewModelBase
    {
    }

    public class ParameterInbetriebnahmeAbschlussViewTypeViewModel : ViewTypeViewModelBase
    {
    }
    
    public class ParameterCodeInputViewTypeViewModel : ViewTypeViewModelBase
    {
    }

    public class ParameterZpEditViewTypeViewModel : ViewTypeViewModelBase
    {
    }

    public class ParameterZpShowViewTypeViewModel : ViewTypeViewModelBase
    {
    }

    public class ParameterZpDaySelectionViewTypeViewModel : ViewTypeViewModelBase
    {
    }

    public class ParameterZpCopyDaySelectionViewTypeViewModel : ViewTypeViewModelBase
    {
    }

    public class ParameterZpSingleDaySelectionViewTypeViewModel : ViewTypeViewModelBase
    {
    }

    public class ParameterZpCopySingleDaySelectionViewTypeViewModel : ViewTypeViewModelBase
    {
    }

    public class ParameterTimeEditViewTypeViewModel : ViewTypeViewModelBase
    {

    }
    public class ParameterDateEditViewTypeViewModel : ViewTypeViewModelBase
    {

    }

    public class ParameterSingleErrorViewTypeViewModel : ViewTypeViewModelBase
    {

    }

    public class ParameterZpTimeEditViewTypeViewModel : ViewTypeViewModelBase
    {

    }
    public class ParameterZpLuftstufeEditViewTypeViewModel : ViewTypeViewModelBase
    {

    }

    public class ParameterIpAdrEditViewTypeViewModel : ViewTypeViewModelBase
    {

    }

    public class ParameterStringEditViewTypeViewModel : ViewTypeViewModelBase
    {

    }

    public class ParameterStringValueEditViewTypeViewModel : ViewTypeViewModelBase
    {

    }
    public class MessageViewTypeViewModel : ViewTypeViewModelBase
    {
    }

    public class ConnectionViewTypeViewModel : ViewTypeViewModelBase
    {
    }

    public class SerialNumberInputViewTypeViewModel : ViewTypeViewModelBase
    {
    }

    /// <summary>
    /// The last subclass follows the same rule: renaming, merging or splitting any of these types
    /// leaves their data unchanged but alters every type check that refers to them.
    /// </summary>
    public class FactorySettingsUpdateViewTypeViewModel : ViewTypeViewModelBase
    {
    }    
}
