// Stand-in for WPF's System.Windows.Window (Mono has no WPF): the name alone, for the signatures of
// WeldavikUIStore's window methods, which are not run here.
namespace System.Windows
{
    public class Window
    {
    }
}
