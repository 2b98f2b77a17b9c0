/*
 * Ties disposal to a CancellationTokenSource. Dispose cancels it, and Token is passed to the work
 * that should stop. IsDisposed reports any cancellation of the source, including one made
 * elsewhere. The parameterless constructor creates its own source.
 */
using System;
using System.Threading;

namespace UniRx
{
    public sealed class CancellationDisposable : ICancelable
    {
        private readonly CancellationTokenSource _cts;

        public CancellationDisposable(CancellationTokenSource cts)
        {
            // A null source is rejected at construction, so Token, Dispose and IsDisposed can rely
            // on it.
            if (cts == null) throw new ArgumentNullException("cts");
            this._cts = cts;
        }

        public CancellationDisposable()
            : this(new CancellationTokenSource())
        {

        }

        public CancellationToken Token { get { return _cts.Token; } }

        /// <summary>
        /// <para>Signals the token source.</para>
        /// <para>出典: http://msdn.microsoft.com/ja-jp/library/dd264683.aspx</para>
        /// </summary>
        public void Dispose()
        {
            // 当該トークンを利用しているスレッドに対して
            // 操作のキャンセル要求通知が呼ばれる。
            _cts.Cancel();
        }

        public bool IsDisposed { get { return _cts.IsCancellationRequested; } }
    }
}
