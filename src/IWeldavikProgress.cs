/*
 * Write-only progress sink: callers set Value, and the interface offers no getter.
 */
namespace ClrLib 
{
    public interface IWeldavikProgress 
    {
        int Value { set; }
    }
}
