/*
 * Declares an empty internal class, visible only inside this assembly.
 */
namespace webapilib
{
    internal class webapilib
    {
    }
}
