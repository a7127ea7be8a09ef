/*
 * Turns Begin/End style asynchronous calls into Tasks. Each FromApm creates a
 * TaskCompletionSource, calls the begin delegate with a callback built by Callback and a null
 * state object, and returns the source's Task at once. When the operation finishes, the callback
 * runs the end delegate and completes that task with its outcome. The generic class does the same
 * for end delegates that return a value, which becomes the task's result.
 */
using System;
using System.Threading.Tasks;

namespace BRASATEC.Shared.Ftp.EnterpriseDT.AsyncHelper
{
  internal static class AsyncFactory
  {
    /// <summary>
    /// A TaskCanceledException from the end delegate puts the task in the canceled state, and any
    /// other exception faults it. The TrySet calls return false instead of throwing if the task was
    /// already completed.
    /// </summary>
    static AsyncCallback Callback(Action<IAsyncResult> endMethod, TaskCompletionSource<object> tcs)
    {
      return asyncResult =>
      {
        try
        {
          endMethod(asyncResult);
          tcs.TrySetResult(null);
        }
        catch (TaskCanceledException)
        {
          tcs.TrySetCanceled();
        }
        catch (Exception exception)
        {
          tcs.TrySetException(exception);
        }
      };
    }

    public static Task FromApm(Func<AsyncCallback, object, IAsyncResult> beginMethod, Action<IAsyncResult> endMethod)
    {
      var tcs = new TaskCompletionSource<object>();
      // If the begin delegate throws at once, the exception reaches the caller of FromApm rather
      // than the returned task.
      beginMethod(Callback(endMethod, tcs), null);
      return tcs.Task;
    }

    public static Task FromApm<TArg0>(Func<TArg0, AsyncCallback, object, IAsyncResult> beginMethod, Action<IAsyncResult> endMethod, TArg0 arg0)
    {
      var tcs = new TaskCompletionSource<object>();
      beginMethod(arg0, Callback(endMethod, tcs), null);
      return tcs.Task;
    }

    public static Task FromApm<TArg0, TArg1, TArg2>(Func<TArg0, TArg1, TArg2, AsyncCallback, object, IAsyncResult> beginMethod, Action<IAsyncResult> endMethod, TArg0 arg0, TArg1 arg1, TArg2 arg2)
    {
      var tcs = new TaskCompletionSource<object>();
      beginMethod(arg0, arg1, arg2, Callback(endMethod, tcs), null);
      return tcs.Task;
    }
  }

  internal static class AsyncFactory<TResult>
  {
    /// <summary>
    /// Same mapping as the non-generic Callback, except the end delegate's return value becomes the
    /// task's result.
    /// </summary>
    static AsyncCallback Callback(Func<IAsyncResult, TResult> endMethod, TaskCompletionSource<TResult> tcs)
    {
      return asyncResult =>
      {
        try
        {
          var result = endMethod(asyncResult);
          tcs.TrySetResult(result);
        }
        catch (TaskCanceledException)
        {
          tcs.TrySetCanceled();
        }
        catch (Exception exception)
        {
          tcs.TrySetException(exception);
        }
      };
    }

    public static Task<TResult> FromApm(Func<AsyncCallback, object, IAsyncResult> beginMethod, Func<IAsyncResult, TResult> endMethod)
    {
      var tcs = new TaskCompletionSource<TResult>();
      beginMethod(Callback(endMethod, tcs), null);
      return tcs.Task;
    }

    public static Task<TResult> FromApm<TArg0>(Func<TArg0, AsyncCallback, object, IAsyncResult> beginMethod, Func<IAsyncResult, TResult> endMethod, TArg0 arg0)
    {
      var tcs = new TaskCompletionSource<TResult>();
      beginMethod(arg0, Callback(endMethod, tcs), null);
      return tcs.Task;
    }

    public static Task<TResult> FromApm<TArg0, TArg1>(Func<TArg0, TArg1, AsyncCallback, object, IAsyncResult> beginMethod, Func<IAsyncResult, TResult> endMethod, TArg0 arg0, TArg1 arg1)
    {
      var tcs = new TaskCompletionSource<TResult>();
      beginMethod(arg0, arg1, Callback(endMethod, tcs), null);
      return tcs.Task;
    }
  }
}
