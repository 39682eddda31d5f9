/*
 * Lists the two kinds a message can be: chat or note.
 */
namespace Tray_Mac
{
    public enum MessageMode
    {
        /// <summary>
        /// Chat is value zero, so an unset MessageMode reads as Chat.
        /// </summary>
        Chat,
        Note
    }
}
