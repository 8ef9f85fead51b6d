
/*
 * Empty model type with no state or behavior.
 */
namespace Minonix.Client.Common.Models
{
    public class HUDModel
    {
        public HUDModel() { }
    }
}
