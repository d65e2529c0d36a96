namespace ConnectionManager
{
    /// <summary>
    /// Holds the last error (or warning) of the managers and controllers and notifies it to its views.
    /// </summary>
    class ErrorManager : Model
    {
        /// <summary>
        /// The last error set; views read Message and Type from it on each notification.
        /// </summary>
        private ConnManError m_error;

        internal ConnManError Error
        {
            get { return m_error; }
            set
            {
                m_error = value;
                // Views are notified on every assignment, even when the same value is set again.
                Notify();
            }
        }

        internal void SetError(ConnManError error)
        {
            Error = error;
        }

        /// <summary>
        /// Errors past cmw_Warnings are warnings
        /// </summary>
        internal InfoType Type
        {
            // This depends on the enum order. Values declared after cmw_Warnings are warnings;
            // cmw_Warnings itself and earlier values are errors.
            get { return (m_error > ConnManError.cmw_Warnings) ? InfoType.Warning : InfoType.Error; }
        }

        /// <summary>
        /// The text of the error
        /// </summary>
        internal string Message
        {
            // The enum member name is the key for the translated text, so renaming a member
            // changes its message.
            get { return StringManager.Translate(m_error.ToString()); }
        }
    }
}
