/*
 * Holds a component name together with its initializer; the constructor is the only code that sets
 * either value.
 */
namespace Metadata
{
    public class ComponentRegistration
    {
        private ComponentName name;
        private ComponentInitializer initializer;

        /// <summary>
        /// Neither argument is checked, so a null name or initializer is stored as given.
        /// </summary>
        public ComponentRegistration(ComponentName name, ComponentInitializer initializer)
        {
            Name = name;
            Initializer = initializer;
        }

        public ComponentName Name
        {
            get { return name; }
            private set { name = value; }
        }

        public ComponentInitializer Initializer
        {
            get { return initializer; }
            private set { initializer = value; }
        }
    }
}
