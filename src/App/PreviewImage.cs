using System.Windows.Controls;

namespace App
{
    /// <summary>
    /// PreviewImage is the image shown on a toolbar button.
    /// </summary>
    public sealed class PreviewImage : Image
    {
    }
}
