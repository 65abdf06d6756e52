/*
 * Adds a confirmation text to a virtual multi-state parameter: ActualMessage returns
 * ConfirmMessage and ignores assignments, so the text is set through ConfirmMessage only.
 */
using HERMES.Interface;
using ValdeMex.Generic;
using ValdeMex.Services.BusinessLogic;
using System;

namespace ValdeMex.Model
{
    [Serializable]
    public class ParameterVirtualMultiStateWithConfirmation : ParameterVirtualMultiState
    {
        public string ConfirmMessage { get; set; }

        public string ActualMessage 
        { 
            get 
            {
                return ConfirmMessage;
            }
            set 
            {
                //nothing to do
            }
        }
    }
}
