namespace Nop.Core.Domain.Catalog
{
    /// <summary>
    /// Represents a option value of attribute control
    /// </summary>
    public enum AttributeControlType
    {
        /// <summary>
        /// Drop down list
        /// </summary>
        DropdownList = 1,
        /// <summary>
        /// Radio box list
        /// </summary>
        RadioList = 2,
        /// <summary>
        /// Checkboxes list. Demands admin attention about selected attributes
        /// </summary>
        Checkboxes = 3,
        /// <summary>
        /// Single line text box
        /// </summary>
        TextBox = 4,
        /// <summary>
        /// Multiline text box
        /// </summary>
        MultilineTextbox = 10,
        /// <summary>
        /// Datepicker
        /// </summary>
        Datepicker = 20,
        /// <summary>
        /// File upload
        /// </summary>
        FileUpload = 30,
        /// <summary>
        /// Color squares
        /// </summary>
        ColorSquares = 40,
        /// <summary>
        /// Image squares
        /// </summary>
        ImageSquares = 45,
        /// <summary>
        /// Read-only checkboxes. Doesn't demand admin attention
        /// </summary>
        ReadonlyCheckboxes = 50
    }
}
