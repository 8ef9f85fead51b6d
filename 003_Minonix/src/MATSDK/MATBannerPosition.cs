/*
 * Banner placement values: bottom center (0) or top center (1).
 */
namespace MATSDK {
    public enum MATBannerPosition {
        BOTTOM_CENTER,
        TOP_CENTER
    }
}
