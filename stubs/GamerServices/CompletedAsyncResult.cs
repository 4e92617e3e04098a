// Stand-in for the asynchronous results of XNA's GamerServices and Storage: every operation completes at once.
using System;
using System.Threading;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>An IAsyncResult that is already complete, holding the operation's result.</summary>
    internal class CompletedAsyncResult : IAsyncResult
    {
        private ManualResetEvent waitHandle;

        public CompletedAsyncResult(object state, object result)
        {
            AsyncState = state;
            Result = result;
        }

        public object AsyncState { get; private set; }

        public object Result { get; private set; }

        public bool CompletedSynchronously
        {
            get { return true; }
        }

        public bool IsCompleted
        {
            get { return true; }
        }

        public WaitHandle AsyncWaitHandle
        {
            get
            {
                if (waitHandle == null)
                {
                    waitHandle = new ManualResetEvent(true);
                }
                return waitHandle;
            }
        }

        /// <summary>Makes a completed result and invokes the callback with it, if one is given.</summary>
        public static IAsyncResult Complete(object result, AsyncCallback callback, object state)
        {
            CompletedAsyncResult asyncResult = new CompletedAsyncResult(state, result);
            if (callback != null)
            {
                callback(asyncResult);
            }
            return asyncResult;
        }

        /// <summary>Returns the result held by an IAsyncResult this class made.</summary>
        public static T End<T>(IAsyncResult result)
        {
            CompletedAsyncResult asyncResult = result as CompletedAsyncResult;
            if (asyncResult == null)
            {
                throw new ArgumentException("The IAsyncResult was not returned by the matching Begin call.", "result");
            }
            return (T)asyncResult.Result;
        }
    }
}
