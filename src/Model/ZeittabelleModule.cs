/*
 * Declares the view states of a time table editor and which field of its four segments is
 * selected.
 */
using System.Xml.Serialization;
using ValdeMex.ViewModel;
using ValdeMex.Steuerelemente.Picker;
using System.Windows;

namespace ValdeMex.Model
{
    public enum ZpViewState_e
    {
        ZP_VIEW_STATE_DAY_SELECTION = 0,
        ZP_VIEW_STATE_EDIT_VALUES,
        ZP_VIEW_STATE_EDIT_SINGLE_VALUE,
        ZP_VIEW_STATE_SHOW_PLOT,
        ZP_VIEW_STATE_SOURCE_DAY_SELECTION,
        ZP_VIEW_STATE_TARGET_DAY_SELECTION,
    };

    public enum ZpSelectedElementType
    {
        /// <summary>
        /// The values run in blocks of four: start times 0–3, end times 4–7 and Luftstufe 8–11.
        /// Segment n of a block is therefore its base plus n minus 1; for example, EndZeitSeg3 is 4
        /// + 2 = 6.
        /// </summary>
        StartZeitSeg1 = 0,
        StartZeitSeg2,
        StartZeitSeg3,
        StartZeitSeg4,
        EndZeitSeg1,
        EndZeitSeg2,
        EndZeitSeg3,
        EndZeitSeg4,
        LuftstufeSeg1,
        LuftstufeSeg2,
        LuftstufeSeg3,
        LuftstufeSeg4
    }

}
