/*
 * Keeps one AppState in a static field, so all code in the process reads and replaces the same
 * instance.
 */
namespace Metadata
{
    public class SharedStateHolder
    {
        /// <summary>
        /// Stays null until the setter first runs.
        /// </summary>
        static AppState sharedState;

        public static AppState SharedState
        {
            get
            {
                AppState state = sharedState;
                return state;
            }
            set
            {
                sharedState = value;
            }
        }
    }
}
