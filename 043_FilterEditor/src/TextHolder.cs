/*
 * Wraps one publicly writable string in a reference-type instance.
 */
namespace FilterEditor {
    public class TextHolder {
        /// <summary>
        /// Null until assigned, since the constructor sets nothing.
        /// </summary>
        public string Text;
        
        public TextHolder() {
        }
    }
}
