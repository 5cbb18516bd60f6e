using System.Drawing;

namespace ClrLib.Util
{
    /// <summary>
    /// Images from the library's own resources, in the form the forms need.
    /// </summary>
    public static class ResourcesGetter
    {
        public static Icon WeldavikIcon => Icon.FromHandle(Properties.Resources.WELDAVIK.GetHicon());
    }
}
