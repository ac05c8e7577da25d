using System;
using System.Net;

namespace Dalvevan
{
    /// <summary>
    /// Session http response delegate.
    /// </summary>
    internal delegate void SessionHttpResponseDelegate(HttpWebResponse response);

    /// <summary>
    /// Bool type callback.
    /// Used to denote a function where it returns a boolean value
    /// </summary>
    public delegate void BoolTypeCallback(bool value);

    /// <summary>
    /// String type callback.
    /// Used to denote a function where it returns a string value
    /// </summary>
    public delegate void StringTypeCallback(string value);

    /// <summary>
    /// Void type callback.
    /// Used to denote a function where it returns a void value
    /// </summary>
    public delegate void VoidTypeCallback();

    /// <summary>
    /// The Session result.
    /// To be used for SessionCallback
    /// </summary>
    public enum SessionStartResult
    {
        /// <summary>
        /// Order is fixed by the public enum; reordering changes the numeric values user code may
        /// compare.
        /// </summary>
        SUCCESS,
        FAILED
    }

    /// <summary>
    /// What to return on SessionError callback
    /// </summary>
    public delegate SessionStartResult SessionCallback(SessionStartResult value);
}
