/*
 * A list of Item2 elements that keeps the Context2 given to its constructor and exposes it
 * read-only as Owner.
 */
using System.Collections.Generic;

namespace Metadata
{
    public class ItemList : List<Item2>
    {
        #region variables

        /// <summary>
        /// Assigned only in the constructors and never changed after, with no null check, so a null
        /// argument is stored as is.
        /// </summary>
        private readonly Context2 parental;

        #endregion


        #region constructors 

        public ItemList(Context2 parental)
            : base()
        {
            this.parental = parental;
        }

        /// <summary>
        /// The base List constructor copies the given elements, so later changes to that sequence
        /// do not reach this list.
        /// </summary>
        public ItemList(Context2 parental, IEnumerable<Item2> list)
            : base(list)
        {
            this.parental = parental;
        }

        #endregion

        #region Props
        public Context2 Owner
        {
            get { return parental; }
        }
        #endregion
    }
}
