/*
 * A named numeric value that equals another pair only when both names and values match exactly.
 */
namespace TAControlLibrary.FilterControls
{
    public class UnitPair
    {
        public string Name;
        public double Value;

        public UnitPair()
        {
        }

        public override bool Equals(object obj)
        {
            if (null == obj)
            {
                return false;
            }

            UnitPair p = obj as UnitPair;

            if (null == p)
            {
                return false;
            }

            // Value uses exact double equality, so pairs holding NaN never compare equal.
            return ( (Name == p.Name) && ( Value == p.Value));
        }
    }
}
