using System.Windows.Controls;

namespace App
{
    /// <summary>
    /// ActionButton is a button of the editor's bottom bar.
    /// </summary>
    public sealed class ActionButton : Button
    {
    }
}
