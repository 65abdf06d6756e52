/*
 * Declares layout measures as enum values: rectangle sizes, spacings and start offsets. It also
 * declares the result codes of a dataset operation.
 */
namespace ValdeMex.Generic
{
    internal enum ScreenDimensions_e
    {
        MY_RECT_UPPER_LEFT_WIDTH  = 135,
        MY_RECT_UPPER_LEFT_HEIGHT =  50,

        MY_RECT_UPPER_MIDDLE_WIDTH  = 300,
        MY_RECT_UPPER_MIDDLE_HEIGHT =  50,

        MY_RECT_UPPER_RIGHT_WIDTH  = 135,
        MY_RECT_UPPER_RIGHT_HEIGHT =  50,

        MY_BLOCK_SPACE    =   40,
        MY_LINE_SPACE     =   20,
        MY_HEADING_SPACE  =   15,
  
        MY_LINE_START = 10,
        MY_HEADING_TEXT_START = 20,
         
        /// <summary>
        /// Two half lines of 285 add up to MY_NOTES_WIDTH, 570.
        /// </summary>
        MY_RECT_HALF_LINE      = 285,
        MY_RECT_TEXT_LINE_HIGHT = 20,
      
        MY_NOTES_HEIGHT   =  200,
        MY_NOTES_WIDTH    =  570,
        MY_LETTER_SPACE   =    2,
        MY_FOOTER_START   =  810,
    }


    /// <summary>
    /// ERROR_NONE is 0, so this enum's default value means no error.
    /// </summary>
    public enum KwlDatasetError_e
    {
        ERROR_NONE = 0,
        ERROR_SERIAL,
        ERROR_DATASET_NOT_FOUND,
        ERROR_UNKNOWN
    }
}
