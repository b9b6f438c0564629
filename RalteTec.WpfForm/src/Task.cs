/*
 * Declares a generic class with two type parameters and no members.
 */
namespace RalteTec.WpfForm
{
    public class Task<T1, T2>
    {
    }
}
