/*
 * Plain data pairing a color Id with a sphere type; the one-argument constructor defaults the type
 * to SphereType.Simple.
 */
namespace Minonix.Client.Battle.SphereField.Models
{
    public class SphereItem
    {
        public SphereItem(int colorId)
        {
            ColorId = colorId;
            Type = SphereType.Simple;
        }

        public SphereItem(int colorId, SphereType type)
        {
            ColorId = colorId;
            Type = type;
        }

        public int ColorId { get; set; }

        public SphereType Type { get; set; }
    }
}
