using System.Threading;

namespace SecretNotes.Controls
{
    /// <summary>
    /// Paces a worker thread: Wait holds the worker while isRendering is true.
    /// </summary>
    public sealed class BusyGate
    {
        // Set on the UI thread and read by the worker.
        public volatile bool isRendering;

        public void Wait()
        {
            while (isRendering)
                Thread.Sleep(1);
        }
    }
}
