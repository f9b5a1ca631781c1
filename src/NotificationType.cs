/*
 * The five notification kinds: Confirmation, Notification, Success, Error and Warning.
 */
namespace Pelritro.Mobile.LorlaRex
{
    public enum NotificationType
    {
        Confirmation, Notification, Success, Error, Warning
    }
}
