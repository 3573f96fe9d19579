/*
 * Lets code send messages by type without also being able to subscribe to them.
 */
namespace DeepL.Utilities.Events
{
    public interface IEventPublisher
    {
        void Publish<T>(T message);
    }
}
