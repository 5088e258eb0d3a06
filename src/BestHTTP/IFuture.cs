/*
 * Declares future callbacks that receive a whole future, a result value or an exception, plus four
 * future states.
 */
using System;

namespace BestHTTP
{
    namespace Futures
    {
        public delegate void FutureCallback<T>(IFuture<T> future);

        public delegate void FutureValueCallback<T>(T value);

        public delegate void FutureErrorCallback(Exception error);

        public enum FutureState {
            Pending,
            Processing,
            Success,
            Error
        }
    }
}
