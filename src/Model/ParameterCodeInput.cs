/*
 * Holds two on/off flags, IsServiceModeEnabled and IsOemModeEnabled, as a parameter that a view
 * can bind to. Both device overrides have empty bodies, so reading or writing a device neither
 * fills nor sends these flags, and Value is always the empty string.
 */
using System;
using System.Xml.Serialization;
using ValdeMex.Generic;
using HERMES.Interface;
using MessageBox = System.Windows.MessageBox;
using MessageBoxButton = System.Windows.MessageBoxButton;

namespace ValdeMex.Model
{
    [Serializable]
    public class ParameterCodeInput : EditableParameterBase
    {
        Boolean _isServiceModeEnabled;
        Boolean _isOemModeEnabled;
        public override void WriteToDevice(Device dev)
        { }
        public override void ReadFromDevice(Device dev, ParameterCrawler crawler)
        { }

        #region Properties

        /// <summary>
        /// The setter raises a change notification on every assignment, even when the value does
        /// not change.
        /// </summary>
        public Boolean IsServiceModeEnabled
        {
            get { return _isServiceModeEnabled; }
            set
            {
                _isServiceModeEnabled = value;
                OnPropertyChanged("IsServiceModeEnabled");
            }
        }
        public Boolean IsOemModeEnabled
        {
            get { return _isOemModeEnabled; }
            set
            {
                _isOemModeEnabled = value;
                OnPropertyChanged("IsOemModeEnabled");
            }
        }
        public override string Value
        {
            get 
            {
                return "";
            }
        }

        #endregion

    }

}
