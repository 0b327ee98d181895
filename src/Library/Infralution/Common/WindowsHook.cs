using System;
using System.Runtime.InteropServices;
using Charting;

namespace Infralution.Common
{
    /// <summary>
    /// Wraps one thread-specific Windows hook. Only messages of the thread that calls Install are
    /// seen, and HookInvoked is raised on that thread.
    /// </summary>
    public class WindowsHook : IDisposable
    {

        /// <summary>
        /// This is the prototype for the procedure that is invoked by Windows
        /// </summary>
        private delegate int HookProc(int code,
                                      IntPtr wParam, 
                                      IntPtr lParam);

        // private members
        private WindowsHookType m_hookType;
        /// <summary>
        /// Kept in a field for the object's lifetime because Windows holds only a raw function
        /// pointer to it. If the delegate were collected while the hook is installed, the next
        /// callback would call into freed memory.
        /// </summary>
        private HookProc m_hookProc;
        private IntPtr m_hookHandle = IntPtr.Zero;

        /// <summary>
        /// Fired when the hook is invoked
        /// </summary>
        public event WindowsHookEventHandler HookInvoked;


        // imports for calling into the native Windows DLL
        [DllImport("user32.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern IntPtr SetWindowsHookEx(WindowsHookType hookId, 
                                                      HookProc  lpfn, 
                                                      IntPtr hMod, 
                                                      int dwThreadId);
        [DllImport("user32.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern int  UnhookWindowsHookEx(IntPtr hHook);


        [DllImport("user32.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern int CallNextHookEx(IntPtr hHook, 
                                                 int code, 
                                                 IntPtr wParam, 
                                                 IntPtr lParam);

        /// <summary>
        /// Create a new hook of the specified type
        /// </summary>
        public WindowsHook(WindowsHookType hookType)
        {
            m_hookType = hookType;
            // One delegate instance is created here and reused by every Install, so repeated
            // install cycles always hand Windows the same pointer.
            m_hookProc = new HookProc(HookInvokedInternal);
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~WindowsHook()
        {
            // uninstall in case somebody forgot to call dispose!
            Uninstall();
        }

        /// <summary>
        /// Install the hook
        /// </summary>
        public void Install()
        {
            // A second Install without an Uninstall in between throws. Overwriting the handle
            // instead would leave the first hook registered with no way to remove it.
            if (m_hookHandle != IntPtr.Zero)
            {
                throw new InvalidOperationException(StringTable.GetMessage(340));
            }

            // install the hook without a module handle and for the current
            // thread only, so that only messages of this thread are hooked
            m_hookHandle = SetWindowsHookEx(m_hookType, 
                                            m_hookProc, 
                                            IntPtr.Zero, 
                                            AppDomain.GetCurrentThreadId());
        }

        /// <summary>
        /// Uninstall the hook
        /// </summary>
        public void Uninstall()
        {
            if (m_hookHandle != IntPtr.Zero)
            {
                int result = UnhookWindowsHookEx(m_hookHandle);
                // Resetting to zero makes later calls do nothing, so Uninstall can run from both
                // Dispose and the finalizer and can be called repeatedly.
                m_hookHandle = IntPtr.Zero;
            }
        }

        
        /// <summary>
        /// Raises the <see cref="HookInvoked" /> event.
        /// </summary>
        /// <param name="hookCode">The code passed to the hook procedure.</param>
        /// <param name="wParam">The wParam passed to the hook procedure.</param>
        /// <param name="lParam">The lParam passed to the hook procedure.</param>
        protected virtual void OnHookInvoked(int hookCode, IntPtr wParam, IntPtr lParam)
        {
            if (HookInvoked != null)
            {
                HookInvoked(this, new WindowsHookEventArgs(hookCode, wParam, lParam));
            }
        }

        /// <summary>
        /// Called by windows to process an event from the specific window hook
        /// </summary>
        private int HookInvokedInternal(int hookCode, 
                                        IntPtr wParam, 
                                        IntPtr lParam)
        {
            // according to MSDN doc result > 0 is used to stop other hooks
            // processing the same event, result < 0 indicates the event should
            // not be processed by this app

            if (hookCode < 0)
            {
                // A negative code must be passed straight on without any processing, so
                // subscribers never see it.
                return CallNextHookEx(m_hookHandle, hookCode, wParam, lParam);
            }

            // Subscribers run before the chain continues, and the next hook's result is always
            // returned. Handlers therefore observe messages but cannot swallow them through the
            // return value.
            OnHookInvoked(hookCode, wParam, lParam);
            return CallNextHookEx(m_hookHandle, hookCode, wParam, lParam);
        }

        /// <summary>
        /// Dispose this class
        /// </summary>
        /// <remarks>
        /// We simply uninstall the hook here.
        /// </remarks>
        public virtual void Dispose()
        {
            // uninstall
            Uninstall();

            // we shouldn't be called again        
            System.GC.SuppressFinalize(this);
        }
    }
}
