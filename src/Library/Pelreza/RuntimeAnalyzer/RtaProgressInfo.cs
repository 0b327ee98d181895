using System.Threading;

namespace Pelreza.RuntimeAnalyzer
{
    /// <summary>
    /// One running job's progress, handed out by IProgressContext.UpdateProgressStart(text). The job reports a
    /// fraction done (0..1) or steps done out of TotalCount; each report and the end go back to the context that
    /// shows them. The pages call it under several names (the synonyms below, two of them obfuscated).
    /// </summary>
    public class RtaProgressInfo
    {
        private readonly IProgressContext context;
        private long steps;
        private bool ended;

        public RtaProgressInfo(IProgressContext context, string text)
        {
            this.context = context;
            Text = text;
        }

        public string Text { get; }
        public double Fraction { get; private set; }
        public bool IsEnded => ended;

        /// <summary>Steps that make up the whole job, for the step counting calls.</summary>
        public long TotalCount { get; set; }

        /// <summary>Cancels the job when the user stops it.</summary>
        public CancellationTokenSource TokenSource { get; set; }

        /// <summary>Sets the fraction done (values past 0..1 are clipped).</summary>
        public void Set(double fraction)
        {
            if (ended) return;
            Fraction = fraction < 0 ? 0 : fraction > 1 ? 1 : fraction;
            context?.UpdateProgress(this, Fraction);
        }

        /// <summary>Adds steps done out of TotalCount.</summary>
        public void AddProgress(long count)
        {
            steps += count;
            if (TotalCount > 0) Set((double)steps / TotalCount);
        }

        /// <summary>Ends the job once; the context then drops its display.</summary>
        public void End()
        {
            if (ended) return;
            ended = true;
            context?.UpdateProgressEnd(this);
        }

        public void Reset()
        {
            steps = 0;
            ended = false;
            Set(0);
        }

        public void ChangeProgress(double fraction) => Set(fraction);
        public void SetPercentage(double fraction) => Set(fraction);
        public void SetProgress(double fraction) => Set(fraction);
        public void SetProgress() => End();
        public void UpdateProgress(double fraction) => Set(fraction);
        public void ReportProgress(double fraction) => Set(fraction);
        public void UpdateState(double fraction) => Set(fraction);
        public void Increment(long count) => AddProgress(count);
        public void Count(long count) => AddProgress(count);
        public void Report(long count) => AddProgress(count);
        public void IncreaseBarPosition() => AddProgress(1);
        public void Complete() => End();
        public void Finish() => End();
        public void FinishProgress() => End();
        public void FinishJobThread() => End();
        public void CloseProgress() => End();
        public void EndProgress() => End();
        public void ProgressEnd() => End();
        public void UpdateProgressEnd() => End();
        public void UpdateProgressStop() => End();
        public void CleanUp() => End();
        public void CloseForm() => End();
        public void EndUpdate() => End();
        public void ProcessCompleted() => End();
        public void Remove() => End();
        public void ReportComplete() => End();
        public void DrawProgress(double fraction) => Set(fraction);
        public void SetRatioComplete(double fraction) => Set(fraction);
    }
}
