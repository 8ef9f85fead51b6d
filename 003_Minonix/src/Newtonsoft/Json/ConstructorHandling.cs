/*
 * Default (0), or permission to use a non-public default constructor (1) when creating objects.
 */
namespace Newtonsoft.Json
{
    public enum ConstructorHandling
    {
        Default = 0,
        AllowNonPublicDefaultConstructor = 1
    }
}
