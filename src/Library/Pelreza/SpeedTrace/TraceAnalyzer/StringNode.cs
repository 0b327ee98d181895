/*
 * Holds a string value alongside three links to surrounding objects, exposed as plain get/set
 * properties with no checks.
 */
namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    public class StringNode
    {
        /// <summary>
        /// Only this link is typed; Item and Parent take any object, so readers must cast them.
        /// </summary>
        private Pelreza.SpeedTrace.TraceProcessing.TraceNode grandParent;

        private object item;

        private object parent;

        private string value;

        /// <summary>
        /// All four fields stay null until assigned.
        /// </summary>
        public StringNode()
        {
        }

        public Pelreza.SpeedTrace.TraceProcessing.TraceNode GrandParent
        {
            get {
                return grandParent;
            }
            set {
                grandParent = value;
            }
        }

        public object Item
        {
            get {
                return item;
            }
            set {
                item = value;
            }
        }

        public object Parent
        {
            get {
                return parent;
            }
            set {
                parent = value;
            }
        }

        public string Value
        {
            get {
                return this.value;
            }
            set {
                // Without this, the parameter named value would be assigned to itself.
                this.value = value;
            }
        }
    }
}
