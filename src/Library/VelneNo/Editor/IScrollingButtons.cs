/*
 * Defines a list of scrolling buttons that adds creating buttons, copying from another such list,
 * and clearing to the standard generic list members.
 */
using System.Collections;
using System.Collections.Generic;

namespace VelneNo.Editor
{
    public interface IScrollingButtons : IList<IScrollingButton>, ICollection<IScrollingButton>, IEnumerable<IScrollingButton>, IEnumerable
    {
        /// <summary>
        /// The new modifier hides the Add inherited from the collection interface.
        /// </summary>
        new void Add(IScrollingButton item);

        int AddScrollingButton();

        int AddScrollingButton(string name, string description, int imageIndex);

        void Assign(IScrollingButtons source);

        void ClearButtons();
    }
}
