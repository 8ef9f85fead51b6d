/*
 * Ad gender values: unknown (0), male (1) and female (2).
 */
namespace MATSDK {
    public enum MATAdGender {
        UNKNOWN,
        MALE,
        FEMALE
    }
}
