/*
 * Handler signature for schema validation events: a sender plus validation arguments.
 */
namespace Newtonsoft.Json.Schema
{
    public delegate void ValidationEventHandler(object sender, ValidationEventArgs e);
}
