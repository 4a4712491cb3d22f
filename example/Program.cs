using System.Windows.Forms;

// The library's one example: opens its About dialog.
internal static class Program
{
    private static void Main()
    {
        Application.Run(new DORNEMEX.About());
    }
}
