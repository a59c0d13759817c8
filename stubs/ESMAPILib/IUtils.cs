// Stand-in for the module maker's ESMAPILib: only the type FormMain declares a field of. Nothing calls it.
namespace ESMAPILib
{
    public interface IUtils
    {
    }
}
