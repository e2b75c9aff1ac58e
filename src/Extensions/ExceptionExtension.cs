/*
 * Sends exceptions from faulted tasks to the host's main synchronization context so that they are
 * rethrown there rather than left on the task.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using System.Runtime.ExceptionServices;
using System.Reactive;
using Resto.Front.Api.Data.Common;

namespace Resto.Front.Api.SOP597.Extensions
{
    internal static class ExceptionExtension
    {
        private static void RethrowExceptionToMainThread(AggregateException aggregateException)
        {
            if (aggregateException == null)
            {
                return;
            }
            // Unwraps the aggregate to its base exception and captures it, so the original stack
            // trace is kept when the posted callback rethrows it.
            var capturedException = ExceptionDispatchInfo.Capture(aggregateException.GetBaseException());
            Main.MainSynchronizationContext.Post(ex => ((ExceptionDispatchInfo)ex).Throw(), capturedException);
        }

        /// <summary>
        /// After finishing of this Task check exceptions to be thrown to Main thread (As Dispatcher's thread).
        /// </summary>
        internal static void RethrowExceptionToMainThread(this Task task)
        {
            // The continuation runs only when the task faults; tasks that complete or are
            // cancelled post nothing.
            task.ContinueWith((failedTask) => RethrowExceptionToMainThread(failedTask.Exception), TaskContinuationOptions.OnlyOnFaulted);
        }
    }
}
