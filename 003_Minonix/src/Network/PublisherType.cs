/*
 * Names the two publisher kinds: the motor publisher and the chat publisher.
 */
namespace Network {
    public enum PublisherType {
        MotorPublisher,
        ChatPublisher
    }
}
