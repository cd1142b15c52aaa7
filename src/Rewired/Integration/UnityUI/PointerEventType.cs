
namespace Rewired.Integration.UnityUI {
    /// <summary>
    /// The kind of pointer that produced an event.
    /// </summary>
    public enum PointerEventType {
        /// <summary>
        /// A mouse pointer.
        /// </summary>
        Mouse,
        /// <summary>
        /// A touch pointer.
        /// </summary>
        Touch
    }
}
