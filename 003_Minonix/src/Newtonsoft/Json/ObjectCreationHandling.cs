/*
 * Auto, reuse or replace handling of existing objects, valued 0, 1 and 2.
 */
namespace Newtonsoft.Json
{
    public enum ObjectCreationHandling
    {
        Auto = 0,
        Reuse = 1,
        Replace = 2
    }
}
