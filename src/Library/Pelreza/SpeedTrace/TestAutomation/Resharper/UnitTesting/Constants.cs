/*
 * Exposes the platform's solution data constant under a local name, through which both action
 * handlers check for and read the solution.
 */
using JetBrains.ActionManagement;
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.Actions;
using JetBrains.ProjectModel.DataContext;

using System.Windows.Forms;
using JetBrains.Application.UI.Actions.MainMenu.ActionsMenu.MainMenu;
using JetBrains.ProjectModel;
using JetBrains.TextControl;
using JetBrains.Util;

using Pelreza.SpeedTrace.Recording;

namespace Pelreza.SpeedTrace.TestAutomation.Resharper.UnitTesting
{
  // Here we define some constants we use in "GeneralActions.xml"
  public static class Constants
  {
    public static DataConstant<ISolution> SOLUTION { get { return DataConstants.SOLUTION; } }
  }
}
