/*
 * Declares two thread-start delegate shapes, one of them taking an object argument.
 */
using System.Security.Principal;
using System.Threading;
namespace LegacySystem
{
    public delegate void ParameterizedThreadStart(object target);
    public delegate void ThreadStart();
}
