namespace TraceViewer {
    public partial class MainForm : System.Windows.Forms.Form {
        private sealed partial class ClosureA {
            internal void CheckSave(object state) {
                if (!Owner.TraceSession.CanSave(false))
                {
                    IsConfirmed = true;
                    IsBusy = true;
                    return;
                }
                IsConfirmed = true;
            }
        }

        private sealed class ClosureB {
            public MainForm Owner;
            public bool IsConfirmed;
            public bool IsBusy;

            internal void CheckSave(object state) {
                if (!Owner.TraceSession.CanSave(false))
                {
                    IsConfirmed = true;
                    IsBusy = true;
                    return;
                }
                IsConfirmed = true;
            }
        }

        [System.Flags]
        private enum CacheOptions {
            Persistent = 0x80,
        }

        private enum CacheState {
            Expired = -20,
        }
    }
}
