/*
 * Delegate for callbacks that receive a single IMessage.
 */
namespace com.ootii.Messages
{
    public delegate void MessageHandler(IMessage rMessage);
}
