/*
 * Action handler that only detaches the session A_TestAction holds, if there is one; it never
 * starts a session itself.
 */
using JetBrains.ActionManagement;
using JetBrains.Application.DataContext;
using JetBrains.DocumentManagers;
using JetBrains.IDE;
using JetBrains.ProjectModel;

namespace Pelreza.SpeedTrace.TestAutomation.Resharper.UnitTesting
{
  /// <summary>
  /// Handler for  <see cref="B_TestAction"/> defined in GeneralActions.xml.
  /// </summary>
  [ActionHandler]
  public class B_TestAction
  {
      public bool Update(IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate)
      {
          return context.CheckAllNotNull(Constants.SOLUTION);
      }

      public void Execute(IDataContext context, DelegateExecute nextExecute)
      {
          // Read once so the null check and Detach act on the same session even if the wait
          // replaces it.
          var x = A_TestAction.TheTraceSession;
          if (x != null)
              x.Detach();
          
      }
  }
}
