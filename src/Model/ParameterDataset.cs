/*
 * Runs two dataset operations from a multi-state parameter: saving the device's parameter set to a
 * file picked with an *.xml filter, and loading such a file and writing its values back to a
 * device. WriteToDevice picks the operation from Identifier and proceeds only when the current
 * state's key is "1". The upload path first resets the progress properties and shows the upload
 * indicator. WriteDatasetToDevice then copies each eligible parameter while advancing
 * ProgressValue, and the indicator is hidden again afterwards. Each progress and visibility setter
 * raises a change notification, so a bound progress bar follows the loop.
 */
using System;
using System.CodeDom;
using System.Windows;
using System.Windows.Controls;
using HERMES.Interface;
using ValdeMex.Generic;
using System.Windows.Threading;
using System.Windows.Forms;


namespace ValdeMex.Model
{
    [Serializable]
    public class ParameterDataset : ParameterVirtualMultiState
    {
        private double _ProgressValue;
        private int _ProgressMin;
        private int _ProgressMax;
        /// <summary>
        /// Public backing field. Assigning it directly skips the change notification that
        /// DatasetUploadVisibility raises.
        /// </summary>
        public Boolean _DatasetUploadVisibility;

        /// <summary>
        /// Always empty, because this parameter triggers an action and carries no displayable
        /// value.
        /// </summary>
        public override string Value
        {
            get { return ""; }
        }

        /// <summary>
        /// During an upload this runs from ProgressMin to ProgressMax, and WriteDatasetToDevice
        /// adds one equal share per parameter in the file.
        /// </summary>
        public double ProgressValue
        {
            get { return _ProgressValue; }
            set
            {
                _ProgressValue = value;
                OnPropertyChanged("ProgressValue");
            }
        }

        public int ProgressMin
        {
            get { return _ProgressMin; }
            set
            {
                _ProgressMin = value;
                OnPropertyChanged("ProgressMin");
            }
        }

        public int ProgressMax
        {
            get { return _ProgressMax; }
            set
            {
                _ProgressMax = value;
                OnPropertyChanged("ProgressMax");
            }
        }

        public Boolean DatasetUploadVisibility
        {
            get { return _DatasetUploadVisibility; }
            set
            {
                _DatasetUploadVisibility = value;
                OnPropertyChanged("DatasetUploadVisibility");
            }
        }


        /// <summary>
        /// Saves the Dataset of the Device to a file (Identifier "ReadDataset")
        /// or writes a Dataset file to the Device (Identifier "WriteDataset")
        /// </summary>
        /// <param name="dev"></param>
        public override void WriteToDevice(Device dev)
        {
            // Any other Identifier matches neither case, so nothing happens.
            switch (Identifier)
            {
                case "ReadDataset":
                    if (ActualState().Key == "1")
                    {
                        // Refreshes every parameter from the device before the dialog opens, so
                        // the saved file holds current values. Cancelling the dialog writes no
                        // file, but the refreshed values stay in memory.
                        dev.ReadAllParameterValues(true);

                        SaveFileDialog saveFileDialog = new SaveFileDialog();
                        saveFileDialog.Filter = "xml files (*.xml)|*.xml";
                        saveFileDialog.FilterIndex = 1;
                        saveFileDialog.RestoreDirectory = true;

                        if (saveFileDialog.ShowDialog() == DialogResult.OK)
                        {
                            dev.WriteToFile(saveFileDialog.FileName);
                        }
                    }

                    break;
                case "WriteDataset":
                    if (ActualState().Key == "1") // 1 = Start
                    {
                        OpenFileDialog openFileDialog = new OpenFileDialog();
                        openFileDialog.Filter = "xml files (*.xml)|*.xml";
                        openFileDialog.FilterIndex = 1;
                        openFileDialog.RestoreDirectory = true;

                        if (openFileDialog.ShowDialog() == DialogResult.OK)
                        {
                            // The range and value are reset before each upload so the previous
                            // run's end value doesn't show. The indicator is hidden only after
                            // WriteDatasetToDevice returns, and that method runs on the calling
                            // thread.
                            ProgressMin = 0;
                            ProgressMax = 100;
                            ProgressValue = 0;
                            DatasetUploadVisibility = true;
                            WriteDatasetToDevice(dev, openFileDialog.FileName);
                            DatasetUploadVisibility = false;
                        }
                    }

                    break;

            }
        }

        /// <summary>
        /// Does nothing, so a device read leaves this parameter's progress and state untouched.
        /// </summary>
        public override void ReadFromDevice(Device dev, ParameterCrawler crawler)
        {
            return;
        }

        /// <summary>
        /// Copies values from the parameter set in Filename into the matching parameters of dev,
        /// one at a time. A parameter is skipped in any of these cases: dev has no parameter with
        /// its ID, its access modes share no bit with mask 170, its Values array is null,
        /// IsValidParameterForTransfer rejects its ID, or any of its first SubIDCount values is
        /// null. Written and skipped parameters both add progressStep, so progress climbs evenly.
        /// </summary>
        private void WriteDatasetToDevice(Device dev, String Filename)
        {
            Device devFromFile = Device.ReadFromFile(Filename);
            double progressStep = 0;

            if (devFromFile != null && devFromFile.Parameters.Count > 0)
            {
                // Each parameter is an equal share of 100, so 40 parameters give 2.5 each. With a
                // null or empty file the step stays 0 and only the final assignment moves the bar.
                progressStep = 100f / devFromFile.Parameters.Count;
            }

            if (devFromFile != null && dev != null)
            {

                foreach (Parameter param in devFromFile.Parameters.Values)
                {
                    Parameter targetPara;

                    if (dev.Parameters.TryGetValue(param.ParameterID, out targetPara))
                    {
                        if (((int)param.AccessModes & 170) != 0)
                        {
                            if (param.Values == null)
                            {
                                ProgressValue += progressStep;
                                continue;
                            }

                            if (!IsValidParameterForTransfer(param.ParameterID))
                            {
                                ProgressValue += progressStep;
                                continue;
                            }

                            bool nullFound = false;
                            for (ushort i = 0; i < param.SubIDCount; i++)
                            {
                                if (param.Values[i] == null)
                                {
                                    nullFound = true;
                                }
                            }

                            if (nullFound)
                            {
                                ProgressValue += progressStep;
                                continue;
                            }

                            // Writes all sub values of the parameter, then pauses 50 ms before the
                            // next one.
                            targetPara.WriteToDevice(param.Values);
                            System.Threading.Thread.Sleep(50);
                            ProgressValue += progressStep;
                        }
                        else
                        {
                            ProgressValue += progressStep;
                        }

                        // Pumps the Windows Forms message queue so the bound progress bar can
                        // repaint while this loop holds the thread. It is only reached for IDs
                        // that exist on dev.
                        System.Windows.Forms.Application.DoEvents();

                    }
                    else
                    {
                        ProgressValue += progressStep;
                    }

                }
            }

            // Snaps to the end so the bar still finishes at ProgressMax when float sums fall
            // short, as with three shares of 33.33, or when the file could not be read.
            ProgressValue = ProgressMax;
        }


        /// <summary>
        /// Returns false for the eleven listed IDs, which are never copied from a file. Among them
        /// is 92, the parameter that ParameterDate and ParameterTime write.
        /// </summary>
        private bool IsValidParameterForTransfer(ushort ParaID)
        {
            switch (ParaID)
            {
                case 92:
                case 91:
                case 95:
                case 30:
                case 29:
                case 28:
                case 4:
                case 13:
                case 93:
                case 94:
                case 96:
                    return false;
                default:
                    return true;
            }
        }

    }
}
