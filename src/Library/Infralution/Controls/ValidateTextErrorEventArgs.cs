using System;

namespace Infralution.Controls
{
    /// <summary>
    /// Arguments for the validate text error event handler.
    /// Allows the event handler to:
    /// i) mark the error as handled so the exception is not thrown
    /// ii) reset the text back to its previous value
    /// </summary>
    public class ValidateTextErrorEventArgs : System.EventArgs
    {
        private string _Text;
        private Exception _Exception;
        /// <summary>
        /// Both flags start false, so a handler must set them explicitly to stop the exception or
        /// to restore the previous text.
        /// </summary>
        private bool _Handled;
        private bool _ResetText;

        /// <summary>
        /// Initialize event args
        /// </summary>
        /// <param name="text">Requested text</param>
        /// <param name="exception">The exception generated when setting the text</param>
        public ValidateTextErrorEventArgs(string text, Exception exception)
        {
            // Stored as given with no null check. Text and Exception have no setters, so handlers
            // can read them but not change them.
            _Text = text;
            _Exception = exception;
        }

        /// <summary>
        /// The text which was attempted to set.
        /// </summary>
        public string Text => _Text;

        /// <summary>
        /// Returns the exception generated when attempting to 
        /// set the text
        /// </summary>
        public Exception Exception => _Exception;


        /// <summary>
        /// Setting this value to true prevents the exception being
        /// thrown and allows the event handler to perform its own
        /// exception processing.
        /// </summary>
        public bool Handled
        {
            get { return _Handled; }
            // Independent of ResetText, so a handler may set either one, both or neither.
            set { _Handled = value; }
        }

        /// <summary>
        /// Setting this value to true will reset the Text property back to
        /// its value prior to the attempted modification
        /// </summary>
        public bool ResetText
        {
            get { return _ResetText; }
            set { _ResetText = value; }
        }
    }
}
