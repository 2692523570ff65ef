namespace Renritia.Common
{
    /// <summary>
    /// Read-only key/text pair. Both parts are fixed in the constructor and have no setters, so
    /// changing an entry means creating a new item.
    /// </summary>
    public class ComboboxItem
    {
        #region Global Variables
        private int key;
        private string value;
        #endregion

        #region Properties

        /// <summary>
        /// Key
        /// </summary>
        public int Key
        {
            get
            {
                return this.key;
            }
        }

        /// <summary>
        /// Value
        /// </summary>
        public string Value
        {
            get
            {
                return this.value;
            }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ComboboxItem"/> class.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        public ComboboxItem(int key, string value)
        {
            this.key = key;
            // Value is stored as passed, null included.
            this.value = value;
        }
        #endregion
    }
}
