namespace App
{
    /// <summary>
    /// Called when an animation or another step has completed.
    /// </summary>
    public delegate void CompletedCallback();
}
