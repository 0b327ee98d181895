/*
 * A workspace item that also records whether its source folder was hidden; the parameterless
 * constructor leaves that flag false.
 */
using Pelreza.SpeedTrace.Client.Configuration.Views;

namespace App
{
    public class HiddenWorkspaceItem : WorkspaceItem
    {
        public bool IsHidden;
        public HiddenWorkspaceItem() : base()
        {
            
        }
        public HiddenWorkspaceItem(WorkspaceFolder folder) : base(folder)
        {
            IsHidden = folder.IsHidden;
        }

    }
}
