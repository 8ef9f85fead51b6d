/*
 * None is 0; UseTypeName and UseAssemblyQualifiedName follow implicitly as 1 and 2.
 */
namespace Newtonsoft.Json.Schema
{
    public enum UndefinedSchemaIdHandling
    {
        None = 0,
        UseTypeName,
        UseAssemblyQualifiedName
    }
}
