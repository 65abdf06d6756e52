using System;
using System.ComponentModel;

namespace ValdeMex.ViewModel
{
    /// <summary>
    /// Basisklasse aller ViewModels und Parameter. Serializable, damit DeepClone die Parameter
    /// kopieren kann; die Abonnenten des Events werden nicht mitkopiert.
    /// </summary>
    [Serializable]
    public class ViewModelBase : INotifyPropertyChanged
    {
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
