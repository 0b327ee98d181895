/*
 * Contract for context-menu handlers: five predicates over search criteria, plus a method that
 * fills a non-generic list with menu items.
 */
using System.Collections;

namespace TraceViewer
{
    public interface IContextMenuHandler
    {
        bool CanShow(SearchCriteria criteria);

        bool CanCopy(SearchCriteria criteria);

        bool CanExport(SearchCriteria criteria);

        bool CanPrint(SearchCriteria criteria);

        bool CanSelect(SearchCriteria criteria);

        void BuildMenu(ArrayList items);
    }
}
