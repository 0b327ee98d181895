using System;
using Infralution.Controls.VirtualTree;

namespace TraceViewer
{
   /// <summary>
   /// Contract for views that take analysed trace data, report load progress and cancellation, and
   /// keep their own settings.
   /// </summary>
   public interface ITraceView
   {
      void CleanUp(bool all = true);
      void SetOutputData(TraceData data, bool doEverything);
      void LoadUiUpdate(object sender, EventArgs e);
      void ProcessUnitChange(double multiplicator, string unitName);
      /// <summary>
      /// Returns whether settings could be loaded from the given directory.
      /// </summary>
      bool LoadUiSettings(string appDir);
      void SaveUiSettings(string appDir);

      event LoadProgressHandler LoadProgress;
      event WasCanceledHandler WasCanceled;
      void ChangeColumnPolicy(ColumnAutoSizePolicy policy);
   }
}
