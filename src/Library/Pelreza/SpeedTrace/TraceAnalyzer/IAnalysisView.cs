/*
 * Declares an analysis view contract covering analyzed data input, unit rescaling, UI settings
 * kept under a directory, column sizing, and progress and cancel events.
 */
using System;
using Infralution.Controls.VirtualTree;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
   public interface IAnalysisView
   {
      /// <summary>
      /// Calls that omit the argument pass true, and C# fixes that value at each call site.
      /// </summary>
      void CleanUp(bool all = true);
      void SetOutputData(Pelreza.SpeedTrace.TraceProcessing.AnalyzedData data, bool doEverything);
      void LoadUiUpdate(object sender, EventArgs e);
      void ProcessUnitChange(double multiplicator, string unitName);
      bool LoadUiSettings(string appDir);
      void SaveUiSettings(string appDir);

      event Pelreza.SpeedTrace.TraceProcessing.ProgressDelegate LoadProgress;
      event Pelreza.SpeedTrace.TraceProcessing.WasCanceledDelegate WasCanceled;
      void ChangeColumnPolicy(ColumnAutoSizePolicy policy);
   }
}
